using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows;
using ZaldeVia.Library.Controls;
using MessageBox = ZaldeVia.Library.Controls.MessageBox;

namespace ZaldeVia.Common
{
    /// <summary>
    /// Holds a single shared client and stream, so only one controller connection exists at a time.
    /// </summary>
    public static class TcpHelper
    {
        static TcpClient tcpClient;
        static NetworkStream stream;
        /// <summary>
        /// False after a send until the next receive, giving callers a simple request and reply
        /// flag.
        /// </summary>
        public static bool IsFree = true;

        /// <summary>
        /// 关闭TCP连接
        /// </summary>
        public static void CloseTcpConnect()
        {
            if (tcpClient != null)
            {
                // The fields are cleared, so SendMsg reports Not Connected afterwards.
                tcpClient.Close();
                tcpClient.Dispose();
                tcpClient = null;
                stream = null;
            }
            ClassHelper.IsConnected = false;
        }

        /// <summary>
        /// Binds to the given local address and port, and the controller is always reached on port
        /// 12345. An earlier client is closed first, and a failed one is closed too.
        /// </summary>
        public static async void AsyncConnect(IPAddress localip, IPAddress msip, int localpoint)
        {
            try
            {
                CloseTcpConnect();
                tcpClient = new TcpClient(new IPEndPoint(localip, localpoint));

                await tcpClient.ConnectAsync(msip, 12345);
                stream = tcpClient.GetStream();

                if (tcpClient.Connected)
                {
                    ClassHelper.IsConnected = true;
                    MessageBox.Show(ClassHelper.resourceDictionary["Connection Successful"].ToString(), false, 2300);
                    ClassHelper._Connect?.Invoke();
                    // The controller address is saved only after a successful connect.
                    ClassHelper.SaveDatatoConfig(msip.ToString(), "IP");
                    // Receiving runs on its own thread so the loop does not occupy the caller.
                    Thread thread = new Thread(ReceiveMsg);
                    thread.Start();
                }
                else
                {
                    CloseTcpConnect();
                    MessageBox.Show(ClassHelper.resourceDictionary["Connection Timeout"].ToString(), true, 2300);
                }
            }
            catch (Exception)
            {
                CloseTcpConnect();
                MessageBox.Show(ClassHelper.resourceDictionary["Connection Timeout"].ToString(), true, 2300);
            }
        }

        /// <summary>
        /// 持续接收消息
        /// </summary>
        private static async void ReceiveMsg()
        {
            byte[] buffer = new byte[1024];
            // The stream this loop reads; once a reconnect has closed it, the loop ends quietly.
            NetworkStream receiving = stream;
            int count;
            try
            {
                // A zero-byte read means the remote side closed, which ends the loop.
                while ((count = await receiving.ReadAsync(buffer, 0, buffer.Length)) != 0)
                {
                    // Only the bytes just read are passed on.
                    byte[] bytes = buffer.Take(count).ToArray();
                    ClassHelper.ByteToStringArry(bytes);
                    ClassHelper._SendBytes?.Invoke(bytes);
                    IsFree = true;
                }
            }
            catch (Exception ex)
            {
                if (receiving == stream)
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MessageBox.Show(ex.Message, true, 2300);
                    }));
            }
            // A closed or failed connection is closed here too, so IsConnected turns false.
            if (receiving == stream) CloseTcpConnect();
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="Message"></param>
            public static async void SendMsg(string Message)
            {
                if (tcpClient != null)
                {
                    if (tcpClient.Connected)
                    {
                        try
                        {
                            // The hex string is converted twice, once for the data and once for
                            // the length. The flag is cleared first, so a quick reply can set it.
                            IsFree = false;
                            await stream.WriteAsync(ClassHelper.StringToToHexByte(Message), 0, ClassHelper.StringToToHexByte(Message).Length);
                        }
                        catch (Exception ex)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                MessageBox.Show(ex.Message, true, 2300);
                            }));
                        }
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            MessageBox.Show(ClassHelper.resourceDictionary["Unexpected DisConnection"].ToString(), true, 2300);
                        }));
                    }
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {

                        MessageBox.Show(ClassHelper.resourceDictionary["Not Connected"].ToString(), true, 2300);

                    }));
                }
            }
    }
}
