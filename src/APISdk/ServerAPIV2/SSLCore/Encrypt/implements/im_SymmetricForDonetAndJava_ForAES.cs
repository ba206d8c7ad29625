/*
 * Adapts AESEncryptForAndroidIOS to Abs_SymmetricEncrypt, passing sSN through as the AES key. It
 * must therefore be 16 or 32 characters, or both methods return an empty string.
 */
using PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt.SymmetricEncrypts;

namespace PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt.implements
{
    /// <summary>
    /// dotnet程序与java之间进行的动态加密与解密(AES算法)

    /// </summary>
    public class im_SymmetricForDonetAndJava_ForAES : Abs_SymmetricEncrypt
    {

        public override string Encrypt(string sInput, string sSN)
        {
            return AESEncryptForAndroidIOS.Encrypt(sInput, sSN);
        }

        public override string Decrypt(string sInput, string sSN)
        {
            return AESEncryptForAndroidIOS.Decrypt(sInput, sSN);
        }
    }
}
