using ZaldeVia.Common;
using ZaldeVia.Library.Controls;
using ZaldeVia.Model;
using ZaldeVia.MVVM;
using ZaldeVia.MVVM.Command;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Input;

namespace ZaldeVia.ViewModel
{
    /// <summary>
    /// 连接页面逻辑交互
    /// </summary>
    public class ConnectVM : ViewModelBase
    {
        /// <summary>
        /// 本机网卡的IP和名称
        /// </summary>
        public List<string> netcardinfomations { get { return _netcardinfomations; } set { SetProperty(ref _netcardinfomations, value, "netcardinfomations"); } }
        private List<string> _netcardinfomations = new List<string>();
        /// <summary>
        /// 主站IP
        /// </summary>
        private string _masterstationip;
        /// <summary>
        /// 主站IP
        /// </summary>
        public string masterstationip { get { return _masterstationip; } set { SetProperty(ref _masterstationip, value, "masterstationip"); } }
        private string _localip;
        /// <summary>
        /// 输入的主机IP
        /// </summary>
        public string localip { get { return _localip; } set { SetProperty(ref _localip, value, "localip"); } }
        /// <summary>
        /// 连接主站
        /// </summary>
        public ICommand ConnectCmd { get; private set; }

        public ConnectVM()
        {
            // The card list is filled before the command exists, so the screen has entries when it
            // first binds.
            initial();
            ConnectCmd = new RelayCommand(Connect, false);
        }
        int GetAvailablePort(IPAddress ip)
        {
            // Port 0 lets the system choose a free port on that local address. The listener is
            // stopped before the port is used, so the port is only known to be free at that
            // moment.
            TcpListener tcpListener = new TcpListener(ip, 0);    // 使用 0 端口获取可用端口
            tcpListener.Start();
            var port = ((IPEndPoint)tcpListener.LocalEndpoint).Port;
            tcpListener.Stop();
            return port;
        }
        /// <summary>
        /// 连接主站
        /// </summary>
        private void Connect()
        {
            // A card entry with no IPv4 address, or a typed string that is not an address, counts
            // as missing.
            if (!((String.IsNullOrEmpty(localip)||String.IsNullOrEmpty(masterstationip))) && IPAddress.TryParse(localip.Split('[')[0], out IPAddress local) && IPAddress.TryParse(masterstationip, out IPAddress master))
            {
                // The typed master address is compared as a parsed address, so differently written
                // forms of the same address still count as a conflict.
                if (local.Equals(master))
                {
                    MessageBox.Show($"{ClassHelper.resourceDictionary["The local IP conflicts with the primary IP. Please replace the local IP and try again"].ToString()}", true, 2300);
                    return;
                }
                // 执行异步连接操作
                TcpHelper.AsyncConnect(local, master, GetAvailablePort(local));
            }
            else
            {
                MessageBox.Show(ClassHelper.resourceDictionary["Please Select a Network card or Enter an IP Address"].ToString(), true, 2300);
            }
        }
        /// <summary>
        /// 初始化数据，生成网卡信息列表
        /// </summary>
        private void initial()
        {
            /*
             * 用于获取计算机上各个网络接口和相关配置信息,本例中用于获得本机IP地址
             */
            foreach (var netitem in NetworkInterface.GetAllNetworkInterfaces())
            {
                // 检查网络接口是否处于活动状态并且不是回环接口
                bool isActive = netitem.OperationalStatus == OperationalStatus.Up;
                // True means the card is the loopback interface; the condition below skips it.
                bool isIPv4 = netitem.NetworkInterfaceType == NetworkInterfaceType.Loopback;

                if (isActive && !isIPv4)
                {
                    NetworkInfomation certificateMngmt = new NetworkInfomation();
                    certificateMngmt.name = netitem.Description;
                    var ipProps = netitem.GetIPProperties();
                    // If a card has several IPv4 addresses, the last one listed overwrites the
                    // earlier ones.
                    foreach (var ip in ipProps.UnicastAddresses)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            certificateMngmt.ip = ip.Address;
                        }
                    }
                    // Each entry reads "address[description]"; Connect splits on '[' to recover
                    // the address, so the address part must never contain '['. A card with no IPv4
                    // address still gets an entry whose address part is empty, which Connect
                    // reports as missing.
                    netcardinfomations.Add(certificateMngmt.ip + $"[{certificateMngmt.name}]");
                }
            }
        }
    }
}
