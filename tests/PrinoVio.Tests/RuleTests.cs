/*
 * Checks rules of the SDK's building blocks that need no login. Each symmetric algorithm must give
 * back the plain text only under the key that encrypted it. The Js variant must refuse a key of
 * the wrong length. JsonConvertUtil must write a dictionary as a Key/Value array and read it back.
 */
using System.Collections.Generic;
using System.Text;
using PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt;
using PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt.implements;
using PrinoVio.APISdk.Utils;
using Xunit;

namespace PrinoVio.Tests
{
    public class RuleTests
    {
        public static IEnumerable<object[]> SymmetricAlgorithms()
        {
            // CSharp_Js takes a 32-character key, CSharp_DES and CSharp the 16-character one.
            yield return new object[] { new im_SymmetricForDonetAndJsForJs(), "0123456789abcdef0123456789abcdef" };
            yield return new object[] { new im_SymmetricForDonetNetAndJava_ForDES(), "0123456789abcdef" };
            yield return new object[] { new im_SymmetricForDonetAndJava_ForAES(), "0123456789abcdef" };
        }

        [Theory]
        [MemberData(nameof(SymmetricAlgorithms))]
        public void SymmetricEncryptRoundTripsAndNeedsTheSameKey(Abs_SymmetricEncrypt algorithm, string key)
        {
            // The text mixes the form's '&' and '=' with Chinese characters, so the ciphers must
            // carry multi-byte text.
            string plain = "username=alice&password=密码&softid=1001";
            string cipher = algorithm.Encrypt(plain, key);

            Assert.NotEqual(plain, cipher);
            Assert.Equal(plain, algorithm.Decrypt(cipher, key));
            // The wrong key is cut to the length of the right one, so the mismatch comes from the
            // key's value, not from a length check.
            Assert.NotEqual(plain, algorithm.Decrypt(cipher, "fedcba9876543210fedcba9876543210".Substring(0, key.Length)));
        }

        [Fact]
        public void AesRefusesKeysThatAreNeither16Nor32Characters()
        {
            // A five-character key gives an empty string rather than an exception.
            Assert.Equal("", new im_SymmetricForDonetAndJsForJs().Encrypt("abc", "short"));
        }

        [Fact]
        public void JsonConvertUtilReadsADataContractDictionary()
        {
            var dict = new Dictionary<string, string> { { "color", "red" }, { "size", "10" }, { "名字", "值" } };
            string json = JsonConvertUtil.SerializeObject(dict);

            // A dictionary is written as an array of Key/Value objects, not as a JSON object.
            Assert.StartsWith("[{\"Key\":", json);
            // The Encoding.Unicode overload yields the same string as the default call.
            Assert.Equal(json, JsonConvertUtil.SerializeObject(dict, Encoding.Unicode));
            Assert.Equal(dict, JsonConvertUtil.DeserializeObject<Dictionary<string, string>>(json));
        }
    }
}
