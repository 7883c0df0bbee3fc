/*
 * Shows the safe state page and sets its data context to the SafeStateVM from
 * Singleton<SafeStateVM>.Instance.
 */
namespace ZaldeVia.View
{
    /// <summary>
    /// SafeStatePage.xaml 的交互逻辑
    /// </summary>
    public partial class SafeStatePage : System.Windows.Controls.Page
    {
        public SafeStatePage()
        {
            InitializeComponent();
            DataContext = Library.Toolkit.Singleton<ViewModel.SafeStateVM>.Instance;
        }
    }
}
