/*
 * Builds the connection dialog. It closes itself through WindowSingleton in two cases: when
 * ClassHelper._Connect is raised, or when the HideWindow storyboard finishes after a click on
 * CloseMask. It takes the main window as its owner, binds to the ConnectVM from
 * Singleton<ConnectVM>.Instance, and loads the Chinese or English string dictionary according to
 * ClassHelper.Language.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ZaldeVia.Common;
using ZaldeVia.MVVM;
using ZaldeVia.MVVM.Command;
using ZaldeVia.Library.Toolkit;
using ZaldeVia.ViewModel;

namespace ZaldeVia.View
{
    /// <summary>
    /// ConnectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ConnectWindow : Window
    {
        public ConnectWindow()
        {
            InitializeComponent();
            // Any raise of ClassHelper._Connect closes this window; the handler is removed when the
            // window closes.
            Connect close = () =>
            {
                WindowSingleton.Close<ConnectWindow>();
            };
            ClassHelper._Connect += close;
            Closed += (sender, e) => ClassHelper._Connect -= close;
            // An owned window stays above the main window, is minimized with it and is closed when
            // the main window closes.
            this.Owner = Application.Current.MainWindow;
            CloseMask.MouseDown += (sender, e) =>
            {
                // A missing HideWindow resource gives null, and the click then does nothing, so
                // the window stays open.
                Storyboard storyboard = (Storyboard)Resources["HideWindow"];
                
                if (storyboard != null)
                {
                    // The Completed handler removes itself, so repeated clicks close the window once.
                    EventHandler closeWindow = null;
                    closeWindow = (b, c) =>
                         {
                             storyboard.Completed -= closeWindow;
                             WindowSingleton.Close<ConnectWindow>();
                         };
                    storyboard.Completed += closeWindow;
                    // Begin(this) runs the storyboard against this window, so its targets resolve
                    // among this window's names.
                    storyboard.Begin(this);
                }
            };
            this.DataContext = Library.Toolkit.Singleton<ViewModel.ConnectVM>.Instance;
            // Only the exact value "CH" selects the Chinese dictionary; any other value, null
            // included, falls through to English.
            if (ClassHelper.Language == "CH")
            {
                ResourceDictionary resourceDictionary = System.Windows.Application.LoadComponent(new Uri("Library/Dictionary/ChineseLibrary.xaml", UriKind.Relative)) as ResourceDictionary;
                // Clearing first leaves exactly one merged string dictionary, the one for the
                // chosen language.
                this.Resources.MergedDictionaries.Clear();
                this.Resources.MergedDictionaries.Add(resourceDictionary);
            }
            else
            {
                #pragma warning disable 8600
                ResourceDictionary resourceDictionary = System.Windows.Application.LoadComponent(new Uri("Library/Dictionary/EnglishLibrary.xaml", UriKind.Relative)) as ResourceDictionary;
                #pragma warning restore 8600
                this.Resources.MergedDictionaries.Clear();
                this.Resources.MergedDictionaries.Add(resourceDictionary);
            }
            
        }
    }
}
