/*
 * Holds the UI thread's Dispatcher and routes actions onto it. Initialize must run once on the UI
 * thread before any other member is used, because it captures Dispatcher.CurrentDispatcher of the
 * calling thread and the other methods dereference UIDispatcher without a null check.
 */
using System;
using System.Windows.Threading;

namespace ZaldeVia.MVVM
{
    public static class DispatcherHelper
    {
        /// <summary>
        /// 获取UI线程的Dispatcher
        /// </summary>
        public static Dispatcher UIDispatcher { get; private set; }

        /// <summary>
        /// UI线程执行某段方法，如果不在则异步调用
        /// </summary>
        /// <param name="action"></param>
        public static void CheckBeginInvokeOnUI(Action action)
        {
            // On the UI thread the action runs inline and synchronously. On any other thread it is
            // queued, and this call returns before the action runs.
            if (UIDispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                UIDispatcher.BeginInvoke(action);
            }
        }

        /// <summary>
        /// 在UI线程上同步执行方法
        /// </summary>
        /// <param name="action"></param>
        public static void CheckInvokeOnUI(Action action)
        {
            if (UIDispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                // Blocks the calling thread until the UI thread has run the action; an exception
                // thrown by the action is rethrown here.
                UIDispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// 在UI线程上异步执行方法
        /// </summary>
        /// <param name="action"></param>
        public static void RunAsync(Action action)
        {
            // Always queues, even on the UI thread, so the action runs after the current
            // dispatcher work completes.
            UIDispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Initialize()
        {
            // Later calls are ignored, so the dispatcher captured by the first call is kept even
            // if a later call comes from another thread.
            if (UIDispatcher != null)
                return;

            UIDispatcher = Dispatcher.CurrentDispatcher;
        }
    }
}
