/*
 * Runs single SQLite statements against a database file and returns plain results instead of
 * throwing. Each query method opens a new connection through dbConnection, stores it in the one
 * static m_dbConnection, runs its command and closes it in a finally block through closeConn, so
 * no connection stays open between calls. Failures come back as null, 0, false or an empty string:
 * some are written to the console and others go to ClassHelper.WriteLog. CreateDBFile only makes
 * the Data folder and an empty file; it opens no connection.
 */
using ZaldeVia.Models;
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace ZaldeVia.Common
{
    public static class SqliteHelper
    {
        /// <summary>
        /// The only connection held by this class, shared by every method. dbConnection replaces it
        /// on each call, and closeConn acts on whichever connection is current.
        /// </summary>
        static SQLiteConnection m_dbConnection { get; set; }

        /// <summary>
        /// 初始化 sqlite 数据库连接字符串
        /// </summary>
        /// <returns>数据库连接字符串</returns>
        private static string CreateConnectionString(string db)
        {
            // The db argument becomes the DataSource unchanged and no other connection options are
            // set, so the string passed by callers decides which file is opened.
            SQLiteConnectionStringBuilder sb = new SQLiteConnectionStringBuilder
            {
                DataSource = db
            };
            return sb.ToString();
        }

        /// <summary>
        /// 创建 sqlite 数据库连接
        /// </summary>
        /// <returns>数据库连接</returns>
        private static SQLiteConnection dbConnection(string db)
        {
            // The previous connection object is replaced here without being closed, so each public
            // method relies on its own finally block to close the connection.
            m_dbConnection = new SQLiteConnection(CreateConnectionString(db));
            m_dbConnection.Open();
            return m_dbConnection;
        }

        public static void CreateDBFile(string fileName)
        {
            // The folder is under Environment.CurrentDirectory, which can differ from the
            // executable's folder when the process starts elsewhere.
            string path = Environment.CurrentDirectory + "/Data/";

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string dataFile = path + fileName;

            // An existing file is left untouched, so repeated calls are harmless; a new file is
            // created empty, with no tables.
            if (!File.Exists(dataFile))
            {
                SQLiteConnection.CreateFile(dataFile);
            }
        }

        /// <summary>
        /// 执行 Sql 代码，并将结果返回到表
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns>返回实例</returns>
        public static DataTable SqlTable(string db, string sql)
        {
            try
            {
                // Only this method sets a timeout, 120 seconds; the other methods keep the
                // provider's default.
                SQLiteCommand command = new SQLiteCommand(sql, dbConnection(db)) { CommandTimeout = 120 };
                SQLiteDataReader sr = command.ExecuteReader();
                DataTable dt = new DataTable();
                if (sr != null)
                {
                    // Every row is copied into the DataTable before the finally block closes the
                    // connection, so the table stays usable afterwards while the reader does not.
                    dt.Load(sr, LoadOption.PreserveChanges, null);
                }
                return dt;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SqlReader(" + sql + ")Err:" + ex);
                // Null means failure, whereas a query that matches nothing returns an empty table,
                // so callers must check for null before reading rows.
                return null;
            }
            finally
            {
                closeConn();
            }
        }

        /// <summary>
        /// 执行 Sql 代码
        /// </summary>
        /// <param name="sql">Sql语句</param>
        public static int ExecuteNonQuery(string db, string sql)
        {
            try
            {
                SQLiteCommand command = new SQLiteCommand(sql, dbConnection(db));
                command.ExecuteNonQuery();
                // The result does not reflect the rows affected: an UPDATE that matches zero rows
                // still returns 1, and 0 only means an exception was caught.
                return 1;
           
            }
            catch (Exception ex)
            {
                // The statement text, the message and the time are joined into the log entry, and
                // the three placeholders are filled with the exception's type name, message and
                // stack trace.
                ClassHelper.WriteLog(string.Format("ExecuteNonQuery(" + sql + ")Err:" + ex.Message + "出现应用程序未处理的异常：" + DateTime.Now.ToString() + "\r\n异常类型：{0}\r\n异常消息：{1}\r\n异常信息：{2}\r\n", ex.GetType().Name, ex.Message, ex.StackTrace));
                return 0;
            }
            finally
            {
                closeConn();
            }
        }

        public static int MasAddExecuteNonQuery(string db, string sql, ProductPicture productPicture, byte[] PicData)
        {
            try
            {
                SQLiteCommand command = new SQLiteCommand(sql, dbConnection(db));
                command.Parameters.Add("@ProductNumber", DbType.String);
                command.Parameters["@ProductNumber"].Direction = ParameterDirection.Input;
                command.Parameters.Add("@IoLink", DbType.String);
                command.Parameters["@IoLink"].Direction = ParameterDirection.Input;
                command.Parameters.Add("@PictureData", DbType.Binary);
                command.Parameters["@PictureData"].Direction = ParameterDirection.Input;
                command.Parameters.Add("@Input", DbType.String);
                command.Parameters["@Input"].Direction = ParameterDirection.Input;
                command.Parameters.Add("@output", DbType.String);
                command.Parameters["@output"].Direction = ParameterDirection.Input;
                // Values are set after all five parameters have been added, because a value can
                // only be assigned to a parameter that already exists in the collection.
                command.Parameters["@ProductNumber"].Value = productPicture.ProductNumber;
                command.Parameters["@IoLink"].Value = productPicture.IoLink;
                command.Parameters["@PictureData"].Value = PicData;
                command.Parameters["@Input"].Value = productPicture.Input;
                command.Parameters["@output"].Value = productPicture.output;
                command.ExecuteNonQuery();
                return 1;
            }
            catch (Exception ex)
            {
                ClassHelper.WriteLog(string.Format("ExecuteNonQuery(" + sql + ")Err:" + ex.Message + "出现应用程序未处理的异常：" + DateTime.Now.ToString() + "\r\n异常类型：{0}\r\n异常消息：{1}\r\n异常信息：{2}\r\n", ex.GetType().Name, ex.Message, ex.StackTrace));
                return 0;
            }
            finally
            {
                closeConn();
            }
        }

        /// <summary>
        /// Binds seven parameters: ProductNumber as text, PictureData as binary from the byte
        /// array, and five Int16 values from the ProductPicture fields. The sql must name all of
        /// them.
        /// </summary>
        public static int AddExecuteNonQuery(string db, string sql, ProductPicture productPicture, byte[] PicData)
        {
            try
            {
                SQLiteCommand command = new SQLiteCommand(sql, dbConnection(db));
                command.Parameters.Add("@ProductNumber", DbType.String);
                command.Parameters["@ProductNumber"].Direction = ParameterDirection.Input;
                command.Parameters.Add("@PictureData", DbType.Binary);
                command.Parameters["@PictureData"].Direction = ParameterDirection.Input;
                command.Parameters.Add("@ProductPortNumber", DbType.Int16);
                command.Parameters["@ProductPortNumber"].Direction = ParameterDirection.Input;
                command.Parameters.Add("@expand", DbType.Int16);
                command.Parameters["@expand"].Direction = ParameterDirection.Input;
                command.Parameters.Add("@Configurable", DbType.Int16);
                command.Parameters["@Configurable"].Direction = ParameterDirection.Input;
                command.Parameters.Add("@Exportable", DbType.Int16);
                command.Parameters["@Exportable"].Direction = ParameterDirection.Input;
                command.Parameters.Add("@NonePinTwo", DbType.Int16);
                command.Parameters["@NonePinTwo"].Direction = ParameterDirection.Input;
                command.Parameters["@ProductNumber"].Value = productPicture.ProductNumber;
                command.Parameters["@PictureData"].Value = PicData;
                command.Parameters["@ProductPortNumber"].Value = productPicture.ProductPortNumber;
                command.Parameters["@expand"].Value = productPicture.expand;
                command.Parameters["@Configurable"].Value = productPicture.Configurable;
                command.Parameters["@Exportable"].Value = productPicture.Exportable;
                command.Parameters["@NonePinTwo"].Value = productPicture.NonePinTwo;
                command.ExecuteNonQuery();
                return 1;
            }
            catch (Exception ex)
            {
                ClassHelper.WriteLog(string.Format("ExecuteNonQuery(" + sql + ")Err:" + ex.Message + "出现应用程序未处理的异常：" + DateTime.Now.ToString() + "\r\n异常类型：{0}\r\n异常消息：{1}\r\n异常信息：{2}\r\n", ex.GetType().Name, ex.Message, ex.StackTrace));
                return 0;
            }
            finally
            {
                closeConn();
            }
        }

        /// <summary>
        /// The table, column and type are joined into the ALTER TABLE text as given. When the
        /// column already exists, SQLite rejects the statement and this returns false, so callers
        /// can use it to add a column that may already be there.
        /// </summary>
        public static bool AddColumn(string db, string tablename, string columnname, string ctype)
        {
            try
            {
                SQLiteCommand command = new SQLiteCommand("ALTER TABLE " + tablename + " ADD COLUMN " + columnname + " " + ctype, dbConnection(db));
                command.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("ExecuteNonQuery(ALTER TABLE " + tablename + " ADD COLUMN " + columnname + " " + ctype + ")Err:" + ex);
                return false;
            }
            finally
            {
                closeConn();
            }
        }

        /// <summary>
        /// Returns the first column of the first row as text; for example, SELECT COUNT(*) on a
        /// table with three rows gives "3".
        /// </summary>
        public static string sqlone(string db, string sql)
        {
            try
            {
                SQLiteCommand command = new SQLiteCommand(sql, dbConnection(db));
                // An empty result and a failure both come back as an empty string; a failure is
                // written to the console.
                return Convert.ToString(command.ExecuteScalar());
            }
            catch (Exception ex)
            {
                Console.WriteLine("sqlone(" + sql + ")Err:" + ex);
                return "";
            }
            finally
            {
                closeConn();
            }
        }
        /// <summary>
        /// Public, so callers can also close the shared connection themselves. A missing connection
        /// is a no-op, and a failure to close is only written to the console.
        /// </summary>
        public static void closeConn()
        {
            try
            {
                if (m_dbConnection != null)
                {
                    if (m_dbConnection.State == ConnectionState.Open)
                    {
                        m_dbConnection.Close();
                    }
                    else if (m_dbConnection.State == ConnectionState.Broken)
                    {
                        // A Broken connection is closed as well as an Open one, and both reach
                        // Closed. Other states are left as they are.
                        m_dbConnection.Close();
                    }
                }
            }
            catch (Exception ex) 
            {
                Console.WriteLine("closeConnErr:" + ex);                    
            }
        }
    }
}
