using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ZaldeVia.Models;

namespace ZaldeVia.Library.Controls
{
    /// <summary>
    /// PortSetControl.xaml 的交互逻辑
    /// One pair of master-station ports, Port and Port + 1, each with IO-link, Input and Output
    /// check boxes. The pair's state goes to every subscriber of _SendMasCheckList, first port
    /// first, when the control loads and on each click.
    /// </summary>
    public partial class PortSetControl : UserControl
    {
        public static SendMasCheckList _SendMasCheckList;

        public static readonly DependencyProperty PortProperty = DependencyProperty.Register("Port", typeof(int), typeof(PortSetControl));
        public int Port
        {
            get { return (int)GetValue(PortProperty); }
            set { SetValue(PortProperty, value); }
        }

        public PortSetControl()
        {
            InitializeComponent();
        }

        private void PortSetControl_Loaded(object sender, RoutedEventArgs e)
        {
            FirstPort.Text = Port.ToString();
            SecondPort.Text = (Port + 1).ToString();
            CheckBox_Click(sender, e);
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            _SendMasCheckList?.Invoke(new List<MasCheckInfomation>
            {
                new MasCheckInfomation { Port = Port, IoLink = FirstIoLink.IsChecked == true ? 1 : 0, Input = FirstInput.IsChecked == true ? 1 : 0, OutPut = FirstOutput.IsChecked == true ? 1 : 0 },
                new MasCheckInfomation { Port = Port + 1, IoLink = SecondIoLink.IsChecked == true ? 1 : 0, Input = SecondInput.IsChecked == true ? 1 : 0, OutPut = SecondOutput.IsChecked == true ? 1 : 0 }
            });
        }
    }
}
