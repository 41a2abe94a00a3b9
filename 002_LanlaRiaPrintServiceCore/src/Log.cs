/*
 * Appends timestamped entries to two text logs under the application's startup folder,
 * Log\SystemLog\log.txt and Log\PrintLog\log.txt, and reads back the current print log. Each
 * writer creates its folder on demand and appends a framed entry while log.txt is under 512000
 * bytes. Otherwise it renames the full file and calls itself again to start a fresh one. Both
 * writers rethrow any failure as a new Exception tagged with the method name, so callers must
 * handle logging errors.
 */
using System;
using System.Text;
using System.Globalization;
using System.IO;

namespace LanlaRia.PrintService.Core
{
    public class Log
    {
        #region 日志管理

        /// <summary>
        /// An entry is a separator line, a timestamp with the current culture's day name, another
        /// separator, the content and a blank line.
        /// </summary>
        public static void WriteSystemLog(string logContent)
        {//写系统运行日志
            try
            {
                string strPath = System.Windows.Forms.Application.StartupPath;
                string strSystemLogPath = strPath + @"\Log\SystemLog";
                if (!Directory.Exists(strSystemLogPath)) { Directory.CreateDirectory(strSystemLogPath); }

                string strSubSystemLogFile = strSystemLogPath + @"\log.txt";
                FileInfo fileInfo = new FileInfo(strSubSystemLogFile);
                StreamWriter sw = null;
                // The size check happens before writing, so a file at 511999 bytes still takes a
                // whole entry and can end slightly above the 512000-byte (500 KB) limit.
                if (!fileInfo.Exists || fileInfo.Length < 512000)
                {
                    sw = File.AppendText(strSubSystemLogFile);
                    sw.WriteLine("===================================================");
                    sw.WriteLine("时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DateTime.Now.DayOfWeek));
                    sw.WriteLine("---------------------------------------------------");
                    sw.WriteLine(logContent);
                    sw.WriteLine("");

                    sw.Close();
                }
                else if (fileInfo.Length >= 512000)
                {
                    // Once the limit is reached, log.txt is renamed to a yyyyMMddHHmm name and the
                    // entry is written to a fresh log.txt. A second rotation within the same minute
                    // targets an existing name, and File.Move then throws.
                    string newSystemLogFileName = strSystemLogPath + @"\" + DateTime.Now.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture) + ".txt";
                    File.Move(strSubSystemLogFile, newSystemLogFileName);
                    // After the move log.txt no longer exists, so this recursive call takes the
                    // append branch and the recursion stops at one level.
                    WriteSystemLog(logContent);
                }
            }
            catch (Exception ex)
            {
                // Callers see a new Exception whose message is the method name plus the original
                // message.
                throw new Exception("WriteSystemLog : " + ex.Message);
            }
        }

        public static void WritePrintLog(string logContent)
        {//写打印日志
            try
            {
                string strPath = System.Windows.Forms.Application.StartupPath;
                string strSystemLogPath = strPath + @"\Log\PrintLog";
                if (!Directory.Exists(strSystemLogPath)) { Directory.CreateDirectory(strSystemLogPath); }

                string strSubSystemLogFile = strSystemLogPath + @"\log.txt";
                FileInfo fileInfo = new FileInfo(strSubSystemLogFile);
                StreamWriter sw = null;
                if (!fileInfo.Exists || fileInfo.Length < 512000)
                {
                    sw = File.AppendText(strSubSystemLogFile);
                    sw.WriteLine("===================================================");
                    // Unlike the system log, this timestamp uses DateTime.Now.ToString() with the
                    // current culture's default format, so its layout depends on machine settings.
                    sw.WriteLine("时间:" + DateTime.Now.ToString() + " " + CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DateTime.Now.DayOfWeek));
                    sw.WriteLine("---------------------------------------------------");
                    sw.WriteLine(logContent);
                    sw.WriteLine("");

                    sw.Close();
                }
                else if (fileInfo.Length >= 512000)
                {
                    // Rotated print logs use the same yyyyMMddHHmm naming and stay in the same
                    // folder as the new log.txt.
                    string newSystemLogFileName = strSystemLogPath + @"\" + DateTime.Now.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture) + ".txt";
                    File.Move(strSubSystemLogFile, newSystemLogFileName);
                    WritePrintLog(logContent);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("WritePrintLog : " + ex.Message);
            }
        }

        /// <summary>
        /// 获取当前打印日志信息
        /// </summary>
        public static string GetCurrentPrintLogContent()
        {
            string strPath = System.Windows.Forms.Application.StartupPath;
            string strSystemLogPath = strPath + @"\Log\PrintLog";
            string strSubSystemLogFile = strSystemLogPath + @"\log.txt";

            // Only the active log.txt is read and rotated files are ignored; a missing file yields
            // an empty string.
            if (!File.Exists(strSubSystemLogFile)) { return ""; }

            string logContent = string.Empty;
            // UTF-8 matches the encoding File.AppendText uses when the writers create the file.
            StreamReader sr = new StreamReader(strSubSystemLogFile, System.Text.Encoding.UTF8);
            logContent = sr.ReadToEnd();
            sr.Close();

            return logContent;
        }
        #endregion
    }
}
