using System;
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
                // Fields are not cleared, so SendMsg still sees the disposed client afterwards.
                tcpClient.Close();
                tcpClient.Dispose();
            }
        }

        /// <summary>
        /// Binds to the given local address and port, and the controller is always reached on port
        /// 12345.
        /// </summary>
        public static async void AsyncConnect(IPAddress localip, IPAddress msip, int localpoint)
        {
            try
            {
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
                    MessageBox.Show(ClassHelper.resourceDictionary["Connection Timeout"].ToString(), true, 2300);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(ClassHelper.resourceDictionary["Connection Timeout"].ToString(), true, 2300);
            }
        }

        /// <summary>
        /// 持续接收消息
        /// </summary>
        private static async void ReceiveMsg()
        {
            byte[] buffer = new byte[1024];
            try
            {
                // A zero-byte read means the remote side closed, which ends the loop.
                while (await stream.ReadAsync(buffer, 0, buffer.Length) != 0)
                {
                    // The whole 1024-byte buffer is passed on, including stale bytes beyond the
                    // count just read.
                    ClassHelper.ByteToStringArry(buffer);
                    ClassHelper._SendBytes?.Invoke(buffer);
                    IsFree = true;
                }
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show(ex.Message.ToString(), true, 2300);
                }));
            }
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
                            // the length.
                            await stream.WriteAsync(ClassHelper.StringToToHexByte(Message), 0, ClassHelper.StringToToHexByte(Message).Length);
                            IsFree = false;
                        }
                        catch (Exception ex)
                        {
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                MessageBox.Show(ex.Message.ToString(), true, 2300);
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
