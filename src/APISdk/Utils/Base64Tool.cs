/*
 * Converts text to and from Base64, using a caller-chosen text encoding or UTF-8 by default. Each
 * one-argument overload delegates to its two-argument overload. Only the one-argument decoder
 * turns a failed decode into a logged empty result.
 */
using System;
using System.Text;

namespace PrinoVio.APISdk.Utils
{
    /// <summary>
    /// 加密解密实体类
    /// </summary>
    public class Base64Tool
    {
        /// <summary>
        /// 将字符串进行base64加密
        /// </summary>
        /// <param name="encode">加密采用的编码方式</param>
        /// <param name="source">待加密的明文</param>
        /// <returns>加密后的字符串</returns>
        public static string EncodeBase64(Encoding encode, string source)
        {
            // GetBytes runs outside the try, so a null source throws instead of falling back. For
            // example, "ab" in UTF-8 gives bytes 0x61 0x62, which encode to "YWI=".
            byte[] bytes = encode.GetBytes(source);
            string result = "";

            try
            {
                result = Convert.ToBase64String(bytes);
            }
            catch
            {
                // If the conversion throws, the plain source text is returned unchanged.
                result = source;
            }
            return result;
        }
        /// <summary>
        /// 将字符串进行base64加密
        /// </summary>
        /// <param name="source">待加密的明文</param>
        /// <returns>加密后的字符串</returns>
        public static string EncodeBase64(string source)
        {
            return EncodeBase64(Encoding.UTF8, source);
        }

        /// <summary>
        /// 将字符串进行base64解密
        /// </summary>
        /// <param name="encode">解密采用的编码方式，注意和加密时采用的方式一致</param>
        /// <param name="result">待解密的密文</param>
        /// <returns>解密后的字符串</returns>
        public static string DecodeBase64(Encoding encode, string result)
        {
            string decode = "";
            // FromBase64String runs outside the try, so malformed Base64 throws to the caller of
            // this overload. Only failures of GetString fall back to returning the input.
            byte[] bytes = Convert.FromBase64String(result);
            try
            {
                decode = encode.GetString(bytes);
            }
            catch
            {
                decode = result;
            }

            return decode;
        }

        /// <summary>
        /// 将字符串进行base64解密
        /// </summary>
        /// <param name="result">待解密的密文</param>
        /// <returns>解密后的字符串</returns>
        public static string DecodeBase64(string result)
        {
            // Malformed input thrown from the two-argument overload is caught here, logged with
            // the offending text, and turned into an empty string.
            try
            {
                return DecodeBase64(Encoding.UTF8, result);
            }
            catch (Exception)
            {
                LogTools.SaveLog("base64解码失败:" + result);
            }
            return "";
        }
    }
}
