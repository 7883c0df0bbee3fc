using System;
using System.Windows;
using System.Windows.Media.Animation;
using ZaldeVia.ViewModel;

namespace ZaldeVia.View
{
    /// <summary>
    /// SlaveInfomationPage.xaml 的交互逻辑
    /// </summary>
    public partial class SlaveInfomationPage : System.Windows.Controls.Page
    {
        /// <summary>
        /// PortNumber is accepted but not read here; the page binds to the shared SlaveInfomationVM
        /// regardless of port.
        /// </summary>
        public SlaveInfomationPage(int PortNumber)
        {
            InitializeComponent();
            DataContext = Library.Toolkit.Singleton<SlaveInfomationVM>.Instance;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            Storyboard storyboard = (Storyboard)Resources["HideWindow"];
            Storyboard storyshow = (Storyboard)Resources["ShowWindow"];
            // The Completed handler removes itself, so ShowWindow starts once when the hide
            // finishes, however often the check box was clicked before.
            EventHandler show = null;
            show = (b, c) =>
            {
                storyboard.Completed -= show;
                storyshow.Begin(SlaveComboxBor);
            };
            storyboard.Completed += show;
            if (storyboard != null)
            {
                storyboard.Begin(SlaveComboxBor);
            }
        }
    }
}
