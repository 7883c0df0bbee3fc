/*
 * Appends a report of an exception to ErrorLog.txt in the application's base directory. Each
 * report is a block framed by star lines holding the local time, exception type, inner exception,
 * source, target method, stack trace and message. The string overload first wraps its text in a
 * new Exception. Nothing here catches I/O errors, so a failure to open or write the file reaches
 * the caller.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace ZaldeVia.Library.Toolkit
{
    /// <summary>
    ///写入异常到文件
    /// </summary>
    public class WriteExceptionByFIle
    {
        /// <summary>
        /// 记录异常到文件中
        /// </summary>
        /// <param name="ex"></param>
        public static void WriteExcption(Exception ex)
        {
            //文件路径
            string logFolderAndFileName = AppDomain.CurrentDomain.BaseDirectory + "ErrorLog.txt";
            //定义一个可变字符串
            StringBuilder sb = new StringBuilder();
            sb.Append("********************************************************************************************************************* \n");
            // DateTime.Now stamps local time, not UTC.
            sb.AppendFormat(" 异常发生时间： {0} \n", DateTime.Now);
            sb.AppendFormat(" 异常类型： {0} \n", ex.GetType());
            // A null InnerException, like any other null value in these fields, formats as empty
            // text.
            sb.AppendFormat(" 导致当前异常的 Exception 实例： {0} \n", ex.InnerException);
            sb.AppendFormat(" 导致异常的应用程序或对象的名称： {0} \n", ex.Source);
            sb.AppendFormat(" 引发异常的方法： {0} \n", ex.TargetSite);
            sb.AppendFormat(" 异常堆栈信息： {0} \n", ex.StackTrace);//堆栈信息
            sb.AppendFormat(" 异常消息： {0} \n", ex.Message);
            sb.Append("*********************************************************************************************************************");

            //写文件
            if (File.Exists(logFolderAndFileName))
            {
                // When the log exists, AppendText opens it at its end, so each report follows the
                // earlier ones. Disposing the writer flushes it and closes the file.
                using (StreamWriter sw = File.AppendText(logFolderAndFileName))
                {
                    sw.WriteLine(sb.ToString());
                }
            }
            else
            {
                // With no log yet, OpenOrCreate creates the file and the writer starts at offset
                // 0. The writer is flushed and closed before the stream is disposed. WriteLine(sb)
                // writes sb.ToString(), the same text as the other branch.
                using (FileStream fs = new FileStream(logFolderAndFileName, FileMode.OpenOrCreate))
                {
                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine(sb);
                    sw.Flush();
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// 记录异常到文件中
        /// </summary>
        /// <param name="ex"></param>
        public static void WriteExcption(string ex)
        {
            // The text becomes the message of an Exception that was never thrown, so its stack
            // trace prints empty and the reported type is System.Exception.
            WriteExcption(new Exception(ex));
        }
    }
    
}
