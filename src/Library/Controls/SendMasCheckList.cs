/*
 * Declares a callback delegate that takes a list of MasCheckInfomation objects.
 */
using System.Collections.Generic;

namespace ZaldeVia.Library.Controls
{
    
        public delegate void SendMasCheckList(List<Models.MasCheckInfomation> masCheckInfomations);
    
}
