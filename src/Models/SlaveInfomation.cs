/*
 * Bindable set of ten strings about a slave: vendor name and text, product name, ID and text,
 * hardware and firmware revision, serial number, AppSpecific and SlaveState. Each setter passes
 * its value to ViewModelBase.SetProperty. All values start as null and are stored as given, with
 * no parsing or checks.
 */
using System;
using ZaldeVia.Common;
using ZaldeVia.MVVM;

namespace ZaldeVia.Models
{
    #region 从站接接口基础信息
    [Serializable]
    public class SlaveInfomation : ViewModelBase
    {
        private string _VendorName;

        public string VendorName
        {
            get { return _VendorName; }
            set { SetProperty(ref _VendorName, value); }
        }

        private string _VendorText;

        public string VendorText
        {
            get { return _VendorText; }
            set { SetProperty(ref _VendorText, value); }
        }
        private string _ProductName;

        public string ProductName
        {
            get { return _ProductName; }
            set { SetProperty(ref _ProductName, value); }
        }
        /// <summary>
        /// ProductID is kept as text, so any format, including leading zeros, is stored unchanged.
        /// </summary>
        private string _ProductID;

        public string ProductID
        {
            get { return _ProductID; }
            set { SetProperty(ref _ProductID, value);  }
        }
        private string _ProductText;

        public string ProductText
        {
            get { return _ProductText; }
            set { SetProperty(ref _ProductText, value); }
        }
        private string _HardwareRev;

        public string HardwareRev
        {
            get { return _HardwareRev; }
            set { SetProperty(ref _HardwareRev, value); }
        }
        private string _SerialNumber;

        public string SerialNumber
        {
            get { return _SerialNumber; }
            set { SetProperty(ref _SerialNumber, value); }
        }
        private string _FirmwareRev;

        public string FirmwareRev
        {
            get { return _FirmwareRev; }
            set { SetProperty(ref _FirmwareRev, value); }
        }
        private string _AppSpecific;

        public string AppSpecific
        {
            get { return _AppSpecific; }
            set { SetProperty(ref _AppSpecific, value); }
        }

        /// <summary>
        /// SlaveState is free text; nothing here limits it to a fixed set of values.
        /// </summary>
        private string _SlaveState;

        public string SlaveState
        {
            get { return _SlaveState; }
            set { SetProperty(ref _SlaveState, value); }
        }
        #endregion
    }
}
