/*
 * Bindable record of one product. It holds a number, picture bytes, a port number, several integer
 * fields, the IoLink, Input and output strings, a nested MasCheckInfomation and NonePinTwo. Each
 * setter passes the new value to ViewModelBase.SetProperty, and all fields start at null or 0.
 */
using ZaldeVia.MVVM;
using System.Windows.Controls;
using System;
using System.Windows;
using Microsoft.Win32;
using ZaldeVia.Common;

namespace ZaldeVia.Models
{
    #region 获取产品图片数据
    [Serializable]
    public class ProductPicture:ViewModelBase
    {
        private string _ProductNumber;

        public string ProductNumber
        {
            get { return _ProductNumber; }
            set { SetProperty(ref _ProductNumber, value); }
        }

        /// <summary>
        /// Only assigning a new array goes through the setter. Changing bytes inside the current
        /// array does not call SetProperty.
        /// </summary>
        private byte[] _PictureData;

        public byte[] PictureData
        {
            get { return _PictureData; }
            set { SetProperty(ref _PictureData, value); }
        }

        private int _ProductPortNumber;

        public int ProductPortNumber
        {
            get { return _ProductPortNumber; }
            set { SetProperty(ref _ProductPortNumber, value); }
        }

        private int _expand;

        public int expand
        {
            get { return _expand; }
            set { SetProperty(ref _expand, value); }
        }

        private int _Configurable;

        public int Configurable
        {
            get { return _Configurable; }
            set { SetProperty(ref _Configurable, value); }
        }

        private int _Exportable;

        public int Exportable
        {
            get { return _Exportable; }
            set { SetProperty(ref _Exportable, value); }
        }

        /// <summary>
        /// These strings are stored as given; nothing here parses or checks their format.
        /// </summary>
        private string _IoLink;

        public string IoLink
        {
            get { return _IoLink; }
            set { SetProperty(ref _IoLink, value); }
        }

        private string _Input;

        public string Input
        {
            get { return _Input; }
            set { SetProperty(ref _Input, value); }
        }

        private string _output;

        public string output
        {
            get { return _output; }
            set { SetProperty(ref _output, value); }
        }

        private int _NonePinTwo;

        public int NonePinTwo
        {
            get { return _NonePinTwo; }
            set { SetProperty(ref _NonePinTwo, value); }
        }

        /// <summary>
        /// The property holds a reference to the MasCheckInfomation object. Replacing the object
        /// goes through the setter, but changing its members does not.
        /// </summary>
        private MasCheckInfomation _MastationPortInfomation;

        public MasCheckInfomation MastationPortInfomation
        {
            get { return _MastationPortInfomation; }
            set { SetProperty(ref _MastationPortInfomation, value); }
        }

        #endregion
    }
}
