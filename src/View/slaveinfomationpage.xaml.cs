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
            Storyboard storyboard2 = (Storyboard)Resources["HideWindow"];
            Storyboard storyshow = (Storyboard)Resources["ShowWindow"];
            // Each click adds another Completed handler, so ShowWindow is started once per click
            // made so far when the hide finishes.
            storyboard2.Completed += (b, c) =>
            {
                storyshow.Begin(SlaveComboxBor);
            };
            if (storyboard2 != null)
            {
                storyboard2.Begin(SlaveComboxBor);
            }
        }
    }
}
