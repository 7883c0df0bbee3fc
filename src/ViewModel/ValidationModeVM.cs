/*
 * Holds a device's identity and network settings as bindable properties and fills them from two
 * sources. The constructor subscribes to ClassHelper's _SendBytes and _MasImage events and then
 * copies whatever values ClassHelper already holds, so the view also shows data received before
 * this view model existed. Each later byte message goes through GetBytes, which picks the matching
 * property from a two-part code inside the message. Image events replace MasImage on the UI
 * thread. Every property setter goes through SetProperty from ViewModelBase.
 */
using ZaldeVia.Common;
using ZaldeVia.Models;
using ZaldeVia.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ZaldeVia.ViewModel
{
    public class ValidationModeVM : ViewModelBase
    {
        /// <summary>
        /// Choices offered for validation; each pair holds the label to show and the integer it
        /// stands for, from 0 to 2.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, int>> _Validationparameter = new ObservableCollection<KeyValuePair<string, int>>()
        {
            new KeyValuePair<string, int>("No validation" ,0),
            new KeyValuePair<string, int>("Compatible",1),
            new KeyValuePair<string, int>("Identical",2)                    
        };
      
        /// <summary>
        /// Only SetMasImage assigns this field in this class, and it does so through the
        /// application dispatcher.
        /// </summary>
        private BitmapImage _MasImage;
        public BitmapImage MasImage
        {           
            get { return _MasImage; }
            set { SetProperty(ref _MasImage, value); }
        }


        /// <summary>
        /// Filled for message code "0010", with one element for each space-separated token of that
        /// message's display text.
        /// </summary>
        private string[] _MacInfomation;

        public string[] MacInfomation
        {
            get { return _MacInfomation; }
            set { SetProperty(ref _MacInfomation, value); }
        }

        public ObservableCollection<KeyValuePair<string, int>> Validationparameter
        {
            get { return _Validationparameter; }
            set { SetProperty(ref _Validationparameter, value); }
        }
        
        private string _orderno;

        public string orderno
        {
            get { return _orderno; }
            set { SetProperty(ref _orderno, value); }
        }
        private string _hardwarerev;

        public string hardwarerev
        {
            get { return _hardwarerev; }
            set { SetProperty(ref _hardwarerev, value); }
        }
        private string _firmwarerev;

        public string firmwarerev
        {
            get { return _firmwarerev; }
            set { SetProperty(ref _firmwarerev, value); }
        }
        private string _ipaddress;

        public string ipaddress
        {
            get { return _ipaddress; }
            set { SetProperty(ref _ipaddress, value); }
        }
        private string _subnetmask;

        public string subnetmask
        {
            get { return _subnetmask; }
            set { SetProperty(ref _subnetmask, value); }
        }
        private string _gateway;

        public string gateway
        {
            get { return _gateway; }
            set { SetProperty(ref _gateway, value); }
        }

        private int _Zeroindex;

        public int Zeroindex
        {
            get { return _Zeroindex; }
            set { SetProperty(ref _Zeroindex, value); }
        }
        private int _Oneindex;

        public int Oneindex
        {
            get { return _Oneindex; }
            set { SetProperty(ref _Oneindex, value); }
        }
        private int _Twoindex;

        public int Twoindex
        {
            get { return _Twoindex; }
            set { SetProperty(ref _Twoindex, value); }
        }
        private int _Threeindex;

        public int Threeindex
        {
            get { return _Threeindex; }
            set { SetProperty(ref _Threeindex, value); }
        }
        private int _Fourindex;

        public int Fourindex
        {
            get { return _Fourindex; }
            set { SetProperty(ref _Fourindex, value); }
        }
        private int _Fiveindex;

        public int Fiveindex
        {
            get { return _Fiveindex; }
            set { SetProperty(ref _Fiveindex, value); }
        }
        private int _Sixindex;

        public int Sixindex
        {
            get { return _Sixindex; }
            set { SetProperty(ref _Sixindex, value); }
        }
        private int _Sevenindex;

        public int Sevenindex
        {
            get { return _Sevenindex; }
            set { SetProperty(ref _Sevenindex, value); }
        }


        public ValidationModeVM()
        {
            // The handlers are attached before initial() copies the cached values, so messages
            // raised from then on also reach these properties.
            ClassHelper._SendBytes += GetBytes;
            ClassHelper._MasImage += SetMasImage;
            initial();
        }

        /// <summary>
        /// Invoke blocks the thread that raised the event until the dispatcher has assigned
        /// MasImage, so the image is set on the UI thread.
        /// </summary>
        private void SetMasImage(BitmapImage bitmapImage, ProductPicture productPicture)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                MasImage = bitmapImage;
            }));
       
        }

        /// <summary>
        /// Turns the message into a string array and builds a routing code from elements 5 and 4,
        /// in that order. A code that matches no case leaves every property unchanged. These
        /// assignments are not marshalled, so they run on whatever thread raised _SendBytes.
        /// </summary>
        private void GetBytes(byte[] bytes)
        {
            string[] str = ClassHelper.ByteToStringArry(bytes);
            // Element 5 comes first: if str[4] is "01" and str[5] is "00", the key is "0001" and
            // the message updates orderno.
            switch (str[5] + str[4])
            {
                //订货号
                case "0001":
                    orderno = ClassHelper.Getdisplaydata(bytes);
                    break;
                //MCSL硬件版版本
                case "0002":
                    hardwarerev = ClassHelper.Getdisplaydata(bytes);
                    break;
                //固件版本
                case "0003":
                    firmwarerev = ClassHelper.Getdisplaydata(bytes);
                    break;
                //IP地址
                case "0011":
                    string[] infomation = ClassHelper.Getdisplaydata(bytes).Split('.');
                    // With 10 or fewer pieces, the address, mask and gateway all keep their
                    // previous values.
                    if (infomation.Length > 10)
                    {
                        ipaddress = infomation[3] + "." + infomation[2] + "." + infomation[1] + "." + infomation[0];
                        subnetmask = infomation[7] + "." + infomation[6] + "." + infomation[5] + "." + infomation[4];
                        gateway = infomation[11] + "." + infomation[10] + "." + infomation[9] + "." + infomation[8];
                    }
                    break;
                //MAC地址
                case "0010":
                    MacInfomation = ClassHelper.Getdisplaydata(bytes).Split(' ');
                    break;

            }

        }

        /// <summary>
        /// Copies the values ClassHelper already holds. NetInfomation uses the same reversed
        /// four-piece layout as message "0011". When NetInfomation is null, or has 10 or fewer
        /// entries, the three network properties stay null.
        /// </summary>
        private void initial()
        {
            orderno = ClassHelper.orderno;
            hardwarerev = ClassHelper.hardwarerev;
            firmwarerev = ClassHelper.firmwarerev;

            if (ClassHelper.NetInfomation != null)
            {
                if (ClassHelper.NetInfomation.Length > 10)
                {
                    ipaddress = ClassHelper.NetInfomation[3] + "." + ClassHelper.NetInfomation[2] + "." + ClassHelper.NetInfomation[1] + "." + ClassHelper.NetInfomation[0];
                    subnetmask = ClassHelper.NetInfomation[7] + "." + ClassHelper.NetInfomation[6] + "." + ClassHelper.NetInfomation[5] + "." + ClassHelper.NetInfomation[4];
                    gateway = ClassHelper.NetInfomation[11] + "." + ClassHelper.NetInfomation[10] + "." + ClassHelper.NetInfomation[9] + "." + ClassHelper.NetInfomation[8];
                }
            }          
                   
        }
    }
}
