/*
 * Backs the admin page. It holds six permission strings, read from and saved to the Permissions
 * app setting, and two product lists read from the ProductPicture and MasterStation tables of
 * PictureInfomation.db in the application base directory. The constructor fills both lists and the
 * permission fields, and PermissionsCmd writes the fields back. Products change through property
 * assignment, not commands: setting ProductData inserts into the table chosen by IsSlave, using
 * picture bytes from the file at Pictureurl. Setting ProductNumber or MasProductNumber deletes
 * that product. After a successful change, the affected lists are cleared and read again.
 */
using ZaldeVia.MVVM;
using ZaldeVia.Common;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data;
using System.IO;
using System.Threading;
using ZaldeVia.MVVM.Command;
using System.Windows.Input;
using System;
using System.Linq;
using System.Windows.Controls;
using ZaldeVia.Library.Controls;

namespace ZaldeVia.ViewModel
{
    public class AdminVM : ViewModelBase
    {
        #region 属性

        #region 权限配置
        /// <summary>
        /// 网络配置状态
        /// </summary>
        private string _NetState;
        /// <summary>
        /// The six permission strings map, in declaration order, to parts 0 to 5 of the
        /// comma-separated Permissions setting; Initial and Permissions must keep that same order.
        /// </summary>
        public string NetState
        {
            get { return _NetState; }
            set { SetProperty(ref _NetState, value, nameof(NetState)); }
        }
        /// <summary>
        /// 主站状态
        /// </summary>
        private string _MasstaState;
        public string MasstaState
        {
            get { return _MasstaState; }
            set { SetProperty(ref _MasstaState, value, nameof(MasstaState)); }
        }

        /// <summary>
        /// 安全状态
        /// </summary>
        private string _SafeState;
        public string SafeState
        {
            get { return _SafeState; }
            set { SetProperty(ref _SafeState, value, nameof(SafeState)); }
        }

        /// <summary>
        /// 循环时间
        /// </summary>
        private string _CycleTimeState;
        public string CycleTimeState
        {
            get { return _CycleTimeState; }
            set { SetProperty(ref _CycleTimeState, value, nameof(CycleTimeState)); }
        }
        /// <summary>
        /// 从站接口数
        /// </summary>
        private string _SlaveState;
        public string SlaveState
        {
            get { return _SlaveState; }
            set { SetProperty(ref _SlaveState, value, nameof(SlaveState)); }
        }
        /// <summary>
        /// Mac地址
        /// </summary>
        private string _MacState;
        public string MacState
        {
            get { return _MacState; }
            set { SetProperty(ref _MacState, value, nameof(MacState)); }
        }
        #endregion
        #region 产品配置
        /// <summary>
        /// 从站列表
        /// </summary>
        private ObservableCollection<Models.ProductPicture> _SlaveProductList = new ObservableCollection<Models.ProductPicture>();
        /// <summary>
        /// InitialSlave only appends to this collection, so every reload clears it first.
        /// </summary>
        public ObservableCollection<Models.ProductPicture> SlaveProductList
        {
            get { return _SlaveProductList; }
            set { SetProperty(ref _SlaveProductList, value, nameof(SlaveProductList)); }
        }
        /// <summary>
        /// 主站列表
        /// </summary>
        private ObservableCollection<Models.ProductPicture> _MasterProductList = new ObservableCollection<Models.ProductPicture>();
        public ObservableCollection<Models.ProductPicture> MasterProductList
        {
            get { return _MasterProductList; }
            set { SetProperty(ref _MasterProductList, value, nameof(MasterProductList)); }
        }
        /// <summary>
        /// 图片路径
        /// </summary>
        private string _Pictureurl;
        /// <summary>
        /// Must name the picture file before ProductData is assigned, because AddProduct reads that
        /// file at that moment; an empty or unreadable path gives null picture bytes.
        /// </summary>
        public string Pictureurl
        {
            get { return _Pictureurl; }
            set { SetProperty(ref _Pictureurl, value, nameof(Pictureurl)); }
        }
        /// <summary>
        /// 添加产品对象
        /// </summary>
        private Models.ProductPicture _ProductData = new Models.ProductPicture();
        /// <summary>
        /// Assigning this property inserts a product. AddProduct runs on every set, even when the
        /// same object is assigned again, and any exception from the insert reaches the code that
        /// set the property.
        /// </summary>
        public Models.ProductPicture ProductData
        {
            get { return _ProductData; }
            set { SetProperty(ref _ProductData, value, nameof(ProductData));
                AddProduct(ProductData); }
        }
        /// <summary>
        /// 删除从站
        /// </summary>
        private string _ProductNumber;
        /// <summary>
        /// Assigning a number here at once deletes the matching row from ProductPicture; a number
        /// with no matching row leaves the slave list unchanged.
        /// </summary>
        public string ProductNumber
        {
            get { return _ProductNumber; }
            set { SetProperty(ref _ProductNumber, value, nameof(ProductNumber));
                DeleteProduct(ProductNumber); }
        }
        /// <summary>
        /// 删除主站
        /// </summary>
        private string _MasProductNumber;
        /// <summary>
        /// Same as ProductNumber, but against MasterStation and the master list.
        /// </summary>
        public string MasProductNumber
        {
            get { return _MasProductNumber; }
            set { SetProperty(ref _MasProductNumber, value, nameof(MasProductNumber));
                DeleteMasProduct(MasProductNumber); }
        }
        /// <summary>
        /// 判断主站还是从站
        /// </summary>
        private int _IsSlave = 1;
        /// <summary>
        /// A value of 1 sends added products to ProductPicture, and any other value sends them to
        /// MasterStation. Deletes do not use it; they have their own properties.
        /// </summary>
        public int IsSlave
        {
            get { return _IsSlave; }
            set { SetProperty(ref _IsSlave, value, nameof(IsSlave)); }
        }
        #endregion
        #endregion

        #region 命令
        public ICommand PermissionsCmd { get; private set; }
        #endregion

        #region 方法
        /// <summary>
        /// Initial runs here, so construction needs the database file and a Permissions setting
        /// with at least six parts, or it throws.
        /// </summary>
        public AdminVM()
        {
            PermissionsCmd = new RelayCommand(Permissions);
            Initial();
        }
        /// <summary>
        /// 权限配置
        /// </summary>
        void Permissions()
        {
            // Joins the six fields in the order Initial reads them back; a field containing a
            // comma would shift every later field on the next load.
            ClassHelper.SaveDatatoConfig(NetState + "," + MasstaState + "," + SafeState + "," + CycleTimeState + "," + SlaveState + "," + MacState, "Permissions");
            // The message text is looked up by the key "Successfully Modified" in
            // ClassHelper.resourceDictionary.
            MessageBox.Show(ClassHelper.resourceDictionary["Successfully Modified"].ToString(), false, 2300);
        }
        /// <summary>
        /// 删除产品
        /// </summary>
        void DeleteProduct(string ProductNumber)
        {
            // Single quotes are doubled to keep the number inside the SQL literal: A'1 becomes
            // 'A''1'. A null number gives an empty literal. The list reloads only when exactly one
            // row is reported deleted; zero or several leave it as it was.
            if (SqliteHelper.ExecuteNonQuery(Thread.GetDomain().BaseDirectory + "PictureInfomation.db", $"delete from [ProductPicture] where ProductNumber='{ProductNumber?.Replace("'", "''")}'").Equals(1))
            {
                SlaveProductList.Clear();
                InitialSlave();
            }
        }
        /// <summary>
        /// 删除产品
        /// </summary>
        void DeleteMasProduct(string ProductNumber)
        {
            // Same rule as DeleteProduct, for MasterStation; only the master list is cleared and
            // reloaded.
            if (SqliteHelper.ExecuteNonQuery(Thread.GetDomain().BaseDirectory + "PictureInfomation.db", $"delete from [MasterStation] where ProductNumber='{ProductNumber?.Replace("'", "''")}'").Equals(1))
            {
                MasterProductList.Clear();
                InitialMas();
            }
        }
        /// <summary>
        /// 文件转二进制
        /// </summary>
        /// <param name="Filename"></param>
        /// <returns></returns>
        public byte[] GetFileBytes(string Filename)
        {
            // A null or empty name returns null without touching the file system.
            if (string.IsNullOrEmpty(Filename))
            {
                return null;
            }
            try
            {
                FileStream fsread = new FileStream(Filename, FileMode.Open, FileAccess.Read);
                BinaryReader vBinaryReader = new BinaryReader(fsread);
                byte[] fileBytes = vBinaryReader.ReadBytes((int)fsread.Length);
                vBinaryReader.Close();
                return fileBytes;
            }
            catch
            {
                // Any failure to open or read the file, such as a missing path, also returns null
                // instead of throwing.
                return null;
            }
        }
        /// <summary>
        /// 添加产品
        /// </summary>
        /// <param name="productPicture"></param>
        void AddProduct(Models.ProductPicture productPicture)
        {
            try
            {
                // IsSlave 1 selects the seven-column slave insert; any other value selects the
                // five-column master insert.
                if (IsSlave.Equals(1))//从站
                {
                    if (SqliteHelper.AddExecuteNonQuery(Thread.GetDomain().BaseDirectory + "PictureInfomation.db",
                    $"INSERT INTO [ProductPicture]([ProductNumber],[PictureData],[ProductPortNumber],[expand],[Configurable],[Exportable],[NonePinTwo]) VALUES(@ProductNumber,@PictureData,@ProductPortNumber,@expand,@Configurable,@Exportable,@NonePinTwo);",
                    productPicture,
                    GetFileBytes(Pictureurl)).Equals(1))
                    {
                        // Both lists are cleared before they are read again, because reading
                        // appends to them and would otherwise duplicate every row. The permission
                        // fields are not read again, so unsaved edits stay.
                        SlaveProductList.Clear();
                        MasterProductList.Clear();
                        InitialSlave();
                        InitialMas();
                    }
                }
                else//主站
                {
                    // The master insert goes through MasAddExecuteNonQuery with the master column
                    // set; on exactly one affected row, both lists are reloaded, as in the slave
                    // branch.
                    if (SqliteHelper.MasAddExecuteNonQuery(Thread.GetDomain().BaseDirectory + "PictureInfomation.db",
                    $"INSERT INTO [MasterStation]([ProductNumber],[IoLink],[PictureData],[Input],[output]) VALUES(@ProductNumber,@IoLink,@PictureData,@Input,@output);",
                    productPicture,
                    GetFileBytes(Pictureurl)).Equals(1))
                    {
                        SlaveProductList.Clear();
                        MasterProductList.Clear();
                        InitialSlave();
                        InitialMas();
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace, so insert failures still reach whoever
                // set ProductData.
                throw;
            }
        }
        /// <summary>
        /// 初始化显示从站
        /// </summary>
        void InitialSlave()
        {
            // Columns are read by position: 0 number, 1 picture, 2 port count, 3 expand, 4
            // configurable. Reordering the table columns breaks this mapping; a null picture gives
            // null PictureData, and a non-integer number column throws.
            DataTable TabName = SqliteHelper.SqlTable(Thread.GetDomain().BaseDirectory + "PictureInfomation.db", $"select * from ProductPicture");
            for (int index = 0; index < TabName.Rows.Count; index++)
            {
                SlaveProductList.Add(new Models.ProductPicture()
                {
                    ProductNumber = TabName.Rows[index].ItemArray[0].ToString(),
                    PictureData = TabName.Rows[index].ItemArray[1] as byte[],
                    ProductPortNumber = int.Parse(TabName.Rows[index].ItemArray[2].ToString()),
                    expand = int.Parse(TabName.Rows[index].ItemArray[3].ToString()),
                    Configurable =int.Parse(TabName.Rows[index].ItemArray[4].ToString())
                });
            }
        }
        /// <summary>
        /// 初始化显示主站
        /// </summary>
        void InitialMas()
        {
            // Columns are read by position: 0 number, 1 IoLink, 2 picture, 3 Input, 4 output. A
            // database null in a text column becomes an empty string through DBNull.ToString, and
            // a picture value that is not a byte array becomes null.
            DataTable TabName = SqliteHelper.SqlTable(Thread.GetDomain().BaseDirectory + "PictureInfomation.db", $"select * from MasterStation");
            for (int index = 0; index < TabName.Rows.Count; index++)
            {
                MasterProductList.Add(new Models.ProductPicture()
                {
                    ProductNumber = TabName.Rows[index].ItemArray[0].ToString(),
                    IoLink = TabName.Rows[index].ItemArray[1].ToString(),
                    PictureData = TabName.Rows[index].ItemArray[2] as byte[],
                    Input = TabName.Rows[index].ItemArray[3].ToString(),
                    output = TabName.Rows[index].ItemArray[4].ToString(),
                });
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        void Initial()
        {
            // Both lists are still empty at construction, so they are filled without clearing.
            InitialSlave();
           InitialMas();
            //权限
            string[] Permissions = ConfigurationManager.AppSettings["Permissions"].Split(',');
            // A missing Permissions setting throws on the Split before this line. With fewer than
            // six parts, this indexing throws, and extra parts are ignored; for example,
            // a,b,c,d,e,f sets NetState to a and MacState to f.
            NetState = Permissions[0];
            MasstaState = Permissions[1];
            SafeState = Permissions[2];
            CycleTimeState = Permissions[3];
            SlaveState = Permissions[4];
            MacState = Permissions[5];
        }
        #endregion
    }
}
