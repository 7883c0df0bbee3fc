/*
 * Shows the cycle time page and sets its data context to the CycleTimeVM from
 * Singleton<CycleTimeVM>.Instance.
 */
namespace ZaldeVia.View
{
    /// <summary>
    /// CycleTimePage.xaml 的交互逻辑
    /// </summary>
    public partial class CycleTimePage : System.Windows.Controls.Page
    {
        public CycleTimePage()
        {
            InitializeComponent();
            DataContext = Library.Toolkit.Singleton<ViewModel.CycleTimeVM>.Instance;
        }
    }
}
