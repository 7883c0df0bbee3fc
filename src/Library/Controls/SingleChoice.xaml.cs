/*
 * Shows two exclusive check boxes, ReadOnly and ReadandWrite, whose choice is held in the State
 * dependency property: "1" for read-write, "0" for read-only. Clicks write State, and DataChange
 * writes the boxes back from State.
 */
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;

namespace ZaldeVia.Library.Controls
{
    /// <summary>
    /// SingleChoice.xaml 的交互逻辑
    /// </summary>
    public partial class SingleChoice : UserControl
    {
        public SingleChoice()
        {
            InitializeComponent();
        }
        public string State
        {
            get { return (string)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }
        public static readonly DependencyProperty StateProperty =
DependencyProperty.Register(
  "State",            //属性名称
  typeof(string),        //属性参数类型
  typeof(SingleChoice),  //自定义属性类型
   new PropertyMetadata(
       new PropertyChangedCallback(DataChange)));
        private static void DataChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            SingleChoice i = d as SingleChoice;
            // Any value other than "1", null included, checks ReadOnly; only the click handlers
            // uncheck the other box.
            if ("1".Equals(e.NewValue))
            {
                i.ReadandWrite.IsChecked = true;

            }
            else
            {
                i.ReadOnly.IsChecked = true;
            }
        }

        private void ReadOnly_Click(object sender, RoutedEventArgs e)
        {
            ReadandWrite.IsChecked = false;
            State = "0";
        }

        private void ReadandWrite_Click(object sender, RoutedEventArgs e)
        {

            ReadOnly.IsChecked = false;
            State = "1";
        }
    }
}
