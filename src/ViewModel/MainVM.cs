using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using ZaldeVia.Common;
using ZaldeVia.Models;
using ZaldeVia.MVVM;
using ZaldeVia.View;

namespace ZaldeVia.ViewModel
{
    /// <summary>
    /// The program's start: it shows the pages in the main window's frame, opens the connect
    /// window and the slave page, reads the device once connected and keeps ClassHelper's device
    /// caches in the forms that the pages read.
    /// </summary>
    public class MainVM : ViewModelBase
    {
        /// <summary>
        /// Raised with the port whose slave page opens.
        /// </summary>
        public static SentPortNumber _SentPortNumber;

        public MainVM(MainWindow window)
        {
            Frame frame = window.femRouteMain;
            frame.Navigate(ClassHelper.FunctionsPage);
            window.one.Click += delegate { frame.Navigate(ClassHelper.FunctionsPage); };
            window.two.Click += delegate { frame.Navigate(ClassHelper.SafeStatePage); };
            window.three.Click += delegate { frame.Navigate(ClassHelper.CycleTimePage); };
            window.four.Click += delegate { frame.Navigate(ClassHelper.ValidationModePage); };
            window.configure.Click += delegate { window.popInformation.IsOpen = true; };
            window.connect.Click += delegate { window.popInformation.IsOpen = false; WindowSingleton.Show<ConnectWindow>(); };
            window.admin.Click += delegate { window.popInformation.IsOpen = false; frame.Navigate(ClassHelper.AdminPage); };
            ClassHelper._SlavePageOpen += port =>
            {
                frame.Navigate(ClassHelper.SlaveInfomationPage);
                _SentPortNumber?.Invoke(port);
            };
            // _Connect is raised before the receiving thread starts, so the reads run on a task.
            ClassHelper._Connect += () => Task.Factory.StartNew(ReadDevice);
            ClassHelper._SendBytes += KeepDeviceData;
        }

        /// <summary>
        /// Sends one read at a time and waits for its reply. IsFree is cleared before the send,
        /// since the reply can arrive before SendMsg clears it; a reply that never comes is given
        /// up after two seconds.
        /// </summary>
        private void ReadDevice()
        {
            foreach (string type in new[] { "0001", "0002", "0003", "0011", "0010", "0100" })
            {
                TcpHelper.IsFree = false;
                TcpHelper.SendMsg(ClassHelper.GetIoLinkCommand("01", type));
                SpinWait.SpinUntil(() => TcpHelper.IsFree, 2000);
            }
        }

        /// <summary>
        /// Keeps each read reply in ClassHelper; write acknowledgements (byte 1 is 3) change
        /// nothing.
        /// </summary>
        private void KeepDeviceData(byte[] bytes)
        {
            if (bytes[1] == 3) return;
            string[] datas = ClassHelper.ByteToStringArry(bytes);
            switch (datas[5] + datas[4])
            {
                case "0001":
                    ClassHelper.orderno = ClassHelper.Getdisplaydata(bytes);
                    SetMasterProduct(ClassHelper.orderno);
                    break;
                case "0002":
                    ClassHelper.hardwarerev = ClassHelper.Getdisplaydata(bytes);
                    break;
                case "0003":
                    ClassHelper.firmwarerev = ClassHelper.Getdisplaydata(bytes);
                    break;
                case "0011":
                    ClassHelper.NetInfomation = ClassHelper.Getdisplaydata(bytes).Split('.');
                    break;
                case "0010":
                    // Six octets, as FunctionsVM keeps them: the text ends in a space.
                    ClassHelper.MacInfomation = ClassHelper.Getdisplaydata(bytes).Split(' ').Take(6).ToArray();
                    break;
                case "0100":
                    // Functions '~' safe states '~' cycle times; each of the first two is Pin 4 '_'
                    // Pin 2.
                    string[] blocks = ClassHelper.Getdisplaydata(bytes).Split('~');
                    string[] functions = blocks[0].Split('_'), safeStates = blocks[1].Split('_');
                    ClassHelper.Pin4Datas = functions[0].Split('.');
                    ClassHelper.Pin2Datas = functions[1].Split('.');
                    ClassHelper.Pin4SafeState = safeStates[0].Split('.');
                    ClassHelper.Pin2SafeState = safeStates[1].Split('.');
                    ClassHelper.CycleTimeString = blocks[2];
                    break;
            }
        }

        /// <summary>
        /// The MasterStation row whose ProductNumber is the order number, read by column position
        /// as AdminVM reads the table, sets the ports' function choices and the master picture.
        /// Without such a row they stay as they are.
        /// </summary>
        private void SetMasterProduct(string orderno)
        {
            DataTable table = SqliteHelper.SqlTable(Thread.GetDomain().BaseDirectory + "PictureInfomation.db", $"select * from MasterStation");
            foreach (DataRow row in table.Rows)
            {
                if (!row.ItemArray[0].ToString().Equals(orderno)) continue;
                ProductPicture product = new ProductPicture
                {
                    ProductNumber = orderno,
                    IoLink = row.ItemArray[1].ToString(),
                    PictureData = row.ItemArray[2] as byte[],
                    Input = row.ItemArray[3].ToString(),
                    output = row.ItemArray[4].ToString()
                };
                ClassHelper.ProductNumber = product.ProductNumber;
                ClassHelper.IoLinkSatus = product.IoLink;
                ClassHelper.InputSatus = product.Input;
                ClassHelper.OutputSatus = product.output;
                ClassHelper._SetFunctionComboxdata?.Invoke();
                ClassHelper.MasterStationImage = ClassHelper.LoadImage(product.PictureData);
                ClassHelper._MasImage?.Invoke(ClassHelper.MasterStationImage, product);
            }
        }
    }
}
