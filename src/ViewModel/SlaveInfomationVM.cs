using ZaldeVia.Common;
using ZaldeVia.Library.Controls;
using ZaldeVia.Models;
using ZaldeVia.MVVM;
using ZaldeVia.MVVM.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MessageBox = ZaldeVia.Library.Controls.MessageBox;

namespace ZaldeVia.ViewModel
{
    /// <summary>
    /// IODLink 从站
    /// </summary>
    public class SlaveInfomationVM : ViewModelBase
    {
        /// <summary>
        /// 弹窗
        /// </summary>
        private bool _PopShow = false;
        /// <summary>
        /// 数据显示转换
        /// </summary>
        private bool _ToAscii = false;
        /// <summary>
        /// 超级管理人员
        /// </summary>
        private bool _SlaveState;
        /// <summary>
        /// 模块扩展
        /// </summary>
        private int _Expand;
        /// <summary>
        /// 本地插拔型模块
        /// </summary>
        private int _SixorEight;
        /// <summary>
        /// 不带2号脚模块
        /// </summary>
        private int _NonePinTwo;

        /// <summary>
        /// 弹窗
        /// </summary>
        public bool PopShow { get => _PopShow; set { SetProperty(ref _PopShow, value); } }

        /// <summary>
        /// 数据显示转换
        /// </summary>
        public bool ToAscii { get => _ToAscii; set { SetProperty(ref _ToAscii, value); } }

        /// <summary>
        /// 文件本地路径集合
        /// </summary>
        public ObservableCollection<LocalFileinformation> LocalFileinformations { get => _LocalFileinformations; set { SetProperty(ref _LocalFileinformations, value); } }

        private ObservableCollection<LocalFileinformation> _LocalFileinformations = new ObservableCollection<LocalFileinformation>();
        /// <summary>
        /// 从站页面显示状态
        /// </summary>
        private int _SlavePageVis = 2;
        /// <summary>
        /// 从站页面显示状态
        /// </summary>
        public int SlavePageVis { get => _SlavePageVis; set { SetProperty(ref _SlavePageVis, value); } }
        /// <summary>
        /// 超级管理人员
        /// </summary>
        public bool SlaveState { get => _SlaveState; set { SetProperty(ref _SlaveState, value); } }
        /// <summary>
        /// 固件进度
        /// </summary>
        private string _FirProgress;
        /// <summary>
        /// 模块扩展
        /// </summary>
        public int Expand { get => _Expand; set { SetProperty(ref _Expand, value); } }
        /// <summary>
        /// 产品图片
        /// </summary>
        public List<ProductPicture> ProductList { get => _ProductList; set { SetProperty(ref _ProductList, value); } }
        /// <summary>
        /// 从站信息
        /// </summary>
        private SlaveInfomation _SlaveInfomation;
        /// <summary>
        /// 产品图片
        /// </summary>
        private List<ProductPicture> _ProductList = new List<ProductPicture>();

        public Image ProductImage { get => _ProductImage; set { SetProperty(ref _ProductImage, value); } }

        private Image _ProductImage = new Image();

        public int ImageTag { get => _ImageTag; set { SetProperty(ref _ImageTag, value); } }

        /// <summary>
        /// 是否是表贴型IO模块
        /// </summary>
        public int SixorEight { get => _SixorEight; set { SetProperty(ref _SixorEight, value); } }

        /// <summary>
        /// 2号脚模块
        /// </summary>
        public int NonePinTwo { get => _NonePinTwo; set { SetProperty(ref _NonePinTwo, value); } }

        private int _ImageTag = 1;

        public string FirProgress
        {
            get => _FirProgress;
            set
            {
                SetProperty(ref _FirProgress, value);
            }
        }

        public SlaveInfomation SlaveInfomation
        {
            get => _SlaveInfomation;
            set
            {
                SetProperty(ref _SlaveInfomation, value);
            }
        }


        /// <summary>
        /// This single Output entry is shared by the add and remove calls in SetDisplayData.
        /// </summary>
        private KeyValuePair<string, int>
        OutputKeyvalue = new KeyValuePair<string, int>("Output", 2);

        /// <summary>
        /// 引脚参数配置
        /// </summary>
        public ObservableCollection<KeyValuePair<string, int>> Pinconfigurationparameter { get => _Pinconfigurationparameter; set => SetProperty(ref _Pinconfigurationparameter, value); }

        /// <summary>
        /// The combo values match the pin codes: 0 is normally open input, 1 is normally close
        /// input, and 2 (Output) is added per product.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, int>>
            _Pinconfigurationparameter = new ObservableCollection<KeyValuePair<string, int>>
             {
                    new KeyValuePair<string, int>("Normally open input", 0),
                    new KeyValuePair<string, int>("Normally close input", 1)
             };


        public string Index
        {
            get => _Index;
            set
            {
                SetProperty(ref _Index, value);
            }
        }
        public string SubIndex
        {
            get => _SubIndex;
            set
            {
                SetProperty(ref _SubIndex, value);

            }
        }
        public string SF
        {
            get => _SF;
            set
            {
                SetProperty(ref _SF, value);
            }
        }

        public string Sfour
        {
            get => _Sfour;
            set
            {
                SetProperty(ref _Sfour, value);

            }
        }

        public string Data
        {
            set
            {
                SetProperty(ref _Data, value);
            }
            get => _Data;
        }
        public int Pin1index { get => _Pin1index; set { SetProperty(ref _Pin1index, value); } }
        public int Pin2index { get => _Pin2index; set { SetProperty(ref _Pin2index, value); } }
        public int Pin3index { get => _Pin3index; set { SetProperty(ref _Pin3index, value); } }
        public int Pin4index { get => _Pin4index; set { SetProperty(ref _Pin4index, value); } }
        public int Pin5index { get => _Pin5index; set { SetProperty(ref _Pin5index, value); } }
        public int Pin6index { get => _Pin6index; set { SetProperty(ref _Pin6index, value); } }
        public int Pin7index { get => _Pin7index; set { SetProperty(ref _Pin7index, value); } }
        public int Pin8index { get => _Pin8index; set { SetProperty(ref _Pin8index, value); } }
        public int Pin9index { get => _Pin9index; set { SetProperty(ref _Pin9index, value); } }
        public int Pin10index { get => _Pin10index; set { SetProperty(ref _Pin10index, value); } }
        public int Pin11index { get => _Pin11index; set { SetProperty(ref _Pin11index, value); } }
        public int Pin12index { get => _Pin12index; set { SetProperty(ref _Pin12index, value); } }
        public int Pin13index { get => _Pin13index; set { SetProperty(ref _Pin13index, value); } }
        public int Pin14index { get => _Pin14index; set { SetProperty(ref _Pin14index, value); } }
        public int Pin15index { get => _Pin15index; set { SetProperty(ref _Pin15index, value); } }
        public int Pin16index { get => _Pin16index; set { SetProperty(ref _Pin16index, value); } }

        /// <summary>
        /// 索引读取命令
        /// </summary>
        public ICommand IndexReadCmd { get; private set; }
        /// <summary>
        /// 索引写命令
        /// </summary>
        public ICommand IndexWriteCmd { get; private set; }
        /// <summary>
        /// 引脚写命令
        /// </summary>
        public ICommand PinWriteCmd { get; private set; }
        /// <summary>
        /// 引脚读命令
        /// </summary>
        public ICommand PinReadCmd { get; private set; }
        /// <summary>
        /// 从站切换
        /// </summary>
        public ICommand ChangeSlaveCmd { get; private set; }
        /// <summary>
        /// 显示转换ASCII
        /// </summary>
        public ICommand HextoDisplayCmd { get; private set; }
        /// <summary>
        /// 实时显示
        /// </summary>
        public ICommand RealTimeHexCmd { get; private set; }
        /// <summary>
        /// 开始固件更新
        /// </summary>
        public ICommand FirmwareUpdataCmd { get; private set; }
        /// <summary>
        /// 本地固件更新
        /// </summary>
        public ICommand SelectFirmwareUpdataCmd { get; private set; }

        /// <summary>
        /// SuccessTiP用于判断是不是成功提示
        /// </summary>
        private int SuccessTiPShow;

        public SlaveInfomationVM()
        {
            ClassHelper._SendBytes += GetBytes;
            // Selecting a port runs on a pool thread. Data is cleared and the read is requested
            // before PortNumber is updated, so initial receives the port as a parameter.
            MainVM._SentPortNumber += (int port) =>
             {
                 Task.Factory.StartNew(() =>
                 {
                     Data = string.Empty;
                     initial(port);
                     PortNumber = port;
                     SlavePageVis = 2;
                 });
             };

            IndexReadCmd = new RelayCommand(Read);

            IndexWriteCmd = new RelayCommand(Write);

            PinWriteCmd = new RelayCommand(PinWrite);

            PinReadCmd = new RelayCommand(PinRead);

            ChangeSlaveCmd = new RelayCommand(ChangeSlave);

            HextoDisplayCmd = new RelayCommand(HextoDisplay);

            // The popup closes only after the first packet has been sent. The remaining packets
            // are driven by F0 replies.
            SelectFirmwareUpdataCmd = new RelayCommand<string>((string o) => { Task.Factory.StartNew(() => { Subcontract(new FileInfo(o)); PopShow = false; }); });

            FirmwareUpdataCmd = new RelayCommand(() => { Task.Factory.StartNew(() => { FirmwareUpdata(); }); });

            // RealTimeHex runs on the UI thread because it reads the pin selectors and writes
            // bound strings.
            RealTimeHexCmd = new RelayCommand(() => { Task.Factory.StartNew(() => { Application.Current.Dispatcher.Invoke(() => { RealTimeHex(); }); }); });
        }
        /// <summary>
        /// 固件分包发送第一包
        /// </summary>
        /// <param name="FilePath"></param>
        private void Subcontract(FileInfo FilePath)
        {
            // Every file byte is kept as a decimal string in FileStringData. The F0 handler slices
            // later packets out of this array, so it must stay populated until the transfer ends.
            byte[] bytes = ClassHelper.ReadFile(FilePath);

            FileStringData = new string[bytes.Length];

            // The packet count is the file length divided by 1000, rounded up. For example, 2500
            // bytes gives 2500 / 1000 = 2 with remainder 500, so 3 packets.
            BagNumber = ((bytes.Count() % 1000).Equals(0) ? bytes.Count() / 1000 : bytes.Count() / 1000 + 1);

            for (int i = 0; i < bytes.Length; i++)
            {
                FileStringData[i] = bytes[i].ToString();
            }

            int Partition = 1000;

            string[] StringData = new string[1004];

            if (SendNumber.Equals(BagNumber - 1))
            {
                // This applies only when the first packet is also the last one. Its payload is the
                // file length modulo 1000, or 1000 on an exact multiple, and the array shrinks to
                // the payload plus the 4 header slots.
                Partition = ((bytes.Count() % 1000).Equals(0) ? 1000 : bytes.Count() % 1000);

                StringData = new string[Partition + 4];
            }

            // The header occupies slots 0 to 3: the total packet count, 0, the sequence number of
            // this packet, and 0. The file bytes follow from slot 4.
            StringData[0] = BagNumber.ToString();

            StringData[1] = "0";

            StringData[2] = SendNumber.ToString();

            StringData[3] = "0";

            Array.ConstrainedCopy(FileStringData, 0, StringData, 4, Partition);

            // The whole array is reversed before it is handed to the command builder, so the
            // header ends up after the payload. The F0 handler reverses its packets the same way.
            TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("F0", "F000", new List<string[]> { StringData.Reverse().ToArray() }));

            // SendNumber counts packets already sent. The next F0 reply uses it both as the
            // sequence number and as the offset multiplier.
            SendNumber++;

            FirProgress = ClassHelper.resourceDictionary["Waiting"].ToString();
        }

        /// <summary>
        /// 固件从服务器更新
        /// </summary>
        private async void FirmwareUpdata()
        {
            if (ClassHelper.InternetState())
            {
                // The download target is "FirwmareEncryption/_" plus the ID. Result 1 means
                // success, 0 means failure, and 2 means the file is missing on the server.
                switch (await FtpHelper.FileDownload(ClassHelper.FtpFiles + SlaveInfomation.ProductID.Replace("\0", ""), "FirwmareEncryption" + @"/" + "_" + SlaveInfomation.ProductID.Replace("\0", "")))
                {
                    case 0:
                        Application.Current.Dispatcher.Invoke(() => { MessageBox.Show(ClassHelper.resourceDictionary["Download failed"].ToString(), true, 2300); });
                        break;

                    case 1:
                        // The local folder, FtpFiles plus the product ID, is scanned for firmware
                        // files after a successful download.
                        GetFileList(ClassHelper.FtpFiles + SlaveInfomation.ProductID.Replace("\0", ""));
                        break;

                    case 2:
                        Application.Current.Dispatcher.Invoke(() => { MessageBox.Show(ClassHelper.resourceDictionary["File not found by remote server"].ToString(), true, 2300); });
                        break;
                }
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() => { MessageBox.Show(ClassHelper.resourceDictionary["No network available"].ToString(), true, 2300); });
            }
        }

        private void GetFileList(string path)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (Directory.Exists(path))
                {
                    foreach (var item in Directory.GetFiles(path))
                    {
                        // Only files whose final extension is exactly "rom" (case-sensitive) are
                        // listed. Subfolders are searched recursively.
                        if (item.Split('.').Last().Equals("rom"))
                        {
                            LocalFileinformations.Add(new LocalFileinformation
                            {
                                FilePath = item,
                                FileName = item.Split('\\').Last(),
                            });
                        }
                    }
                    foreach (var item in Directory.GetDirectories(path))
                    {
                        GetFileList(item);
                    }
                    // The popup opens once per existing folder, including the nested ones.
                    PopShow = true;
                }
            });
        }

        /// <summary>
        /// 用于实时显示HEX
        /// </summary>
        private void RealTimeHex()
        {
            SF = string.Empty;

            Sfour = string.Empty;

            List<string[]> SlavePinOneSendData = GetSlavePinOneinfomationWriteCommand();

            // The loop starts at 4 to skip the index, subindex, 0 and byte-count entries. Each
            // byte becomes two lower-case hex digits. For example, 128 becomes "80" and 5 becomes
            // "05".
            for (int i = 4; i < SlavePinOneSendData.Count; i++)
            {
                if (Convert.ToString(int.Parse(SlavePinOneSendData[i][0]), 16).Length.Equals(1))
                {
                    SF += "0" + Convert.ToString(int.Parse(SlavePinOneSendData[i][0]), 16);
                }
                else
                {
                    SF += Convert.ToString(int.Parse(SlavePinOneSendData[i][0]), 16);
                }
            }

            List<string[]> SlavePinTwoSendData = GetSlavePinTwoinfomationWriteCommand();

            for (int i = 4; i < SlavePinTwoSendData.Count; i++)
            {
                if (Convert.ToString(int.Parse(SlavePinTwoSendData[i][0]), 16).Length.Equals(1))
                {
                    Sfour += "0" + Convert.ToString(int.Parse(SlavePinTwoSendData[i][0]), 16);
                }
                else
                {
                    Sfour += Convert.ToString(int.Parse(SlavePinTwoSendData[i][0]), 16);
                }
            }
        }

        /// <summary>
        /// 十六进制数据转换字符串
        /// </summary>
        private void HextoDisplay()
        {
            // ASCII conversion works on the text currently in Data. Switching back restores the
            // last raw hex read from the device.
            if (ToAscii)
            {
                Data = ClassHelper.HexStringToASCII(Data); //转ascii
            }
            else
            {
                Data = HexData;
            }
        }

        private string SetselectindextoHex(string Indexdata)
        {
            string _Index = string.Empty; string[] SendData = new string[1];
            string[] SendData1 = new string[1];
            string[] Index = Indexdata.Split('.');

            for (int i = 0; i < 8; i++)
            {
                if (Index[i].Equals("1"))
                {
                    SendData[0] += "1";
                }
                else
                {
                    SendData[0] += "0";
                }
            }
            SendData[0] = Convert.ToString(int.Parse(Convert.ToInt32(SendData[0], 2).ToString()), 16);

            for (int i = 8; i < 16; i++)
            {
                if (Index[i].Equals("1"))
                {
                    SendData1[0] += "1";
                }
                else
                {
                    SendData1[0] += "0";
                }
            }
            SendData1[0] = Convert.ToString(int.Parse(Convert.ToInt32(SendData1[0], 2).ToString()), 16);
            return _Index;
        }

        private void SetComboxdata(string[] strings)
        {
            // The array must be in wire bit order (Pin15, 7, 13, 5, …), the order ChangeSlave and
            // Conversion produce. Each item has to parse as an int, or the call throws.
            Pin15index = int.Parse(strings[0].ToString());
            Pin7index = int.Parse(strings[1].ToString());
            Pin13index = int.Parse(strings[2].ToString());
            Pin5index = int.Parse(strings[3].ToString());
            Pin11index = int.Parse(strings[4].ToString());
            Pin3index = int.Parse(strings[5].ToString());
            Pin9index = int.Parse(strings[6].ToString());
            Pin1index = int.Parse(strings[7].ToString());
            Pin16index = int.Parse(strings[8].ToString());
            Pin8index = int.Parse(strings[9].ToString());
            Pin14index = int.Parse(strings[10].ToString());
            Pin6index = int.Parse(strings[11].ToString());
            Pin12index = int.Parse(strings[12].ToString());
            Pin4index = int.Parse(strings[13].ToString());
            Pin10index = int.Parse(strings[14].ToString());
            Pin2index = int.Parse(strings[15].ToString());
        }

        private string SixFiveString;

        private string SixFourString;
        /// <summary>
        /// 从站切换
        /// </summary>
        private void ChangeSlave()
        {
            // Switching does nothing until index 65 has been read at least once, because both
            // branches need SixFiveString.
            if (Slave.Equals(0))
            {
                if (!string.IsNullOrEmpty(SixFiveString))
                {
                    // The current pin selection is saved as slave one before switching. When slave
                    // two has no saved selection yet, it is filled from hex characters 4 to 7 of
                    // the last read. Otherwise its saved dotted string is restored.
                    SlaveoneData = Pin15index + "." + Pin7index + "." + Pin13index + "." + Pin5index + "." + Pin11index + "." + Pin3index + "." + Pin9index + "." + Pin1index + "." + Pin16index + "." + Pin8index + "." + Pin14index + "." + Pin6index + "." + Pin12index + "." + Pin4index + "." + Pin10index + "." + Pin2index;
                    Slave = 1;
                    if (SlavetwoData.Equals(string.Empty))
                    {
                        SetEightPortDisplay(SixFiveString.Substring(4, 4), SixFourString.Substring(4, 4));
                    }
                    else
                    {
                        SetComboxdata(SlavetwoData.Split('.'));
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(SixFiveString))
                {
                    // This branch mirrors the one above: the selection is saved as slave two and
                    // the view returns to slave one, from characters 0 to 3 or from the saved
                    // string.
                    SlavetwoData = Pin15index + "." + Pin7index + "." + Pin13index + "." + Pin5index + "." + Pin11index + "." + Pin3index + "." + Pin9index + "." + Pin1index + "." + Pin16index + "." + Pin8index + "." + Pin14index + "." + Pin6index + "." + Pin12index + "." + Pin4index + "." + Pin10index + "." + Pin2index;
                    Slave = 0;
                    if (SlaveoneData.Equals(string.Empty))
                    {
                        SetEightPortDisplay(SixFiveString.Substring(0, 4), SixFourString.Substring(0, 4));
                    }
                    else
                    {
                        SetComboxdata(SlaveoneData.Split('.'));
                    }
                }
            }
        }

        /// <summary>
        /// IO状态读取
        /// </summary>
        private void PinRead()
        {
            // The address is "A1" followed by a two-digit port. For example, port 3 becomes
            // "A103", and port 12 becomes "A112". The request reads index 64, which starts the
            // 64-then-65 read chain.
            TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", PortNumber.ToString().Length.Equals(2) ? "A1" + PortNumber.ToString() : "A10" + PortNumber.ToString(), GetSlaveinfomationCommand("64")));
        }

        /// <summary>
        /// IO状态模块写
        /// </summary>
        private void PinWrite()
        {
            // Setting the flag makes the first "03" acknowledgement show the success message and
            // trigger a re-read.
            SuccessTiPShow = 1;
            // The output bits (65) go first and the normally-close bits (64) follow 600 ms later.
            // This call blocks the calling thread for that time.
            TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05", PortNumber.ToString().Length.Equals(2) ? "A1" + PortNumber.ToString() : "A10" + PortNumber.ToString(), GetSlavePinOneinfomationWriteCommand()));
            Thread.Sleep(600);
            TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05", PortNumber.ToString().Length.Equals(2) ? "A1" + PortNumber.ToString() : "A10" + PortNumber.ToString(), GetSlavePinTwoinfomationWriteCommand()));
        }

        /// <summary>
        /// This builds the index 65 write (output bits). A bit is 1 only where the pin value is 2
        /// (output). The four leading entries are the index, subindex 0, 0, and the byte count, and
        /// RealTimeHex skips exactly these four.
        /// </summary>
        private List<string[]> GetSlavePinOneinfomationWriteCommand()
        {
            List<string[]> SendData = new List<string[]>();

            string infomation = string.Empty;

            string[] ByteNumber;

            if (Expand.Equals(1))
            {
                if (Slave.Equals(0))
                {
                    // For expandable modules, the payload covers both slaves as 32 pin values,
                    // with slave one always first. The slave currently shown supplies live
                    // selector values, and the other slave comes from its saved dotted string.
                    infomation = Pin15index + "." + Pin7index + "." + Pin13index + "." + Pin5index + "." + Pin11index + "." + Pin3index + "." + Pin9index + "." + Pin1index + "." + Pin16index + "." + Pin8index + "." + Pin14index + "." + Pin6index + "." + Pin12index + "." + Pin4index + "." + Pin10index + "." + Pin2index + "." + SlavetwoData;

                    // Expandable modules send 4 data bytes: two for each slave.
                    ByteNumber = new string[] { "4" };
                }
                else
                {
                    infomation = SlaveoneData + "." + Pin15index + "." + Pin7index + "." + Pin13index + "." + Pin5index + "." + Pin11index + "." + Pin3index + "." + Pin9index + "." + Pin1index + "." + Pin16index + "." + Pin8index + "." + Pin14index + "." + Pin6index + "." + Pin12index + "." + Pin4index + "." + Pin10index + "." + Pin2index;

                    ByteNumber = new string[] { "4" };
                }
            }
            else
            {
                // A SixorEight of 0 means an 8-port product (see SetDisplayData), which uses the
                // Pin15, 7, 13, 5 bit order. Other products use the paired order in the else
                // branch.
                if (SixorEight.Equals(0))
                {
                    if (NonePinTwo.Equals(0))
                    {
                        infomation = Pin15index + "." + Pin7index + "." + Pin13index + "." + Pin5index + "." + Pin11index + "." + Pin3index + "." + Pin9index + "." + Pin1index + "." + Pin16index + "." + Pin8index + "." + Pin14index + "." + Pin6index + "." + Pin12index + "." + Pin4index + "." + Pin10index + "." + Pin2index;

                        ByteNumber = new string[] { "2" };
                    }
                    else
                    {
                        // Modules without pin 2 carry one byte, covering only the first 8 pins in
                        // bit order.
                        ByteNumber = new string[] { "1" };

                        infomation = Pin15index + "." + Pin7index + "." + Pin13index + "." + Pin5index + "." + Pin11index + "." + Pin3index + "." + Pin9index + "." + Pin1index;
                    }
                }
                else
                {
                    infomation = Pin7index + "." + Pin8index + "." + Pin5index + "." + Pin6index + "." + Pin3index + "." + Pin4index + "." + Pin1index + "." + Pin2index + "." + Pin15index + "." + Pin16index + "." + Pin13index + "." + Pin14index + "." + Pin11index + "." + Pin12index + "." + Pin9index + "." + Pin10index;
                    ByteNumber = new string[] { "2" };
                }
            }

            string[] PinData = infomation.Split('.');

            string[] firIndex = new string[1] { "65" };

            string[] secondIndex = new string[1] { "0" };

            SendData.Add(firIndex);

            SendData.Add(secondIndex);

            SendData.Add(secondIndex);

            SendData.Add(ByteNumber);

            string[] FirPinData = new string[1];

            // The 8 values are packed most-significant-bit first into a decimal byte string. For
            // example, only Pin15 as output gives "10000000", which is 128.
            for (int i = 0; i < 8; i++)
            {
                if (PinData[i].Equals("2"))
                {
                    FirPinData[0] += "1";
                }
                else
                {
                    FirPinData[0] += "0";
                }
            }
            FirPinData[0] = Convert.ToInt32(FirPinData[0], 2).ToString();
            SendData.Add(FirPinData);

            // The second byte is added only for modules that have pin 2. Otherwise PinData holds
            // just 8 items, and indexing past them would fail.
            if (NonePinTwo.Equals(0))
            {
                string[] FirPinData1 = new string[1];
                for (int i = 8; i < 16; i++)
                {
                    if (PinData[i].Equals("2"))
                    {
                        FirPinData1[0] += "1";
                    }
                    else
                    {
                        FirPinData1[0] += "0";
                    }
                }
                FirPinData1[0] = Convert.ToInt32(FirPinData1[0], 2).ToString();

                SendData.Add(FirPinData1);
            }

            // Bytes 3 and 4 come from positions 16 to 31, so the 32-entry string built for
            // expandable modules is required here.
            if (Expand.Equals(1))
            {
                string[] Slave1Data1 = new string[1];
                for (int i = 16; i < 24; i++)
                {
                    if (PinData[i].Equals("2"))
                    {
                        Slave1Data1[0] += "1";
                    }
                    else
                    {
                        Slave1Data1[0] += "0";
                    }
                }
                Slave1Data1[0] = Convert.ToInt32(Slave1Data1[0], 2).ToString();
                SendData.Add(Slave1Data1);

                string[] Slave1Data2 = new string[1];
                for (int i = 24; i < 32; i++)
                {
                    if (PinData[i].Equals("2"))
                    {
                        Slave1Data2[0] += "1";
                    }
                    else
                    {
                        Slave1Data2[0] += "0";
                    }
                }
                Slave1Data2[0] = Convert.ToInt32(Slave1Data2[0], 2).ToString();
                SendData.Add(Slave1Data2);
            }
            return SendData;
        }

        /// <summary>
        /// This builds the index 64 write. A bit is 1 only where the pin value is 1 (normally close
        /// input). The framing and bit order match the index 65 builder.
        /// </summary>
        private List<string[]> GetSlavePinTwoinfomationWriteCommand()
        {
            List<string[]> SendData = new List<string[]>();

            string infomation = string.Empty;

            string[] ByteNumber;

            if (Expand.Equals(1))
            {
                if (Slave.Equals(0))
                {
                    infomation = Pin15index + "." + Pin7index + "." + Pin13index + "." + Pin5index + "." + Pin11index + "." + Pin3index + "." + Pin9index + "." + Pin1index + "." + Pin16index + "." + Pin8index + "." + Pin14index + "." + Pin6index + "." + Pin12index + "." + Pin4index + "." + Pin10index + "." + Pin2index + "." + SlavetwoData;

                    ByteNumber = new string[] { "4" };
                }
                else
                {
                    infomation = SlaveoneData + "." + Pin15index + "." + Pin7index + "." + Pin13index + "." + Pin5index + "." + Pin11index + "." + Pin3index + "." + Pin9index + "." + Pin1index + "." + Pin16index + "." + Pin8index + "." + Pin14index + "." + Pin6index + "." + Pin12index + "." + Pin4index + "." + Pin10index + "." + Pin2index;

                    ByteNumber = new string[] { "4" };
                }
            }
            else
            {
                if (SixorEight.Equals(0))
                {
                    if (NonePinTwo.Equals(0))
                    {
                        infomation = Pin15index + "." + Pin7index + "." + Pin13index + "." + Pin5index + "." + Pin11index + "." + Pin3index + "." + Pin9index + "." + Pin1index + "." + Pin16index + "." + Pin8index + "." + Pin14index + "." + Pin6index + "." + Pin12index + "." + Pin4index + "." + Pin10index + "." + Pin2index;

                        ByteNumber = new string[] { "2" };
                    }
                    else
                    {
                        ByteNumber = new string[] { "1" };

                        infomation = Pin15index + "." + Pin7index + "." + Pin13index + "." + Pin5index + "." + Pin11index + "." + Pin3index + "." + Pin9index + "." + Pin1index;
                    }
                }
                else
                {
                    infomation = Pin7index + "." + Pin8index + "." + Pin5index + "." + Pin6index + "." + Pin3index + "." + Pin4index + "." + Pin1index + "." + Pin2index + "." + Pin15index + "." + Pin16index + "." + Pin13index + "." + Pin14index + "." + Pin11index + "." + Pin12index + "." + Pin9index + "." + Pin10index;

                    ByteNumber = new string[] { "2" };
                }
            }

            string[] PinData = infomation.Split('.');

            string[] firIndex = new string[1] { "64" };

            string[] secondIndex = new string[1] { "0" };

            SendData.Add(firIndex);

            SendData.Add(secondIndex);

            SendData.Add(secondIndex);

            SendData.Add(ByteNumber);

            string[] FirPinData = new string[1];

            for (int i = 0; i < 8; i++)
            {
                if (PinData[i].Equals("1"))
                {
                    FirPinData[0] += "1";
                }
                else
                {
                    FirPinData[0] += "0";
                }
            }
            FirPinData[0] = Convert.ToInt32(FirPinData[0], 2).ToString();
            SendData.Add(FirPinData);

            if (NonePinTwo.Equals(0))
            {
                string[] FirPinData1 = new string[1];
                for (int i = 8; i < 16; i++)
                {
                    if (PinData[i].Equals("1"))
                    {
                        FirPinData1[0] += "1";
                    }
                    else
                    {
                        FirPinData1[0] += "0";
                    }
                }
                FirPinData1[0] = Convert.ToInt32(FirPinData1[0], 2).ToString();

                SendData.Add(FirPinData1);
            }

            if (Expand.Equals(1))
            {
                string[] Slave1Data1 = new string[1];
                for (int i = 16; i < 24; i++)
                {
                    if (PinData[i].Equals("1"))
                    {
                        Slave1Data1[0] += "1";
                    }
                    else
                    {
                        Slave1Data1[0] += "0";
                    }
                }
                Slave1Data1[0] = Convert.ToInt32(Slave1Data1[0], 2).ToString();
                SendData.Add(Slave1Data1);

                string[] Slave1Data2 = new string[1];
                for (int i = 24; i < 32; i++)
                {
                    if (PinData[i].Equals("1"))
                    {
                        Slave1Data2[0] += "1";
                    }
                    else
                    {
                        Slave1Data2[0] += "0";
                    }
                }
                Slave1Data2[0] = Convert.ToInt32(Slave1Data2[0], 2).ToString();
                SendData.Add(Slave1Data2);
            }
            return SendData;
        }

        /// <summary>
        /// 索引写
        /// </summary>
        private void Write()
        {
            SuccessTiPShow = 1;
            IndexWrite(this.PortNumber);
        }

        /// <summary>
        /// 索引写
        /// </summary>
        /// <param name="PortNUmber"></param>
        private void IndexWrite(int PortNUmber)
        {
            // A null Data, or one that is not whole hex bytes, only shows a warning. Ports outside
            // 0 to 7 send nothing.
            if (Data == null)
            {
                Application.Current.Dispatcher.Invoke(() => { MessageBox.Show(ClassHelper.resourceDictionary["Data is Empty"].ToString(), true, 2300); });
            }
            else if (GetSlaveIndexinfomationWriteCommand() == null)
            {
                Application.Current.Dispatcher.Invoke(() => { MessageBox.Show(ClassHelper.resourceDictionary["Illegal data"].ToString(), true, 2300); });
            }
            else
            {
                switch (PortNUmber)
                {
                    case 0:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05", "A100", GetSlaveIndexinfomationWriteCommand()));
                        break;

                    case 1:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05", "A101", GetSlaveIndexinfomationWriteCommand()));
                        break;

                    case 2:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05", "A102", GetSlaveIndexinfomationWriteCommand()));
                        break;

                    case 3:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05", "A103", GetSlaveIndexinfomationWriteCommand()));
                        break;

                    case 4:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05", "A104", GetSlaveIndexinfomationWriteCommand()));
                        break;

                    case 5:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05", "A105", GetSlaveIndexinfomationWriteCommand()));
                        break;

                    case 6:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05", "A106", GetSlaveIndexinfomationWriteCommand()));
                        break;

                    case 7:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05", "A107", GetSlaveIndexinfomationWriteCommand()));
                        break;
                }
            }
        }

        /// <summary>
        /// IO
        /// </summary>
        /// <returns></returns>
        private List<string[]> GetSlaveIndexinfomationWriteCommand()
        {
            try
            {
                List<string[]> SendData = new List<string[]>();

                string[] IndexData = new string[1] { Index };

                SendData.Add(IndexData);

                string[] SubIndexData = new string[1] { SubIndex };

                SendData.Add(SubIndexData);

                // The length slot is added to the list first and filled in afterwards. The list
                // holds a reference to the array, so the late assignment is still sent.
                string[] firIndex = new string[2] { null, "0" };

                SendData.Add(firIndex);

                // The byte count is half the hex length, rounded up. For example, "ABC" gives 2.
                firIndex[0] = (Data.Length % 2 > 0 ? (Data.Length / 2 + 1).ToString() : (Data.Length / 2).ToString());

                string[] Wirintedata = new string[int.Parse(firIndex[0].ToString())];

                for (int i = 0; i < Wirintedata.Length; i++)
                {
                    // Bytes are stored in reverse, so the first hex pair lands last. For example,
                    // "0102" becomes ["2", "1"]. An odd-length or non-hex Data throws inside
                    // Substring or Convert, and the catch returns null, which IndexWrite reports.
                    Wirintedata[Wirintedata.Length - (i + 1)] = Convert.ToInt32(Data.Substring(i * 2, 2).ToString(), 16).ToString();
                }
                SendData.Add(Wirintedata);

                return SendData;
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// 索引读取
        /// </summary>
        private void Read()
        {
            IndexRead(this.PortNumber);
        }

        /// <summary>
        /// IO数据索引读取
        /// </summary>
        /// <param name="PortNumber"></param>
        private void IndexRead(int PortNumber)
        {
            // Ports outside 0 to 7 send nothing. Index is sent as entered, with the current
            // SubIndex.
            switch (PortNumber)
            {
                case 0:
                    TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "A100", GetSlaveinfomationCommand(Index)));
                    break;

                case 1:
                    TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "A101", GetSlaveinfomationCommand(Index)));
                    break;

                case 2:
                    TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "A102", GetSlaveinfomationCommand(Index)));
                    break;

                case 3:
                    TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "A103", GetSlaveinfomationCommand(Index)));
                    break;

                case 4:
                    TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "A104", GetSlaveinfomationCommand(Index)));
                    break;

                case 5:
                    TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "A105", GetSlaveinfomationCommand(Index)));
                    break;

                case 6:
                    TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "A106", GetSlaveinfomationCommand(Index)));
                    break;

                case 7:
                    TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "A107", GetSlaveinfomationCommand(Index)));
                    break;
            }
        }

        /// <summary>
        /// The read request is the index, the subindex, and a single "0" entry, with no data bytes.
        /// </summary>
        private List<string[]> GetSlaveinfomationCommand(string _Index)
        {
            List<string[]> SendData = new List<string[]>();

            string[] IndexData = new string[1] { _Index };

            SendData.Add(IndexData);

            string[] SubIndexData = new string[1] { SubIndex };

            SendData.Add(SubIndexData);

            string[] firIndex = new string[1] { "0" };

            SendData.Add(firIndex);

            return SendData;
        }

        private void SetEightPortNonePin2Display(string Pin41infomation, string Pin40Infomation)
        {
            // Only the low 8 bits are used here, padded from 2 hex characters. The order is Pin15,
            // 7, 13, 5, 11, 3, 9, 1, with the same 2/1/0 priority as the 16-pin decoder.
            char[] Net2data = Convert.ToString(Convert.ToInt32(Pin41infomation.Split('.')[0], 16), 2).PadLeft(8, '0').ToArray();
            char[] Net1data = Convert.ToString(Convert.ToInt32(Pin40Infomation.Split('.')[0], 16), 2).PadLeft(8, '0').ToArray();
            for (int i = 0; i < Net2data.Length; i++)
            {
                if (Net2data[i].Equals('1'))
                {
                    switch (i)
                    {
                        case 0:
                            Pin15index = 2;
                            break;

                        case 1:
                            Pin7index = 2;

                            break;

                        case 2:
                            Pin13index = 2;

                            break;

                        case 3:
                            Pin5index = 2;

                            break;

                        case 4:
                            Pin11index = 2;
                            break;

                        case 5:
                            Pin3index = 2;
                            break;

                        case 6:
                            Pin9index = 2;
                            break;

                        case 7:
                            Pin1index = 2;
                            break;
                    }
                }
                else
                {
                    if (Net1data[i].Equals('1'))
                    {
                        switch (i)
                        {
                            case 0:
                                Pin15index = 1;
                                break;

                            case 1:
                                Pin7index = 1;

                                break;

                            case 2:
                                Pin13index = 1;

                                break;

                            case 3:
                                Pin5index = 1;

                                break;

                            case 4:
                                Pin11index = 1;
                                break;

                            case 5:
                                Pin3index = 1;
                                break;

                            case 6:
                                Pin9index = 1;
                                break;

                            case 7:
                                Pin1index = 1;
                                break;
                        }
                    }
                    else
                    {
                        switch (i)
                        {
                            case 0:
                                Pin15index = 0;
                                break;

                            case 1:
                                Pin7index = 0;

                                break;

                            case 2:
                                Pin13index = 0;

                                break;

                            case 3:
                                Pin5index = 0;

                                break;

                            case 4:
                                Pin11index = 0;
                                break;

                            case 5:
                                Pin3index = 0;
                                break;

                            case 6:
                                Pin9index = 0;
                                break;

                            case 7:
                                Pin1index = 0;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This returns the same 2/1/0 pin values as SetEightPortDisplay, in bit order, as a dotted
        /// string in the form ChangeSlave builds: 16 values, no trailing dot.
        /// </summary>
        private string Conversion(string Pin41infomation, string Pin40Infomation)
        {
            string Data = string.Empty;
            char[] Net2data = Convert.ToString(Convert.ToInt32(Pin41infomation.Split('.')[0], 16), 2).PadLeft(16, '0').ToArray();
            char[] Net1data = Convert.ToString(Convert.ToInt32(Pin40Infomation.Split('.')[0], 16), 2).PadLeft(16, '0').ToArray();
            for (int i = 0; i < Net2data.Length; i++)
            {
                if (Net2data[i].Equals('1'))
                {
                    switch (i)
                    {
                        case 0:
                            Data += "2" + ".";
                            break;

                        case 1:
                            Data += "2" + ".";
                            break;

                        case 2:
                            Data += "2" + ".";

                            break;

                        case 3:
                            Data += "2" + ".";

                            break;

                        case 4:
                            Data += "2" + ".";
                            break;

                        case 5:
                            Data += "2" + ".";
                            break;

                        case 6:
                            Data += "2" + ".";
                            break;

                        case 7:
                            Data += "2" + ".";
                            break;

                        case 8:
                            Data += "2" + ".";
                            break;

                        case 9:
                            Data += "2" + ".";
                            break;

                        case 10:
                            Data += "2" + ".";

                            break;

                        case 11:
                            Data += "2" + ".";

                            break;

                        case 12:
                            Data += "2" + ".";
                            break;

                        case 13:
                            Data += "2" + ".";
                            break;

                        case 14:
                            Data += "2" + ".";
                            break;

                        case 15:
                            Data += "2" + ".";
                            break;
                    }
                }
                else
                {
                    if (Net1data[i].Equals('1'))
                    {
                        switch (i)
                        {
                            case 0:
                                Data += "1" + ".";
                                break;

                            case 1:
                                Data += "1" + ".";

                                break;

                            case 2:
                                Data += "1" + ".";

                                break;

                            case 3:
                                Data += "1" + ".";

                                break;

                            case 4:
                                Data += "1" + ".";
                                break;

                            case 5:
                                Data += "1" + ".";
                                break;

                            case 6:
                                Data += "1" + ".";
                                break;

                            case 7:
                                Data += "1" + ".";
                                break;

                            case 8:
                                Data += "1" + ".";
                                break;

                            case 9:
                                Data += "1" + ".";
                                break;

                            case 10:
                                Data += "1" + ".";

                                break;

                            case 11:
                                Data += "1" + ".";

                                break;

                            case 12:
                                Data += "1" + ".";
                                break;

                            case 13:
                                Data += "1" + ".";
                                break;

                            case 14:
                                Data += "1" + ".";
                                break;

                            case 15:
                                Data += "1" + ".";
                                break;
                        }
                    }
                    else
                    {
                        switch (i)
                        {
                            case 0:
                                Data += "0" + ".";
                                break;

                            case 1:
                                Data += "0" + ".";

                                break;

                            case 2:
                                Data += "0" + ".";

                                break;

                            case 3:
                                Data += "0" + ".";

                                break;

                            case 4:
                                Data += "0" + ".";
                                break;

                            case 5:
                                Data += "0" + ".";
                                break;

                            case 6:
                                Data += "0" + ".";
                                break;

                            case 7:
                                Data += "0" + ".";
                                break;

                            case 8:
                                Data += "0" + ".";
                                break;

                            case 9:
                                Data += "0" + ".";
                                break;

                            case 10:
                                Data += "0" + ".";

                                break;

                            case 11:
                                Data += "0" + ".";

                                break;

                            case 12:
                                Data += "0" + ".";
                                break;

                            case 13:
                                Data += "0" + ".";
                                break;

                            case 14:
                                Data += "0" + ".";
                                break;

                            case 15:
                                Data += "0" + ".";
                                break;
                        }
                    }
                }
            }
            return Data.TrimEnd('.');
        }

        private void SetEightPortDisplay(string Pin41infomation, string Pin40Infomation)
        {
            // Both inputs are 4 hex characters padded to 16 bits, with the most significant bit
            // first. A bit set in the 65 data makes the pin 2 (output) and takes priority over the
            // 64 data. Otherwise, a bit set in the 64 data gives 1 (normally close input), and no
            // bit gives 0 (normally open input). For example, "8000" in the 65 data makes only
            // Pin15 an output.
            char[] Net2data = Convert.ToString(Convert.ToInt32(Pin41infomation.Split('.')[0], 16), 2).PadLeft(16, '0').ToArray();
            char[] Net1data = Convert.ToString(Convert.ToInt32(Pin40Infomation.Split('.')[0], 16), 2).PadLeft(16, '0').ToArray();
            // Bit order from the most significant bit is Pin15, 7, 13, 5, 11, 3, 9, 1, then 16, 8,
            // 14, 6, 12, 4, 10, 2. The write builders and SetComboxdata use the same order.
            for (int i = 0; i < Net2data.Length; i++)
            {
                if (Net2data[i].Equals('1'))
                {
                    switch (i)
                    {
                        case 0:
                            Pin15index = 2;
                            break;

                        case 1:
                            Pin7index = 2;

                            break;

                        case 2:
                            Pin13index = 2;

                            break;

                        case 3:
                            Pin5index = 2;

                            break;

                        case 4:
                            Pin11index = 2;
                            break;

                        case 5:
                            Pin3index = 2;
                            break;

                        case 6:
                            Pin9index = 2;
                            break;

                        case 7:
                            Pin1index = 2;
                            break;

                        case 8:
                            Pin16index = 2;

                            break;

                        case 9:
                            Pin8index = 2;
                            break;

                        case 10:
                            Pin14index = 2;

                            break;

                        case 11:
                            Pin6index = 2;

                            break;

                        case 12:
                            Pin12index = 2;
                            break;

                        case 13:
                            Pin4index = 2;
                            break;

                        case 14:
                            Pin10index = 2;
                            break;

                        case 15:
                            Pin2index = 2;
                            break;
                    }
                }
                else
                {
                    if (Net1data[i].Equals('1'))
                    {
                        switch (i)
                        {
                            case 0:
                                Pin15index = 1;
                                break;

                            case 1:
                                Pin7index = 1;

                                break;

                            case 2:
                                Pin13index = 1;

                                break;

                            case 3:
                                Pin5index = 1;

                                break;

                            case 4:
                                Pin11index = 1;
                                break;

                            case 5:
                                Pin3index = 1;
                                break;

                            case 6:
                                Pin9index = 1;
                                break;

                            case 7:
                                Pin1index = 1;
                                break;

                            case 8:
                                Pin16index = 1;

                                break;

                            case 9:
                                Pin8index = 1;
                                break;

                            case 10:
                                Pin14index = 1;

                                break;

                            case 11:
                                Pin6index = 1;

                                break;

                            case 12:
                                Pin12index = 1;
                                break;

                            case 13:
                                Pin4index = 1;
                                break;

                            case 14:
                                Pin10index = 1;
                                break;

                            case 15:
                                Pin2index = 1;
                                break;
                        }
                    }
                    else
                    {
                        switch (i)
                        {
                            case 0:
                                Pin15index = 0;
                                break;

                            case 1:
                                Pin7index = 0;

                                break;

                            case 2:
                                Pin13index = 0;

                                break;

                            case 3:
                                Pin5index = 0;

                                break;

                            case 4:
                                Pin11index = 0;
                                break;

                            case 5:
                                Pin3index = 0;
                                break;

                            case 6:
                                Pin9index = 0;
                                break;

                            case 7:
                                Pin1index = 0;
                                break;

                            case 8:
                                Pin16index = 0;

                                break;

                            case 9:
                                Pin8index = 0;
                                break;

                            case 10:
                                Pin14index = 0;

                                break;

                            case 11:
                                Pin6index = 0;

                                break;

                            case 12:
                                Pin12index = 0;
                                break;

                            case 13:
                                Pin4index = 0;
                                break;

                            case 14:
                                Pin10index = 0;
                                break;

                            case 15:
                                Pin2index = 0;
                                break;
                        }
                    }
                }
            }
        }

        private void SetSpin16PinData(string Pin41infomation, string Pin40Infomation)
        {
            // This decoder is for modules whose product port number is not 8. The bit order from
            // the most significant bit pairs neighbours: Pin7, 8, 5, 6, 3, 4, 1, 2, then 15, 16,
            // 13, 14, 11, 12, 9, 10.
            char[] Net2data = Convert.ToString(Convert.ToInt32(Pin41infomation.Split('.')[0], 16), 2).PadLeft(16, '0').ToArray();

            char[] Net1data = Convert.ToString(Convert.ToInt32(Pin40Infomation.Split('.')[0], 16), 2).PadLeft(16, '0').ToArray();

            for (int i = 0; i < Net2data.Length; i++)
            {
                if (Net2data[i].Equals('1'))
                {
                    switch (i)
                    {
                        case 0:
                            Pin7index = 2;
                            break;

                        case 1:
                            Pin8index = 2;

                            break;

                        case 2:
                            Pin5index = 2;

                            break;

                        case 3:
                            Pin6index = 2;

                            break;

                        case 4:
                            Pin3index = 2;
                            break;

                        case 5:
                            Pin4index = 2;
                            break;

                        case 6:
                            Pin1index = 2;
                            break;

                        case 7:
                            Pin2index = 2;
                            break;

                        case 8:
                            Pin15index = 2;

                            break;

                        case 9:
                            Pin16index = 2;

                            break;

                        case 10:
                            Pin13index = 2;

                            break;

                        case 11:
                            Pin14index = 2;

                            break;

                        case 12:
                            Pin11index = 2;
                            break;

                        case 13:
                            Pin12index = 2;
                            break;

                        case 14:
                            Pin9index = 2;
                            break;

                        case 15:
                            Pin10index = 2;
                            break;
                    }
                }
                else
                {
                    if (Net1data[i].Equals('1'))
                    {
                        switch (i)
                        {
                            case 0:
                                Pin7index = 1;
                                break;

                            case 1:
                                Pin8index = 1;

                                break;

                            case 2:
                                Pin5index = 1;

                                break;

                            case 3:
                                Pin6index = 1;

                                break;

                            case 4:
                                Pin3index = 1;
                                break;

                            case 5:
                                Pin4index = 1;
                                break;

                            case 6:
                                Pin1index = 1;
                                break;

                            case 7:
                                Pin2index = 1;
                                break;

                            case 8:
                                Pin15index = 1;

                                break;

                            case 9:
                                Pin16index = 1;

                                break;

                            case 10:
                                Pin13index = 1;

                                break;

                            case 11:
                                Pin14index = 1;

                                break;

                            case 12:
                                Pin11index = 1;
                                break;

                            case 13:
                                Pin12index = 1;
                                break;

                            case 14:
                                Pin9index = 1;
                                break;

                            case 15:
                                Pin10index = 1;
                                break;
                        }
                    }
                    else
                    {
                        switch (i)
                        {
                            case 0:
                                Pin7index = 0;
                                break;

                            case 1:
                                Pin8index = 0;

                                break;

                            case 2:
                                Pin5index = 0;

                                break;

                            case 3:
                                Pin6index = 0;

                                break;

                            case 4:
                                Pin3index = 0;
                                break;

                            case 5:
                                Pin4index = 0;
                                break;

                            case 6:
                                Pin1index = 0;
                                break;

                            case 7:
                                Pin2index = 0;
                                break;

                            case 8:
                                Pin15index = 0;

                                break;

                            case 9:
                                Pin16index = 0;

                                break;

                            case 10:
                                Pin13index = 0;

                                break;

                            case 11:
                                Pin14index = 0;

                                break;

                            case 12:
                                Pin11index = 0;
                                break;

                            case 13:
                                Pin12index = 0;
                                break;

                            case 14:
                                Pin9index = 0;
                                break;

                            case 15:
                                Pin10index = 0;
                                break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 读取IO配置数据
        /// </summary>
        private void SetDisplayData(byte[] bytes)
        {
            // A SlaveState of "00" means no slave answered on the port. The page goes to state 0
            // and the pin chain is not started.
            if (SlaveInfomation.SlaveState.Equals("00"))
            {
                Application.Current.Dispatcher.Invoke(() => { MessageBox.Show(ClassHelper.resourceDictionary["Slave Station not Found"].ToString(), true, 2300); });
                SlavePageVis = 0;
            }
            else
            {
                SlavePageVis = 1;
                // The product image and the configurable flag are reset before matching. An
                // unknown product then stays non-configurable, with no picture.
                ImageTag = 0;
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ProductImage.Source = null;
                });
                for (int i = 0; i < ProductList.Count; i++)
                {
                    // ProductID arrives padded with NUL characters, which are removed before it is
                    // compared with the table's ProductNumber.
                    if (SlaveInfomation.ProductID.Replace("\0", "").Equals(ProductList[i].ProductNumber))
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            // Dispatcher.Invoke runs synchronously, so ProductList[i] is read
                            // while i still points at the matched row.
                            ProductImage.Source = ClassHelper.LoadImage(ProductList[i].PictureData);
                        });
                        // Only a port number of exactly 8 selects the 8-port bit order (0). Every
                        // other value selects the paired order.
                        SixorEight = (ProductList[i].ProductPortNumber.Equals(8) ? 0 : 1);

                        Expand = ProductList[i].expand;

                        NonePinTwo = ProductList[i].NonePinTwo;

                        ImageTag = ProductList[i].Configurable;

                        if (ProductList[i].Exportable.Equals(1))
                        {
                            // The Output choice (value 2) is added only once. A count of 3 means
                            // it is already present, which keeps repeated reads from adding
                            // duplicates.
                            if (!Pinconfigurationparameter.Count.Equals(3))
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    Pinconfigurationparameter.Add(OutputKeyvalue);
                                });
                            }
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // Removing the Output choice when it is absent leaves the list
                                // unchanged.
                                Pinconfigurationparameter.Remove(OutputKeyvalue);
                            });
                        }
                    }
                }
                // A product ID that no row of the picture table matches is reported as unavailable.
                if (!ProductList.Any(o => SlaveInfomation.ProductID.Replace("\0", "").Equals(o.ProductNumber)))
                {
                    Application.Current.Dispatcher.Invoke(() => { MessageBox.Show(SlaveInfomation.ProductID + ClassHelper.resourceDictionary["Unavailable"].ToString(), true, 2300); });
                }
            }
        }

        /// <summary>
        /// 显示指定数据
        /// </summary>
        /// <param name="bytes"></param>
        private void SetIndexDisplayData(byte[] bytes)
        {
            if (SlavePageVis.Equals(1))
            {
                SlaveIndexInfomation IndexInfomation = ClassHelper.GetDisplayModel<SlaveIndexInfomation>(bytes);

                // Index is held as a decimal string, while the reply carries the index as two
                // upper-case hex digits. For example, "10" becomes "0A" before the comparison, so
                // only the index the user asked for updates Data.
                if (int.Parse(Index).ToString("X2").Equals(IndexInfomation.Index))
                {
                    if (ToAscii)
                    {
                        Data = ClassHelper.HexStringToASCII(IndexInfomation.IndexData);
                    }
                    else
                    {
                        Data = IndexInfomation.IndexData;
                    }
                    // The raw hex is kept separately so HextoDisplay can switch back from ASCII
                    // without reading the device again.
                    HexData = IndexInfomation.IndexData;
                }
                // "41" is index 65 in hex, and it holds the output bits. Its data is combined with
                // the stored "40" (index 64) data, which must have arrived first, or the Substring
                // call on SixFourString fails.
                if (IndexInfomation.Index.Equals("41"))
                {
                    // Pin parsing runs only when the matched product is configurable.
                    // SetDisplayData sets ImageTag to 0 and changes it only for a product found in
                    // the picture table.
                    if (ImageTag.Equals(1))
                    {
                        SixFiveString = IndexInfomation.IndexData;
                        if (!string.IsNullOrEmpty(SixFiveString))
                        {
                            if (SixorEight.Equals(1))
                            {
                                // Four hex characters are 2 bytes, which is 16 bits, one bit per
                                // pin. Non-8-port modules use the SetSpin16PinData bit order.
                                SetSpin16PinData(SixFiveString.Substring(0, 4), SixFourString.Substring(0, 4));
                            }
                            else
                            {
                                if (NonePinTwo.Equals(0))
                                {
                                    if (Slave.Equals(0))
                                    {
                                        SetEightPortDisplay(SixFiveString.Substring(0, 4), SixFourString.Substring(0, 4));
                                    }
                                    else
                                    {
                                        // The second slave of an expandable 8-port module sits in
                                        // hex characters 4 to 7 of the same index data.
                                        SetEightPortDisplay(SixFiveString.Substring(4, 4), SixFourString.Substring(4, 4));
                                    }
                                }
                                else
                                {
                                    // Modules without pin 2 deliver only one byte, 2 hex
                                    // characters, so only the first 8 pins are set.
                                    SetEightPortNonePin2Display(SixFiveString.Substring(0, 2), SixFourString.Substring(0, 2));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Index 64 ("40") is only stored here. It is decoded later, when index 65
                    // arrives.
                    if (IndexInfomation.Index.Equals("40"))
                    {
                        SixFourString = IndexInfomation.IndexData;
                    }
                }
            }
        }

        /// <summary>
        /// 获取下位数据
        /// </summary>
        /// <param name="bytes"></param>
        private void GetBytes(byte[] bytes)
        {
            string[] data = ClassHelper.ByteToStringArry(bytes);
            // Field 5 of the reply selects the handler: AB carries the slave information, A1
            // carries index data or a write acknowledgement, and F0 acknowledges a firmware
            // packet. Field 1 equal to "03" is the acknowledgement form in both AB and A1.
            switch (data[5])
            {
                case "AB":
                    if (data[1].Equals("03"))
                    {
                        Application.Current.Dispatcher.Invoke(() => { MessageBox.Show(ClassHelper.resourceDictionary["Successfully Modified"].ToString(), false, 2300); });
                    }
                    else
                    {
                        // The pin data is read as a chain. The AB reply asks for index 64, the
                        // reply to 64 asks for 65, and only the reply to 65 parses both.
                        // SixFourString therefore has to be stored before SixFiveString is used.
                        SlaveInfomation = ClassHelper.GetDisplayModel<SlaveInfomation>(bytes);

                        GetIndexDisplay("64");

                        SetDisplayData(bytes);
                    }
                    break;

                case "A1":
                    if (data[1].Equals("03"))
                    {
                        // The success message and re-read fire only once per user write. PinWrite
                        // sends two frames, and clearing the flag here keeps the second
                        // acknowledgement from repeating the message and the read.
                        if (SuccessTiPShow.Equals(1))
                        {
                            Application.Current.Dispatcher.Invoke(() => { MessageBox.Show(ClassHelper.resourceDictionary["Successfully Modified"].ToString(), false, 2300); }); SuccessTiPShow = 0;
                            // The handler waits 1 s and then re-reads index 64, which starts the
                            // 64-then-65 chain again and refreshes the pin selectors from the
                            // device.
                            Thread.Sleep(1000);
                            PinRead();
                        }
                    }
                    else
                    {
                        SetIndexDisplayData(bytes);

                        // Byte 6 of the reply holds the index just read, as a decimal byte value.
                        // After 64 arrives, 65 is requested next so that the "40" data is already
                        // stored when the "41" handler runs.
                        if (bytes[6].ToString().Equals("64"))
                        {
                            GetIndexDisplay("65");
                        }
                        if (bytes[6].ToString().Equals("65"))
                        {
                            // Only expandable modules split the 8 hex characters of each index
                            // into two 4-character halves, one for slave one and one for slave
                            // two. Both halves are converted into dotted pin strings so
                            // ChangeSlave can restore either slave without a new read.
                            if (Expand.Equals(1))
                            {
                                SlaveoneData = Conversion(SixFiveString.Substring(0, 4), SixFourString.Substring(0, 4));
                                SlavetwoData = Conversion(SixFiveString.Substring(4, 4), SixFourString.Substring(4, 4));
                                // SF and Sfour show the first 8 hex characters, which is 4 bytes
                                // covering both slaves.
                                SF = SixFiveString.Substring(0, 8);
                                Sfour = SixFourString.Substring(0, 8);
                            }
                        }
                    }
                    break;

                case "F0":
                    // Each F0 reply from the master triggers the next packet, so the transfer
                    // advances one packet per acknowledgement. When SendNumber has reached
                    // BagNumber, the next F0 reply resets both counters and reports completion
                    // instead of sending.
                    if (!SendNumber.Equals(BagNumber))
                    {
                        int Partition = 1000;

                        string[] StringData = new string[1004];

                        if (SendNumber.Equals(BagNumber - 1))
                        {
                            // The last packet carries the remainder of the file length modulo
                            // 1000, or a full 1000 when the length is an exact multiple. A
                            // 2500-byte file ends with a 500-byte packet that has a 504-slot
                            // array.
                            Partition = ((FileStringData.Count() % 1000).Equals(0) ? 1000 : FileStringData.Count() % 1000);

                            StringData = new string[Partition + 4];
                        }

                        StringData[0] = BagNumber.ToString();

                        StringData[1] = "0";

                        StringData[2] = SendNumber.ToString();

                        StringData[3] = "0";

                        // The offset into the file is 1000 × SendNumber. For example, packet 2
                        // copies file bytes 2000 onward into slots 4 and up.
                        Array.ConstrainedCopy(FileStringData, 1000 * int.Parse(SendNumber.ToString()), StringData, 4, Partition);

                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("F0", "F000", new List<string[]> { StringData.Reverse().ToArray() }));

                        SendNumber++;

                        // SendNumber and BagNumber are doubles, so this division keeps its
                        // fraction. For example, 2 of 4 packets gives 0.5 × 100, shown as "50.0%".
                        // With int fields the result would read 0% until the last packet.
                        FirProgress = ((SendNumber / BagNumber) * 100).ToString("#0.0") + "%";

                        if (SendNumber.Equals(BagNumber))
                        {
                            // After the last packet, the download folder is deleted. The last
                            // character of FtpFiles is cut off first, which strips the trailing
                            // separator that FirmwareUpdata relies on when it appends the product
                            // ID.
                            ClassHelper.DelectDir(ClassHelper.FtpFiles.Substring(0, ClassHelper.FtpFiles.Length - 1));

                            // The file list is cleared on the UI thread because it is bound to the
                            // view and this handler runs off that thread.
                            Application.Current.Dispatcher.Invoke(() => { LocalFileinformations.Clear(); });
                        }
                    }
                    else
                    {
                        // The counters return to zero so a later Subcontract call starts again
                        // from packet 0.
                        SendNumber = 0;

                        BagNumber = 0;

                        Application.Current.Dispatcher.Invoke(() => { MessageBox.Show(ClassHelper.resourceDictionary["Data transmission completed"].ToString(), false, 2300); });
                    }
                    break;
            }
        }

        /// <summary>
        /// These fixed frames request index 64 or 65 for ports 0 to 7. Any other port or index
        /// sends nothing.
        /// </summary>
        private void GetIndexDisplay(string Indexnumber)
        {
            switch (Indexnumber)
            {
                case "65":
                    switch (PortNumber)
                    {
                        case 0:
                            TcpHelper.SendMsg("6806000100A1410000E316");
                            break;

                        case 1:
                            TcpHelper.SendMsg("6806000101A1410000E416");
                            break;

                        case 2:
                            TcpHelper.SendMsg("6806000102A1410000E516");
                            break;

                        case 3:
                            TcpHelper.SendMsg("6806000103A1410000E616");
                            break;

                        case 4:
                            TcpHelper.SendMsg("6806000104A1410000E716");
                            break;

                        case 5:
                            TcpHelper.SendMsg("6806000105A1410000E816");
                            break;

                        case 6:
                            TcpHelper.SendMsg("6806000106A1410000E916");
                            break;

                        case 7:
                            TcpHelper.SendMsg("6806000107A1410000EA16");
                            break;
                    }
                    break;

                case "64":
                    switch (PortNumber)
                    {
                        case 0:
                            TcpHelper.SendMsg("6806000100A1400000E216");
                            break;

                        case 1:
                            TcpHelper.SendMsg("6806000101A1400000E316");
                            break;

                        case 2:
                            TcpHelper.SendMsg("6806000102A1400000E416");
                            break;

                        case 3:
                            TcpHelper.SendMsg("6806000103A1400000E516");
                            break;

                        case 4:
                            TcpHelper.SendMsg("6806000104A1400000E616");
                            break;

                        case 5:
                            TcpHelper.SendMsg("6806000105A1400000E716");
                            break;

                        case 6:
                            TcpHelper.SendMsg("6806000106A1400000E816");
                            break;

                        case 7:
                            TcpHelper.SendMsg("6806000107A1400000E916");
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// 初始化请求获取
        /// </summary>
        private void initial(int PortNumber)
        {
            if (ClassHelper.IsConnected)
            {
                // Admin mode reads the fifth comma-separated item of the Permissions setting. A
                // setting with fewer items throws here.
                SlaveState = (ConfigurationManager.AppSettings["Permissions"].Split(',')[4].Equals("1") ? true : false);

                // Columns are read by position: number, picture bytes, port count, expand,
                // configurable, exportable, none-pin-two. The rows are appended on every port
                // selection, and the earlier rows are kept.
                DataTable PictureData = SqliteHelper.SqlTable(AppDomain.CurrentDomain.BaseDirectory + "PictureInfomation.db", string.Format("select * from ProductPicture"));
                for (int i = 0; i < PictureData.Rows.Count; i++)
                {
                    ProductList.Add(new ProductPicture
                    {
                        ProductNumber = PictureData.Rows[i].ItemArray[0].ToString(),
                        PictureData = PictureData.Rows[i].ItemArray[1] as byte[],
                        ProductPortNumber = int.Parse(PictureData.Rows[i].ItemArray[2].ToString()),
                        expand = int.Parse(PictureData.Rows[i].ItemArray[3].ToString()),
                        Configurable = int.Parse(PictureData.Rows[i].ItemArray[4].ToString()),
                        Exportable = int.Parse(PictureData.Rows[i].ItemArray[5].ToString()),
                        NonePinTwo = int.Parse(PictureData.Rows[i].ItemArray[6].ToString())
                    });
                }

                switch (PortNumber)
                {
                    case 0:
                        // The AB request carries no payload. Its reply starts the whole read chain
                        // in GetBytes.
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "AB00", null));
                        break;

                    case 1:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "AB01", null));
                        break;

                    case 2:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "AB02", null));
                        break;

                    case 3:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "AB03", null));
                        break;

                    case 4:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "AB04", null));
                        break;

                    case 5:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "AB05", null));
                        break;

                    case 6:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "AB06", null));
                        break;

                    case 7:
                        TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "AB07", null));
                        break;
                }
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() => { MessageBox.Show(ClassHelper.resourceDictionary["Not Connected"].ToString(), true, 2300); });
            }
        }

        /// <summary>
        /// 主机端口号
        /// </summary>
        private int PortNumber;

        /// <summary>
        /// 当前显示从站
        /// </summary>
        private int Slave;

        private string _SF;

        private string _Sfour;

        /// <summary>
        /// 指定索引
        /// </summary>
        private string _Index = "65";

        /// <summary>
        /// 指定子索引
        /// </summary>
        private string _SubIndex = "0";

        /// <summary>
        /// 获取文件数据
        /// </summary>
        private string[] FileStringData;

        /// <summary>
        /// 升级总数
        /// </summary>
        private double BagNumber;

        /// <summary>
        /// 发送序号
        /// </summary>
        private double SendNumber;

        /// <summary>
        /// 从站一引脚配置
        /// </summary>
        private string SlaveoneData = string.Empty;

        private string SlavetwoData = string.Empty;

        private string HexData = string.Empty;

        private string _Data;

        private int _Pin1index;

        private int _Pin2index;

        private int _Pin3index;

        private int _Pin4index;

        private int _Pin5index;

        private int _Pin6index;

        private int _Pin7index;

        private int _Pin8index;

        private int _Pin9index;

        private int _Pin10index;

        private int _Pin11index;

        private int _Pin12index;

        private int _Pin13index;

        private int _Pin14index;

        private int _Pin15index;

        private int _Pin16index;
    }
}
