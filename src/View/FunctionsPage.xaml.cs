/*
 * Shows the functions page and sets its data context to the FunctionsVM from
 * Singleton<FunctionsVM>.Instance.
 */
namespace ZaldeVia.View
{
    /// <summary>
    /// FunctionsPage.xaml 的交互逻辑
    /// </summary>
    public partial class FunctionsPage : System.Windows.Controls.Page
    {
        public FunctionsPage()
        {
            InitializeComponent();
            DataContext = Library.Toolkit.Singleton<ViewModel.FunctionsVM>.Instance;
        }
    }
}
