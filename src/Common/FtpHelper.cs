using FluentFTP;
using System;
using System.Configuration;
using System.Threading.Tasks;

namespace ZaldeVia.Common
{
    public static class FtpHelper
    {
        /// <summary>
        /// The firmware server from the FtpServer setting, as ftp://host or ftp://host:port.
        /// </summary>
        static string ftpPath = ConfigurationManager.AppSettings["FtpServer"];
        static string ftpUsername = "anonymous";
        static string ftppassword = string.Empty;
        /// <summary>
        /// One client is shared by every call, using an anonymous login with an empty password.
        /// </summary>
        static FtpClient _Ftpclient = new FtpClient(new Uri(ftpPath), ftpUsername, ftppassword);

        #region 检查ftp文件
        public static async Task<int> FileDownload(string LocalSavePath, string FtpSavePath)
        {
            // Returns 1 when at least one item is downloaded, 0 when nothing is, and 2 when the
            // remote path is not found as a folder.
            if (await _Ftpclient.DirectoryExistsAsync(FtpSavePath))
            {
                // Mirror mode makes the local folder match the server, and local files that
                // already exist are skipped.
                if ((await _Ftpclient.DownloadDirectoryAsync(LocalSavePath, FtpSavePath, FtpFolderSyncMode.Mirror, FtpLocalExists.Skip)).Count > 0)
                {
                    //成功
                    return 1;
                }
                else
                {
                    //失败
                    return 0;
                }
            }
            else
            {
                return 2;
            }
        }
        #endregion
    }
}
