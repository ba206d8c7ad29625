/*
 * Both calls pass straight through to AESEncryptForAndroidIOS with the same input and key. Any
 * rule on the key, such as its length, is that class's.
 */
using PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt.SymmetricEncrypts;

namespace RalveTra.Test.Common
{
    /// <summary>
    /// 与js之间的AES加密解密(LanguageType.CSharp_Js,秘钥为32个字符)
    /// </summary>
    public class AESEncryptByJs
    {
        public string Encrypt(string sInput, string sKey)
        {
            return AESEncryptForAndroidIOS.Encrypt(sInput, sKey);
        }

        public string Decrypt(string sInput, string sKey)
        {
            return AESEncryptForAndroidIOS.Decrypt(sInput, sKey);
        }
    }
}
