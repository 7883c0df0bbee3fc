/*
 * Shows a short-lived message window laid over the application's main window, which closes itself
 * after a delay. The static Show builds the window, tags it as a warning or not, and shows it. A
 * thread timer calls Close through the UI dispatcher after closeTime milliseconds. Close plays the
 * HideWindow storyboard and closes the window when it completes, and Unloaded disposes the timer.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace ZaldeVia.Library.Controls
{
    /// <summary>
    /// MessageBox.xaml Interaction logic
    /// </summary>
    public partial class MessageBox : Window
    {
        /// <summary>
        /// Its callback runs on a pool thread, which is why it goes through the dispatcher to close
        /// the window.
        /// </summary>
        private System.Threading.Timer timer;

        public MessageBox(string message, int closeTime)
        {
            InitializeComponent();
            this.Left = Application.Current.MainWindow.Left;
            this.Top = Application.Current.MainWindow.Top;
            this.Width = Application.Current.MainWindow.ActualWidth;
            this.Height = Application.Current.MainWindow.ActualHeight;
            this.Unloaded += MessageBox_Unloaded;
            tbMessage.Text = message;
            // The timer first fires after closeTime milliseconds, then every 100 ms until Close
            // stops it. With the default 2300, the hide animation starts after 2.3 seconds.
            timer = new System.Threading.Timer((state) =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.Close();
                });
            }, null, closeTime, 100);
        }

        /// <summary>
        /// Public entry point. It forwards to the private overload, whose parameters come in a
        /// different order, so the call is resolved by argument types.
        /// </summary>
        public static void Show(string message,bool isWarning = false, int closeTime = 2300)
        {
            Show(message, closeTime, isWarning);
        }
        private static void Show(string message, int closeTime = 2300, bool isWarning = false)
        {
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }
            MessageBox messageBox = new MessageBox(message, closeTime);
            // The element's Tag is "1" for a warning and "0" for a normal message.
            messageBox.MessingType.Tag = isWarning ? "1" : "0";
            messageBox.Show();
        }

        public new void Close()
        {
            var storyboard = (Storyboard)Resources["HideWindow"];
            storyboard.Completed += (object sender, System.EventArgs e) =>
            {
                base.Close();
            };
            if (storyboard != null) 
            { 
                storyboard.Begin(this);
            }
            if (timer != null)
            {
                // Change(-1, 0) stops further callbacks, since -1 is Timeout.Infinite.
                timer.Change(-1, 0);
            }
        }

        private void MessageBox_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself first, so the timer is disposed only once.
            this.Unloaded -= MessageBox_Unloaded;
            timer.Dispose();
        }
    }
}
