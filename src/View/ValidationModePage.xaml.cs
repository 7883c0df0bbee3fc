/*
 * Shows the validation mode page and sets its data context to the ValidationModeVM from
 * Singleton<ValidationModeVM>.Instance.
 */
namespace ZaldeVia.View
{
    /// <summary>
    /// ValidationModePage.xaml 的交互逻辑
    /// </summary>
    public partial class ValidationModePage : System.Windows.Controls.Page
    {
        public ValidationModePage()
        {
            InitializeComponent();
            DataContext = Library.Toolkit.Singleton<ViewModel.ValidationModeVM>.Instance;
        }
    }
}
