/*
 * Code-behind for the main window. It attaches MainVM, sizes the window from the primary screen,
 * and marks which of four menu buttons is active through their Tag. It also swaps the UI language
 * between Chinese and English resource dictionaries and handles dragging, the animated exit and
 * frame navigation. Language state is shared through ClassHelper, and the language button keeps
 * its Language value, resourceDictionary and change notifications in step.
 */
using ZaldeVia.Common;
using ZaldeVia.Library.Toolkit;
using ZaldeVia.ViewModel;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Runtime;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Windows.Media.TextFormatting;

namespace ZaldeVia
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            // The view model receives the window itself.
            this.DataContext = new MainVM(this);

            // ClassHelper's shared dictionary starts on the Chinese strings.
            ClassHelper.resourceDictionary.Source = new Uri("Library/Dictionary/ChineseLibrary.xaml", UriKind.Relative);

            // Sized relative to the primary screen: on a 1920x1080 screen this gives 777.6 pixels
            // high and 1200 wide.
            this.Height = SystemParameters.PrimaryScreenHeight * 0.720;  //需要显示的高度
            this.Width = SystemParameters.PrimaryScreenWidth * 0.625;   //显示的宽度


        }
        #region 最小化/开启菜单

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            // If the HideWindow resource is absent, the cast yields null and the click does
            // nothing. Shutdown runs only after the animation completes, so the hide animation
            // plays before the process exits.
            Storyboard storyboard = (Storyboard)this.Resources["HideWindow"];
            if (storyboard != null)
            {
                storyboard.Completed += delegate
                {
                    System.Windows.Application.Current.Shutdown();

                };
                storyboard.Begin(this);
            }
        }

        #endregion
        #region 页面切换:改变菜单栏状态

        private void one_Click(object sender, RoutedEventArgs e)
        {
            // After any menu click, exactly one of the four buttons holds "1" and the other three
            // are reset to "0".
            one.Tag = "1";
            two.Tag = "0";
            three.Tag = "0";
            four.Tag = "0";
        }

        private void two_Click(object sender, RoutedEventArgs e)
        {
            one.Tag = "0";
            two.Tag = "1";
            three.Tag = "0";
            four.Tag = "0";
        }

        private void three_Click(object sender, RoutedEventArgs e)
        {
            one.Tag = "0";
            two.Tag = "0";
            three.Tag = "1";
            four.Tag = "0";
        }

        private void four_Click(object sender, RoutedEventArgs e)
        {
            one.Tag = "0";
            two.Tag = "0";
            three.Tag = "0";
            four.Tag = "1";
        }

        #endregion

        #region 语言切换按键
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ResourceDictionary dict;

            // Any value other than "CH" switches to Chinese, so the button toggles between the two
            // languages.
            if (ClassHelper.Language == "CH")
            {
                dict = (ResourceDictionary)System.Windows.Application.LoadComponent(new Uri("Library/Dictionary/EnglishLibrary.xaml", UriKind.Relative));
                // Clearing also removes every other merged dictionary of this window, leaving only
                // the loaded language strings.
                this.Resources.MergedDictionaries.Clear();
                this.Resources.MergedDictionaries.Add(dict);
                // Language is updated before the callback and ClassHelper.ChangeLangueage run, so
                // code reading ClassHelper.Language from them sees the new value.
                ClassHelper.Language = "EN";
                ClassHelper._ChangeLanguage?.Invoke("EN");
                ClassHelper.resourceDictionary.Source = new Uri("Library/Dictionary/EnglishLibrary.xaml", UriKind.Relative);
                ClassHelper.ChangeLangueage();

            }
            else
            {
                dict = (ResourceDictionary)System.Windows.Application.LoadComponent(new Uri("Library/Dictionary/ChineseLibrary.xaml", UriKind.Relative));
                this.Resources.MergedDictionaries.Clear();
                this.Resources.MergedDictionaries.Add(dict);
                ClassHelper.Language = "CH";
                ClassHelper._ChangeLanguage?.Invoke("CH");
                ClassHelper.resourceDictionary.Source = new Uri("Library/Dictionary/ChineseLibrary.xaml", UriKind.Relative);
                ClassHelper.ChangeLangueage();
            }

        }
        #endregion
      
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws InvalidOperationException when the left button is no longer
                // pressed; that exception is ignored here.
                this.DragMove();//实现窗体拖动
            }
            catch (Exception)
            {
            }
        }
        private void Frame_Navigated(object sender, NavigationEventArgs e)
        {
            // Removing the previous entry after each navigation keeps the frame's back stack
            // empty, so back navigation is unavailable and the journal does not grow.
            if (femRouteMain.CanGoBack)
            {
                femRouteMain.RemoveBackEntry();
            }
        }
        private void Label_PointerDown(object sender, EventArgs e)
        {
            Process.Start("www.vendor-site.example");
        }
    }
}
