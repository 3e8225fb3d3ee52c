/*
 * Writes timestamped log lines with a level tag. Each public method formats the message with its
 * level and the local time, then passes it to Write, which creates the log's folder and file if
 * they are missing and appends the line as UTF-8. The file is opened and closed on every call.
 */
using System;
using System.IO;
using System.Text;

namespace DalreNia.MapSuite.ProductCenter
{
    internal static class Logger
    {
        /// <summary>
        /// Read once, when the class is first used, so a later change to the setting does not move
        /// the log.
        /// </summary>
        private static string LoggerFilePath = GlobalSettings.Instance.DefaultProductCenterloggerFilePath;
        public static void Info(object message)
        {
            // Produces lines such as "[Info 2001/02/03 04:05:06] : text".
            message = string.Format("[{0} {1}] : {2}", "Info", DateTime.Now.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss"), message);
            Write(message);
        }
        public static void Error(object message)
        {
            message = string.Format("[{0} {1}] : {2}", "Error", DateTime.Now.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss"), message);
            Write(message);
        }
        public static void Debug(object message)
        {
            message = string.Format("[{0} {1}] : {2}", "Debug", DateTime.Now.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss"), message);
            Write(message);
        }
        public static void Fatal(object message)
        {
            message = string.Format("[{0} {1}] : {2}", "Fatal", DateTime.Now.ToLocalTime().ToString("yyyy/MM/dd HH:mm:ss"), message);
            Write(message);
        }
        private static void Write(object message)
        {
            if (message != null)
            {
                if (!File.Exists(LoggerFilePath))
                {
                    if (!Directory.Exists(Path.GetDirectoryName(LoggerFilePath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(LoggerFilePath));
                    }
                    // Close releases the handle from File.Create before the writer reopens the
                    // file.
                    File.Create(LoggerFilePath).Close();
                }

                // The true argument appends, so earlier entries are kept.
                StreamWriter sw = new StreamWriter(LoggerFilePath, true, Encoding.UTF8);
                sw.WriteLine(message.ToString());
                sw.Flush();
                sw.Close();
            }
        }
    }
}
