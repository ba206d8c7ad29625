/*
 * Adapts DESEncrypt to Abs_SymmetricEncrypt; sSN becomes the DES key, so only its first eight
 * characters matter and shorter values produce an empty string.
 */
using PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt.SymmetricEncrypts;

namespace PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt.implements
{
    /// <summary>
    /// dotnet程序与java之间进行的动态加密与解密(DES算法,key必须是8字节)
    /// </summary>
    public class im_SymmetricForDonetNetAndJava_ForDES : Abs_SymmetricEncrypt
    {
        public override string Encrypt(string sInput, string sSN)
        {
            return DESEncrypt.Encrypt(sInput, sSN);
        }

        public override string Decrypt(string sInput, string sSN)
        {
            return DESEncrypt.Decrypt(sInput, sSN);
        }
    }
}
