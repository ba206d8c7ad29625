/*
 * DES encryption with a text key, exchanging cipher text as upper-case hex. Only the first eight
 * key characters are used, as both key and IV, so keys that share those eight characters behave
 * alike. Empty input, or a key shorter than eight characters, gives an empty string. Exceptions
 * are logged and also give an empty string.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Data;
using PrinoVio.APISdk.Utils;

namespace PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt.SymmetricEncrypts
{
    /// <summary>
    /// DES加密解密


    /// </summary>
    public class DESEncrypt
    {
        /// <summary>
        /// DES加密


        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Encrypt(string str, string key)
        {
            try
            {
                if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(key) || key.Length < 8)
                {
                    return "";
                }
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // ASCII encoding turns each non-ASCII key character into '?', so such characters
                // all count the same. The provider's default CBC mode and PKCS7 padding apply.
                des.Key = Encoding.ASCII.GetBytes(key.Substring(0, 8));
                des.IV = Encoding.ASCII.GetBytes(key.Substring(0, 8));

                byte[] utf8ByteArr = Encoding.UTF8.GetBytes(str);

                //Translates our text value into a byte array.  
                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, des.CreateEncryptor(), CryptoStreamMode.Write);

                //Used to stream the data in and out of the CryptoStream.  
                cryptoStream.Write(utf8ByteArr, 0, utf8ByteArr.Length);
                // FlushFinalBlock writes the last padded block; without it, input under eight
                // bytes would leave the stream empty.
                cryptoStream.FlushFinalBlock();

                byte[] encryptByteArr = memoryStream.ToArray();

                StringBuilder builder = new StringBuilder();
                foreach (byte cByte in encryptByteArr)
                {
                    // Two upper-case hex digits per byte: "abc" pads to one 8-byte block and comes
                    // out as 16 hex characters.
                    builder.AppendFormat("{0:X2}", cByte);
                }

                if (cryptoStream != null) { cryptoStream.Dispose(); }
                if (memoryStream != null) { memoryStream.Dispose(); }
                if (des != null) { des.Dispose(); }

                return builder.ToString();
            }
            catch (Exception ex)
            {
                LogTools.SaveLog(string.Format("DES加密异常:{0}", ex.StackTrace + ex.Message));
                return "";
            }
        }


        /// <summary>
        /// DES解密


        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Decrypt(string str, string key)
        {
            try
            {
                if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(key) || key.Length < 8)
                {
                    return "";
                }
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                des.Key = Encoding.ASCII.GetBytes(key.Substring(0, 8));
                des.IV = Encoding.ASCII.GetBytes(key.Substring(0, 8));


                // Each pair of hex characters becomes one byte. With an odd length the last
                // character is ignored, and non-hex text throws a FormatException that is caught.
                byte[] byteArray = new byte[str.Length / 2];
                for (int n = 0; n < str.Length / 2; ++n)
                {
                    int i = Convert.ToInt32(str.Substring(n * 2, 2), 16);
                    byteArray[n] = (byte)i;
                }

                //Translates our encrypted text into a byte array.  
                MemoryStream memoryStream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, des.CreateDecryptor(), CryptoStreamMode.Write);

                //Used to stream the data in and out of the CryptoStream.  
                cryptoStream.Write(byteArray, 0, byteArray.Length);
                // Input that is not a whole number of 8-byte blocks throws here, and a different
                // key usually fails the padding check; both end in the catch.
                cryptoStream.FlushFinalBlock();

                if (cryptoStream != null) { cryptoStream.Dispose(); }
                if (memoryStream != null) { memoryStream.Dispose(); }
                if (des != null) { des.Dispose(); }

                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
            catch (Exception ex)
            {
                LogTools.SaveLog(string.Format("DES解密异常:{0}", ex.StackTrace + ex.Message));
                return "";
            }
        }
    }
}
