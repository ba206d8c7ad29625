/*
 * Adapts one AESEncryptByJs instance, created with this object, to Abs_SymmetricEncrypt,
 * forwarding input and sSN unchanged in both directions.
 */
using RalveTra.Test.Common;

namespace PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt.implements
{
    /// <summary>
    /// 客户端Donet程序集与js之间的动态加密与解密
    /// </summary>
    public class im_SymmetricForDonetAndJsForJs : Abs_SymmetricEncrypt
    {
        AESEncryptByJs aeb = new AESEncryptByJs();

        public override string Decrypt(string sInput, string sSN)
        {
            return aeb.Decrypt(sInput, sSN);
        }

        public override string Encrypt(string sInput, string sSN)
        {
            return aeb.Encrypt(sInput, sSN);
        }
    }
}
