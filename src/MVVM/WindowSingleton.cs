/*
 * Keeps at most one stored window per window type, keyed by the type's simple name without its
 * namespace. On first use Show creates the window. On later calls it reuses the stored window and
 * calls a public Refresh method on its DataContext, or on the window itself when DataContext is
 * null, before showing it. Hide keeps the entry, Close closes and removes it, and AllClose closes
 * every window but leaves the entries for TryGetWindow to judge. Every public member takes Locker,
 * and the private helpers rely on the caller holding it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace ZaldeVia.MVVM
{
    public static class WindowSingleton
    {
        private static readonly Dictionary<string, Window> DicWindows = new Dictionary<string, Window>();
        private static readonly object Locker = new object();
        /// <summary>
        /// Private fields of Window are read by reflection to tell whether an instance is disposed
        /// or in its closing phase. Their boxed bool values are converted with bool.Parse on their
        /// string form.
        /// </summary>
        private static readonly FieldInfo _disposedField = typeof(Window).GetField("_disposed", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly FieldInfo _isClosingField = typeof(Window).GetField("_isClosing", BindingFlags.Instance | BindingFlags.NonPublic);
        public static void Hide<W>()
        where W : Window, new()
        {
            lock (Locker)
            {
                var key = typeof(W).Name;
                if (DicWindows.TryGetValue(key, out var window))
                {
                    window.Hide();
                }
            }
        }
        public static void Show<W>()
        where W : Window, new()
        {
            lock (Locker)
            {
                ShowOrRefresh<W>();
            }
        }
        /// <summary>
        /// Unlike the parameterless overload, W needs no public parameterless constructor. Null or
        /// empty args take the same path as Show&lt;W&gt;().
        /// </summary>
        public static void Show<W>(params object[] args)
    where W : Window
        {
            lock (Locker)
            {
                if (args == null || args.Length < 1)
                {
                    ShowOrRefresh<W>();
                }
                else
                {
                    ShowOrRefresh<W>(args);
                }
            }
        }
        public static void Close<W>()
        {
            lock (Locker)
            {
                var key = typeof(W).Name;
                if (DicWindows.TryGetValue(key, out var window))
                {
                    window.TryClose();
                    // Removing the entry makes the next Show construct a fresh window.
                    DicWindows.Remove(key);
                }
            }
        }
        public static void AllClose()
        {
            lock (Locker)
            {
                foreach (var window in DicWindows.Values)
                {
                    window.TryClose();
                }
            }

        }
        /// <summary>
        /// Returns false only when a stored window is in its closing phase, and callers then show
        /// nothing. A stored window that is disposed but not closing comes back as null, so the
        /// caller builds a new one. A missing key also yields null together with true.
        /// </summary>
        private static bool TryGetWindow(string key, out Window window)
        {
            var _isClosing = false;
            if (DicWindows.TryGetValue(key, out window))
            {
                var _disposed = bool.Parse(_disposedField.GetValue(window).ToString());
                _isClosing = bool.Parse(_isClosingField.GetValue(window).ToString());
                if (_disposed && !_isClosing)
                {
                    window = null;
                }
            }
            return !_isClosing;
        }
        private static void ShowOrRefresh<W>()
    where W : Window
        {
            var key = typeof(W).Name;
            if (!TryGetWindow(key, out var window))
            {
                return;
            }
            if (window == null)
            {
                window = (W)Activator.CreateInstance(typeof(W));
                DicWindows[key] = window;
            }
            else
            {
                // Refresh is found by name alone and invoked with no arguments whenever an
                // existing window is reused.
                var vm = (window.DataContext == null
                    ? (object)window
                    : window.DataContext);
                if (vm != null)
                {
                    var method = vm.GetType().GetMethod("Refresh");
                    if (method != null)
                    {
                        // 执行
                        method.Invoke(vm, null);
                    }
                }
            }
            // Show runs only for a hidden or newly created window.
            if (window.Visibility != Visibility.Visible)
            {
                window.Show();
            }

        }
        private static void ShowOrRefresh<W>(params object[] args)
where W : Window
        {
            var key = typeof(W).Name;
            if (!TryGetWindow(key, out var window))
            {
                return;
            }
            if (window == null)
            {
                // CreateInstance picks the constructor that matches the runtime types of args.
                window = (W)Activator.CreateInstance(typeof(W), args);
                DicWindows[key] = window;
            }
            else
            {
                var vm = (window.DataContext == null
                    ? (object)window
                    : window.DataContext);
                if (vm != null)
                {
                    // Every argument must be non-null, because its runtime type is used to build
                    // the Refresh signature. Example: args ("abc", 3) looks for Refresh(string,
                    // int). If none exists, a Refresh found by name alone is invoked without the
                    // arguments.
                    var count = args.Length;
                    var type = new Type[count];
                    for (var i = 0; i < count; i++)
                    {
                        type[i] = args[i].GetType();
                    }
                    var method = vm.GetType().GetMethod("Refresh", type);
                    if (method == null)
                    {
                        method = vm.GetType().GetMethod("Refresh");
                        // 执行
                        if (method != null)
                        {
                            method.Invoke(vm, null);
                        }
                    }
                    else
                    {
                        // 执行
                        method.Invoke(vm, args);
                    }
                }
            }
            if (window.Visibility != Visibility.Visible)
            {
                window.Show();
            }

        }
        /// <summary>
        /// Skips windows that are already disposed or closing, so Close is not called on them a
        /// second time.
        /// </summary>
        private static void TryClose(this Window window)
        {
            var _disposed = bool.Parse(_disposedField.GetValue(window).ToString());
            if (_disposed)
            {
                return;
            }
            var _isClosing = bool.Parse(_isClosingField.GetValue(window).ToString());
            if (_isClosing)
            {
                return;
            }
            window.Close();
        }
    }
}
