/*
 * Bindable pair of strings, Index and IndexData, both starting as null, with each setter passing
 * its value to ViewModelBase.SetProperty.
 */
using ZaldeVia.MVVM;

namespace ZaldeVia.Models
{

    #region 从站接接口基础信息
    [System.Serializable]
    public class SlaveIndexInfomation : ViewModelBase
    {
        
        private string _IndexData;

        public string IndexData
        {
            get { return _IndexData; }
            set { SetProperty(ref _IndexData, value); }
        }

        private string _Index;

        public string Index
        {
            get { return _Index; }
            set { SetProperty(ref _Index, value); }
        }
        #endregion
    }
}
