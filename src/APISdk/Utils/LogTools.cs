/*
 * Appends timestamped lines to daily log files and ignores failures of the append itself. SaveLog
 * writes under the application base directory, in EventLog or a named folder. SaveDebugLog
 * forwards to SaveLog only when a soft.debug marker file exists. SaveLogForCrossDomain writes to
 * ErrorLog under the Windows Forms startup path.
 */
namespace PrinoVio.APISdk.Utils
{
    using System;
    using System.IO;

    public class LogTools
    {
        private static string GetCurrentAppPath()
        {
            // The Windows Forms startup path, which can differ from the AppDomain base directory
            // used by the other methods.
            return System.Windows.Forms.Application.StartupPath;
        }

        private static void SaveLog(string Msg, string sCustomDirName)
        {
            string filePath = string.Empty;
            // A null or empty folder name selects EventLog under the application base directory.
            if (string.IsNullOrEmpty(sCustomDirName))
            {
                filePath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "EventLog");
            }
            else
            {
                filePath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, sCustomDirName);
            }


            // Directory creation sits outside the try, so only a failed append is silenced; an
            // error here reaches the caller.
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            // One file per day, named by the local date in yyyyMMdd form with a .log extension.
            filePath = string.Format("{0}\\{1}", filePath, DateTime.Now.ToString("yyyyMMdd") + ".log");
            try
            {
                // The bracketed timestamp uses the current culture's default date-time format.
                File.AppendAllText(filePath, "[" + DateTime.Now.ToString() + "]" + Msg + "\r\n");
            }
            catch
            {
            }
        }
        public static void SaveLog(string Msg)
        {
            SaveLog(Msg, null);
        }
        private static void SaveLogByCustomFile(string sFileName, string Msg)
        {

            // The Log folder is not created here; if it is missing, the append fails and the
            // message is dropped silently.
            string sFilePath = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "Log\\" + sFileName);
            try
            {
                File.AppendAllText(sFilePath, Msg + "\r\n");

            }
            catch
            {
            }
        }


        public static void SaveLogForCrossDomain(string Msg)
        {
            string filePath = Path.Combine(GetCurrentAppPath(), "ErrorLog\\" + DateTime.Now.ToString("yyyyMMdd") + ".log");
            try
            {
                // CreateDirectory does nothing when the folder already exists, so it can run
                // before every write.
                Directory.CreateDirectory(Path.Combine(GetCurrentAppPath(), "ErrorLog"));
                File.AppendAllText(filePath, "[" + DateTime.Now.ToString() + "]" + Msg + "\r\n");
            }
            catch
            {
            }
        }

        /// <summary>
        /// ///当在Bin目录不存在soft.debug表示不需要记录调试日志，当目录下存在soft.debug表示需要记录调试日志
        /// </summary>
        /// <param name="sMsg"></param>
        public static void SaveDebugLog(string sMsg)
        {
            string sFileFullPath = string.Format("{0}\\soft.debug", AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
            // The marker is checked on every call, so creating or deleting soft.debug switches
            // debug logging without a restart.
            if (File.Exists(sFileFullPath))
            {
                LogTools.SaveLog(sMsg);
            }

        }
    }
}
