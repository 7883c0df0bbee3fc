/*
 * Edits a dotted four-part value in four digit-only boxes, checking it as an IP address, subnet
 * mask or gateway according to Nettype. Setting NetData splits it at dots into the boxes. Each
 * box's text change is deferred through a task back onto the dispatcher. It then recomputes Legal
 * over all four boxes, rebuilds NetData from them and flags the changed box through its Tag. In
 * the first three boxes it also moves focus on after three in-range digits. The rebuilt NetData
 * passes through the same change callback and is written back into the boxes.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZaldeVia.Library.Controls
{
    /// <summary>
    /// NetInfomationControl.xaml 的互動邏輯
    /// </summary>
    public partial class NetInfomationControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// These are registered in the static constructor. NetData carries the joined text, Nettype
        /// picks the rules used by SetBorColor and SetLegal, and Legal holds the result of
        /// SetLegal.
        /// </summary>
        public static DependencyProperty NetDataProperty;
        public static DependencyProperty NettypeProperty;
        public static DependencyProperty LegalProperty;

        public string NetData
        {
            get { return (string)GetValue(NetDataProperty); }
            set
            {
                SetValue(NetDataProperty, value);
            }
        }

        /// <summary>
        /// Only "IP", "Subnetmask" and "Gateway" select checks. Any other value, including the null
        /// default, makes SetBorColor return false and leaves Legal unchanged.
        /// </summary>
        public string Nettype
        {
            get { return (string)GetValue(NettypeProperty); }
            set { SetValue(NettypeProperty, value); }
        }

        /// <summary>
        /// 編輯輸入合法否
        /// </summary>
        public bool Legal
        {
            get { return (bool)GetValue(LegalProperty); }
            set { SetValue(LegalProperty, value); }
        }

        static NetInfomationControl()
        {
            // Default "`" holds no dots; the change callback splits a value into four parts, and a
            // part that a value lacks leaves its box empty.
            NetDataProperty = DependencyProperty.Register("NetData", typeof(string), typeof(NetInfomationControl), new PropertyMetadata("`", NetDataChange));
            // Nettype and Legal have no change callback, so a new Nettype does not re-run the
            // checks until a box changes.
            NettypeProperty = DependencyProperty.Register("Nettype", typeof(string), typeof(NetInfomationControl));
            LegalProperty = DependencyProperty.Register("Legal", typeof(bool), typeof(NetInfomationControl));
        }
        public NetInfomationControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null value is ignored. Example: "10.0.1" gives One "10", Two "0" and Three "1", and
        /// Four gets no part. Parts past the fourth are dropped, so "1.2.3.4.5" fills the boxes
        /// with 1 to 4.
        /// </summary>
        private static void NetDataChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                var text = e.NewValue.ToString().Split('.');
                // The callback is registered only for this control type, so the cast gives the
                // control whose NetData changed.
                var view = d as NetInfomationControl;
                view.One.Text = text.ElementAtOrDefault(0);
                view.Two.Text = text.ElementAtOrDefault(1);
                view.Three.Text = text.ElementAtOrDefault(2);
                view.Four.Text = text.ElementAtOrDefault(3);
            }
        }

        /// <summary>
        /// Sets a box's Tag to "1" (flagged) or "0" (fine) and returns whether its value is in
        /// range for the current Nettype. An empty box counts as fine; the input filter lets only
        /// digits through. An unknown Nettype returns false and leaves the Tag as it was.
        /// </summary>
        private bool SetBorColor(TextBox textBox)
        {
            bool result = false;
            switch (Nettype)
            {
                case "IP":
                    if (string.IsNullOrEmpty(textBox.Text))
                    {
                        textBox.Tag = "0";
                        return true;
                    }
                    if (textBox.Name.Equals("One"))
                    {
                        // The first box of an IP is flagged above 233, here and in SetLegal.
                        if (int.Parse(textBox.Text) > 233)
                        {
                            textBox.Tag = "1";
                            result = false;
                        }
                        else
                        {
                            textBox.Tag = "0";
                            result = true;
                        }
                    }
                    else
                    {
                        if (int.Parse(textBox.Text) > 255)
                        {
                            textBox.Tag = "1";
                            result = false;
                        }
                        else
                        {
                            textBox.Tag = "0";
                            result = true;
                        }
                    }
                    break;
                // Each mask part is checked against 255 on its own, with no rule across the parts
                // here.
                case "Subnetmask":
                    if (string.IsNullOrEmpty(textBox.Text))
                    {
                        textBox.Tag = "0";
                        return true;
                    }
                    if (int.Parse(textBox.Text) > 255)
                    {
                        textBox.Tag = "1";
                        result = false;
                    }
                    else
                    {
                        textBox.Tag = "0";
                        result = true;
                    }
                    break;
                case "Gateway":
                    if (string.IsNullOrEmpty(textBox.Text))
                    {
                        textBox.Tag = "0";
                        return true;
                    }
                    // For a gateway, the first box is flagged above 223, which is stricter than
                    // the 233 limit used for IP.
                    if (textBox.Name.Equals("One"))
                    {
                        if (int.Parse(textBox.Text) > 223)
                        {
                            textBox.Tag = "1";
                            result = false;
                        }
                        else
                        {
                            textBox.Tag = "0";
                            result = true;
                        }
                    }
                    else
                    {
                        if (int.Parse(textBox.Text) > 255)
                        {
                            textBox.Tag = "1";
                            result = false;
                        }
                        else
                        {
                            textBox.Tag = "0";
                            result = true;
                        }
                    }
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Judges all four boxes together rather than just the one that changed, so Legal stays
        /// false until every box holds digits. With an unknown Nettype it returns without touching
        /// Legal.
        /// </summary>
        private void SetLegal()
        {
            if (string.IsNullOrEmpty(One.Text) || string.IsNullOrEmpty(Two.Text) || string.IsNullOrEmpty(Three.Text) || string.IsNullOrEmpty(Four.Text))
            {
                Legal = false;
                return;
            }
            switch (Nettype)
            {
                case "IP":
                    // The first part must be 233 or less and the others 254 or less, so 255 is
                    // rejected here even though the border check allows it in the last three boxes.
                    if (int.Parse(One.Text) > 233 || int.Parse(Two.Text) > 254 || int.Parse(Three.Text) > 254 || int.Parse(Four.Text) > 254)
                    {
                        Legal = false;
                        break;
                    }
                    Legal = true;
                    break;
                case "Subnetmask":
                    if (int.Parse(One.Text) > 255 || int.Parse(Two.Text) > 255 || int.Parse(Three.Text) > 255 || int.Parse(Four.Text) > 255)
                    {
                        Legal = false;
                        break;
                    }
                    if (int.Parse(One.Text) + int.Parse(Two.Text) + int.Parse(Three.Text) + int.Parse(Four.Text) == 1020)
                    {
                        Legal = false;
                        break;
                    }
                    Legal = true;
                    break;
                case "Gateway":
                    if (int.Parse(One.Text) > 223 || int.Parse(Two.Text) > 255 || int.Parse(Three.Text) > 255 || int.Parse(Four.Text) > 255)
                    {
                        Legal = false;
                        break;
                    }
                    if (int.Parse(One.Text) + int.Parse(Two.Text) + int.Parse(Three.Text) + int.Parse(Four.Text) == 1020)
                    {

                        Legal = false;
                        break;
                    }
                    Legal = true;
                    break;
                default:
                    break;
            }
        }

        private void One_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Task.Factory.StartNew followed by Dispatcher.Invoke pushes the work past the current
            // TextChanged event. The body itself runs on the UI thread, where the boxes can be
            // read and set.
            _ = Task.Factory.StartNew(() =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    // SetLegal runs before NetData is rebuilt, so Legal already matches the new
                    // text when NetData changes.
                    SetLegal();
                    // Example: the boxes "192", "168", "" and "" give "192.168..". The value then
                    // goes back through NetDataChange into the boxes.
                    NetData = One.Text + "." + Two.Text + "." + Three.Text + "." + Four.Text;
                    var Length = One.Text.Length;
                    bool Change = SetBorColor(One);
                    // Focus moves on only when the box holds three digits that pass SetBorColor.
                    // With Nettype "IP", "192" moves focus to Two, while "240" stays and is
                    // flagged. The single & evaluates both sides, which are already computed.
                    if (Length == 3 & Change)
                    {
                        Two.Focus();
                    }
                });
            });
        }

        private void Two_TextChanged(object sender, TextChangedEventArgs e)
        {

            // Same steps as One_TextChanged, but it checks Two and moves focus to Three.
            _ = Task.Factory.StartNew(() =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    SetLegal();
                    NetData = One.Text + "." + Two.Text + "." + Three.Text + "." + Four.Text;
                    var Length = Two.Text.Length;
                    bool Change = SetBorColor(Two);
                    if (Length == 3 & Change)
                    {
                        Three.Focus();
                    }
                });
            });
        }

        private void Three_TextChanged(object sender, TextChangedEventArgs e)
        {

            // Same steps again, checking Three and moving focus to Four.
            _ = Task.Factory.StartNew(() =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    SetLegal();
                    NetData = One.Text + "." + Two.Text + "." + Three.Text + "." + Four.Text;
                    var Length = Three.Text.Length;
                    bool Change = SetBorColor(Three);
                    if (Length == 3 & Change)
                    {
                        Four.Focus();
                    }
                });
            });
        }

        private void Four_TextChanged(object sender, TextChangedEventArgs e)
        {

            // As the last box, it updates Legal, NetData and its own Tag, but has no box to pass
            // focus to.
            _ = Task.Factory.StartNew(() =>
            {
                this.Dispatcher.Invoke(() =>
                {
                    SetLegal();
                    NetData = One.Text + "." + Two.Text + "." + Three.Text + "." + Four.Text;
                    SetBorColor(Four);
                });
            });
        }

        /// <summary>
        /// The pattern matches any character other than a digit; a match marks the input as
        /// handled, which drops the keystroke.
        /// </summary>
        const string pattern = "[^0-9]+";
        /// <summary>
        /// One instance serves all four PreviewTextInput handlers.
        /// </summary>
        Regex regex = new Regex(pattern); //建構一個正規表達式物件

        private void One_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // This runs before the text reaches the box, so a typed character that is rejected
            // never raises TextChanged.
            e.Handled = regex.IsMatch(e.Text);
        }

        private void Two_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = regex.IsMatch(e.Text);
        }

        private void Three_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = regex.IsMatch(e.Text);
        }

        private void Four_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
