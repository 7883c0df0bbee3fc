/*
 * Holds the cycle-time settings for eight ports and exchanges them with the device through the
 * static ClassHelper and TcpHelper helpers. The constructor first restores values cached in
 * ClassHelper. It then subscribes to two ClassHelper events, so device replies reach GetBytes and
 * pictures reach SetMasImage, and both update the bound properties. The read command sends code
 * "01" to address "0100". The write command sends code "05" to the same address, with a payload
 * that GetCycleTimeCommand builds from the eight selected indices and the pin arrays held in
 * ClassHelper. SetDisplayData turns both a "0100" reply and the cached ClassHelper.CycleTimeString
 * back into selected indices.
 */
using ZaldeVia.Common;
using ZaldeVia.Models;
using ZaldeVia.MVVM;
using ZaldeVia.MVVM.Command;
using ZaldeVia.Library.Controls;
using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Runtime;
using System.Text;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Configuration;
using System.Threading.Tasks;
using MessageBox = ZaldeVia.Library.Controls.MessageBox;

namespace ZaldeVia.ViewModel
{
    /// <summary>
    /// Exposes the selectable cycle times, one selected index per port, the read and write
    /// commands, and device identity and network text; every settable property stores its value
    /// through SetProperty.
    /// </summary>
    public class CycleTimeVM : ViewModelBase
    {
        /// <summary>
        /// Eighty-four entries. Index 0 has key "automatic" and Value "0.0ms", and each index k
        /// from 1 to 83 has key and Value equal to 1.6 times k followed by "ms", so index 83 is
        /// "132.8ms". GetCycleTimeCommand chooses its encoding range by index and parses the Value
        /// text, and SetDisplayData matches incoming text against Value. The order and exact
        /// spelling of these entries must therefore stay as they are.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, string>> _CycleTimerparameter = new ObservableCollection<KeyValuePair<string, string>>() {
            new KeyValuePair<string,string>("automatic","0.0ms"),new KeyValuePair<string,string>("1.6ms","1.6ms"),new KeyValuePair<string,string>("3.2ms","3.2ms"),new KeyValuePair<string,string>("4.8ms","4.8ms")
            ,new KeyValuePair<string,string>("6.4ms","6.4ms"),new KeyValuePair<string,string>("8.0ms","8.0ms"),new KeyValuePair<string,string>("9.6ms","9.6ms"),new KeyValuePair<string,string>("11.2ms","11.2ms")
            ,new KeyValuePair<string,string>("12.8ms","12.8ms"),new KeyValuePair<string,string>("14.4ms","14.4ms"),new KeyValuePair<string,string>("16.0ms","16.0ms"),new KeyValuePair<string,string>("17.6ms","17.6ms")
            ,new KeyValuePair<string,string>("19.2ms","19.2ms"),new KeyValuePair<string,string>("20.8ms","20.8ms"),new KeyValuePair<string,string>("22.4ms","22.4ms"),new KeyValuePair<string,string>("24.0ms","24.0ms")
            ,new KeyValuePair<string,string>("25.6ms","25.6ms"),new KeyValuePair<string,string>("27.2ms","27.2ms"),new KeyValuePair<string,string>("28.8ms","28.8ms"),new KeyValuePair<string,string>("30.4ms","30.4ms")
            ,new KeyValuePair<string,string>("32.0ms","32.0ms"),new KeyValuePair<string,string>("33.6ms","33.6ms"),new KeyValuePair<string,string>("35.2ms","35.2ms"),new KeyValuePair<string,string>("36.8ms","36.8ms")
            ,new KeyValuePair<string,string>("38.4ms","38.4ms"),new KeyValuePair<string,string>("40.0ms","40.0ms"),new KeyValuePair<string,string>("41.6ms","41.6ms"),new KeyValuePair<string,string>("43.2ms","43.2ms")
            ,new KeyValuePair<string,string>("44.8ms","44.8ms"),new KeyValuePair<string,string>("46.4ms","46.4ms"),new KeyValuePair<string,string>("48.0ms","48.0ms"),new KeyValuePair<string,string>("49.6ms","49.6ms")
            ,new KeyValuePair<string,string>("51.2ms","51.2ms"),new KeyValuePair<string,string>("52.8ms","52.8ms"),new KeyValuePair<string,string>("54.4ms","54.4ms"),new KeyValuePair<string,string>("56.0ms","56.0ms")
            ,new KeyValuePair<string,string>("57.6ms","57.6ms"),new KeyValuePair<string,string>("59.2ms","59.2ms"),new KeyValuePair<string,string>("60.8ms","60.8ms"),new KeyValuePair<string,string>("62.4ms","62.4ms")
            ,new KeyValuePair<string,string>("64.0ms","64.0ms"),new KeyValuePair<string,string>("65.6ms","65.6ms"),new KeyValuePair<string,string>("67.2ms","67.2ms"),new KeyValuePair<string,string>("68.8ms","68.8ms")
            ,new KeyValuePair<string,string>("70.4ms","70.4ms"),new KeyValuePair<string,string>("72.0ms","72.0ms"),new KeyValuePair<string,string>("73.6ms","73.6ms"),new KeyValuePair<string,string>("75.2ms","75.2ms")
            ,new KeyValuePair<string,string>("76.8ms","76.8ms"),new KeyValuePair<string,string>("78.4ms","78.4ms"),new KeyValuePair<string,string>("80.0ms","80.0ms"),new KeyValuePair<string,string>("81.6ms","81.6ms")
            ,new KeyValuePair<string,string>("83.2ms","83.2ms"),new KeyValuePair<string,string>("84.8ms","84.8ms"),new KeyValuePair<string,string>("86.4ms","86.4ms"),new KeyValuePair<string,string>("88.0ms","88.0ms")
            ,new KeyValuePair<string,string>("89.6ms","89.6ms"),new KeyValuePair<string,string>("91.2ms","91.2ms"),new KeyValuePair<string,string>("92.8ms","92.8ms"),new KeyValuePair<string,string>("94.4ms","94.4ms")
            ,new KeyValuePair<string,string>("96.0ms","96.0ms"),new KeyValuePair<string,string>("97.6ms","97.6ms"),new KeyValuePair<string,string>("99.2ms","99.2ms"),new KeyValuePair<string,string>("100.8ms","100.8ms")
            ,new KeyValuePair<string,string>("102.4ms","102.4ms"),new KeyValuePair<string,string>("104.0ms","104.0ms"),new KeyValuePair<string,string>("105.6ms","105.6ms"),new KeyValuePair<string,string>("107.2ms","107.2ms")
            ,new KeyValuePair<string,string>("108.8ms","108.8ms"),new KeyValuePair<string,string>("110.4ms","110.4ms"),new KeyValuePair<string,string>("112.0ms","112.0ms"),new KeyValuePair<string,string>("113.6ms","113.6ms")
            ,new KeyValuePair<string,string>("115.2ms","115.2ms"),new KeyValuePair<string,string>("116.8ms","116.8ms"),new KeyValuePair<string,string>("118.4ms","118.4ms"),new KeyValuePair<string,string>("120.0ms","120.0ms")
            ,new KeyValuePair<string,string>("121.6ms","121.6ms"),new KeyValuePair<string,string>("123.2ms","123.2ms"),new KeyValuePair<string,string>("124.8ms","124.8ms"),new KeyValuePair<string,string>("126.4ms","126.4ms")
            ,new KeyValuePair<string,string>("128.0ms","128.0ms"),new KeyValuePair<string,string>("129.6ms","129.6ms"),new KeyValuePair<string,string>("131.2ms","131.2ms"),new KeyValuePair<string,string>("132.8ms","132.8ms")
        };
        /// <summary>
        /// initial() runs before the handlers are attached, so cached values are shown first and
        /// any later reply overwrites them.
        /// </summary>
        public CycleTimeVM()
        {
            initial();
            // The subscription is to a static event: it ties this instance to ClassHelper while
            // attached, and every attached instance receives each byte array that is raised.
            ClassHelper._SendBytes += new GetBytes(this.GetBytes);
            // Same pattern for pictures: SetMasImage receives each bitmap that ClassHelper
            // publishes through _MasImage.
            ClassHelper._MasImage += new MasImage(this.SetMasImage);
            // Only an execute delegate is passed. CycleTimeRead checks the connection itself, and
            // CycleTimeWrite relies on the check inside GetCycleTimeCommand.
            CycleTimeReadCmd = new RelayCommand(CycleTimeRead);
            CycleTimeWriteCmd = new RelayCommand(CycleTimeWrite);
        }

        /// <summary>
        /// Invoked by the ClassHelper._MasImage event on whatever thread raises it.
        /// </summary>
        private void SetMasImage(BitmapImage bitmapImage, ProductPicture productPicture)
        {
            // Dispatcher.Invoke runs the assignment on the application's UI thread and blocks the
            // raising thread until it has finished, so MasImage's change notification is raised
            // there.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                this.MasImage = bitmapImage;
            }));
        }
        /// <summary>
        /// Sends a read request and returns at once; the reply arrives later through GetBytes under
        /// key "0100" and is applied by SetDisplayData.
        /// </summary>
        private void CycleTimeRead()
        {
            // When there is no connection, the localized "Not Connected" text is shown and nothing
            // is sent.
            if (!ClassHelper.IsConnected)
            {
                MessageBox.Show(ClassHelper.resourceDictionary["Not Connected"].ToString(), true, 2300);
                return;
            }
            // Code "01" with a null payload. The address "0100" is the same key that GetBytes uses
            // to recognise the reply.
            TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01"
                , "0100"
                , null));
        }

        /// <summary>
        /// This method does not test IsConnected itself. GetCycleTimeCommand does the test, shows
        /// the message and returns null, and that null is what goes to GetIoLinkCommand.
        /// </summary>
        private void CycleTimeWrite()
        {
            // GetCycleTimeCommand runs first and, as a side effect, overwrites
            // ClassHelper.CycleTimeString, so the cache changes as soon as the payload is built,
            // before anything is sent.
            TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05"
            , "0100"
            , GetCycleTimeCommand()));
        }

        /// <summary>
        /// Builds the write payload as three string arrays in the order Usemode2, Usemode1,
        /// command. The command array has 216 entries made from zero bytes, and each port's
        /// cycle-time entry lands at index 24 × (port + 1), so at 24, 48, … 192. It reads the eight
        /// selected indices and ClassHelper's Pin4SafeState, Pin2SafeState, Pin4Datas and
        /// Pin2Datas, and writes ClassHelper.CycleTimeString.
        /// </summary>
        private List<String[]> GetCycleTimeCommand()
        {
            if (!ClassHelper.IsConnected)
            {
                // The message box is shown on the UI thread through Dispatcher.Invoke, which waits
                // for it to be raised before null is returned.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show(ClassHelper.resourceDictionary["Not Connected"].ToString(), true, 2300);
                }));
                // The caller gets null instead of a list; no payload is built and CycleTimeString
                // is left as it was.
                return null;
            }
            // bitInfo is reused for every port, and each branch assigns it before reading it.
            string bitInfo = string.Empty;
            // 216 zero bytes in string form. Only the eight per-port slots are overwritten below,
            // and every other entry keeps whatever ByteToStringArry produced for a zero byte.
            string[] command = ClassHelper.ByteToStringArry(new byte[216]);
            // Exactly one of the three branches runs for any int: above 19, 4 to 19, or below 4.
            // The thresholds assume the index-to-value layout of _CycleTimerparameter.
            if (Port0CycleTimeSelectIndex > 19)
            {
                // Ranges by list position: every entry's Value is 1.6 ms times its index, so index
                // 4 is 6.4 ms, index 19 is 30.4 ms and index 20 is 32.0 ms. Above index 19 the
                // step is counted from 32 ms in 1.6 ms units, so 33.6 ms gives (33.6 - 32) / 1.6 =
                // 1 and 32.0 ms gives 0. The last two characters ("ms") are cut off before
                // parsing, and the quotient must print as a whole number or int.Parse throws.
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port0CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port0CycleTimeSelectIndex].Value.Length - 2)) - 32) / 1.6).ToString())), 2),2);
                // The binary text returned by Complement is read back as an int and written as
                // lowercase hex, padded to two characters. Binary 1010 becomes "a" and then "0a";
                // results of three or more hex digits are kept unpadded.
                command[24] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port0CycleTimeSelectIndex <= 19 && Port0CycleTimeSelectIndex >= 4)
            {
                // From index 4 to 19 the step is counted from 6.4 ms in 0.4 ms units: 6.4 ms gives
                // 0 and 30.4 ms gives (30.4 - 6.4) / 0.4 = 60. The second argument to Complement
                // is 1 here, 2 in the upper range and 0 in the lower range.
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port0CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port0CycleTimeSelectIndex].Value.Length - 2)) - 6.4) / 0.4).ToString())), 2), 1);
                // Example in this range: index 10 is 16.0 ms, and (16.0 - 6.4) / 0.4 works out to
                // 24, binary "11000", before Complement is applied with argument 1. Only multiples
                // of 4 up to 60 are reachable, because list values step by 1.6 ms.
                command[24] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port0CycleTimeSelectIndex < 4)
            {
                // Indices 0 to 3 hold 0.0, 1.6, 3.2 and 4.8 ms, and dividing by 0.1 gives 0, 16,
                // 32 and 48. So the "automatic" entry encodes as 0 before Complement is applied
                // with argument 0.
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port0CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port0CycleTimeSelectIndex].Value.Length - 2)) - 0) / 0.1).ToString())), 2), 0);
                command[24] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }

            // Ports 1 to 7 repeat the port 0 logic exactly with their own selected index, each
            // writing one slot 24 entries further on: 48, 72, 96, 120, 144, 168 and 192.
            if (Port1CycleTimeSelectIndex > 19)
            {
                // Upper-range example: index 83 is 132.8 ms, and (132.8 - 32) / 1.6 = 63, the
                // largest step in this range.
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port1CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port1CycleTimeSelectIndex].Value.Length - 2)) - 32) / 1.6).ToString())), 2), 2);
                command[48] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port1CycleTimeSelectIndex <= 19 && Port1CycleTimeSelectIndex >= 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port1CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port1CycleTimeSelectIndex].Value.Length - 2)) - 6.4) / 0.4).ToString())), 2), 1);
                command[48] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port1CycleTimeSelectIndex < 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port1CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port1CycleTimeSelectIndex].Value.Length - 2)) - 0) / 0.1).ToString())), 2), 0);
                command[48] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }

            if (Port2CycleTimeSelectIndex > 19)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port2CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port2CycleTimeSelectIndex].Value.Length - 2)) - 32) / 1.6).ToString())), 2), 2);
                command[72] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port2CycleTimeSelectIndex <= 19 && Port2CycleTimeSelectIndex >= 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port2CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port2CycleTimeSelectIndex].Value.Length - 2)) - 6.4) / 0.4).ToString())), 2), 1);
                command[72] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port2CycleTimeSelectIndex < 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port2CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port2CycleTimeSelectIndex].Value.Length - 2)) - 0) / 0.1).ToString())), 2), 0);
                command[72] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }

            if (Port3CycleTimeSelectIndex > 19)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port3CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port3CycleTimeSelectIndex].Value.Length - 2)) - 32) / 1.6).ToString())), 2), 2);
                command[96] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port3CycleTimeSelectIndex <= 19 && Port3CycleTimeSelectIndex >= 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port3CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port3CycleTimeSelectIndex].Value.Length - 2)) - 6.4) / 0.4).ToString())), 2), 1);
                command[96] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port3CycleTimeSelectIndex < 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port3CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port3CycleTimeSelectIndex].Value.Length - 2)) - 0) / 0.1).ToString())), 2), 0);
                command[96] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }

            if (Port4CycleTimeSelectIndex > 19)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port4CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port4CycleTimeSelectIndex].Value.Length - 2)) - 32) / 1.6).ToString())), 2), 2);
                command[120] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port4CycleTimeSelectIndex <= 19 && Port4CycleTimeSelectIndex >= 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port4CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port4CycleTimeSelectIndex].Value.Length - 2)) - 6.4) / 0.4).ToString())), 2), 1);
                command[120] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port4CycleTimeSelectIndex < 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port4CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port4CycleTimeSelectIndex].Value.Length - 2)) - 0) / 0.1).ToString())), 2), 0);
                command[120] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }

            if (Port5CycleTimeSelectIndex > 19)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port5CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port5CycleTimeSelectIndex].Value.Length - 2)) - 32) / 1.6).ToString())), 2), 2);
                command[144] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port5CycleTimeSelectIndex <= 19 && Port5CycleTimeSelectIndex >= 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port5CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port5CycleTimeSelectIndex].Value.Length - 2)) - 6.4) / 0.4).ToString())), 2), 1);
                command[144] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port5CycleTimeSelectIndex < 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port5CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port5CycleTimeSelectIndex].Value.Length - 2)) - 0) / 0.1).ToString())), 2), 0);
                command[144] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }

            if (Port6CycleTimeSelectIndex > 19)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port6CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port6CycleTimeSelectIndex].Value.Length - 2)) - 32) / 1.6).ToString())), 2), 2);
                command[168] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port6CycleTimeSelectIndex <= 19 && Port6CycleTimeSelectIndex >= 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port6CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port6CycleTimeSelectIndex].Value.Length - 2)) - 6.4) / 0.4).ToString())), 2), 1);
                command[168] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port6CycleTimeSelectIndex < 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port6CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port6CycleTimeSelectIndex].Value.Length - 2)) - 0) / 0.1).ToString())), 2), 0);
                command[168] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }

            // Port 7 writes slot 192, the last one filled. Entries 193 to 215 keep their zero-byte
            // values.
            if (Port7CycleTimeSelectIndex > 19)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port7CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port7CycleTimeSelectIndex].Value.Length - 2)) - 32) / 1.6).ToString())), 2), 2);
                command[192] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port7CycleTimeSelectIndex <= 19 && Port7CycleTimeSelectIndex >= 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port7CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port7CycleTimeSelectIndex].Value.Length - 2)) - 6.4) / 0.4).ToString())), 2), 1);
                command[192] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }
            else if (Port7CycleTimeSelectIndex < 4)
            {
                bitInfo = ClassHelper.Complement(Convert.ToString(int.Parse((((double.Parse(CycleTimerparameter[Port7CycleTimeSelectIndex].Value.Substring(0, CycleTimerparameter[Port7CycleTimeSelectIndex].Value.Length - 2)) - 0) / 0.1).ToString())), 2), 0);
                command[192] = Convert.ToString(Convert.ToInt32(bitInfo, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(bitInfo, 2), 16) : Convert.ToString(Convert.ToInt32(bitInfo, 2), 16);
            }

            // Caches the selection as the eight Value strings joined by '!'. For example,
            // "automatic" on port 0 and 3.2 ms on the rest gives "0.0ms!3.2ms!…!3.2ms". initial()
            // splits this on '!' and passes it to SetDisplayData, so it must keep the same shape
            // as the third '~' field of a "0100" reply.
            ClassHelper.CycleTimeString = CycleTimerparameter[Port0CycleTimeSelectIndex].Value + "!" +
                                          CycleTimerparameter[Port1CycleTimeSelectIndex].Value + "!" +
                                          CycleTimerparameter[Port2CycleTimeSelectIndex].Value + "!" +
                                          CycleTimerparameter[Port3CycleTimeSelectIndex].Value + "!" +
                                          CycleTimerparameter[Port4CycleTimeSelectIndex].Value + "!" +
                                          CycleTimerparameter[Port5CycleTimeSelectIndex].Value + "!" +
                                          CycleTimerparameter[Port6CycleTimeSelectIndex].Value + "!" +
                                          CycleTimerparameter[Port7CycleTimeSelectIndex].Value;

            // Usemode1 packs the pin safe states and Usemode2 the pin data values, four bytes
            // each. Bytes 0 and 1 come from the Pin4 arrays and bytes 2 and 3 from the Pin2
            // arrays.
            byte[] Usemode1 = new byte[4];
            byte[] Usemode2 = new byte[4];
            // temp carries over from one packing loop to the next; each loop passes bit positions
            // 0 to 7 to SetbitValue once each before the byte is stored.
            byte temp = 0;
            #region 转换

            // Packing order is entries 7 down to 4, taking the second character of each
            // two-character entry first. So entry 7 character 1 goes to position 0, entry 7
            // character 0 to position 1, entry 6 character 1 to position 2, and so on up to entry
            // 4 character 0 at position 7.
            int count1 = 0;
            for (int i = 7; i > 3; i--)
            {
                // Pin4SafeState must have at least eight entries of at least two characters each,
                // or the indexing throws.
                char[] strs = ClassHelper.Pin4SafeState[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    // A character counts as set only when it parses to 1, so '0' and any other
                    // digit give false, and a non-digit makes int.Parse throw.
                    bool a = int.Parse(strs[j].ToString()) == 1 ? true : false;
                    temp = ClassHelper.SetbitValue(temp, count1, a);
                    count1++;
                }
            }
            // Byte 0 describes entries 4 to 7 of Pin4SafeState.
            Usemode1[0] = temp;

            // Same packing for entries 3 down to 0, giving byte 1.
            int count2 = 0;
            for (int i = 3; i > -1; i--)
            {
                char[] strs = ClassHelper.Pin4SafeState[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool a = int.Parse(strs[j].ToString()) == 1 ? true : false;
                    temp = ClassHelper.SetbitValue(temp, count2, a);
                    count2++;
                }
            }
            Usemode1[1] = temp;
            // Pin2SafeState is packed the same way, entries 7 to 4 into byte 2 and entries 3 to 0
            // into byte 3.
            int count3 = 0;
            for (int i = 7; i > 3; i--)
            {
                char[] strs = ClassHelper.Pin2SafeState[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool a = int.Parse(strs[j].ToString()) == 1 ? true : false;
                    temp = ClassHelper.SetbitValue(temp, count3, a);
                    count3++;
                }
            }
            Usemode1[2] = temp;

            int count4 = 0;
            for (int i = 3; i > -1; i--)
            {
                char[] strs = ClassHelper.Pin2SafeState[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool a = int.Parse(strs[j].ToString()) == 1 ? true : false;
                    temp = ClassHelper.SetbitValue(temp, count4, a);
                    count4++;
                }
            }
            Usemode1[3] = temp;
            #endregion
            // The loops below replace entries in the arrays that these two locals refer to.
            string[] tmppindatas = ClassHelper.Pin4Datas;
            string[] tmppin2datas = ClassHelper.Pin2Datas;
            #region datatpye转换
            // Turns each numeric entry from 0 to 3 into two-digit binary text; for example, "2"
            // becomes "10". Text whose number lies outside 0 to 3 is left unchanged. Already
            // converted "10" and "11" parse as ten and eleven and stay as they are, while "00" and
            // "01" map to themselves, so a second pass gives the same result.
            for (int i = 0; i < tmppindatas.Length; i++)
            {
                // int.Parse runs again in each else-if, so an entry that is not an integer throws
                // at the first test.
                if (int.Parse(tmppindatas[i]) == 0)
                {
                    tmppindatas[i] = "00";
                }
                else if (int.Parse(tmppindatas[i]) == 1)
                {
                    tmppindatas[i] = "01";
                }
                else if (int.Parse(tmppindatas[i]) == 2)
                {
                    tmppindatas[i] = "10";
                }
                else if (int.Parse(tmppindatas[i]) == 3)
                {
                    tmppindatas[i] = "11";
                }
            }
            // Same conversion for the Pin2 entries.
            for (int i = 0; i < tmppin2datas.Length; i++)
            {
                if (int.Parse(tmppin2datas[i]) == 0)
                {
                    tmppin2datas[i] = "00";
                }
                else if (int.Parse(tmppin2datas[i]) == 1)
                {
                    tmppin2datas[i] = "01";
                }
                else if (int.Parse(tmppin2datas[i]) == 2)
                {
                    tmppin2datas[i] = "10";
                }
                else if (int.Parse(tmppin2datas[i]) == 3)
                {
                    tmppin2datas[i] = "11";
                }
            }

            #endregion
            // Usemode2 is packed exactly like Usemode1, from the converted data strings, two bits
            // per entry. For example, entry 7 = "10" puts false at position 0 and true at position
            // 1 of byte 0.
            int count5 = 0;
            for (int i = 7; i > 3; i--)
            {
                char[] strs = tmppindatas[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool a = int.Parse(strs[j].ToString()) == 1 ? true : false;
                    temp = ClassHelper.SetbitValue(temp, count5, a);
                    count5++;
                }
            }
            Usemode2[0] = temp;
            // Pin4 data entries 3 to 0 go into byte 1.
            int count6 = 0;
            for (int i = 3; i > -1; i--)
            {
                char[] strs = tmppindatas[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool a = int.Parse(strs[j].ToString()) == 1 ? true : false;
                    temp = ClassHelper.SetbitValue(temp, count6, a);
                    count6++;
                }
            }
            Usemode2[1] = temp;
            // Pin2 data entries 7 to 4 go into byte 2, and entries 3 to 0 into byte 3 below.
            int count7 = 0;
            for (int i = 7; i > 3; i--)
            {
                char[] strs = tmppin2datas[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool a = int.Parse(strs[j].ToString()) == 1 ? true : false;
                    temp = ClassHelper.SetbitValue(temp, count7, a);
                    count7++;
                }
            }
            Usemode2[2] = temp;

            int count8 = 0;
            for (int i = 3; i > -1; i--)
            {
                char[] strs = tmppin2datas[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool a = int.Parse(strs[j].ToString()) == 1 ? true : false;
                    temp = ClassHelper.SetbitValue(temp, count8, a);
                    count8++;
                }
            }
            Usemode2[3] = temp;
            // List order is Usemode2, then Usemode1, then the 216-entry cycle-time array, and
            // GetIoLinkCommand receives them in that order.
            List<string[]> iOLinkCommands = new List<string[]>();
            iOLinkCommands.Add(ClassHelper.ByteToStringArry(Usemode2));
            iOLinkCommands.Add(ClassHelper.ByteToStringArry(Usemode1));
            iOLinkCommands.Add(command);
            return iOLinkCommands;
        }
        /// <summary>
        /// Handles every byte array raised through ClassHelper._SendBytes, on the thread that
        /// raises it. The key is the string form of byte 5 followed by that of byte 4; only the
        /// listed keys change state, and any other key is ignored.
        /// </summary>
        private void GetBytes(byte[] bytes)
        {
            string[] strs = ClassHelper.ByteToStringArry(bytes);
            string addCommand = strs[5] + strs[4];
            switch (addCommand)
            {
                // Key "0100" is the address used by CycleTimeRead and CycleTimeWrite.
                case "0100":
                    // bytes[1] is printed in decimal and parsed as hex, so the test holds only
                    // when bytes[1] is 3; a byte of 18 would print "18" and parse as 24. Such a
                    // reply is dropped before its payload is read.
                    if (Convert.ToInt32(bytes[1].ToString(), 16).Equals(3))
                        return;
                    // The display text is split on '~', and its third field is split on '!'. The
                    // text must therefore contain at least two '~', and the field lists Value
                    // strings in the CycleTimeString format.
                    this.SetDisplayData(ClassHelper.Getdisplaydata(bytes).Split('~')[2].Split('!'));
                    break;
                // Keys "0001", "0002" and "0003" store the display text unchanged as order number,
                // hardware revision and firmware revision.
                case "0001":
                    this.orderno = ClassHelper.Getdisplaydata(bytes);
                    break;
                case "0002":
                    this.hardwarerev = ClassHelper.Getdisplaydata(bytes);
                    break;
                case "0003":
                    this.firmwarerev = ClassHelper.Getdisplaydata(bytes);
                    break;
                // Parts 0 to 3 form the IP address, 4 to 7 the subnet mask and 8 to 11 the
                // gateway, each group reversed, so parts d.c.b.a give a.b.c.d. The fields change
                // only when the split gives more than ten parts.
                case "0011":
                    string[] infomation = ClassHelper.Getdisplaydata(bytes).Split('.');
                    if (infomation.Length > 10)
                    {
                        ipaddress = infomation[3] + "." + infomation[2] + "." + infomation[1] + "." + infomation[0];
                        subnetmask = infomation[7] + "." + infomation[6] + "." + infomation[5] + "." + infomation[4];
                        gateway = infomation[11] + "." + infomation[10] + "." + infomation[9] + "." + infomation[8];
                    }
                    break;
                // Split on single spaces into the MacInfomation array.
                case "0010":
                    this.MacInfomation = ClassHelper.Getdisplaydata(bytes).Split(' ');
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Fills the properties from values cached in ClassHelper and from the application
        /// settings, with no device traffic; called once, from the constructor.
        /// </summary>
        private void initial()
        {
            // Reads the "Permissions" app setting as a comma-separated list and sets
            // CycleTimeState only when its fourth entry is exactly "1". The setting must exist and
            // have at least four entries.
            CycleTimeState = ConfigurationManager.AppSettings["Permissions"].Split(',')[3].Equals("1") ? true : false;
            //设置Cycletime缓冲值
            if (!string.IsNullOrEmpty(Common.ClassHelper.CycleTimeString))
            {
                // Restores the last cached selection, using the '!'-joined format written in
                // GetCycleTimeCommand.
                this.SetDisplayData(ClassHelper.CycleTimeString.Split('!'));
            }
            //设置订单号版本号
            this.orderno = Common.ClassHelper.orderno;
            this.hardwarerev = Common.ClassHelper.hardwarerev;
            this.firmwarerev = Common.ClassHelper.firmwarerev;
            // Returning here skips only the network fields; order number and revisions have
            // already been set.
            if (ClassHelper.NetInfomation == null)
                return;
            //设置网络配置缓冲值
            if (ClassHelper.NetInfomation.Length > 10)
            {
                // Same reversal as reply key "0011": elements 3 to 0 form the IP address, 7 to 4
                // the subnet mask and 11 to 8 the gateway.
                ipaddress = ClassHelper.NetInfomation[3] + "." + ClassHelper.NetInfomation[2] + "." + ClassHelper.NetInfomation[1] + "." + ClassHelper.NetInfomation[0];
                subnetmask = ClassHelper.NetInfomation[7] + "." + ClassHelper.NetInfomation[6] + "." + ClassHelper.NetInfomation[5] + "." + ClassHelper.NetInfomation[4];
                gateway = ClassHelper.NetInfomation[11] + "." + ClassHelper.NetInfomation[10] + "." + ClassHelper.NetInfomation[9] + "." + ClassHelper.NetInfomation[8];
            }
        }

        /// <summary>
        /// Maps eight Value strings to selected indices. An empty first entry stops it early;
        /// otherwise at least eight entries are needed.
        /// </summary>
        private void SetDisplayData(String[] CycleTimeDatas)
        {
            if (CycleTimeDatas[0].Equals(string.Empty))
            {
                return;
            }
            // The lookup runs in a task started with Task.Factory.StartNew, so this method returns
            // before any index changes, and the property setters may run on another thread.
            Task.Factory.StartNew(new Action(() =>
                {
                    // Port i takes the index j whose Value equals the i-th string exactly, using
                    // ordinal, case-sensitive comparison. A string with no match, such as "1.60ms"
                    // or "automatic" (a key, not a Value), leaves that port's index unchanged.
                    for (int i = 0; i < 8; i++)
                    {
                        for (int j = 0; j < CycleTimerparameter.Count; j++)
                        {
                            // Values in the list are unique, so at most one j matches; for
                            // example, "3.2ms" selects j = 2 and "0.0ms" selects j = 0, the
                            // "automatic" entry.
                            if (CycleTimeDatas[i] == CycleTimerparameter[j].Value)
                            {
                                if (i == 0)
                                {
                                    Port0CycleTimeSelectIndex = j;
                                }
                                else if (i == 1)
                                {
                                    Port1CycleTimeSelectIndex = j;
                                }
                                else if (i == 2)
                                {
                                    Port2CycleTimeSelectIndex = j;
                                }
                                else if (i == 3)
                                {
                                    Port3CycleTimeSelectIndex = j;
                                }
                                else if (i == 4)
                                {
                                    Port4CycleTimeSelectIndex = j;
                                }
                                else if (i == 5)
                                {
                                    Port5CycleTimeSelectIndex = j;
                                }
                                else if (i == 6)
                                {
                                    Port6CycleTimeSelectIndex = j;
                                }
                                else if (i == 7)
                                {
                                    Port7CycleTimeSelectIndex = j;
                                }
                            }
                        }
                    }
                }
                    ));
        }

        /// <summary>
        /// Within this class, it is set only through SetMasImage, on the UI thread.
        /// </summary>
        public BitmapImage MasImage { get { return this._MasImage; } set { SetProperty(ref this._MasImage, value); } }
        private BitmapImage _MasImage;
        /// <summary>
        /// Set from the Permissions app setting in initial().
        /// </summary>
        public bool CycleTimeState { get { return this._CycleTimeState; } set { SetProperty(ref this._CycleTimeState, value); } }
        private bool _CycleTimeState;
        /// <summary>
        /// Filled from reply key "0010", one element per space-separated part.
        /// </summary>
        public string[] MacInfomation { get { return this._MacInfomation; } set { SetProperty(ref this._MacInfomation, value); } }
        private string[] _MacInfomation;
        /// <summary>
        /// Starts from ClassHelper.orderno and is replaced by reply key "0001"; hardwarerev and
        /// firmwarerev follow with keys "0002" and "0003".
        /// </summary>
        public string orderno { get { return this._orderno; } set { SetProperty(ref this._orderno, value); } }
        private string _orderno;
        public string hardwarerev { get { return this._hardwarerev; } set { SetProperty(ref this._hardwarerev, value); } }
        private string _hardwarerev;
        public string firmwarerev { get { return this._firmwarerev; } set { SetProperty(ref this._firmwarerev, value); } }
        private string _firmwarerev;
        /// <summary>
        /// Built in initial() from ClassHelper.NetInfomation or from reply key "0011"; subnetmask
        /// and gateway take the same two paths.
        /// </summary>
        public string ipaddress { get { return this._ipaddress; } set { SetProperty(ref this._ipaddress, value); } }
        private string _ipaddress;
        public string subnetmask { get { return this._subnetmask; } set { SetProperty(ref this._subnetmask, value); } }
        private string _subnetmask;
        public string gateway { get { return this._gateway; } set { SetProperty(ref this._gateway, value); } }
        private string _gateway;
        /// <summary>
        /// The setter can replace the whole list, but GetCycleTimeCommand's thresholds 4 and 19,
        /// its parsing of Value and SetDisplayData's matching all assume the list built in
        /// _CycleTimerparameter.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> CycleTimerparameter { get { return this._CycleTimerparameter; } set { SetProperty(ref this._CycleTimerparameter, value); } }
        //选择CycleTime设置的指令
        public ICommand CycleTimeReadCmd { get; private set; }
        /// <summary>
        /// Both commands are created in the constructor, and their private setters keep them from
        /// being replaced from outside.
        /// </summary>
        public ICommand CycleTimeWriteCmd { get; private set; }
        /// <summary>
        /// Selected index into CycleTimerparameter for port 0. SetDisplayData writes it, and
        /// GetCycleTimeCommand reads it to fill slot 24. It stays 0, the "automatic" entry, until
        /// set.
        /// </summary>
        public int Port0CycleTimeSelectIndex { get { return this._Port0CycleTimeSelectIndex; } set { SetProperty(ref this._Port0CycleTimeSelectIndex, value); } }
        int _Port0CycleTimeSelectIndex;
        /// <summary>
        /// Ports 1 to 7 follow the same pattern and feed slots 48 through 192, in steps of 24.
        /// </summary>
        public int Port1CycleTimeSelectIndex { get { return this._Port1CycleTimeSelectIndex; } set { SetProperty(ref this._Port1CycleTimeSelectIndex, value); } }
        int _Port1CycleTimeSelectIndex;
        public int Port2CycleTimeSelectIndex { get { return this._Port2CycleTimeSelectIndex; } set { SetProperty(ref this._Port2CycleTimeSelectIndex, value); } }
        int _Port2CycleTimeSelectIndex;
        public int Port3CycleTimeSelectIndex { get { return this._Port3CycleTimeSelectIndex; } set { SetProperty(ref this._Port3CycleTimeSelectIndex, value); } }
        int _Port3CycleTimeSelectIndex;
        public int Port4CycleTimeSelectIndex { get { return this._Port4CycleTimeSelectIndex; } set { SetProperty(ref this._Port4CycleTimeSelectIndex, value); } }
        int _Port4CycleTimeSelectIndex;
        public int Port5CycleTimeSelectIndex { get { return this._Port5CycleTimeSelectIndex; } set { SetProperty(ref this._Port5CycleTimeSelectIndex, value); } }
        int _Port5CycleTimeSelectIndex;
        public int Port6CycleTimeSelectIndex { get { return this._Port6CycleTimeSelectIndex; } set { SetProperty(ref this._Port6CycleTimeSelectIndex, value); } }
        int _Port6CycleTimeSelectIndex;
        public int Port7CycleTimeSelectIndex { get { return this._Port7CycleTimeSelectIndex; } set { SetProperty(ref this._Port7CycleTimeSelectIndex, value); } }
        int _Port7CycleTimeSelectIndex;
    }
}
