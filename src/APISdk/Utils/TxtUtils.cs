/*
 * Reads and overwrites whole text files. A missing file reads as an empty string, and write
 * failures are logged instead of thrown.
 */
namespace PrinoVio.APISdk.Utils
{
    using System;
    using System.IO;
    using System.Text;

    public class TxtUtils
    {
        public static string ReadAll(string sFileName, Encoding theEncoding)
        {
            string sFileContent = "";
            // A missing file returns "" rather than throwing; read errors on an existing file
            // still propagate.
            if (!File.Exists(sFileName))
            {
                return sFileContent;
            }
            using (StreamReader sr = new StreamReader(sFileName, theEncoding))
            {
                sFileContent = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
            }
            return sFileContent;
        }

        /// <summary>
        ///  覆盖写入文件数据
        /// </summary>
        /// <param name="sFilePath"></param>
        /// <param name="sContent"></param>
        public static void WriteDataByOverite(string sFilePath, string sContent)
        {
            try
            {
                // Creates the file or truncates an existing one; File.WriteAllText writes UTF-8
                // without a byte-order mark.
                File.WriteAllText(sFilePath, sContent);
            }
            catch (Exception ex)
            {
                LogTools.SaveLog(string.Format("写入文件{0}失败，异常消息：【{1}】,调试信息：【{2}】", sFilePath, ex.Message, ex.StackTrace));
            }
        }
    }
}
