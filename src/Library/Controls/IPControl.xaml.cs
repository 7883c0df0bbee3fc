/*
 * Shows an address in four text boxes. The constructor fills them from the "IP" application
 * setting split at dots. Each box's text change queues a rebuild of the IP dependency property by
 * joining the four boxes with dots. Data flows one way, from the boxes into IP.
 */
using System;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;

namespace ZaldeVia.Library.Controls
{
    /// <summary>
    /// IPControl.xaml 的互動邏輯
    /// </summary>
    public partial class IPControl : UserControl
    {
        /// <summary>
        /// Registered without metadata or a change callback, so setting IP from outside leaves the
        /// boxes as they are.
        /// </summary>
        public static DependencyProperty IPProperty = DependencyProperty.Register("IP", typeof(string), typeof(IPControl));
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }
        public IPControl()
        {
            InitializeComponent();
            string ip = ConfigurationManager.AppSettings["IP"];
            string[] NetStr = ip.Split('.');
            for (int i = 0; i < NetStr.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        One.Text = NetStr[i];
                        break;
                    case 1:
                        Two.Text = NetStr[i];
                        break;
                    case 2:
                        Three.Text = NetStr[i];
                        break;
                    case 3:
                        Four.Text = NetStr[i];
                        break;
                    default:
                        break;
                }
            }

        }

        private void One_TextChanged(object sender, TextChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() => IP = One.Text + "." + Two.Text + "." + Three.Text + "." + Four.Text));
        }

        private void Two_TextChanged(object sender, TextChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() => IP = One.Text + "." + Two.Text + "." + Three.Text + "." + Four.Text));
        }

        private void Three_TextChanged(object sender, TextChangedEventArgs e)
        {

            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() => IP = One.Text + "." + Two.Text + "." + Three.Text + "." + Four.Text));
        }

        private void Four_TextChanged(object sender, TextChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, new Action(() => IP = One.Text + "." + Two.Text + "." + Three.Text + "." + Four.Text));
        }
    }
}
