/*
 * Shows the admin page and sets its data context to the AdminVM from Singleton<AdminVM>.Instance.
 */
namespace ZaldeVia.View
{
    /// <summary>
    /// AdminPage.xaml 的交互逻辑
    /// </summary>
    public partial class AdminPage : System.Windows.Controls.Page
    {
        public AdminPage()
        {
            InitializeComponent();
            DataContext = Library.Toolkit.Singleton<ViewModel.AdminVM>.Instance;
        }
    }
}
