/*
 * AES in CBC mode with PKCS7 padding and a fixed IV, taking the key as text and exchanging cipher
 * text as Base64. Encrypt and Decrypt share GetMod, so both sides use identical cipher settings.
 * Any failure yields an empty string rather than an exception.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using PrinoVio.APISdk.Utils;

namespace PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt.SymmetricEncrypts
{
    /// <summary>
    /// AESEncrypt加密,需要与android和ios加密保持一致(需要16的倍数)


    /// </summary>

    public class AESEncryptForAndroidIOS
    {


        /// <summary>
        /// 与IV一样的key,需要16的倍数
        /// </summary>
        /// 
        private static string iv = "9212339264920388";


        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="toEncrypt"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Encrypt(string toEncrypt, string key)
        {
            // The length check counts characters, but the UTF-8 byte count of the key then sets
            // the AES key size: 16 ASCII characters give AES-128 and 32 give AES-256. A byte count
            // that is not a valid size throws, and the catch turns that into an empty string.
            if (string.IsNullOrEmpty(key))
            {
                return "";
            }
            if (key.Length != 32 && key.Length != 16)
            {
                return "";
            }
            try
            {
                byte[] keyArray = Encoding.UTF8.GetBytes(key);
                byte[] ivArray = Encoding.UTF8.GetBytes(iv);
                // A null plaintext throws here and is caught, giving an empty string.
                byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);

                var rDel = GetMod(keyArray, ivArray);

                ICryptoTransform cTransform = rDel.CreateEncryptor();
                // PKCS7 pads to whole 16-byte blocks: "abc" (3 bytes) becomes one 16-byte block,
                // or 24 Base64 characters.
                byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

                rDel.Clear();
                return Convert.ToBase64String(resultArray, 0, resultArray.Length);
            }
            catch (Exception)
            {
                return "";
            }
        }


        /// <summary>
        /// KeySize is set before Key, and assigning Key resets the size to the actual key length,
        /// so 16-byte keys still work. BlockSize 128 keeps Rijndael within the AES standard.
        /// </summary>
        private static RijndaelManaged GetMod(byte[] keyArray, byte[] ivArray)
        {
            return new RijndaelManaged()
            {
                BlockSize = 128,
                KeySize = 256,
                FeedbackSize = 128,
                Padding = PaddingMode.PKCS7,
                Key = keyArray,
                IV = ivArray,
                Mode = CipherMode.CBC
            };
        }


        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="toDecrypt"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Decrypt(string toDecrypt, string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                LogTools.SaveLog("Key is empty");
                return "";
            }
            if (key.Length != 32 && key.Length != 16)
            {
                LogTools.SaveLog("Key is error");
                return "";
            }
            try
            {
                // Restores '+' characters that became spaces, as happens when Base64 text passes
                // through URL form decoding.
                toDecrypt = toDecrypt.Replace(" ", "+");
                byte[] keyArray = Encoding.UTF8.GetBytes(key);
                byte[] ivArray = Encoding.UTF8.GetBytes(iv);
                byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);
                var rDel = GetMod(keyArray, ivArray);

                ICryptoTransform cTransform = rDel.CreateDecryptor();
                // A wrong key or damaged input usually fails the PKCS7 padding check here, and the
                // catch returns an empty string.
                byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);

                rDel.Clear();
                return Encoding.UTF8.GetString(resultArray);
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
