/*
 * Shared static state and helpers for building and reading command frames. Outgoing frames come
 * from GetIoLinkCommand as the hex text "68", a two-byte length, a code, two swapped type bytes, a
 * payload, a one-byte additive checksum and "16". GetDisplayModel and Getdisplaydata read replies
 * in reverse: they turn bytes into two-digit hex strings, find a "16" whose preceding checksum
 * matches, and decode the payload according to the type bytes at indexes 4 and 5. Cycle times go
 * out as an 8-bit string of a 2-bit base and a 6-bit multiplier (GetCycleTimeData, Complement) and
 * are decoded the same way in Getdisplaydata. ChangeLangueage needs resourceDictionary to be
 * assigned before it is called.
 */
using ZaldeVia.Models;
using ZaldeVia.View;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ZaldeVia.Common
{
    /// <summary>
    /// Every member is static, so each field is one value shared by all callers for the life of the
    /// process.
    /// </summary>
    public static class ClassHelper
    {
        #region Parameters
        /// <summary>
        /// Interrface for Sending bytesArry
        /// </summary>
        public static GetBytes _SendBytes;
        /// <summary>
        /// The Interface for Changeing langueage
        /// </summary>
        public static ChangeLanguage _ChangeLanguage;
        /// <summary>
        /// Interface for Connecting
        /// </summary>
        public static Connect _Connect;
        /// <summary>
        /// Interface for Opening PopupPage
        /// </summary>
        public static SlavePageOpen _SlavePageOpen;
        /// <summary>
        /// Interface for  Renouveling MasImage
        /// </summary>
        public static MasImage _MasImage;
        /// <summary>
        /// Interface for setting function combobox data
        /// </summary>
        public static SetFunctionComboxdata _SetFunctionComboxdata;
        /// <summary>
        /// Current protocol Item
        /// </summary>
        public static Protocol _protocol;
        /// <summary>
        /// Masterstation image
        /// </summary>
        public static BitmapImage MasterStationImage = new BitmapImage();
        /// <summary>
        /// Language resources
        /// </summary>
        public static ResourceDictionary resourceDictionary = new ResourceDictionary();
        /// <summary>
        /// Slave informations
        /// </summary>
        public static string orderno, hardwarerev, firmwarerev;
        /// <summary>
        /// No method in this class writes these three strings.
        /// </summary>
        public static string InputSatus, OutputSatus, IoLinkSatus;
        /// <summary>
        /// UpdateClassHelper replaces these arrays when its type argument is "SafeStateVM". Each
        /// array has eight two-character bit-pair strings such as "01".
        /// </summary>
        public static string[] Pin4SafeState, Pin2SafeState;
        /// <summary>
        /// Filled by UpdateClassHelper when its type argument is "FunctionVM", in the same
        /// eight-entry bit-pair form as the safe-state arrays.
        /// </summary>
        public static string[] Pin4Datas, Pin2Datas;
        public static string[] NetInfomation, MacInfomation;
        public static string CycleTimeString;
        /// <summary>
        /// Folder for FTP files
        /// </summary>
        public static readonly string FtpFiles = AppDomain.CurrentDomain.BaseDirectory + "Files\\";
        /// <summary>
        /// ComPages
        /// </summary>
        public static readonly ZaldeVia.View.FunctionsPage FunctionsPage = new View.FunctionsPage();
        /// <summary>
        /// Each page is built once, when the class is first used, so these are the instances that
        /// ChangeLangueage updates for every later call.
        /// </summary>
        public static readonly ZaldeVia.View.SafeStatePage SafeStatePage = new View.SafeStatePage();
        public static readonly ZaldeVia.View.CycleTimePage CycleTimePage = new View.CycleTimePage();
        public static readonly ZaldeVia.View.ValidationModePage ValidationModePage = new View.ValidationModePage();
        public static readonly ZaldeVia.View.SlaveInfomationPage SlaveInfomationPage = new View.SlaveInfomationPage(0);
        public static readonly ZaldeVia.View.AdminPage AdminPage = new View.AdminPage();
        /// <summary>
        /// Windows API that reports whether the system considers itself connected. The reserved
        /// argument must be 0, as ConnectState passes.
        /// </summary>
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int connectionDescription, int reservedValue);
        public static bool IsConnected = false;
        /// <summary>
        /// Language label
        /// </summary>
        public static string Language = "CH";

        public static string ProductNumber;
        #endregion
        #region Method
        /// <summary>
        /// Changeing langueage
        /// </summary>
        public static void ChangeLangueage()
        {
            // Clearing first leaves each page with exactly one merged dictionary. Without it,
            // every language change would add one more entry to each page's list.
            FunctionsPage.Resources.MergedDictionaries.Clear();
            SafeStatePage.Resources.MergedDictionaries.Clear();
            CycleTimePage.Resources.MergedDictionaries.Clear();
            ValidationModePage.Resources.MergedDictionaries.Clear();
            SlaveInfomationPage.Resources.MergedDictionaries.Clear();
            AdminPage.Resources.MergedDictionaries.Clear();

            // The same dictionary instance is added to all six pages. Because the field starts
            // empty, callers must load the language into resourceDictionary before calling, or the
            // pages lose their strings.
            FunctionsPage.Resources.MergedDictionaries.Add(resourceDictionary);
            SafeStatePage.Resources.MergedDictionaries.Add(resourceDictionary);
            CycleTimePage.Resources.MergedDictionaries.Add(resourceDictionary);
            ValidationModePage.Resources.MergedDictionaries.Add(resourceDictionary);
            SlaveInfomationPage.Resources.MergedDictionaries.Add(resourceDictionary);
            AdminPage.Resources.MergedDictionaries.Add(resourceDictionary);
        }
        /// <summary>
        /// log
        /// </summary>
        public static void WriteLog(string str)
        {
            // A relative folder name resolves against the current working directory, not the
            // application base directory that FtpFiles uses.
            string path1 = "ErrLog";
            if (!Directory.Exists(path1))//Check whether the folder exists
            {
                Directory.CreateDirectory(path1);//Create a folder if it doesn't

            }
            DateTime dateTime = DateTime.Now;
            // The "yyyy-MM" format gives one file per calendar month, so all entries written in
            // the same month append to the same file.
            string filename = dateTime.ToString("yyyy-MM");
            // Append mode keeps earlier entries. Each entry is followed by a dashed separator line
            // so that multi-line messages stay apart.
            using (StreamWriter streamWriter = new StreamWriter(path1 + "\\" + filename + ".txt", true))
            {
                streamWriter.WriteLine(str);
                streamWriter.WriteLine("---------------------------------------------------------");
                streamWriter.Close();
            }
        }
        /// <summary>
        /// Reading a file into a byte array
        /// </summary>
        /// <param name="file">File</param>
        /// <returns>Buffer of the file</returns>
        public static byte[] ReadFile(FileInfo file)
        {
            // The whole file is copied into memory, so the returned array is as long as the file.
            MemoryStream memoryStream = new MemoryStream();

            using (FileStream fileStream = file.OpenRead())
            {
                fileStream.CopyTo(memoryStream);
            }
            // ToArray returns a new array holding only the bytes written, not the stream's spare
            // buffer capacity.
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Check for internet connection
        /// </summary>
        /// <returns></returns>
        public static bool InternetState()
        {
            // Starts as false and becomes true only after the download finishes without throwing.
            // Any exception, such as DNS or timeout, leaves it false.
            bool Flag = false;
            try
            {
                using (WebClient client = new WebClient())
                {
                    // The downloaded page is discarded; only whether the request succeeds matters.
                    // The call blocks the calling thread until it completes or fails.
                    client.DownloadString("http://www.baidu.com/");
                    Flag = true;
                }
            }
            catch
            {
                //# Not connected to the Internet.
            }
            return Flag;
        }
        /// <summary>
        /// Deleting the contents of a directory
        /// </summary>
        /// <param name="srcPath"></param>
        public static void DelectDir(string srcPath)
        {
            // Removes everything inside srcPath but keeps srcPath itself. A missing directory
            // makes GetFileSystemInfos throw, and that exception reaches the caller.
            try
            {
                DirectoryInfo dir = new DirectoryInfo(srcPath);
                FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();  //返回目录中所有文件和子目录
                foreach (FileSystemInfo i in fileinfo)
                {
                    if (i is DirectoryInfo)            //判断是否文件夹
                    {
                        DirectoryInfo subdir = new DirectoryInfo(i.FullName);
                        // Recursive delete removes the subfolder together with all its files and
                        // nested folders.
                        subdir.Delete(true);          //删除子目录和文件
                    }
                    else
                    {
                        File.Delete(i.FullName);      //删除指定文件
                    }
                }
            }
            catch
            {
                // A bare throw rethrows with the original stack trace. Entries deleted before the
                // failure stay deleted.
                throw;
            }
        }
        /// <summary>
        /// Check for connection
        /// </summary>
        /// <returns></returns>
        public static bool ConnectState()
        {
            // Unlike InternetState, this asks only the operating system and contacts no remote
            // host. The connection-flag output is discarded.
            int i = 0;
            return InternetGetConnectedState(out i, 0);
        }
        /// <summary>
        /// Saving time
        /// </summary>
        /// <param name="StrData">Time</param>
        /// <param name="Key">"DelayTiem"</param>
        public static void SaveDatatoConfig(string StrData, string Key)
        {
            //Opeen the config 
            Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The key must already exist in appSettings; the settings indexer returns null for a
            // missing key, and setting Value on it then throws. The stored value is trimmed of
            // surrounding whitespace.
            configuration.AppSettings.Settings[Key].Value = StrData.Trim();

            //Saving
            configuration.Save(ConfigurationSaveMode.Modified);
            // Refreshing drops the cached section, so later reads through
            // ConfigurationManager.AppSettings see the saved value.
            ConfigurationManager.RefreshSection("appSettings");
        }
        /// <summary>
        /// load Images
        /// </summary>
        /// <param name="imageData">Images</param>
        /// <returns>Return BitmapImageObject</returns>
        public static BitmapImage LoadImage(byte[] imageData)
        {
            // Null or empty input returns null rather than an image, so callers must handle null.
            if (imageData == null || imageData.Length == 0) return null;
            //get memoryStream
            var image = new BitmapImage();
            using (var mem = new MemoryStream(imageData))
            {
                mem.Position = 0;
                image.BeginInit();
                image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                // OnLoad decodes the whole image during EndInit, which is why the stream can be
                // disposed when the using block ends.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = null;
                image.StreamSource = mem;
                image.EndInit();
            }
            // Freezing makes the bitmap read-only, so it can be used from threads other than the
            // one that created it.
            image.Freeze();
            return image;
        }
        /// <summary>
        /// Converting strings to bytearry
        /// </summary>
        /// <param name="hexString">String</param>
        /// <returns>byteArry</returns>
        public static byte[] StringToToHexByte(string hexString)
        {
            try
            {
                // Spaces are removed first, so "0A 1B" and "0A1B" both give {0x0A, 0x1B}.
                hexString = hexString.Replace(" ", "");
                // An odd length gets a trailing space, so the last digit forms its own pair and
                // Trim reduces it to one digit. For example, "ABC" gives 0xAB, 0x0C.
                if ((hexString.Length % 2) != 0)
                    hexString += " ";
                byte[] returnBytes = new byte[hexString.Length / 2];
                for (int i = 0; i < returnBytes.Length; i++)
                    returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2).Trim(), 16);
                return returnBytes;
            }
            catch
            {
                // Rethrows unchanged; a conversion failure is not turned into a partial result.
                throw;
            }
        }
        /// <summary>
        /// Converting bytearry to Hexstring
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns>Stringarry</returns>
        public static string[] ByteToStringArry(byte[] bytes)
        {
            try
            {
                // Produces one entry per byte, always two uppercase digits, for example 10 as "0A"
                // and 22 as "16". The frame parsers depend on this when they compare entries with
                // "16".
                string[] strHexs = new string[bytes.Length];
                for (int i = 0; i < bytes.Length; i++)
                {
                    // The format adds a trailing space that Trim then removes, leaving exactly two
                    // characters.
                    strHexs[i] = string.Format("{0:X2} ", bytes[i]).Trim();
                }
                return strHexs;
            }
            catch
            {
                throw;
            }

        }
        /// <summary>
        /// Converting acsll to HexString
        /// </summary>
        /// <param name="asciiString">acsll</param>
        /// <returns>Hexcode</returns>
        public static string AsciiToHex(string asciiString)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string str = asciiString;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                // Each character becomes its code in hex with no padding, so "ab" gives "6162" and
                // "0" gives "30". Codes below 0x10 give only one digit.
                if (c.Equals('0'))
                {
                    stringBuilder.Append("30");
                }
                else
                {
                    stringBuilder.Append(Convert.ToInt32(c).ToString("X"));
                }

            }
            string hex = stringBuilder.ToString();
            return hex;
        }
        /// <summary>
        /// Converting Hexstring To acsll 
        /// </summary>
        /// <param name="hexstring"></param>
        /// <returns>Acsll</returns>
        public static string HexStringToASCII(string hexstring)
        {
            // Each hex pair becomes one byte, and each byte becomes the character with that code.
            // For example, "4142" gives "AB", and a "00" pair gives a '\0' character in the
            // result.
            byte[] tbytes = HexStringToBinary(hexstring);
            string str = "";
            for (int i = 0; i < tbytes.Length; i++)
            {
                // The bytes pass through decimal text and back. An empty hex string leaves one
                // empty element after Split, and converting that element throws FormatException.
                str += tbytes[i].ToString() + " ";
            }
            string[] ss = str.Trim().Split(' ');
            char[] cs = new char[ss.Length];
            for (int i = 0; i < cs.Length; i++)
            {
                int temp = Convert.ToInt32(ss[i]);
                cs[i] = Convert.ToChar(temp);
            }
            return new string(cs);
        }

        /// <summary>
        /// Converting Hexstring To Bytearry
        /// </summary>
        /// <param name="hexString"></param>
        /// <returns>Bytearry</returns>
        public static byte[] HexStringToBinary(string hexString)
        {
            // Same pairing rules as StringToToHexByte (spaces dropped, odd trailing digit read
            // alone), but errors are thrown directly without a wrapper.
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2).Trim(), 16);
            return returnBytes;
        }
        /// <summary>
        /// Get the indexed value.
        /// </summary>
        /// <param name="b"></param>
        /// <param name="index">index 0~7</param>
        /// <returns>values</returns>
        private static int GetBit(byte b, int index)
        {
            // Only bits 0 to 7 exist in a byte; any other index throws before the mask is built.
            if (index > 7 || index < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            // Bit 0 is the rightmost bit. For example, b = 0x05 gives 1 for index 2 and 0 for
            // index 1.
            if ((b & (1 << index)) != 0)
            {
                return 1;
            }
            return 0;

        }
        /// <summary>
        /// Set the value of the specified bit, index> = 0 && index <= 7.
        /// </summary>
        /// <param name="data">Data byte</param>
        /// <param name="index">Location index, value range [0 ~ 7], starting from the right end of 0</param>
        /// <param name="flag">Whether to set to 1 individually</param>
        /// <returns>Returns the new value</returns>
        public static byte SetbitValue(byte data, int index, bool flag)
        {
            // Rejects indexes outside 0 to 7, the same rule as GetBit.
            if (index > 7 || index < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            // Example: data 0x05 with index 1 and flag true gives 0x07; index 0 with flag false
            // gives 0x04. The complement is a negative int, and the cast keeps only its low 8
            // bits.
            int temp = 1 << index;
            if (!flag)
                return (byte)((data) & (~temp));//Must be forced to bytes type conversion
            else
                return (byte)((data) | temp);
        }
        /// <summary>
        /// Converting cycletime
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public static string GetCycleTimeData(string Data)
        {
            // Empty input returns empty. Other input must parse as a double in the current
            // culture, or double.Parse throws.
            if (Data.Equals(string.Empty)) return string.Empty;
            string CycleTimeBinsrting = string.Empty;
            // Three ranges: up to 6.3 in steps of 0.1 (base 00), 6.4 to 31.6 in steps of 0.4 above
            // 6.4 (base 01), and 32 or more in steps of 1.6 above 32 (base 10). A value between
            // the ranges matches no branch and returns an empty string.
            if (double.Parse(Data) <= 6.3)
            {
                // Example: "5.0" gives 5.0 / 0.1 = 50, which is "110010" in binary and "00110010"
                // after Complement. The quotient's string form must be an integer, or int.Parse
                // throws; 0.3 / 0.1, for instance, gives 2.9999999999999996.
                CycleTimeBinsrting = Complement(Convert.ToString(int.Parse((double.Parse(Data) / 0.1).ToString()), 2), 0);
            }
            else if (double.Parse(Data) <= 31.6 && double.Parse(Data) >= 6.4)
            {
                // The multiplier is (value - 6.4) / 0.4, so 6.4 maps to 0 and 31.6 to 63, the
                // largest 6-bit value. The result gets base 01.
                CycleTimeBinsrting = Complement(Convert.ToString(int.Parse(((double.Parse(Data) - 6.4) / 0.4).ToString()), 2), 1);
            }
            else if (double.Parse(Data) >= 32)
            {
                // The multiplier is (value - 32) / 1.6 with base 10. The same rule applies: the
                // division must give an integral string, or int.Parse throws.
                CycleTimeBinsrting = Complement(Convert.ToString(int.Parse(((double.Parse(Data) - 32) / 1.6).ToString()), 2), 2);
            }
            return CycleTimeBinsrting;
        }
        /// <summary>
        /// Completing Cycletime  Data
        /// </summary>
        /// <param name="Binstring"></param>
        /// <param name="Type"></param>
        /// <returns></returns>
        public static string Complement(string Binstring, int Type)
        {
            // Pads a binary multiplier to 8 characters: the first two are the base code for Type
            // and the rest are zeros before the multiplier. A string of 7 or more characters, or
            // an unknown Type, is returned unchanged.
            string CompleBinsting = Binstring;
            switch (Type)
            {
                // Base 00: for example, "110010" becomes "00110010".
                case 0:
                    if (CompleBinsting.Length == 1)
                    {
                        CompleBinsting = "0000000" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 2)
                    {
                        CompleBinsting = "000000" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 3)
                    {
                        CompleBinsting = "00000" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 4)
                    {
                        CompleBinsting = "0000" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 5)
                    {
                        CompleBinsting = "000" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 6)
                    {
                        CompleBinsting = "00" + CompleBinsting;
                    }
                    break;
                // Base 01: for example, "1001" becomes "0100" + "1001" = "01001001".
                case 1:
                    if (CompleBinsting.Length == 1)
                    {
                        CompleBinsting = "0100000" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 2)
                    {
                        CompleBinsting = "010000" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 3)
                    {
                        CompleBinsting = "01000" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 4)
                    {
                        CompleBinsting = "0100" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 5)
                    {
                        CompleBinsting = "010" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 6)
                    {
                        CompleBinsting = "01" + CompleBinsting;
                    }
                    break;
                // Base 10: for example, "1010" becomes "10001010".
                case 2:
                    if (CompleBinsting.Length == 1)
                    {
                        CompleBinsting = "1000000" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 2)
                    {
                        CompleBinsting = "100000" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 3)
                    {
                        CompleBinsting = "10000" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 4)
                    {
                        CompleBinsting = "1000" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 5)
                    {
                        CompleBinsting = "100" + CompleBinsting;
                    }
                    else if (CompleBinsting.Length == 6)
                    {
                        CompleBinsting = "10" + CompleBinsting;
                    }
                    break;
            }
            return CompleBinsting;

        }
        /// <summary>
        /// Refreshing Functions and Safestate Data
        /// </summary>
        /// <param name="NewBytes"></param>
        /// <param name="type"></param>
        public static void UpdateClassHelper(byte[] NewBytes, string type)
        {
            // NewBytes must hold at least four bytes. Bytes 0 and 1 fill str4 and bytes 2 and 3
            // fill str2, and each entry is the higher bit followed by the lower bit of one bit
            // pair.
            string[] str4 = new string[8];
            string[] str2 = new string[8];
            // The order runs backwards: index 7 takes bits 1 and 0 of the first byte, and index 0
            // takes bits 7 and 6 of the second. For example, NewBytes[0] = 0x06 gives str4[7] =
            // "10", str4[6] = "01", str4[5] = "00" and str4[4] = "00".
            str4[7] = GetBit(NewBytes[0], 1).ToString() + GetBit(NewBytes[0], 0).ToString();
            str4[6] = GetBit(NewBytes[0], 3).ToString() + GetBit(NewBytes[0], 2).ToString();
            str4[5] = GetBit(NewBytes[0], 5).ToString() + GetBit(NewBytes[0], 4).ToString();
            str4[4] = GetBit(NewBytes[0], 7).ToString() + GetBit(NewBytes[0], 6).ToString();
            str4[3] = GetBit(NewBytes[1], 1).ToString() + GetBit(NewBytes[1], 0).ToString();
            str4[2] = GetBit(NewBytes[1], 3).ToString() + GetBit(NewBytes[1], 2).ToString();
            str4[1] = GetBit(NewBytes[1], 5).ToString() + GetBit(NewBytes[1], 4).ToString();
            str4[0] = GetBit(NewBytes[1], 7).ToString() + GetBit(NewBytes[1], 6).ToString();
            str2[7] = GetBit(NewBytes[2], 1).ToString() + GetBit(NewBytes[2], 0).ToString();
            str2[6] = GetBit(NewBytes[2], 3).ToString() + GetBit(NewBytes[2], 2).ToString();
            str2[5] = GetBit(NewBytes[2], 5).ToString() + GetBit(NewBytes[2], 4).ToString();
            str2[4] = GetBit(NewBytes[2], 7).ToString() + GetBit(NewBytes[2], 6).ToString();
            str2[3] = GetBit(NewBytes[3], 1).ToString() + GetBit(NewBytes[3], 0).ToString();
            str2[2] = GetBit(NewBytes[3], 3).ToString() + GetBit(NewBytes[3], 2).ToString();
            str2[1] = GetBit(NewBytes[3], 5).ToString() + GetBit(NewBytes[3], 4).ToString();
            str2[0] = GetBit(NewBytes[3], 7).ToString() + GetBit(NewBytes[3], 6).ToString();
            // The arrays replace the static fields outright. An unrecognized type computes them
            // and then discards them.
            switch (type)
            {
                case "FunctionVM":
                    Pin4Datas = str4;
                    Pin2Datas = str2;
                    break;
                case "SafeStateVM":
                    Pin4SafeState = str4;
                    Pin2SafeState = str2;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Converting HexString To ASCCC
        /// </summary>
        /// <param name="Hexstrings"></param>
        /// <param name="StarIndex">Startposition</param>
        /// <param name="Length">Length</param>
        /// <returns>ASCCC STRING</returns>
        private static string SlaveDataToAscii(string[] Hexstrings, int StarIndex, int Length)
        {
            string[] str;            
            // Copies Length entries starting at StarIndex; if the array is too short,
            // ConstrainedCopy throws ArgumentException.
            Array.ConstrainedCopy(Hexstrings, StarIndex, str = new string[Length], 0, Length);
            // Each entry is one two-digit hex string that becomes one character. Zero bytes stay
            // in the text as '\0' and are not trimmed.
            return string.Join("", str.Select(o => HexStringToASCII(o)));
        }
        /// <summary>
        /// Converting the received frame to a display model
        /// </summary>
        /// <typeparam name="T">Model type</typeparam>
        /// <param name="bytes"></param>
        /// <returns>Model</returns>
        public static T GetDisplayModel<T>(byte[] bytes)
        {
            // A reply whose second byte is 3, or one shorter than two bytes, gives the default
            // model.
            if (bytes.Length < 2 || Convert.ToInt32(bytes[1].ToString(), 10).Equals(3)) return default(T);
            int total = 0;
            object model = default(T);
            string crc = string.Empty;
            // Every byte becomes a two-digit uppercase string, so frame markers and type codes are
            // compared as text, for example 0x16 as "16".
            string[] strHexs = ClassHelper.ByteToStringArry(bytes);
            // Every 0x16 byte from byte 7 on, the first place a frame can end, is tried as the frame
            // end. A later 0x16 that also passes the checksum overwrites the model, so the last
            // matching position wins.
            for (int i = 0; i < strHexs.Length; i++)
            {
                crc = string.Empty;
                if (strHexs[i] == "16" && i > 6)
                {
                    total = i;
                    // The checksum covers the entries from index 3 up to the one before the
                    // checksum, joined with '*' and then summed. For example, 01 02 03 04 at
                    // indexes 3 to 6, with "0A" at 7 and "16" at 8, sum to 10, which gives "a",
                    // padded to "0a".
                    for (int n = 3; n < total - 1; n++)
                    {
                        if (n < total - 2) crc = crc + strHexs[n] + "*";
                        else crc = crc + strHexs[n];
                    }
                    crc = Convert.ToString(crc.Split('*').Select(o => Convert.ToInt32(o, 16)).Sum(), 16);
                    // Only the low byte of the sum is kept: 0x1A3 gives "a3", and a single digit
                    // is padded with a leading zero.
                    crc = crc.Length.Equals(1) ? "0" + crc : crc.Substring(crc.Length - 2, 2);
                    // The comparison ignores case because Convert.ToString writes lowercase hex
                    // while ByteToStringArry writes uppercase.
                    if (crc.ToLower() == strHexs[total - 1].ToLower())
                    {
                        string data = string.Empty;
                        // The payload runs from index 6 to just before the checksum. Indexes 4 and
                        // 5 hold the type bytes in the swapped order that GetIoLinkCommand sends,
                        // so reading index 5 before index 4 gives back the type string.
                        for (int n = 6; n < total - 1; n++)
                        {
                            // For type "0011", each payload byte is written as decimal followed by
                            // a dot, so 0x0A, 0x14 gives "10.20.". Other types write "XX " hex
                            // with a trailing space.
                            if ((strHexs[5] + strHexs[4]).Equals("0011"))
                            {
                                data = data + int.Parse(strHexs[n], NumberStyles.AllowHexSpecifier).ToString() + ".";
                            }
                            else
                            {
                                data = data + strHexs[n] + " ";
                            }
                        }
                        // For these two types the model is the text itself, so T must be string; a
                        // different T makes the final cast throw InvalidCastException.
                        if ((strHexs[5] + strHexs[4]).Equals("0011") || (strHexs[5] + strHexs[4]).Equals("0010"))
                        {
                            model = data;
                        }
                        else if (strHexs[5].ToUpper().Equals("AB"))//Slave informations
                        {
                            // Fields are read at fixed offsets; AppSpecific ends at entry 518, so
                            // a shorter frame makes SlaveDataToAscii throw. Each field is decoded
                            // one byte per character, and any zero padding is kept.
                            model = new SlaveInfomation()
                            {
                                VendorName = SlaveDataToAscii(strHexs, 23, 64),
                                VendorText = SlaveDataToAscii(strHexs, 87, 64),
                                ProductName = SlaveDataToAscii(strHexs, 279, 64),
                                ProductID = SlaveDataToAscii(strHexs, 215, 64),
                                ProductText = SlaveDataToAscii(strHexs, 151, 64),
                                SerialNumber = SlaveDataToAscii(strHexs, 343, 16),
                                HardwareRev = SlaveDataToAscii(strHexs, 359, 64),
                                FirmwareRev = SlaveDataToAscii(strHexs, 423, 64),
                                AppSpecific = SlaveDataToAscii(strHexs, 487, 32),
                                SlaveState = strHexs[6]
                            };
                        }
                        else if (strHexs[5].ToUpper().Equals("A1"))//Slave index informations
                        {
                            string[] indexdatas;
                            // The index data length is a big-endian 16-bit value from entries 8
                            // and 9, so "00" "05" means 5 entries copied from index 10.
                            int length = Convert.ToInt32(strHexs[8] + strHexs[9], 16);
                            Array.ConstrainedCopy(strHexs, 10, indexdatas = new string[length], 0, length);
                            // IndexData joins the copied hex entries with no separator; Index
                            // keeps the raw two-digit hex text of entry 6.
                            model = new SlaveIndexInfomation()
                            {
                                IndexData = string.Join("", indexdatas),
                                Index = strHexs[6]
                            };
                        }
                        else
                        {
                            // Other types decode the space-separated hex payload as one character
                            // per byte. An empty payload, with the frame end at index 7, makes
                            // HexStringToASCII throw.
                            model = ClassHelper.HexStringToASCII(data);
                        }
                    }
                }
            }
            // When no 0x16 position passes the checksum, the default model is returned.
            return (T)model;
        }

        /// <summary>
        /// 拿到串口的数据，进行处理
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static string Getdisplaydata(byte[] bytes)
        {
            //Judgement condition
            if (bytes.Length < 2 || Convert.ToInt32(bytes[1].ToString(), 10).Equals(3)) return string.Empty;
            // After the same early exit as GetDisplayModel, this method uses the same framing and
            // checksum but returns display text instead of a model.
            int total = 0;
            string HexStr = string.Empty;
            string crc = string.Empty;
            string[] strHexs = ClassHelper.ByteToStringArry(bytes);
            // As in GetDisplayModel, each checksum-valid "16" from index 7 on overwrites HexStr,
            // so the last valid match is returned.
            for (int i = 0; i < strHexs.Length; i++)
            {
                crc = string.Empty;
                if (strHexs[i] == "16" && i > 6)
                {
                    total = i;
                    for (int n = 3; n < total - 1; n++)
                    {
                        if (n < total - 2) crc = crc + strHexs[n] + "*";
                        else crc = crc + strHexs[n];
                    }
                    crc = Convert.ToString(crc.Split('*').Select(o => Convert.ToInt32(o, 16)).Sum(), 16);
                    crc = crc.Length.Equals(1) ? "0" + crc : crc.Substring(crc.Length - 2, 2);
                    if (crc.ToLower() == strHexs[total - 1].ToLower())
                    {
                        //明文数据
                        string data = string.Empty; string Hexdata = string.Empty, cycleBits = string.Empty;
                        //截取数据字符串
                        for (int n = 6; n < total - 1; n++)
                        {
                            if ((strHexs[5] + strHexs[4]).Equals("0011"))
                            {
                                // Type "0011" gives dotted decimal text, for example "10.20.", the
                                // same as in GetDisplayModel.
                                data = data + int.Parse(strHexs[n], NumberStyles.AllowHexSpecifier).ToString() + ".";
                            }
                            else
                            {

                                data = data + strHexs[n] + " ";
                            }

                        }
                        //电压返回制
                        if ((strHexs[5] + strHexs[4]).Equals("0011") || (strHexs[5] + strHexs[4]).Equals("0010"))
                        {
                            HexStr = data;
                        }
                        else if ((strHexs[5] + strHexs[4]).Equals("0100"))//输入
                        {
                            // Type "0100" reads the raw bytes by fixed index, not by payload
                            // position. Byte pairs are read high byte first (7 then 6, 9 then 8,
                            // and so on), with "_" between the pairs in each group and "~" after
                            // each group. For example, bytes[7] = 0x06 and bytes[6] = 0x00 give
                            // "00.00.01.10.00.00.00.00".
                            for (int j = 7; j > -1; j--)
                            {
                                if (j % 2 == 0)
                                {
                                    // A dot follows each even bit, so the first byte of a pair
                                    // ends with a dot and continues into the second.
                                    Hexdata = Hexdata + GetBit(bytes[7], j).ToString() + ".";
                                }
                                else
                                {
                                    Hexdata = Hexdata + GetBit(bytes[7], j).ToString();
                                }
                            }
                            for (int j = 7; j > -1; j--)
                            {
                                // The second byte of a pair skips the dot after bit 0, so the
                                // pair's text ends without a separator before "_" or "~".
                                if (j % 2 == 0 && j != 0)
                                {
                                    Hexdata = Hexdata + GetBit(bytes[6], j).ToString() + ".";
                                }
                                else
                                {
                                    Hexdata = Hexdata + GetBit(bytes[6], j).ToString();
                                }
                            }
                            Hexdata = Hexdata + "_";
                            for (int j = 7; j > -1; j--)
                            {
                                if (j % 2 == 0)
                                {
                                    Hexdata = Hexdata + GetBit(bytes[9], j).ToString() + ".";
                                }
                                else
                                {
                                    Hexdata = Hexdata + GetBit(bytes[9], j).ToString();
                                }
                            }
                            for (int j = 7; j > -1; j--)
                            {
                                if (j % 2 == 0 && j != 0)
                                {
                                    Hexdata = Hexdata + GetBit(bytes[8], j).ToString() + ".";
                                }
                                else
                                {
                                    Hexdata = Hexdata + GetBit(bytes[8], j).ToString();
                                }
                            }
                            Hexdata = Hexdata + "~";
                            for (int j = 7; j > -1; j--)
                            {
                                if (j % 2 == 0)
                                {
                                    Hexdata = Hexdata + GetBit(bytes[11], j).ToString() + ".";
                                }
                                else
                                {
                                    Hexdata = Hexdata + GetBit(bytes[11], j).ToString();
                                }
                            }
                            for (int j = 7; j > -1; j--)
                            {
                                if (j % 2 == 0 && j != 0)
                                {
                                    Hexdata = Hexdata + GetBit(bytes[10], j).ToString() + ".";
                                }
                                else
                                {
                                    Hexdata = Hexdata + GetBit(bytes[10], j).ToString();
                                }
                            }
                            Hexdata = Hexdata + "_";
                            for (int j = 7; j > -1; j--)
                            {
                                if (j % 2 == 0)
                                {
                                    Hexdata = Hexdata + GetBit(bytes[13], j).ToString() + ".";
                                }
                                else
                                {
                                    Hexdata = Hexdata + GetBit(bytes[13], j).ToString();
                                }
                            }
                            for (int j = 7; j > -1; j--)
                            {
                                if (j % 2 == 0 && j != 0)
                                {
                                    Hexdata = Hexdata + GetBit(bytes[12], j).ToString() + ".";
                                }
                                else
                                {
                                    Hexdata = Hexdata + GetBit(bytes[12], j).ToString();
                                }
                            }
                            Hexdata = Hexdata + "~";
                            // Eight cycle-time bytes, at indexes 38, 62, 86 and so on up to 206,
                            // are decoded, so the frame needs at least 207 bytes. cycleBits
                            // collects "b7b6.b5b4b3b2b1b0": the base first, then the 6-bit
                            // multiplier.
                            for (int i1 = 38; i1 < 207; i1 += 24)
                            {
                                for (int j1 = 7; j1 > -1; j1--)
                                {
                                    if (j1 == 6)
                                    {
                                        cycleBits = cycleBits + GetBit(bytes[i1], j1).ToString() + ".";
                                    }
                                    else if (j1 == 0)
                                    {
                                        cycleBits = cycleBits + GetBit(bytes[i1], j1).ToString();
                                        // The base selects the decoding, the reverse of
                                        // GetCycleTimeData: 00 means 0.1 * m, 01 means 6.4 + 0.4 *
                                        // m, and 10 means 32 + 1.6 * m.
                                        var cycleBase = cycleBits.Split('.')[0];
                                        double cycletime = 0;
                                        if (cycleBase == "00")
                                        {
                                            cycletime = 0.1;
                                            // Example: byte 0x32 has base 00 and m = 50, so the
                                            // value is 5. Its text "5" is one character long, so
                                            // it becomes "5.0ms!".
                                            string msstr = ((cycletime * Convert.ToInt32(cycleBits.Split('.')[1], 2)).ToString().Length == 1) ?
                                                (cycletime * Convert.ToInt32(cycleBits.Split('.')[1], 2)).ToString() + ".0ms!" :
                                                (cycletime * Convert.ToInt32(cycleBits.Split('.')[1], 2)).ToString() + "ms!";
                                            // A whole number of two or more digits, such as
                                            // "12ms!", has no dot; "ms!" is cut off and ".0ms!"
                                            // added, giving "12.0ms!". Every value ends with '!'.
                                            Hexdata = Hexdata + (msstr.Contains('.') ? msstr : msstr.Substring(0, msstr.Length - 3) + ".0ms!");
                                            // Resetting here lets the next cycle byte start a
                                            // fresh bit string.
                                            cycleBits = string.Empty;
                                        }
                                        else if (cycleBase == "01")
                                        {
                                            cycletime = 0.4;
                                            // Decodes base 01, from 6.4 at m = 0 up to 31.6 at m =
                                            // 63, with the same ".0" formatting as base 00.
                                            string msstr = ((cycletime * Convert.ToInt32(cycleBits.Split('.')[1], 2) + 6.4).ToString().Length == 1) ?
                                                (cycletime * Convert.ToInt32(cycleBits.Split('.')[1], 2) + 6.4).ToString() + ".0ms!" :
                                                 (cycletime * Convert.ToInt32(cycleBits.Split('.')[1], 2) + 6.4).ToString() + "ms!";
                                            Hexdata = Hexdata + (msstr.Contains('.') ? msstr :
                                                msstr.Substring(0, msstr.Length - 3) + ".0ms!");
                                            cycleBits = string.Empty;
                                        }
                                        else if (cycleBase == "10")
                                        {
                                            cycletime = 1.6;
                                            // Decodes base 10, from 32 at m = 0 in steps of 1.6,
                                            // with the same formatting rules.
                                            string msstr = ((cycletime * Convert.ToInt32(cycleBits.Split('.')[1], 2) + 32).ToString().Length == 1) ?
                                                 (cycletime * Convert.ToInt32(cycleBits.Split('.')[1], 2) + 32).ToString() + ".0ms!" :
                                                 (cycletime * Convert.ToInt32(cycleBits.Split('.')[1], 2) + 32).ToString() + "ms!";
                                            Hexdata = Hexdata + (msstr.Contains('.') ? msstr :
                                                msstr.Substring(0, msstr.Length - 3) + ".0ms!");
                                            cycleBits = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        cycleBits = cycleBits + GetBit(bytes[i1], j1).ToString();
                                    }
                                }
                            }
                            // The result has the four bit-pair groups, each followed by "~", and
                            // then the eight cycle times, each ending in '!'.
                            HexStr = Hexdata;
                        }
                        else
                        {
                            // Other types decode the hex payload to characters, as GetDisplayModel
                            // does.
                            HexStr = ClassHelper.HexStringToASCII(data);
                        }
                    }

                }
            }
            // Empty when no "16" position passes the checksum.
            return HexStr;
        }
        /// <summary>
        /// Createing IoLinkCommand
        /// </summary>
        /// <returns>String</returns>
        public static string GetIoLinkCommand(string c,string type, List<string[]> Datas = null)
        {
            #region Parameters
            string Contenttext = string.Empty;
            // Starts at 3 and adds one for each payload byte; the total becomes the frame's length
            // field.
            int num_Bytes = 3;
            string crc = string.Empty, Address = string.Empty, Laststr = string.Empty;
            #endregion
            #region Checking Addresses
            if (Datas != null)
            {
                // For types "0100" and "0010", entries are taken as hex text exactly as written,
                // and each entry counts as one byte. Address collects them dot-separated for the
                // checksum.
                if ((type.Equals("0100") || type.Equals("0010")))//读
                {
                    foreach (var Liststr in Datas)
                    {
                        for (int i = 0; i < Liststr.Length; i++)
                        {
                            if (Liststr[i].Length == 1)//补0
                            {
                                Contenttext = Contenttext + Liststr[i];
                                Address = Address + Liststr[i] + ".";

                            }
                            else
                            {
                                Contenttext = Contenttext + Liststr[i];
                                Address = Address + Liststr[i] + ".";
                            }
                            num_Bytes++;
                        }
                    }
                }
                else//写
                {
                    foreach (var Liststr in Datas)
                    {

                        // For write types, each array is reversed and each entry parsed as a
                        // decimal integer and written as lowercase hex. One digit is zero-padded,
                        // and two digits are used as they are.
                        var arry = Liststr.Reverse().ToArray();
                        for (int i = 0; i < arry.Length; i++)
                        {
                            if (Convert.ToString(int.Parse(arry[i]), 16).Length.Equals(1))
                            {
                                Contenttext = Contenttext + "0" + Convert.ToString(int.Parse(arry[i]), 16);
                                Address = Address + "0" + Convert.ToString(int.Parse(arry[i]), 16) + ".";
                            }
                            else if (Convert.ToString(int.Parse(arry[i]), 16).Length.Equals(2))
                            {
                                Contenttext = Contenttext + Convert.ToString(int.Parse(arry[i]), 16);
                                Address = Address + Convert.ToString(int.Parse(arry[i]), 16) + ".";
                            }
                            else if (Convert.ToString(int.Parse(arry[i]), 16).Length.Equals(3))//按俩位(数据具有高低位需要调换）
                            {
                                // Three hex digits are split into two bytes, low byte first. For
                                // example, 300 is 0x12c and gives "2c" then "01", and counts as
                                // two bytes. The loop then also advances past the next entry of
                                // the reversed array.
                                Contenttext = Contenttext + Convert.ToString(int.Parse(arry[i]), 16).Substring(1, 2);
                                Address = Address + Convert.ToString(int.Parse(arry[i]), 16).Substring(1, 2) + ".";
                                Contenttext = Contenttext + "0" + Convert.ToString(int.Parse(arry[i]), 16).Substring(0, 1);
                                Address = Address + "0" + Convert.ToString(int.Parse(arry[i]), 16).Substring(0, 1) + ".";
                                i++;
                                num_Bytes++;
                            }
                            num_Bytes++;
                        }
                    }
                }

            }
            #endregion
            #region Converting Length
            //Trans Contenttext
            if (!string.IsNullOrEmpty(Contenttext))
            {
                Contenttext = string.Join("", Contenttext.Split('.'));
            }
            //Length
            if (Convert.ToString(num_Bytes, 16).Length.Equals(1))
            {
                Laststr = "0" + Convert.ToString(num_Bytes, 16) + "00";
            }
            else if (Convert.ToString(num_Bytes, 16).Length.Equals(2))
            {
                Laststr = Convert.ToString(num_Bytes, 16) + "00";
            }
            else if (Convert.ToString(num_Bytes, 16).Length.Equals(3))
            {
                Laststr = Convert.ToString(num_Bytes, 16).Substring(1, 2) + "0" + Convert.ToString(num_Bytes, 16).Substring(0, 1);
            }
            else if (Convert.ToString(num_Bytes, 16).Length.Equals(4))
            {
                Laststr = Convert.ToString(num_Bytes, 16).Substring(2, 2) + Convert.ToString(num_Bytes, 16).Substring(0, 2);
            }
            //Read or Write
            var readorwrite = type.ToString().Substring(2, 2) + type.ToString().Substring(0, 2);
            #endregion
            #region Converting Crc
            //Last Crccode
            crc = (c + "." + Address + type.Substring(2, 2) + "." + type.Substring(0, 2)).Split('.').Select(o => Convert.ToInt32(o, 16)).Sum().ToString();
            crc = Convert.ToString(Convert.ToInt32(crc, 10), 16);
            // As in the parsers, only the low byte is kept and one digit is padded. Example: c
            // "01", no Datas and type "0100" give 01 + 00 + 01 = 2, so "02".
            if (crc.Length == 1)
            {
                crc = "0" + crc;
            }
            else if (crc.Length > 2)
            {
                crc = crc.Substring(crc.Length - 2, 2);
            }
            #endregion
            // The frame is start, length, code, swapped type, payload, checksum and end. The
            // example above gives "6803000100010216"; only the checksum is forced to uppercase,
            // and the payload stays lowercase.
            return ("68" + Laststr + c + readorwrite + Contenttext + crc.ToUpper() + "16");
        }
        #endregion
    }
}
