/*
 * Reads and writes the Safe State settings for PIN 4 and PIN 2 and shows device information that
 * arrives over the shared ClassHelper events. The constructor subscribes GetBytes to raw replies.
 * GetBytes routes each reply by a two-byte code to the order number, revisions, IP settings, MAC
 * text or the sixteen safe-state index properties. PinRead and PinWrite send IO-Link commands
 * through TcpHelper. PinWrite packs the index properties back into bits with GetPinCommandData, so
 * the two-bit codes "00", "01" and "10" must stay in step with SetSafeState.
 */
using ZaldeVia.Models;
using ZaldeVia.MVVM;
using ZaldeVia.MVVM.Command;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using ZaldeVia.Common;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace ZaldeVia.ViewModel
{
    public class SafeStateVM : ViewModelBase
    {
        /// <summary>
        /// Drop-down items shared by all sixteen PIN 4 and PIN 2 selectors; the int values 0, 1 and
        /// 2 are the numbers SetSafeState writes and GetPinCommandData turns back into the codes
        /// "00", "01" and "10".
        /// </summary>
        ObservableCollection<KeyValuePair<string, int>> _pin4safestates = new ObservableCollection<KeyValuePair<string, int>>() {
                 new KeyValuePair<string, int>("0", 0),
                 new KeyValuePair<string, int>("1", 1),
                 new KeyValuePair<string, int>("Last Value", 2),
              };       
        #region ICommand

        /// <summary>
        /// Sends the current selections to the device through PinWrite.
        /// </summary>
        public ICommand PinWriteCmd { get; private set; }

        /// <summary>
        /// Asks the device for its current safe states through PinRead; the reply comes back
        /// through GetBytes under code "0100".
        /// </summary>
        public ICommand PinReadCmd { get; private set; }

        #endregion
        #region Private

        BitmapImage _MasImage;
        string[] _MacInfomation;
        /// <summary>
        /// Set once by Initial from the Permissions app setting.
        /// </summary>
        bool _SafeState;
        string _orderno;
        string _hardwarerev;
        string _firmwarerev;
        string _ipaddress;
        string _subnetmask;
        string _gateway;
        /// <summary>
        /// Selector values for the eight PIN 4 slots, then the eight PIN 2 slots; each holds 0, 1
        /// or 2 from a reply, or the user's choice, and GetPinCommandData reads them all when
        /// writing.
        /// </summary>
        int _Pin4Zeroindex;
        int _Pin4oneindex;
        int _Pin4twoindex;
        int _Pin4threeindex;
        int _Pin4fourindex;
        int _Pin4fiveindex;
        int _Pin4sixindex;
        int _Pin4sevenindex;
        int _Pin2Zeroindex;
        int _Pin2oneindex;
        int _Pin2twoindex;
        int _Pin2threeindex;
        int _Pin2fourindex;
        int _Pin2fiveindex;
        int _Pin2sixindex;
        int _Pin2sevenindex;

        #endregion

        #region Properties
        public BitmapImage MasImage
        {
            get { return _MasImage; }
            set { SetProperty(ref _MasImage, value); }
        }
        /// <summary>
        /// 查詢內容
        /// </summary>
        public string[] MacInfomation
        {
            get { return _MacInfomation; }
            set { SetProperty(ref _MacInfomation, value); }
        }

        /// <summary>
        /// Safe State 权限
        /// </summary>
        public bool SafeState
        {
            get { return _SafeState; }
            set { SetProperty(ref _SafeState, value); }
        }
        /// <summary>
        /// OrderNo
        /// </summary>
        public string orderno
        {
            get { return _orderno; }
            set { SetProperty(ref _orderno, value); }
        }
        /// <summary>
        /// HardwareRevision
        /// </summary>
        public string hardwarerev
        {
            get { return _hardwarerev; }
            set { SetProperty(ref _hardwarerev, value); }
        }
        /// <summary>
        /// FirmwareRevision
        /// </summary>
        public string firmwarerev
        {
            get { return _firmwarerev; }
            set { SetProperty(ref _firmwarerev, value); }
        }
        /// <summary>
        /// IP
        /// </summary>
        public string ipaddress
        {
            get { return _ipaddress; }
            set { SetProperty(ref _ipaddress, value); }
        }
        /// <summary>
        /// SubnetMask
        /// </summary>
        public string subnetmask
        {
            get { return _subnetmask; }
            set { SetProperty(ref _subnetmask, value); }
        }
        /// <summary>
        /// DefaultGateway
        /// </summary>
        public string gateway
        {
            get { return _gateway; }
            set { SetProperty(ref _gateway, value); }
        }
        /// <summary>
        /// PIN 2/4 Safe State下拉選項
        /// </summary>
        public ObservableCollection<KeyValuePair<string,int>> pin4safestates
        {
            get
            {
                return _pin4safestates;
            }
            set { SetProperty(ref _pin4safestates,value);}
        }

        public int Pin4Zeroindex
        {
            get { return _Pin4Zeroindex; }
            set { SetProperty(ref _Pin4Zeroindex, value); }
        }

        public int Pin4oneindex
        {
            get { return _Pin4oneindex; }
            set { SetProperty(ref _Pin4oneindex, value); }
        }

        public int Pin4twoindex
        {
            get { return _Pin4twoindex; }
            set { SetProperty(ref _Pin4twoindex, value); }
        }

        public int Pin4threeindex
        {
            get { return _Pin4threeindex; }
            set { SetProperty(ref _Pin4threeindex, value); }
        }

        public int Pin4fourindex
        {
            get { return _Pin4fourindex; }
            set { SetProperty(ref _Pin4fourindex, value); }
        }

        public int Pin4fiveindex
        {
            get { return _Pin4fiveindex; }
            set { SetProperty(ref _Pin4fiveindex, value); }
        }

        public int Pin4sixindex
        {
            get { return _Pin4sixindex; }
            set { SetProperty(ref _Pin4sixindex, value); }
        }

        public int Pin4sevenindex
        {
            get { return _Pin4sevenindex; }
            set { SetProperty(ref _Pin4sevenindex, value); }
        }

        public int Pin2Zeroindex
        {
            get { return _Pin2Zeroindex; }
            set { SetProperty(ref _Pin2Zeroindex, value); }
        }

        public int Pin2oneindex
        {
            get { return _Pin2oneindex; }
            set { SetProperty(ref _Pin2oneindex, value); }
        }

        public int Pin2twoindex
        {
            get { return _Pin2twoindex; }
            set { SetProperty(ref _Pin2twoindex, value); }
        }

        public int Pin2threeindex
        {
            get { return _Pin2threeindex; }
            set { SetProperty(ref _Pin2threeindex, value); }
        }

        public int Pin2fourindex
        {
            get { return _Pin2fourindex; }
            set { SetProperty(ref _Pin2fourindex, value); }
        }

        public int Pin2fiveindex
        {
            get { return _Pin2fiveindex; }
            set { SetProperty(ref _Pin2fiveindex, value); }
        }

        public int Pin2sixindex
        {
            get { return _Pin2sixindex; }
            set { SetProperty(ref _Pin2sixindex, value); }
        }

        public int Pin2sevenindex
        {
            get { return _Pin2sevenindex; }
            set { SetProperty(ref _Pin2sevenindex, value); }
        }
      

        #endregion

        /// <summary>
        /// Initial runs first so SafeState is set before any reply can arrive through the events
        /// subscribed below.
        /// </summary>
        public SafeStateVM()
        {
            Initial();
            // Every raw reply from the shared helper goes to GetBytes; the handlers stay attached
            // for the life of the helper's events.
            ClassHelper._SendBytes += GetBytes;
            ClassHelper._MasImage += SetMasImage;

            PinWriteCmd = new RelayCommand(PinWrite, false);
            PinReadCmd = new RelayCommand(PinRead, false);
        }

        /// <summary>
        /// Only the bitmap is used; the ProductPicture argument is not read here.
        /// </summary>
        private void SetMasImage(BitmapImage bitmapImage, ProductPicture productPicture)
        {
            // Invoke runs the assignment on the UI dispatcher thread, so the change notification
            // for the bound image is raised there.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MasImage = bitmapImage;
            });
        }


        #region Mas回傳大量資訊方法
        /// <param name="bytes"></param>
        private void GetBytes(Byte[] bytes)
        {
            // Each byte becomes one string entry so the reply code can be built from text.
            var str = ClassHelper.ByteToStringArry(bytes);
            // Byte 5 is placed before byte 4 to form the key, so bytes 4 = "01" and 5 = "00" give
            // "0001", the order number.
            switch (str[5] + str[4])
            {
                case "0001":
                    orderno = ClassHelper.Getdisplaydata(bytes);
                    break;
                case "0002":
                    hardwarerev = ClassHelper.Getdisplaydata(bytes);
                    break;
                case "0003":
                    firmwarerev = ClassHelper.Getdisplaydata(bytes);
                    break;
                case "0100":
                    // The decimal text of bytes[1] is parsed as hexadecimal, so only a byte value
                    // of 3 equals 3 and stops the handler before the safe states are parsed.
                    if (Convert.ToInt32(bytes[1].ToString(), 16).Equals(3)) return;
                    var value = ClassHelper.Getdisplaydata(bytes);
                    // Expects text shaped like "x~A_B", where A and B are dot-separated lists for
                    // PIN 4 and PIN 2; a reply without '~' or '_' throws IndexOutOfRangeException
                    // here.
                    var result = value.Split('~')[1].Split('_');
                    var Pin4result = result[0].Split('.');
                    var Pin2result = result[1].Split('.');
                    SetSafeState(Pin4result, Pin2result);
                    break;
                case "0011":
                    var infomation = ClassHelper.Getdisplaydata(bytes).Split('.');
                    // At least twelve dot-separated parts are needed; shorter data leaves the
                    // three address properties unchanged.
                    if (infomation.Length > 11)
                    {
                        ipaddress = infomation[3] + "." + infomation[2] + "." + infomation[1] + "." + infomation[0];
                        subnetmask = infomation[7] + "." + infomation[6] + "." + infomation[5] + "." + infomation[4];
                        gateway = infomation[11] + "." + infomation[10] + "." + infomation[9] + "." + infomation[8];
                    }
                    break;
                case "0010":
                    // The MAC text is kept as its space-separated pieces.
                    MacInfomation = ClassHelper.Getdisplaydata(bytes).Split(' ');
                    break;
            }
        }

        #endregion

        #region 方法
        /// <summary>
        /// 讀取Command
        /// </summary>
        private void PinRead()
        {
            // Function "01" on register "0100" reads the safe states; the answer is handled in
            // GetBytes.
            TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "0100"));
        }
        /// <summary>
        /// 設置Command
        /// </summary>
        private void PinWrite()
        {
            //PIN2和PIN4的SafeState
            TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05","0100", GetPinCommandData()));
        }
        /// <summary>
        /// 讀取值轉換成下拉選項
        /// </summary>
        /// <param name="Pin4SelectindexData">PIN4数据</param>
        /// <param name="Pin2SelectindexData">Pin2数据</param>
        private void SetSafeState(string[] Pin4SelectindexData,string[] Pin2SelectindexData)
        {
            // Returns early only when all three values are null; one null array alone still
            // reaches the loop and throws NullReferenceException.
            if (ClassHelper.Pin4SafeState == null && Pin4SelectindexData == null && Pin2SelectindexData == null) return;
            // Both arrays need at least eight entries. Entry i fills slot 7 − i, so entry 7 goes
            // to the Zero selector and entry 0 to the seven selector, the same order
            // GetPinCommandData uses when it builds its strings.
            for (int i = 7; i > -1; i--)
            {
                #region PIN4 SafeState
                // Codes "00", "01" and "10" map to selector values 0, 1 and 2; any other code
                // leaves that slot's property as it was.
                switch (Pin4SelectindexData[i])
                {
                    case "00":
                        if (i == 7) Pin4Zeroindex = 0;
                        else if (i == 6) Pin4oneindex = 0;
                        else if (i == 5) Pin4twoindex = 0;
                        else if (i == 4) Pin4threeindex = 0;
                        else if (i == 3) Pin4fourindex = 0;
                        else if (i == 2) Pin4fiveindex = 0;
                        else if (i == 1) Pin4sixindex = 0;
                        else if (i == 0) Pin4sevenindex = 0;
                        break;
                    case "01":
                        if (i == 7) Pin4Zeroindex = 1;
                        else if (i == 6) Pin4oneindex = 1;
                        else if (i == 5) Pin4twoindex = 1;
                        else if (i == 4) Pin4threeindex = 1;
                        else if (i == 3) Pin4fourindex = 1;
                        else if (i == 2) Pin4fiveindex = 1;
                        else if (i == 1) Pin4sixindex = 1;
                        else if (i == 0) Pin4sevenindex = 1;
                        break;
                    case "10":
                        if (i == 7) Pin4Zeroindex = 2;
                        else if (i == 6) Pin4oneindex = 2;
                        else if (i == 5) Pin4twoindex = 2;
                        else if (i == 4) Pin4threeindex = 2;
                        else if (i == 3) Pin4fourindex = 2;
                        else if (i == 2) Pin4fiveindex = 2;
                        else if (i == 1) Pin4sixindex = 2;
                        else if (i == 0) Pin4sevenindex = 2;
                        break;

                }
                #endregion
                #region Pin2
                // PIN 2 uses the same entry-to-slot order and code mapping as PIN 4 above.
                switch (Pin2SelectindexData[i])
                {
                    case "00":
                        if (i == 7) Pin2Zeroindex = 0;
                        else if (i == 6) Pin2oneindex = 0;
                        else if (i == 5) Pin2twoindex = 0;
                        else if (i == 4) Pin2threeindex = 0;
                        else if (i == 3) Pin2fourindex = 0;
                        else if (i == 2) Pin2fiveindex = 0;
                        else if (i == 1) Pin2sixindex = 0;
                        else if (i == 0) Pin2sevenindex = 0;
                        break;
                    case "01":
                        if (i == 7) Pin2Zeroindex = 1;
                        else if (i == 6) Pin2oneindex = 1;
                        else if (i == 5) Pin2twoindex = 1;
                        else if (i == 4) Pin2threeindex = 1;
                        else if (i == 3) Pin2fourindex = 1;
                        else if (i == 2) Pin2fiveindex = 1;
                        else if (i == 1) Pin2sixindex = 1;
                        else if (i == 0) Pin2sevenindex = 1;
                        break;
                    case "10":
                        if (i == 7) Pin2Zeroindex = 2;
                        else if (i == 6) Pin2oneindex = 2;
                        else if (i == 5) Pin2twoindex = 2;
                        else if (i == 4) Pin2threeindex = 2;
                        else if (i == 3) Pin2fourindex = 2;
                        else if (i == 2) Pin2fiveindex = 2;
                        else if (i == 1) Pin2sixindex = 2;
                        else if (i == 0) Pin2sevenindex = 2;
                        break;

                }
                #endregion
            }
        }

        /// <summary>
        /// 獲取寫入SFP
        /// </summary>
        /// <returns></returns>
        private List<string[]> GetPinCommandData()
        {
            // When no device is connected, null is returned and passed on as the command data.
            if (!ClassHelper.IsConnected) return null;
            // Filled from ClassHelper.Pin4Datas for bytes 0 and 1 and from ClassHelper.Pin2Datas
            // for bytes 2 and 3.
            byte[] Pin4SafeState = new byte[4];
            byte[] PinConfigureSFPData = new byte[4];
            // Zeroed payload of 216 entries; only the cycle-time slots at 24, 48, … 192 are
            // written below.
            string[] PinCommandData = ClassHelper.ByteToStringArry(new byte[216]);
            // D is reused from one byte to the next and is not reset; each packing loop writes bit
            // positions 0 through 7 again.
            byte D = (byte)00;
            List<string[]> PinSFPList = new List<string[]>();
            int PinSend = 0;
            #region 設置SafeState
            // Packs entries 7 down to 4, two characters each, into one byte: entry 7's char[1]
            // goes to bit 0, its char[0] to bit 1, entry 6's char[1] to bit 2, and so on up to
            // entry 4's char[0] at bit 7.
            for (int i = 7;i > 3; i--)
            {     
                char[] list = ClassHelper.Pin4Datas[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    // A bit is set only for the character '1'; a non-digit character makes
                    // int.Parse throw FormatException, and entries shorter than two characters
                    // throw IndexOutOfRangeException.
                    bool Bit1Orig = int.Parse(list[j].ToString()) == 1 ? true : false;
                    D = ClassHelper.SetbitValue(D, PinSend, Bit1Orig);
                    PinSend++;
                }
            }
            Pin4SafeState[0] = D;
            int PinSendOne = 0;
            // Entries 3 down to 0 fill the second byte with the same bit order.
            for (int i = 3; i > -1; i--)
            {
                char[] list = ClassHelper.Pin4Datas[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {

                    bool Bit1Orig = int.Parse(list[j].ToString()) == 1 ? true : false;
                    D = ClassHelper.SetbitValue(D, PinSendOne, Bit1Orig);
                    PinSendOne++;
                }
            }
            Pin4SafeState[1] = D;
            int PinSendTwo = 0;
            // Bytes 2 and 3 repeat the same packing for ClassHelper.Pin2Datas.
            for (int i = 7; i > 3; i--)
            {
                char[] list = ClassHelper.Pin2Datas[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool Bit1Orig = int.Parse(list[j].ToString()) == 1 ? true : false;
                    D = ClassHelper.SetbitValue(D, PinSendTwo, Bit1Orig);
                    PinSendTwo++;
                }
            }
            Pin4SafeState[2] = D;
            int PinSendThree = 0;
            for (int i = 3; i > -1; i--)
            {
                char[] list = ClassHelper.Pin2Datas[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool Bit1Orig = int.Parse(list[j].ToString()) == 1 ? true : false;
                    D = ClassHelper.SetbitValue(D, PinSendThree, Bit1Orig);
                    PinSendThree++;
                }
            }
            Pin4SafeState[3] = D;
            // Built from the seven slot down to the Zero slot, so after splitting, index 0 is the
            // seven slot and index 7 is the Zero slot. This matches the entry order SetSafeState
            // reads.
            var Pin4SafeStateStr = Pin4sevenindex.ToString() + "." +Pin4sixindex.ToString() + "." + Pin4fiveindex.ToString() + "." + Pin4fourindex.ToString() + "." + Pin4threeindex.ToString() + "." + Pin4twoindex.ToString() + "." + Pin4oneindex.ToString() + "." + Pin4Zeroindex.ToString();
            var Pin2SafeStateStr = Pin2sevenindex.ToString() + "." +Pin2sixindex.ToString() + "." + Pin2fiveindex.ToString() + "." + Pin2fourindex.ToString() + "." + Pin2threeindex.ToString() + "." + Pin2twoindex.ToString() + "." + Pin2oneindex.ToString() + "." + Pin2Zeroindex.ToString();

            var Pin4SafeStateArry = Pin4SafeStateStr.Split('.');
            var Pin2SafeStateArry = Pin2SafeStateStr.Split('.');
            // Each selector value becomes its two-bit code: 0 becomes "00", 1 becomes "01", 2
            // becomes "10" and 3 becomes "11". Other values keep their digit, which makes list[1]
            // below throw.
            for (int i = 0; i < Pin4SafeStateArry.Length; i++)
            {
                if (int.Parse(Pin4SafeStateArry[i]) == 0)
                    Pin4SafeStateArry[i] = "00";
                else if (int.Parse(Pin4SafeStateArry[i]) == 1)
                    Pin4SafeStateArry[i] = "01";
                else if (int.Parse(Pin4SafeStateArry[i]) == 2)
                    Pin4SafeStateArry[i] = "10";
                else if (int.Parse(Pin4SafeStateArry[i]) == 3)
                    Pin4SafeStateArry[i] = "11";
            }
            for (int i = 0; i < Pin2SafeStateArry.Length; i++)
            {
                if (int.Parse(Pin2SafeStateArry[i]) == 0)
                    Pin2SafeStateArry[i] = "00";
                else if (int.Parse(Pin2SafeStateArry[i]) == 1)
                    Pin2SafeStateArry[i] = "01";
                else if (int.Parse(Pin2SafeStateArry[i]) == 2)
                    Pin2SafeStateArry[i] = "10";
                else if (int.Parse(Pin2SafeStateArry[i]) == 3)
                    Pin2SafeStateArry[i] = "11";
            }
            // Same bit packing as above, now from the selectors. For example, Pin4Zeroindex = 2
            // gives index 7 = "10", so bit 0 is clear and bit 1 is set.
            int Pin4PinconfigureSend = 0;
            for (int i = 7; i > 3; i--)
            {
                char[] list = Pin4SafeStateArry[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool Bit1Orig = int.Parse(list[j].ToString()) == 1 ? true : false;
                    D = ClassHelper.SetbitValue(D, Pin4PinconfigureSend, Bit1Orig);
                    Pin4PinconfigureSend++;
                }
            }
            PinConfigureSFPData[0] = D;
            int Pin4PinconfigureSendOne = 0;
            for (int i = 3; i > -1; i--)
            {
                char[] list = Pin4SafeStateArry[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool Bit1Orig = int.Parse(list[j].ToString()) == 1 ? true : false;
                    D = ClassHelper.SetbitValue(D, Pin4PinconfigureSendOne, Bit1Orig);
                    Pin4PinconfigureSendOne++;
                }
            }
            PinConfigureSFPData[1] = D;
            int Pin2PinconfigureSend = 0;
            for (int i = 7; i > 3; i--)
            {
                char[] list = Pin2SafeStateArry[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool Bit1Orig = int.Parse(list[j].ToString()) == 1 ? true : false;
                    D = ClassHelper.SetbitValue(D, Pin2PinconfigureSend, Bit1Orig);
                    Pin2PinconfigureSend++;
                }
            }
            PinConfigureSFPData[2] = D;
            int Pin2PinconfigureSendOne = 0;
            for (int i = 3; i > -1; i--)
            {
                char[] list =  Pin2SafeStateArry[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool Bit1Orig = int.Parse(list[j].ToString()) == 1 ? true : false;
                    D = ClassHelper.SetbitValue(D, Pin2PinconfigureSendOne, Bit1Orig);
                    Pin2PinconfigureSendOne++;
                }
            }
            // Cycle times are '!'-separated texts such as "10ms"; only the first eight parts are
            // used, and part i goes to payload index 24 × (i + 1).
            var cyclesplit = ClassHelper.CycleTimeString.Split('!');
            var cycletimestr = string.Empty;
            for (int i = 0; i < cyclesplit.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        cycletimestr = ClassHelper.GetCycleTimeData(cyclesplit[i].Replace("ms", ""));
                        // GetCycleTimeData returns a binary string, which is turned into lowercase
                        // hex and padded to two characters: binary "1010" gives 10, then "a", then
                        // "0a".
                        PinCommandData[24] = Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16) : Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16);
                        break;
                    case 1:
                        cycletimestr = ClassHelper.GetCycleTimeData(cyclesplit[i].Replace("ms", ""));
                        PinCommandData[48] = Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16) : Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16);
                        break;
                    case 2:
                        cycletimestr = ClassHelper.GetCycleTimeData(cyclesplit[i].Replace("ms", ""));
                        PinCommandData[72] = Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16) : Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16);
                        break;
                    case 3:
                        cycletimestr = ClassHelper.GetCycleTimeData(cyclesplit[i].Replace("ms", ""));
                        PinCommandData[96] = Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16) : Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16);
                        break;
                    case 4:
                        cycletimestr = ClassHelper.GetCycleTimeData(cyclesplit[i].Replace("ms", ""));
                        PinCommandData[120] = Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16) : Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16);
                        break;
                    case 5:
                        cycletimestr = ClassHelper.GetCycleTimeData(cyclesplit[i].Replace("ms", ""));
                        PinCommandData[144] = Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16) : Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16);
                        break;
                    case 6:
                        cycletimestr = ClassHelper.GetCycleTimeData(cyclesplit[i].Replace("ms", ""));
                        PinCommandData[168] = Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16) : Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16);
                        break;
                    case 7:
                        cycletimestr = ClassHelper.GetCycleTimeData(cyclesplit[i].Replace("ms", ""));
                        PinCommandData[192] = Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16) : Convert.ToString(Convert.ToInt32(cycletimestr, 2), 16);
                        break;
                }
            }
            // D is not changed by the cycle-time loop, so it still holds the last PIN 2 byte
            // packed above.
            PinConfigureSFPData[3] = D;
            #endregion
            // Hands the new configuration bytes to the shared helper before the command is sent.
            ClassHelper.UpdateClassHelper(PinConfigureSFPData, "SafeStateVM");
            // The command data holds three arrays in order: the bytes from ClassHelper's stored
            // pin data, the bytes from the selectors, and the 216-entry payload with cycle times.
            PinSFPList.Add(ClassHelper.ByteToStringArry(Pin4SafeState));
            PinSFPList.Add(ClassHelper.ByteToStringArry(PinConfigureSFPData));
            PinSFPList.Add(PinCommandData);
            return PinSFPList; 
        }
        /// <summary>
        /// 初始赋值权限
        /// </summary>
        private void Initial()
        {
            //access note: [0]Information 1[Setting] 2[SafeState] 3[Mono/MAS] 
            SafeState = System.Configuration.ConfigurationManager.AppSettings["Permissions"].Split(',')[2].Equals("1") ? true : false;
        }
        #endregion 
    }
}
