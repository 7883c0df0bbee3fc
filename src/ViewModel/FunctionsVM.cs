/*
 * Backs a WPF device page that shows order and revision data, edits the network addresses and MAC
 * parts, and sets a two-bit mode for each of eight entries on pin 4 and pin 2. Commands build
 * frames with ClassHelper.GetIoLinkCommand or a fixed string and send them through TcpHelper
 * without waiting for an answer. Replies arrive later through the static ClassHelper._SendBytes
 * event, and GetBytes routes each frame by a two-byte code to the matching properties. Static
 * ClassHelper state is shared with the rest of the program and is read both at construction and
 * when writing: the connection flag, the cached network, MAC and pin data, and the cycle-time
 * text.
 */
using ZaldeVia.Common;
using ZaldeVia.Library.Controls;
using ZaldeVia.Models;
using ZaldeVia.MVVM.Command;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using MessageBox = ZaldeVia.Library.Controls.MessageBox;

namespace ZaldeVia.ViewModel
{
    /// <summary>
    /// 功能界面ViewModel类
    /// 处理网络设置、引脚配置和IO Link功能的主要业务逻辑
    /// </summary>
    public class FunctionsVM : MVVM.ViewModelBase
    {
        #region 私有字段
        /// <summary>
        /// Set only from the ClassHelper._MasImage callback, which assigns it on the UI thread.
        /// </summary>
        private BitmapImage _MasImage;      //主设备图片
        /// <summary>
        /// The three State flags come from positions 0, 1 and 5 of the comma-separated Permissions
        /// app setting, read in initial().
        /// </summary>
        private bool _NetState;             //网络配置权限
        private bool _MasStaState;          //主设备状态权限
        private bool _MacStaState;          //MAC设备状态权限
        /// <summary>
        /// The order number and both revisions start from ClassHelper's cached copies and are
        /// replaced when replies with codes 0001, 0002 and 0003 arrive.
        /// </summary>
        private string _orderno;            //产品订单号
        private string _hardwarerev;        //硬件版本
        /// <summary>
        /// The MAC address is held as separate text parts; NetWrite joins elements 0 to 5 and
        /// compares the result with ClassHelper.MacInfomation to decide whether to send a MAC
        /// write.
        /// </summary>
        private string[] _MacInfomation;    //MAC地址信息
        private string _firmwarerev;        //固件版本
        /// <summary>
        /// The addresses are held as dotted text. NetWrite splits each one on '.' to build the
        /// write frame, and compares the three joined with no separator against the cached bytes.
        /// </summary>
        private string _ipaddress;          //IP地址
        /// <summary>
        /// The Legal flags are only read in this class, by NetWrite. If any of them is false, the
        /// address write is refused.
        /// </summary>
        private bool _ipaddressLegal;       //IP地址合法性
        private string _subnetmask;         //子网掩码
        private bool _subnetmaskLegal;      //子网掩码合法性
        private string _gateway;            //网关地址
        private bool _gatewayLegal;         //网关地址合法性

        // Pin 4配置选项
        private ObservableCollection<KeyValuePair<string, int>> _Pin4configurationparameter = new ObservableCollection<KeyValuePair<string, int>>()
        {
            new KeyValuePair<string, int>("Normally open input",0),
            new KeyValuePair<string, int>("Normally close input",1),
            new KeyValuePair<string, int>("Output",2),
            new KeyValuePair<string, int>("IO-link",3)
        };
        
        // Pin 2配置选项
        private ObservableCollection<KeyValuePair<string, int>> _Pin2configurationparameter = new ObservableCollection<KeyValuePair<string, int>>()
        {
            new KeyValuePair<string, int>("Normally open input",0),
            new KeyValuePair<string, int>("Normally close input",1),
            new KeyValuePair<string, int>("Output",2)
        };

        // Pin 4各通道配置索引
        private int _Pin4Zeroindex;
        private int _Pin4oneindex;
        private int _Pin4twoindex;
        private int _Pin4threeindex;
        private int _Pin4fourindex;
        private int _Pin4fiveindex;
        private int _Pin4sixindex;
        private int _Pin4sevenindex;
        
        // Pin 2各通道配置索引
        private int _Pin2Zeroindex;
        private int _Pin2oneindex;
        private int _Pin2twoindex;
        private int _Pin2threeindex;
        private int _Pin2fourindex;
        private int _Pin2fiveindex;
        private int _Pin2sixindex;
        private int _Pin2sevenindex;
        #endregion

        #region 属性
        /// <summary>
        /// 主设备图片属性
        /// </summary>
        public BitmapImage MasImage
        {
            get => _MasImage;
            // Every setter goes through the base class SetProperty, so values assigned from
            // GetBytes and initial() take the same path as edits made through the view.
            set => SetProperty(ref _MasImage, value);
        }
        
        /// <summary>
        /// 网络配置状态属性
        /// </summary>
        public bool NetState
        {
            get => _NetState;
            set => SetProperty(ref _NetState, value);
        }
        
        /// <summary>
        /// 主设备状态属性
        /// </summary>
        public bool MasStaState
        {
            get => _MasStaState;
            set => SetProperty(ref _MasStaState, value);
        }
        
        /// <summary>
        /// MAC设备状态属性
        /// </summary>
        public bool MacStaState
        {
            get => _MacStaState;
            set => SetProperty(ref _MacStaState, value);
        }
        #endregion

        #region 设备订单信息属性
        /// <summary>
        /// 订单号属性
        /// </summary>
        public string orderno
        {
            get => _orderno;
            set => SetProperty(ref _orderno, value);
        }
        
        /// <summary>
        /// 硬件版本属性
        /// </summary>
        public string hardwarerev
        {
            get => _hardwarerev;
            set => SetProperty(ref _hardwarerev, value);
        }
        
        /// <summary>
        /// MAC地址信息属性
        /// </summary>
        public string[] MacInfomation
        {
            // GetBytes replaces the array as a whole; NetWrite reads elements 0 to 5.
            get => _MacInfomation;
            set => SetProperty(ref _MacInfomation, value);
        }
        
        /// <summary>
        /// 固件版本属性
        /// </summary>
        public string firmwarerev
        {
            get => _firmwarerev;
            set => SetProperty(ref _firmwarerev, value);
        }
        #endregion

        #region 网络配置地址属性
        /// <summary>
        /// IP地址属性
        /// </summary>
        public string ipaddress
        {
            get => _ipaddress;
            set => SetProperty(ref _ipaddress, value);
        }
        
        /// <summary>
        /// IP地址合法性属性
        /// </summary>
        public bool ipaddressLegal
        {
            get => _ipaddressLegal;
            set => SetProperty(ref _ipaddressLegal, value);
        }
        
        /// <summary>
        /// 子网掩码属性
        /// </summary>
        public string subnetmask
        {
            get => _subnetmask;
            set => SetProperty(ref _subnetmask, value);
        }
        
        /// <summary>
        /// 子网掩码合法性属性
        /// </summary>
        public bool subnetmaskLegal
        {
            get => _subnetmaskLegal;
            set => SetProperty(ref _subnetmaskLegal, value);
        }
        
        /// <summary>
        /// 网关地址属性
        /// </summary>
        public string gateway
        {
            get => _gateway;
            set => SetProperty(ref _gateway, value);
        }
        
        /// <summary>
        /// 网关地址合法性属性
        /// </summary>
        public bool gatewayLegal
        {
            get => _gatewayLegal;
            set => SetProperty(ref _gatewayLegal, value);
        }
        #endregion

        #region Pin配置属性
        /// <summary>
        /// Pin 4配置选项列表属性
        /// </summary>
        public ObservableCollection<KeyValuePair<string, int>> Pin4configurationparameter
        {
            // Each option's value equals its position, 0 to 3. GetPinCommandData turns the
            // selected value into the two-bit codes 00, 01, 10 and 11, and SetPinFourPinTwo maps
            // the codes back.
            get =>_Pin4configurationparameter;
            set => SetProperty(ref _Pin4configurationparameter, value);
        }
        
        /// <summary>
        /// Pin 2配置选项列表属性
        /// </summary>
        public ObservableCollection<KeyValuePair<string, int>> Pin2configurationparameter
        {
            // Pin 2 offers only values 0 to 2. For that reason SetPinFourPinTwo has no case for
            // the code "11" on this pin.
            get => _Pin2configurationparameter;

            set => SetProperty(ref _Pin2configurationparameter, value);
        }
        
        /// <summary>
        /// Pin 4通道0-1设置属性
        /// </summary>
        public int Pin4Zeroindex
        {
            // Pin4Zeroindex is element 7 of the code arrays built in GetPinCommandData and read in
            // SetPinFourPinTwo, so it lands in bits 0 and 1 of the first configuration byte.
            // Pin4sevenindex is element 0 and lands in bits 6 and 7 of the second byte.
            get => _Pin4Zeroindex;
            set => SetProperty(ref _Pin4Zeroindex, value);
        }
        
        /// <summary>
        /// Pin 4通道2-3设置属性
        /// </summary>
        public int Pin4oneindex
        {
            get => _Pin4oneindex;
            set => SetProperty(ref _Pin4oneindex, value);
        }
        
        /// <summary>
        /// Pin 4通道4-5设置属性
        /// </summary>
        public int Pin4twoindex
        {
            get => _Pin4twoindex;
            set => SetProperty(ref _Pin4twoindex, value);
        }
        
        /// <summary>
        /// Pin 4通道6-7设置属性
        /// </summary>
        public int Pin4threeindex
        {
            get => _Pin4threeindex;
            set => SetProperty(ref _Pin4threeindex, value);
        }
        
        /// <summary>
        /// Pin 4通道8-9设置属性
        /// </summary>
        public int Pin4fourindex
        {
            get => _Pin4fourindex;
            set => SetProperty(ref _Pin4fourindex, value);
        }
        
        /// <summary>
        /// Pin 4通道10-11设置属性
        /// </summary>
        public int Pin4fiveindex
        {
            get => _Pin4fiveindex;
            set => SetProperty(ref _Pin4fiveindex, value);
        }
        
        /// <summary>
        /// Pin 4通道12-13设置属性
        /// </summary>
        public int Pin4sixindex
        {
            get => _Pin4sixindex;
            set => SetProperty(ref _Pin4sixindex, value);
        }
        
        /// <summary>
        /// Pin 4通道14-15设置属性
        /// </summary>
        public int Pin4sevenindex
        {
            get => _Pin4sevenindex;
            set => SetProperty(ref _Pin4sevenindex, value);
        }

        /// <summary>
        /// Pin 2通道0-1设置属性
        /// </summary>
        public int Pin2Zeroindex
        {
            // The Pin 2 indexes use the same layout as Pin 4, but in configuration bytes 2 and 3
            // instead of 0 and 1.
            get => _Pin2Zeroindex;
            set => SetProperty(ref _Pin2Zeroindex, value);
        }
        
        /// <summary>
        /// Pin 2通道2-3设置属性
        /// </summary>
        public int Pin2oneindex
        {
            get => _Pin2oneindex;
            set => SetProperty(ref _Pin2oneindex, value);
        }
        
        /// <summary>
        /// Pin 2通道4-5设置属性
        /// </summary>
        public int Pin2twoindex
        {
            get => _Pin2twoindex;
            set => SetProperty(ref _Pin2twoindex, value);
        }
        
        /// <summary>
        /// Pin 2通道6-7设置属性
        /// </summary>
        public int Pin2threeindex
        {
            get => _Pin2threeindex;
            set => SetProperty(ref _Pin2threeindex, value);
        }
        
        /// <summary>
        /// Pin 2通道8-9设置属性
        /// </summary>
        public int Pin2fourindex
        {
            get => _Pin2fourindex;
            set => SetProperty(ref _Pin2fourindex, value);
        }
        
        /// <summary>
        /// Pin 2通道10-11设置属性
        /// </summary>
        public int Pin2fiveindex
        {
            get => _Pin2fiveindex;
            set => SetProperty(ref _Pin2fiveindex, value);
        }
        
        /// <summary>
        /// Pin 2通道12-13设置属性
        /// </summary>
        public int Pin2sixindex
        {
            get => _Pin2sixindex;
            set => SetProperty(ref _Pin2sixindex, value);
        }
        
        /// <summary>
        /// Pin 2通道14-15设置属性
        /// </summary>
        public int Pin2sevenindex
        {
            get => _Pin2sevenindex;
            set => SetProperty(ref _Pin2sevenindex, value);
        }
        #endregion

        #region 命令
        /// <summary>
        /// 网络设置写入命令
        /// </summary>
        public ICommand NetWriteCmd { get; private set; }
        
        /// <summary>
        /// 网络设置读取命令
        /// </summary>
        public ICommand NetReadCmd { get; private set; }
        
        /// <summary>
        /// Pin配置写入命令
        /// </summary>
        public ICommand PinWriteCmd { get; private set; }
        
        /// <summary>
        /// Pin配置读取命令
        /// </summary>
        public ICommand PinReadCmd { get; private set; }

        /// <summary>
        /// 从站页面打开命令
        /// </summary>
        public ICommand SlaveOpenCmd { get;private set; }
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造功能ViewModel实例
        /// 初始化命令和事件处理程序
        /// </summary>
        public FunctionsVM()
        {
            // Subscribing to the static ClassHelper events links this instance to every frame
            // passed to _SendBytes. GetBytes therefore sees all incoming frames, not only answers
            // to this page's commands.
            ClassHelper._SendBytes += GetBytes;
            ClassHelper._MasImage += SetMasImage;

            // The read and write handlers only send a frame and return. Results come back
            // asynchronously through GetBytes.
            NetWriteCmd = new RelayCommand(NetWrite);
            NetReadCmd = new RelayCommand(NetRead);
            PinWriteCmd = new RelayCommand(PinWrite);
            PinReadCmd = new RelayCommand(PinRead);
            SlaveOpenCmd = new RelayCommand<int>(SlaveOpen);

            // initial() runs after the handlers are attached. It fills the fields from cached
            // ClassHelper data, and later replies overwrite them.
            initial();
        }
        #endregion

        #region 事件处理函数
        /// <summary>
        /// 设置主设备图片的回调方法
        /// 某些方法可能会在后台线程中执行，而实际更新图像或UI元素的操作必须在主线程中进行。因为wpf UI界面只能在创建其的线程中访问
        /// Invoke方法强制在主线程上执行委托的方法，确保所有UI操作在正确的线程上执行
        /// </summary>
        /// <param name="bitmapImage">位图图像</param>
        /// <param name="productPicture">产品图片</param>
        private void SetMasImage(BitmapImage bitmapImage, ProductPicture productPicture)
        {
            // Invoke blocks the calling thread until the assignment has run on the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                MasImage = bitmapImage;
            });
        }
        
        /// <summary>
        /// 从站页面打开方法
        /// </summary>
        /// <param name="SlaveNumber">从站编号</param>
        private void SlaveOpen(int SlaveNumber)
        {
            // 调用全局页面打开方法
            ClassHelper._SlavePageOpen?.Invoke(SlaveNumber);
        }
        #endregion

        #region 操作函数
        /// <summary>
        /// Pin配置写入方法
        /// 将Pin 2和Pin 4的配置写入设备
        /// </summary>
        private void PinWrite()
        {
            if (!ClassHelper.IsConnected)
            {
                // Shows the localized "Not Connected" text and stops. PinRead and NetWrite start
                // with the same guard, but NetRead has none.
                MessageBox.Show(ClassHelper.resourceDictionary["Not Connected"].ToString(), true, 2300);
                return;
            }

            // The payload is the three-array list from GetPinCommandData, sent under code 0100,
            // which is the code GetBytes handles for the reply. A reply whose second byte is 3
            // shows the success message.
            TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05", "0100", GetPinCommandData()));
        }

        /// <summary>
        /// Pin配置读取方法
        /// 从设备读取Pin 2和Pin 4的配置
        /// </summary>
        private void PinRead()
        {
            if (!ClassHelper.IsConnected)
            {
                MessageBox.Show(ClassHelper.resourceDictionary["Not Connected"].ToString(), true, 2300);
                return;
            }

            // The read request for code 0100 carries no data. The answer goes to GetBytes, which
            // passes the decoded codes to SetPinFourPinTwo.
            TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", "0100", null));
        }

        /// <summary>
        /// 获取Pin配置指令数据
        /// 根据当前UI设置构建Pin 2和Pin 4配置写入所需的数据结构
        /// </summary>
        /// <returns>包含Pin配置数据的字符串数组列表</returns>
        private List<string[]> GetPinCommandData()
        {
            // Returns null when there is no connection. PinWrite checks IsConnected itself before
            // calling this method.
            if (!ClassHelper.IsConnected)
            {
                return null;
            }

            // The cycle-time text is a '!'-separated list. An empty first part selects the short
            // 24-byte block and skips the cycle-time step further down.
            string[] Splitcycletimes = ClassHelper.CycleTimeString.Split('!');

            byte[] PinActivationValue = new byte[4];    // 引脚激活值数组, 4字节，每字节8位
            byte[] PinConfigurationValue = new byte[4]; // 引脚配置值数组, 4字节，每字节8位

            string[] CycleTimeDatas;
            if (!Splitcycletimes[0].Equals(string.Empty))  //SDCI2_200
            {
                // 216 bytes is nine groups of 24. The cycle-time loop writes only the first entry
                // of groups 1 to 8 (indices 24, 48 … 192); the other entries stay as
                // ByteToStringArry made them from zero bytes.
                CycleTimeDatas = ClassHelper.ByteToStringArry(new byte[216]);
            }
            else
            {
                // The short block is returned with its 24 entries unchanged.
                CycleTimeDatas = ClassHelper.ByteToStringArry(new byte[24]);
            }

            // paramValue is shared by all eight packing loops and never reset. Each loop passes
            // every position 0 to 7 to SetbitValue, with either true or false, before the byte is
            // stored.
            byte paramValue = 0x00;

            //获引脚激活值
            int CountbitValue = 0;
            // Entries 7 to 4 of Pin4SafeState fill the first activation byte, two bits each. For
            // entry 7, character 1 goes to bit 0 and character 0 to bit 1; entry 6 then takes bits
            // 2 and 3, and so on. Example: entries 7..4 of "01", "00", "00", "10" set bits 0 and
            // 7, giving 0x81.
            for (int i = 7; i > 3; i--)      //7654
            {
                char[] arry = ClassHelper.Pin4SafeState[i].ToCharArray();
                for (int j = 1; j > -1; j--)   //54
                {
                    // Each character must be a digit, since int.Parse throws otherwise, and each
                    // entry needs at least two characters. Only '1' sets the bit.
                    bool ParamValue = int.Parse(arry[j].ToString()) == 1 ? true : false;
                    paramValue = ClassHelper.SetbitValue(paramValue, CountbitValue, ParamValue);
                    CountbitValue++;
                }
            }
            PinActivationValue[0] = paramValue;

            CountbitValue = 0;
            // Entries 3 to 0 fill the second byte in the same pattern: entry 3 takes bits 0 and 1,
            // and entry 0 takes bits 6 and 7.
            for (int i = 3; i > -1; i--)  //3210
            {
                char[] arry = ClassHelper.Pin4SafeState[i].ToCharArray();
                for (int j = 1; j > -1; j--) 
                {
                    bool ParamValue = int.Parse(arry[j].ToString()) == 1 ? true : false;
                    paramValue = ClassHelper.SetbitValue(paramValue, CountbitValue, ParamValue);
                    CountbitValue++;
                }
            }
            PinActivationValue[1] = paramValue;

            CountbitValue = 0;
            // Bytes 2 and 3 repeat the same packing for Pin2SafeState.
            for (int i = 7; i > 3; i--)  //7654
            {
                char[] arry = ClassHelper.Pin2SafeState[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool ParamValue = int.Parse(arry[j].ToString()) == 1 ? true : false;
                    paramValue = ClassHelper.SetbitValue(paramValue, CountbitValue, ParamValue);
                    CountbitValue++;
                }
            }
            PinActivationValue[2] = paramValue;

            CountbitValue = 0;
            for (int i = 3; i > -1; i--)  //3210
            {
                char[] arry = ClassHelper.Pin2SafeState[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool ParamValue = int.Parse(arry[j].ToString()) == 1 ? true : false;
                    paramValue = ClassHelper.SetbitValue(paramValue, CountbitValue, ParamValue);
                    CountbitValue++;
                }
            }
            PinActivationValue[3] = paramValue;

            //获取引脚配置值
            string temp = Pin4sevenindex.ToString() + "." + Pin4sixindex.ToString() + "." + Pin4fiveindex.ToString() + "." + Pin4fourindex.ToString() + "." + Pin4threeindex.ToString() + "." + Pin4twoindex.ToString() + "." + Pin4oneindex.ToString() + "." + Pin4Zeroindex.ToString();
            string temp2 = Pin2sevenindex.ToString() + "." + Pin2sixindex.ToString() + "." + Pin2fiveindex.ToString() + "." + Pin2fourindex.ToString() + "." + Pin2threeindex.ToString() + "." + Pin2twoindex.ToString() + "." + Pin2oneindex.ToString() + "." + Pin2Zeroindex.ToString();

            // Both strings list the indexes from seven down to Zero. After splitting, element 0 is
            // the sevenindex and element 7 is the Zeroindex, and the packing loops below rely on
            // that order.
            string[] PinConfigurationArry = temp.Split('.');
            string[] PinConfigurationArry2 = temp2.Split('.');

            // Each selected option value becomes its two-bit text code: 0 becomes "00", 1 becomes
            // "01", 2 becomes "10" and 3 becomes "11". Any other value is left as its decimal
            // text.
            for (int i = 0; i < PinConfigurationArry.Length; i++)
            {
                if (int.Parse(PinConfigurationArry[i]).Equals(0))
                {
                    PinConfigurationArry[i] = "00";
                }
                else if (int.Parse(PinConfigurationArry[i]).Equals(1))
                {
                    PinConfigurationArry[i] = "01";
                }
                else if (int.Parse(PinConfigurationArry[i]).Equals(2))
                {
                    PinConfigurationArry[i] = "10";
                }
                else if (int.Parse(PinConfigurationArry[i]).Equals(3))
                {
                    PinConfigurationArry[i] = "11";
                }
            }
            // The same four codes are accepted for Pin 2, although its option list stops at value
            // 2.
            for (int i = 0; i < PinConfigurationArry2.Length; i++)
            {
                if (int.Parse(PinConfigurationArry2[i]) == 0)
                {
                    PinConfigurationArry2[i] = "00";
                }
                else if (int.Parse(PinConfigurationArry2[i]) == 1)
                {
                    PinConfigurationArry2[i] = "01";
                }
                else if (int.Parse(PinConfigurationArry2[i]) == 2)
                {
                    PinConfigurationArry2[i] = "10";
                }
                else if (int.Parse(PinConfigurationArry2[i]) == 3)
                {
                    PinConfigurationArry2[i] = "11";
                }
            }

            CountbitValue = 0;
            // The codes are packed like the activation bits: element 7 (Pin4Zeroindex) fills bits
            // 0 and 1, with its second character at bit 0. Example: Pin4Zeroindex 2 ("10") and
            // Pin4oneindex 3 ("11"), with the other two indexes at 0, set bits 1, 2 and 3, giving
            // 0x0E.
            for (int i = 7; i > 3; i--) //7654
            {
                char[] arry = PinConfigurationArry[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool ParamValue = int.Parse(arry[j].ToString()) == 1 ? true : false;
                    paramValue = ClassHelper.SetbitValue(paramValue, CountbitValue, ParamValue);
                    CountbitValue++;
                }
            }
            PinConfigurationValue[0] = paramValue;

            CountbitValue = 0;
            // Elements 3 to 0, from Pin4fourindex to Pin4sevenindex, make the second configuration
            // byte.
            for (int i = 3; i > -1; i--)  //3210
            {
                char[] arry = PinConfigurationArry[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool ParamValue = int.Parse(arry[j].ToString()) == 1 ? true : false;
                    paramValue = ClassHelper.SetbitValue(paramValue, CountbitValue, ParamValue);
                    CountbitValue++;
                }
            }
            PinConfigurationValue[1] = paramValue;

            CountbitValue = 0;
            // Bytes 2 and 3 take the Pin 2 codes in the same order, with Pin2Zeroindex at bits 0
            // and 1 of byte 2.
            for (int i = 7; i > 3; i--)   //7654
            {
                char[] arry = PinConfigurationArry2[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool ParamValue = int.Parse(arry[j].ToString()) == 1 ? true : false;
                    paramValue = ClassHelper.SetbitValue(paramValue, CountbitValue, ParamValue);
                    CountbitValue++;
                }
            }
            PinConfigurationValue[2] = paramValue;

            CountbitValue = 0;
            for (int i = 3; i > -1; i--)  //3210
            {
                char[] arry = PinConfigurationArry2[i].ToCharArray();
                for (int j = 1; j > -1; j--)
                {
                    bool ParamValue = int.Parse(arry[j].ToString()) == 1 ? true : false;
                    paramValue = ClassHelper.SetbitValue(paramValue, CountbitValue, ParamValue);
                    CountbitValue++;
                }
            }


            //SDCI2_200，需要用到cycletime时序参数
            if (!Splitcycletimes[0].Equals(string.Empty))
            {
                // Each part i from 0 to 7 has "ms" removed and is handed to GetCycleTimeData,
                // whose result is read as a base-2 string. Parts beyond the eighth match no case
                // and are ignored.
                string temp3 = string.Empty;
                for (int i = 0; i < Splitcycletimes.Length; i++)
                {
                    switch(i)
                    {
                        case 0:
                            temp3 = ClassHelper.GetCycleTimeData(Splitcycletimes[i].Replace("ms",""));
                            // The number is written as lowercase hexadecimal padded to two
                            // characters. Example: a result of "1010" gives 10, then "a", then
                            // "0a" at index 24. A value above 255 yields three or more characters.
                            CycleTimeDatas[24] = Convert.ToString(Convert.ToInt32(temp3, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(temp3, 2), 16) : Convert.ToString(Convert.ToInt32(temp3, 2), 16);
                            break;
                        case 1:
                            temp3 = ClassHelper.GetCycleTimeData(Splitcycletimes[i].Replace("ms", ""));
                            // Part i goes to index 24 × (i + 1), so part 1 lands at 48 and part 7
                            // at 192.
                            CycleTimeDatas[48] = Convert.ToString(Convert.ToInt32(temp3, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(temp3, 2), 16) : Convert.ToString(Convert.ToInt32(temp3, 2), 16);
                            break;
                        case 2:
                            temp3 = ClassHelper.GetCycleTimeData(Splitcycletimes[i].Replace("ms", ""));
                            CycleTimeDatas[72] = Convert.ToString(Convert.ToInt32(temp3, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(temp3, 2), 16) : Convert.ToString(Convert.ToInt32(temp3, 2), 16);
                            break;
                        case 3:
                            temp3 = ClassHelper.GetCycleTimeData(Splitcycletimes[i].Replace("ms", ""));
                            CycleTimeDatas[96] = Convert.ToString(Convert.ToInt32(temp3, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(temp3, 2), 16) : Convert.ToString(Convert.ToInt32(temp3, 2), 16);
                            break;
                        case 4:
                            temp3 = ClassHelper.GetCycleTimeData(Splitcycletimes[i].Replace("ms", ""));
                            CycleTimeDatas[120] = Convert.ToString(Convert.ToInt32(temp3, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(temp3, 2), 16) : Convert.ToString(Convert.ToInt32(temp3, 2), 16);
                            break;
                        case 5:
                            temp3 = ClassHelper.GetCycleTimeData(Splitcycletimes[i].Replace("ms", ""));
                            CycleTimeDatas[144] = Convert.ToString(Convert.ToInt32(temp3, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(temp3, 2), 16) : Convert.ToString(Convert.ToInt32(temp3, 2), 16);
                            break;
                        case 6:
                            temp3 = ClassHelper.GetCycleTimeData(Splitcycletimes[i].Replace("ms", ""));
                            CycleTimeDatas[168] = Convert.ToString(Convert.ToInt32(temp3, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(temp3, 2), 16) : Convert.ToString(Convert.ToInt32(temp3, 2), 16);
                            break;
                        case 7:
                            temp3 = ClassHelper.GetCycleTimeData(Splitcycletimes[i].Replace("ms", ""));
                            CycleTimeDatas[192] = Convert.ToString(Convert.ToInt32(temp3, 2), 16).Length.Equals(1) ? "0" + Convert.ToString(Convert.ToInt32(temp3, 2), 16) : Convert.ToString(Convert.ToInt32(temp3, 2), 16);
                            break;
                    }
                }
            }

            // The cycle-time step leaves paramValue alone, so this is still the byte packed from
            // Pin 2 elements 3 to 0.
            PinConfigurationValue[3] = paramValue;

            // The finished configuration bytes are handed to ClassHelper, tagged with
            // "FunctionVM", before the frame data is returned.
            ClassHelper.UpdateClassHelper(PinConfigurationValue, "FunctionVM");

            // The order is configuration bytes, then activation bytes, then the cycle-time block.
            // GetIoLinkCommand receives them in this order under code 0100.
            List<string[]> tempArry = new List<string[]>
            {
                ClassHelper.ByteToStringArry(PinConfigurationValue),
                ClassHelper.ByteToStringArry(PinActivationValue),
                CycleTimeDatas
            };

            return tempArry;
        }

        /// <summary>
        /// 网络设置写入方法
        /// 将IP地址、子网掩码、网关和MAC地址信息写入设备
        /// </summary>
        private void NetWrite()
        {
            if (!ClassHelper.IsConnected)
            {
                MessageBox.Show(ClassHelper.resourceDictionary["Not Connected"].ToString(), true, 2300);
                return;
            }
            // Until the network and MAC replies have filled the shown and cached values there is
            // nothing to compare with.
            if (ClassHelper.NetInfomation == null || ClassHelper.MacInfomation == null || MacInfomation == null)
            {
                MessageBox.Show(ClassHelper.resourceDictionary["Data is Empty"].ToString(), true, 2300);
                return;
            }

            if ((MacInfomation[0] + MacInfomation[1] + MacInfomation[2] + MacInfomation[3] + MacInfomation[4] + MacInfomation[5]).Equals((ClassHelper.MacInfomation[0] + ClassHelper.MacInfomation[1] + ClassHelper.MacInfomation[2] + ClassHelper.MacInfomation[3] + ClassHelper.MacInfomation[4] + ClassHelper.MacInfomation[5])) &&
                (ipaddress + subnetmask + gateway).Equals((ClassHelper.NetInfomation[3] + "." + ClassHelper.NetInfomation[2] + "." + ClassHelper.NetInfomation[1] + "." + ClassHelper.NetInfomation[0] +
                ClassHelper.NetInfomation[7] + "." + ClassHelper.NetInfomation[6] + "." + ClassHelper.NetInfomation[5] + "." + ClassHelper.NetInfomation[4] +
                ClassHelper.NetInfomation[11] + "." + ClassHelper.NetInfomation[10] + "." + ClassHelper.NetInfomation[9] + "." + ClassHelper.NetInfomation[8])))
            {
                MessageBox.Show(ClassHelper.resourceDictionary["Not Changed"].ToString(), true, 2300);
                return;
            }

            // A changed MAC is sent on its own under code 0010, before and independent of the
            // address checks below. A reply with response code 3 brings the success message in
            // GetBytes.
            if (!(MacInfomation[0] + MacInfomation[1] + MacInfomation[2] + MacInfomation[3] + MacInfomation[4] + MacInfomation[5]).Equals((ClassHelper.MacInfomation[0] + ClassHelper.MacInfomation[1] + ClassHelper.MacInfomation[2] + ClassHelper.MacInfomation[3] + ClassHelper.MacInfomation[4] + ClassHelper.MacInfomation[5])))
            {
                // The shown MAC parts go into the frame as one array.
                List<string[]> tempDatas = new List<string[]>() { MacInfomation };
                TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05", "0010", tempDatas));
            }

            // An address write needs all three Legal flags. When any flag is false the refusal
            // message appears, even if a MAC frame has already been sent above.
            if (ipaddressLegal && gatewayLegal && subnetmaskLegal)
            {
                // Here only the MAC differed, so after the MAC frame there is no address frame to
                // send.
                if ((ipaddress + subnetmask + gateway).Equals((ClassHelper.NetInfomation[3] + "." + ClassHelper.NetInfomation[2] + "." + ClassHelper.NetInfomation[1] + "." + ClassHelper.NetInfomation[0] +
                ClassHelper.NetInfomation[7] + "." + ClassHelper.NetInfomation[6] + "." + ClassHelper.NetInfomation[5] + "." + ClassHelper.NetInfomation[4] +
                ClassHelper.NetInfomation[11] + "." + ClassHelper.NetInfomation[10] + "." + ClassHelper.NetInfomation[9] + "." + ClassHelper.NetInfomation[8])))
                {
                    return;
                }
                else
                {
                    List<string[]> tempDatas = new List<string[]>();

                    // Each address is split into its four text octets and sent as three arrays, in
                    // the order IP, mask, gateway, under code 0011.
                    string[] ip = ipaddress.Split('.');
                    string[] mask = subnetmask.Split('.');
                    string[] gate = gateway.Split('.');

                    tempDatas.Add(ip);
                    tempDatas.Add(mask);
                    tempDatas.Add(gate);

                    ClassHelper.GetIoLinkCommand("05", "0011", tempDatas);
                    TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("05", "0011", tempDatas));
                }
            }
            else
            {
                MessageBox.Show(ClassHelper.resourceDictionary["Illegal data"].ToString(), true, 2300);
            }
        }

        /// <summary>
        /// 网络设置读取方法
        /// 从设备读取IP地址、子网掩码、网关和MAC地址信息
        /// </summary>
        private void NetRead()
        {
            // Sends a fixed, pre-built frame string from a background task, with no connection
            // check. Whatever comes back is routed by GetBytes like any other frame.
            Task.Factory.StartNew(() =>
            {
                string[] cmdstrs = { "68 03 00 01 11 00 12 16" };

                TcpHelper.SendMsg(cmdstrs[0]);
            });
        }
        #endregion

        #region 数据处理函数
        /// <summary>
        /// 处理从设备接收回来的字节数据
        /// 根据不同命令解析数据并更新相应的ViewModel属性
        /// </summary>
        /// <param name="bytes">接收到的字节数组</param>
        private void GetBytes(byte[] bytes)
        {
            // Bytes 4 and 5 form the reply code, with byte 5 first, compared as text: datas[4]
            // "11" and datas[5] "00" give "0011". A frame needs at least six bytes, and the match
            // depends on ByteToStringArry producing two-character items such as "00".
            string[] datas = ClassHelper.ByteToStringArry(bytes);
            string tempcmd = datas[5] + datas[4];

            //获取订单号
            if (tempcmd.Equals("0001"))
            {
                // Codes 0001 to 0003 carry display text only; no response code is checked for
                // them.
                orderno = ClassHelper.Getdisplaydata(bytes);
            }
            //获取硬件版本
            else if (tempcmd.Equals("0002"))
            {
                hardwarerev = ClassHelper.Getdisplaydata(bytes);
            }
            //获取固件版本
            else if (tempcmd.Equals("0003"))
            {
                firmwarerev = ClassHelper.Getdisplaydata(bytes);
            }
            //获取网络配置信息
            else if (tempcmd.Equals("0011"))
            {
                // bytes[1] is turned into decimal text and then read as hex. This gives 3 only for
                // a byte of 3 (a byte of 16 reads as 0x16, which is 22), so the test equals
                // bytes[1] == 3. Code 0011 therefore serves both as the write acknowledgement and
                // as the read answer.
                int ResponseCode = Convert.ToInt32(bytes[1].ToString(), 16);  //是ResponseCode，如果是3就是成功

                if (ResponseCode.Equals(3))
                {
                    // Only the message box is dispatched to the UI thread. The property
                    // assignments in the other branches run on whatever thread raised _SendBytes.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show(ClassHelper.resourceDictionary["Successfully Modified"].ToString(), false, 2300);
                    });
                }
                else
                {
                    // The decoded text is '.'-separated, with each address stored low octet first.
                    // Elements 3, 2, 1, 0 make the IP, 7..4 the mask and 11..8 the gateway, so at
                    // least twelve fields are required.
                    string[] NetInformatios = ClassHelper.Getdisplaydata(bytes).Split('.');
                    ipaddress = NetInformatios[3] + "." + NetInformatios[2] + "." + NetInformatios[1] + "." + NetInformatios[0];
                    subnetmask = NetInformatios[7] + "." + NetInformatios[6] + "." + NetInformatios[5] + "." + NetInformatios[4];
                    gateway = NetInformatios[11] + "." + NetInformatios[10] + "." + NetInformatios[9] + "." + NetInformatios[8];
                }

            }
            //获取Pin4和Pin2配置信息
            else if (tempcmd.Equals("0100"))
            {
                int ResponseCode = Convert.ToInt32(bytes[1].ToString(), 16);
                // The same response-code test as for code 0011 separates a pin write
                // acknowledgement from a pin read answer.
                if (ResponseCode.Equals(3))
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show(ClassHelper.resourceDictionary["Successfully Modified"].ToString(), false, 2300);
                    });
                }
                else
                {
                    // Only the part before '~' is used. It splits on '_' into the Pin 4 codes and
                    // the Pin 2 codes, each a '.'-separated list of two-character codes.
                    string[] PinInformatios = ClassHelper.Getdisplaydata(bytes).Split('~'); //~前的是Pin引脚配置字节，~后的是Pin引脚控制字字节
                    string[] SplitPinInformatios = PinInformatios[0].Split('_');
                    SetPinFourPinTwo(SplitPinInformatios[0].Split('.'), SplitPinInformatios[1].Split('.'));
                }
            }
            //获取MAC地址信息
            else if (tempcmd.Equals("0010"))
            {
                int ResponseCode = Convert.ToInt32(bytes[1].ToString(), 16);  //是ResponseCode，如果是3就是成功
                if (ResponseCode.Equals(3))
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show(ClassHelper.resourceDictionary["Successfully Modified"].ToString(), false, 2300);
                    });
                }
                else
                {
                    // The display text is split on spaces, and the element equal to the seventh
                    // field is removed. The remaining parts become MacInfomation, whose first six
                    // elements NetWrite compares.
                    var list = new System.Collections.ArrayList(ClassHelper.Getdisplaydata(bytes).Split(' '));
                    list.Remove(list[6]);

                    MacInfomation = (string[])list.ToArray(typeof(string));
                }
            }
        }
        #endregion

        #region 辅助函数
        /// <summary>
        /// 设置Pin 4和Pin 2的配置索引
        /// 根据读取的数据解析出当前的Pin配置状态
        /// </summary>
        /// <param name="Pin4Datas">Pin 4数据数组</param>
        /// <param name="Pin2Datas">Pin 2数据数组</param>
        private void SetPinFourPinTwo(string[] Pin4Datas, string[] Pin2Datas)
        {
            // If either array is null, for example when ClassHelper holds no pin data yet, every
            // index keeps its value.
            if (Pin4Datas == null || Pin2Datas == null)
                return;

            // i runs from 7 down to 0, and position i maps to the index property numbered 7 − i,
            // the reverse of the order GetPinCommandData writes. Example: Pin4Datas[7] of "10"
            // sets Pin4Zeroindex to 2, the third option, whose value is also 2. Both arrays need
            // at least eight entries.
            for (int i = 7; i > -1; i--)
            {
                string a = Pin4Datas[i];
                string b = Pin2Datas[i];
                // A code outside "00" to "11" leaves that Pin 4 index unchanged.
                switch (a)
                {
                    case "00":
                        if (i == 7)
                        {
                            Pin4Zeroindex = 0;
                        }
                        else if (i == 6)
                        {
                            Pin4oneindex = 0;
                        }
                        else if (i == 5)
                        {
                            Pin4twoindex = 0;
                        }
                        else if (i == 4)
                        {
                            Pin4threeindex = 0;
                        }
                        else if (i == 3)
                        {
                            Pin4fourindex = 0;
                        }
                        else if (i == 2)
                        {
                            Pin4fiveindex = 0;
                        }
                        else if (i == 1)
                        {
                            Pin4sixindex = 0;
                        }
                        else if (i == 0)
                        {
                            Pin4sevenindex = 0;
                        }
                        break;
                    case "01":
                        if (i == 7)
                        {
                            Pin4Zeroindex = 1;
                        }
                        else if (i == 6)
                        {
                            Pin4oneindex = 1;
                        }
                        else if (i == 5)
                        {
                            Pin4twoindex = 1;
                        }
                        else if (i == 4)
                        {
                            Pin4threeindex = 1;
                        }
                        else if (i == 3)
                        {
                            Pin4fourindex = 1;
                        }
                        else if (i == 2)
                        {
                            Pin4fiveindex = 1;
                        }
                        else if (i == 1)
                        {
                            Pin4sixindex = 1;
                        }
                        else if (i == 0)
                        {
                            Pin4sevenindex = 1;
                        }
                        break;
                    case "10":
                        if (i == 7)
                        {
                            Pin4Zeroindex = 2;
                        }
                        else if (i == 6)
                        {
                            Pin4oneindex = 2;
                        }
                        else if (i == 5)
                        {
                            Pin4twoindex = 2;
                        }
                        else if (i == 4)
                        {
                            Pin4threeindex = 2;
                        }
                        else if (i == 3)
                        {
                            Pin4fourindex = 2;
                        }
                        else if (i == 2)
                        {
                            Pin4fiveindex = 2;
                        }
                        else if (i == 1)
                        {
                            Pin4sixindex = 2;
                        }
                        else if (i == 0)
                        {
                            Pin4sevenindex = 2;
                        }
                        break;
                    case "11":
                        if (i == 7)
                        {
                            Pin4Zeroindex = 3;
                        }
                        else if (i == 6)
                        {
                            Pin4oneindex = 3;
                        }
                        else if (i == 5)
                        {
                            Pin4twoindex = 3;
                        }
                        else if (i == 4)
                        {
                            Pin4threeindex = 3;
                        }
                        else if (i == 3)
                        {
                            Pin4fourindex = 3;
                        }
                        else if (i == 2)
                        {
                            Pin4fiveindex = 3;
                        }
                        else if (i == 1)
                        {
                            Pin4sixindex = 3;
                        }
                        else if (i == 0)
                        {
                            Pin4sevenindex = 3;
                        }
                        break;
                }

                // "11" has no case for Pin 2, so that code, like any other unknown code, leaves
                // the index unchanged.
                switch (b)
                {
                    case "00":
                        if (i == 7)
                        {
                           Pin2Zeroindex = 0;
                        }
                        else if (i == 6)
                        {
                            Pin2oneindex = 0;
                        }
                        else if (i == 5)
                        {
                            Pin2twoindex = 0;
                        }
                        else if (i == 4)
                        {
                            Pin2threeindex = 0;
                        }
                        else if (i == 3)
                        {
                            Pin2fourindex = 0;
                        }
                        else if (i == 2)
                        {
                            Pin2fiveindex = 0;
                        }
                        else if (i == 1)
                        {
                            Pin2sixindex = 0;
                        }
                        else if (i == 0)
                        {
                            Pin2sevenindex = 0;
                        }
                        break;
                    case "01":
                        if (i == 7)
                        {
                            Pin2Zeroindex = 1;
                        }
                        else if (i == 6)
                        {
                            Pin2oneindex = 1;
                        }
                        else if (i == 5)
                        {
                            Pin2twoindex = 1;
                        }
                        else if (i == 4)
                        {
                            Pin2threeindex = 1;
                        }
                        else if (i == 3)
                        {
                            Pin2fourindex = 1;
                        }
                        else if (i == 2)
                        {
                            Pin2fiveindex = 1;
                        }
                        else if (i == 1)
                        {
                            Pin2sixindex = 1;
                        }
                        else if (i == 0)
                        {
                            Pin2sevenindex = 1;
                        }
                        break;
                    case "10":
                        if (i == 7)
                        {
                            Pin2Zeroindex = 2;
                        }
                        else if (i == 6)
                        {
                            Pin2oneindex = 2;
                        }
                        else if (i == 5)
                        {
                            Pin2twoindex = 2;
                        }
                        else if (i == 4)
                        {
                            Pin2threeindex = 2;
                        }
                        else if (i == 3)
                        {
                            Pin2fourindex = 2;
                        }
                        else if (i == 2)
                        {
                            Pin2fiveindex = 2;
                        }
                        else if (i == 1)
                        {
                            Pin2sixindex = 2;
                        }
                        else if (i == 0)
                        {
                            Pin2sevenindex = 2;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// 初始化ViewModel
        /// 从配置和全局变量加载初始值
        /// </summary>
        private void initial()
        {
            // Permissions is a comma-separated list of flags, where "1" grants access. Positions
            // 0, 1 and 5 are read, so the setting needs at least six entries. A missing key makes
            // AppSettings return null, and the Split call then throws.
            NetState = ConfigurationManager.AppSettings["Permissions"].Split(',')[0].Equals("1") ? true : false;
            MasStaState = ConfigurationManager.AppSettings["Permissions"].Split(',')[1].Equals("1") ? true : false;
            MacStaState = ConfigurationManager.AppSettings["Permissions"].Split(',')[5].Equals("1") ? true : false;
            // Starts from the values ClassHelper holds at construction. Replies handled in
            // GetBytes replace them later.
            orderno = ClassHelper.orderno;
            hardwarerev = ClassHelper.hardwarerev;
            firmwarerev = ClassHelper.firmwarerev;
            SetPinFourPinTwo(ClassHelper.Pin4Datas, ClassHelper.Pin2Datas);

            // Without cached network data, the address fields stay null until a code 0011 reply
            // fills them. NetWrite also refuses to run while NetInfomation is null.
            if (ClassHelper.NetInfomation == null)
                return;

            if (ClassHelper.NetInfomation.Length > 10)
            {
                // Uses the same low-octet-first layout as GetBytes and NetWrite: elements 3..0
                // form the IP, 7..4 the mask and 11..8 the gateway.
                ipaddress = ClassHelper.NetInfomation[3] + "." + ClassHelper.NetInfomation[2] + "." + ClassHelper.NetInfomation[1] + "." + ClassHelper.NetInfomation[0];
                subnetmask = ClassHelper.NetInfomation[7] + "." + ClassHelper.NetInfomation[6] + "." + ClassHelper.NetInfomation[5] + "." + ClassHelper.NetInfomation[4];
                gateway = ClassHelper.NetInfomation[11] + "." + ClassHelper.NetInfomation[10] + "." + ClassHelper.NetInfomation[9] + "." + ClassHelper.NetInfomation[8];
            }
        }
        #endregion
    }
}
