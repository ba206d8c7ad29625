/*
 * Computes MD5 digests as 32-character lowercase hex strings, for text through a chosen encoding
 * and for files or streams.
 */
namespace PrinoVio.APISdk.Utils
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public class MD5Encrypt
    {
        /// <summary>
        /// 文本md5不指定编码
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string HashString(string value)
        {
            // Passes UTF-8, so the gb2312 fallback below applies only when a caller passes a null
            // encoding explicitly.
            return HashString(value, Encoding.UTF8);
        }

        public static string HashString(string value, Encoding encoder)
        {
            Encoding eCoder = encoder;
            if (eCoder == null)
            {
                // With gb2312, text containing non-ASCII characters produces different bytes, and
                // therefore a different hash, than with UTF-8.
                eCoder = Encoding.GetEncoding("gb2312");
            }
            MD5CryptoServiceProvider md5CryptoService = new MD5CryptoServiceProvider();
            byte[] md5Data = md5CryptoService.ComputeHash(eCoder.GetBytes(value));
            StringBuilder build = new StringBuilder(32);
            for (int i = 0; i < md5Data.Length; i++)
            {
                // Each byte is padded to two hex digits; for example, 0x0a gives "a", which
                // becomes "0a".
                build.Append(md5Data[i].ToString("x").PadLeft(2, '0'));
            }
            return build.ToString();
        }

        /// <summary>
        ///  文件获取md5
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string HashFile(string path)
        {
            // The file is opened read-only with read sharing; the stream overload closes it once
            // hashing is done.
            return HashFile(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));
        }

        public static string HashFile(Stream file)
        {
            MD5CryptoServiceProvider crypo = new MD5CryptoServiceProvider();
            byte[] data = crypo.ComputeHash(file);
            // The caller's stream is closed here and cannot be reused afterwards.
            file.Close();
            crypo.Clear();

            // BitConverter produces text such as "0A-1B"; removing the dashes and lowering the
            // case gives "0a1b".
            return BitConverter.ToString(data).Replace("-", "").ToLower();
        }
    }
}
