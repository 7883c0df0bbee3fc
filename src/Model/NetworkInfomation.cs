/*
 * Bindable record of a name, a mac string and an IPAddress. Each setter raises PropertyChanged
 * under the exact lowercase property name, and only when the value differs.
 */
using ZaldeVia.MVVM;
using System;
using System.Net;

namespace ZaldeVia.Model
{
    [Serializable]
    public class NetworkInfomation : ViewModelBase
    {
        private string _name;

        public string name
        {
            get => _name;
            set => this.SetProperty(ref _name, value, "name");
        }
        private string _mac;

        public string mac
        {
            get => _mac;
            set => this.SetProperty(ref _mac, value, "mac");   
        }
        private IPAddress _ip;

        public IPAddress ip
        {
            get => _ip;
            set => this.SetProperty(ref _ip, value, "ip");   
        }

    }
}
