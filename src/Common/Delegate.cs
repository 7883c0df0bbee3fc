/*
 * Declares callback delegate types whose parameters are a language string, a byte array, a bitmap
 * with a ProductPicture, a page number, or nothing.
 */
using System.Windows.Media.Imaging;
using ZaldeVia.Models;

namespace ZaldeVia.Common
{
    public delegate void ChangeLanguage(string Language);
    public delegate void Connect();
    public delegate void GetBytes(byte[] bytes);
    public delegate void MasImage(BitmapImage bitmapImage,ProductPicture productPicture);
    public delegate void Protocol();
    public delegate void SetFunctionComboxdata();
    public delegate void SlavePageOpen(int PageNumber);
}
