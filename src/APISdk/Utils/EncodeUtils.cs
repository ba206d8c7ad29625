/*
 * Maps configuration names to Encoding objects and wraps URL encoding. In both URL helpers, null
 * or empty input is returned untouched.
 */
using System.Text;

namespace PrinoVio.APISdk.Utils
{
    /// <summary>
    /// 编码转换相关处理
    /// </summary>
    public class EncodeUtils
    {
        /// <summary>
        /// 可用转编码方式列表
        /// </summary>
        public static string[] listChangeEncoding = new string[] { "default", "gb2312", "gbk", "unicode" };

        /// <summary>
        /// 将字符串转换，获取编码方式对象
        /// </summary>
        /// <param name="sEncoding"></param>
        /// <returns></returns>
        public static Encoding GetCurrEncoding(string sEncoding)
        {
            // UTF-8 is the fallback for null or empty names and for any name outside the switch.
            Encoding result = Encoding.UTF8;

            if (string.IsNullOrEmpty(sEncoding))
            {
                return result;
            }

            // Matching is case-sensitive and uses the same names as listChangeEncoding. For
            // example, "GBK" falls to the default branch and returns UTF-8, while "gbk" returns
            // the GBK code page.
            switch (sEncoding)
            {
                case "default":
                    result = Encoding.Default;
                    break;

                case "gb2312":
                    result = Encoding.GetEncoding("gb2312");
                    break;

                case "gbk":
                    result = Encoding.GetEncoding("gbk");
                    break;

                case "unicode":
                    result = Encoding.Unicode;
                    break;

                default:
                    result = Encoding.UTF8;
                    break;
            }

            return result;
        }

        /// <summary>
        /// url编码
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static string UrlEncoding(string sInput)
        {
            // Returning the input directly keeps null as null rather than letting the encoder run
            // on it.
            if (string.IsNullOrEmpty(sInput))
            {
                return sInput;
            }
            else
            {
                // HttpUtility.UrlEncode uses UTF-8 and writes spaces as "+", so "a b" becomes
                // "a+b".
                return System.Web.HttpUtility.UrlEncode(sInput);
            }
        }

        /// <summary>
        /// url解码
        /// </summary>
        /// <param name="sInput"></param>
        /// <returns></returns>
        public static string UrlDecoding(string sInput)
        {
           if (string.IsNullOrEmpty(sInput))
            {
                return sInput;
            }
            else
            {
                return System.Web.HttpUtility.UrlDecode(sInput);
            }
        }
    }
}
