/*
 * Encrypts text with RSA in managed code using the built-in public key held in XML RSAKeyValue
 * form, returning Base64 cipher text or an empty string on any failure.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using PrinoVio.APISdk.ComDefine;
using PrinoVio.APISdk.Utils;

namespace PrinoVio.APISdk.ServerAPIV2.SSLCore.AsymmetricEncrypt.AsymmetricEncrypts
{
    /// <summary>
    /// RSA加密，.net程序集实现


    /// </summary>
    class RSAEncryptByCsharp
    {
        /// <summary>
       /// RSA加密


        /// </summary>
        /// <param name="content">加密内容</param>
       /// <returns></returns>
       internal static string RSAEncrypt(string content)
       {
           if (string.IsNullOrEmpty(PublicKey))
           {
               return string.Empty;
           }
           if (content == null)
           {
               return string.Empty;
           }
           try
           {
               // A new provider is built per call and loaded from the XML key; passing false to
               // Encrypt selects PKCS#1 v1.5 padding rather than OAEP. Input too long for the key
               // makes Encrypt throw, and the catch turns that into an empty result; an empty
               // content string is still encrypted.
               RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
               rsa.FromXmlString(PublicKey);
               byte[] cipherbytes;
               cipherbytes = rsa.Encrypt(Encoding.UTF8.GetBytes(content), false);
              return Convert.ToBase64String(cipherbytes);
           }
           catch (Exception)
           {
           }
           return "";
       }

        /// <summary>
        /// 公匙


        /// </summary>
        static string PublicKey = "<RSAKeyValue><Modulus>vmvk77gQYYGoZ4eGtB2tsOcrh6SIyVCybcxmmYVQ3JNvImZWdhq+wsOFCl752tuSQHorpqfzALR7XTp0ft5oSCPHxb6OLngVHZSbGwqRmcgkS9NsYuYqW4bmKr2Y3DwZdJHqvQzvGdkDGOcxm8gbzb3Mtx+Yya+JT6MI/pv9cvk=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
    }
}
