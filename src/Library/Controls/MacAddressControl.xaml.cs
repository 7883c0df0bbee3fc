/*
 * Shows a six-part hardware address in six text boxes backed by a string array. Assigning a new
 * array to MacData copies its elements into the boxes through DataChange. Each box's edits are
 * written back into the same element of that array in place. Whoever holds the array sees those
 * edits, but no property change is raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZaldeVia.Library.Controls
{
    /// <summary>
    /// MacAddressControl.xaml 的互動邏輯
    /// </summary>
    public partial class MacAddressControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The callback runs when a new array is assigned, not when its elements change.
        /// </summary>
        public static readonly DependencyProperty MacDataProperty = DependencyProperty.Register("MacData", typeof(string[]), typeof(MacAddressControl), new PropertyMetadata(DataChange));

        private static void DataChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Once the first element is non-empty, the array needs at least six elements, one per
            // box. An empty first element is taken as no address and leaves the boxes as they are.
            string[] Data = (string[])e.NewValue;
            if (Data[0].Equals(""))
            {
                return;
            }
            else
            {
                var view = (MacAddressControl)d;
                view.One.Text = Data[0];
                view.Two.Text = Data[1];
                view.Three.Text = Data[2];
                view.Four.Text = Data[3];
                view.Five.Text = Data[4];
                view.Six.Text = Data[5];
            }
        }

        public string[] MacData
        {
            get { return (string[])GetValue(MacDataProperty); }
            set { SetValue(MacDataProperty, value); }
        }

        public MacAddressControl()
        {
            InitializeComponent();
        }

        private void One_TextChanged(object sender, TextChangedEventArgs e)
        {

            TextBox tb = (sender as TextBox);
            // Writing into the element rather than assigning a new array skips SetValue, so
            // DataChange does not run and the boxes are not rewritten while the user types. Box
            // One maps to index 0 and so on, through Six to index 5.
            MacData[0] = tb.Text;
        }

        private void Two_TextChanged(object sender, TextChangedEventArgs e)
        {

            TextBox tb = (sender as TextBox);
            MacData[1] = tb.Text;
        }

        private void Three_TextChanged(object sender, TextChangedEventArgs e)
        {

            TextBox tb = (sender as TextBox);
            MacData[2] = tb.Text;
        }

        private void Four_TextChanged(object sender, TextChangedEventArgs e)
        {

            TextBox tb = (sender as TextBox);
            MacData[3] = tb.Text;
        }

        private void Five_TextChanged(object sender, TextChangedEventArgs e)
        {

            TextBox tb = (sender as TextBox);
            MacData[4] = tb.Text;
        }

        private void Six_TextChanged(object sender, TextChangedEventArgs e)
        {

            TextBox tb = (sender as TextBox);
            MacData[5] = tb.Text;
        }
    }
}
