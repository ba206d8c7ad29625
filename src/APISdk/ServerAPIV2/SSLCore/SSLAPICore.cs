/*
 * Holds the shared cryptographic and response-checking helpers for the SSL API calls. The app
 * settings languagetype and ukeytype are read on each call to pick the symmetric cipher and the
 * client-key RSA implementation, so request encryption and response decryption follow the
 * configuration current at that moment. Keys are MD5 hashes over user, software and time data.
 * Responses are decrypted with AccountValidateUtilForSSL.ServerKey and deserialized.
 * CheckAPIRespData then rejects responses more than a day from now or carrying another device
 * code. ServerTime is static state shared by key derivation and expiry checks.
 */
using System;
using System.Text;
using PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt;
using PrinoVio.APISdk.Utils;
using PrinoVio.APISdk.ServerAPIV2.SSLCore.AsymmetricEncrypt;
using PrinoVio.APISdk.ServerAPIV2.SSLCore.AsymmetricEncrypt.implements;
using PrinoVio.APISdk.EnumData;
using PrinoVio.APISdk.Model.UCenterOutput;
using PrinoVio.APISdk.ServerAPIV2.SSLCore.Encrypt.implements;

namespace PrinoVio.APISdk.ServerAPIV2.SSLCore
{
    public class SSLAPICore
    {        
        static System.DateTime _serverTime = System.DateTime.MinValue;
        /// <summary>
        /// 86400 seconds, one day: the allowed distance between a response's RespTime and the local
        /// clock.
        /// </summary>
        internal const int TimeOutOfData_Seconds = 24 * 60 * 60;
        /// <summary>
        /// Until a server time is assigned, the getter returns the local clock, so key dates and
        /// item expiry use local time.
        /// </summary>
        internal static DateTime ServerTime
        {
            get
            {
                if (_serverTime == System.DateTime.MinValue)
                {
                    return System.DateTime.Now;
                }
                return _serverTime;
            }
            set { _serverTime = value; }
        }
        /// <summary>
        /// 创建用户侧反序列化数据秘钥
        /// </summary>
        /// <returns></returns>
        internal static string CreateClientKey(string sUserName, string sPwd, string sSoftID)
        {
            // The key mixes the lowercased user name, password, software ID, a millisecond
            // timestamp, a random number, a hash of the tick count and the device code, so
            // repeated calls with the same credentials give different keys. For CSharp_Js the
            // whole hash is used; other types take 16 characters starting at index 5, the same cut
            // CreateServerKey applies.
            string sResult = string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}_rwxclient",
                sUserName.ToLower(), sPwd, sSoftID, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ssfff"),
                CreateSecureRandomNumber(100000, 999999), MD5Encrypt.HashString(System.DateTime.Now.Ticks.ToString()),
                HardDeviceUtils.GetDeviceCode());
            if (GetLanguageType() == LanguageType.CSharp_Js)
            {
                return MD5Encrypt.HashString(sResult);
            }
            return MD5Encrypt.HashString(sResult).Substring(5, 16);
        }
        /// <summary>
        /// 生成[minValue, maxValue)范围内的安全随机数
        /// </summary>
        /// <returns></returns>
        private static int CreateSecureRandomNumber(int minValue, int maxValue)
        {
            byte[] arrBytes = new byte[4];
            using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
            {
                rng.GetBytes(arrBytes);
            }
            uint iValue = BitConverter.ToUInt32(arrBytes, 0);
            // Example: min 100000 and max 999999 give a span of 899999, so a raw value of 1000000
            // maps to 100000 + 100001 = 200001; results lie in 100000..999998, with max excluded.
            return (int)(minValue + iValue % (uint)(maxValue - minValue));
        }
        /// <summary>
        /// 创建服务器序列化反序列化秘钥
        /// </summary>
        /// <returns></returns>
        public static string CreateServerKey(string sClientKey, string sUserName, string sSoftID, LanguageType eType)
        {
            // Only the date of ServerTime enters the hash. The same client key, user and software
            // therefore give the same server key throughout one day and a different one the next.
            string sResult = string.Format("{0}_{1}_{2}_{3}_rwxserver",
            sClientKey, sUserName.ToLower(), sSoftID, ServerTime.ToString("yyyy-MM-dd"));
            if (eType == LanguageType.CSharp_Js)
            {
                sResult = MD5Encrypt.HashString(sResult);
            }
            else
            {
                sResult = MD5Encrypt.HashString(sResult).Substring(5, 16);
            }
            return sResult;
        }
        private static Double DateDiffWithReturnSecond(DateTime dTime1, DateTime dTime2)
        {
            TimeSpan ts1 = new TimeSpan(dTime1.Ticks);
            TimeSpan ts2 = new TimeSpan(dTime2.Ticks);
            // Duration makes the difference absolute, so the order of the two times does not
            // matter.
            TimeSpan ts3 = ts1.Subtract(ts2).Duration();
            return ts3.TotalSeconds;
        }
        internal static bool IsOverDue(DateTime lastRunTime, double secondGaps)
        {
            // Because the gap is absolute, a time more than secondGaps in the future is also
            // overdue; for example, 25 hours either side gives 90000 > 86400.
            double timeDis = DateDiffWithReturnSecond(lastRunTime, System.DateTime.Now);
            return timeDis > secondGaps;
        }
        static Abs_SymmetricEncrypt CreateSymmetricEncryptObject(LanguageType eType)
        {
            Abs_SymmetricEncrypt result = null;
            // A new instance is created per call; unknown language types fall back to AES, the
            // same as CSharp.
            switch (eType)
            {
                case LanguageType.CSharp:
                    result = new im_SymmetricForDonetAndJava_ForAES();
                    break;
                case LanguageType.CSharp_DES:
                    result = new im_SymmetricForDonetNetAndJava_ForDES();
                    break;
                case LanguageType.CSharp_Js:
                    result = new im_SymmetricForDonetAndJsForJs();
                    break;
                default:
                    result = new im_SymmetricForDonetAndJava_ForAES();
                    break;
            }
            return result;
        }
        static Abs_AsymmeticEncrypt CreateAsymmeticEncryptObject(UkeyEncryptType eType)
        {
            Abs_AsymmeticEncrypt result = null;
            switch (eType)
            {
                case UkeyEncryptType.UKeyEncryptByJS:
                    result = new im_AsymmeticEncryptByJsRSA();
                    break;
                case UkeyEncryptType.UkeyEncryptByCsharp:
                    result = new im_AsymmeticEncryptByCsharpRSA();
                    break;
                // JS RSA is the fallback for any other value, matching the default in
                // GetUkeyEncryptType.
                default:
                    result = new im_AsymmeticEncryptByJsRSA();
                    break;
            }
            return result;
        }
        internal static string SymmetricEncrypt(string sInput, string sSN)
        {
            // Encrypt and decrypt each re-read the language setting, so a request and its response
            // use matching ciphers only while that setting stays unchanged.
            Abs_SymmetricEncrypt obj = CreateSymmetricEncryptObject(GetLanguageType());
            return obj.Encrypt(sInput, sSN);
        }
        internal static string SymmetricDecrypt(string sInput, string sSN)
        {
            Abs_SymmetricEncrypt obj = CreateSymmetricEncryptObject(GetLanguageType());
            return obj.Decrypt(sInput, sSN);
        }
        internal static string AsymmetricEncrypt(string sInput)
        {
            Abs_AsymmeticEncrypt obj = CreateAsymmeticEncryptObject(GetUkeyEncryptType());
            return obj.AsymmeticEncrypt(sInput);
        }
        internal static T GetRspsResult<T>(ResponseResult httpResult, ref string sRealRespData)
        {
            if (httpResult == null || string.IsNullOrEmpty(httpResult.ResponseData))
            {
                return default(T);
            }
            // A body containing '{' is taken as plain JSON; otherwise it is decrypted with the
            // current server key into sRealRespData.
            if (httpResult.ResponseData.IndexOf("{") < 0)//没有明文，表示返回了加密数据
            {
                sRealRespData = SymmetricDecrypt(httpResult.ResponseData, AccountValidateUtilForSSL.ServerKey);
            }
            // This check reads sRealRespData, which only the decryption above writes. Decrypted
            // text without '{' returns default(T), which callers turn into a deserialize error.
            if (sRealRespData.IndexOf("{") < 0)//没有明文，表示反序列化失败
            {
                return default(T);
            }
            return JsonConvertUtil.DeserializeObject<T>(sRealRespData);
        }
        internal static string GetItemValue(string sInput)
        {
            // data format:sp_item_name=XXStringXX&sp_item_value=2016-4-1 14:33:02001
            string sData = SSLAPICore.SymmetricDecrypt(sInput, AccountValidateUtilForSSL.ServerKey);
            if (string.IsNullOrEmpty(sData))
            {
                return "error_data_empty";
            }
            // Example: 'sp_item_name=v2&sp_item_value=2030-1-1 00:00:00' splits into ['v2',
            // '2030-1-1 00:00:00']. Empty pieces are dropped, so an empty item name leaves one
            // piece and yields error_format_error.
            string[] arrNameAndOutOfDateTime = sData.Split(new string[]{"sp_item_name=", "&sp_item_value="},StringSplitOptions.RemoveEmptyEntries);
            if (arrNameAndOutOfDateTime == null || arrNameAndOutOfDateTime.Length == 0
                || arrNameAndOutOfDateTime.Length < 2)
            {
                return "error_format_error";
            }
            string sOutOfDateTime = arrNameAndOutOfDateTime[1];
            string sVersionItemValue = arrNameAndOutOfDateTime[0];
            // MinValue is passed as the fallback; a date that falls back to it is earlier than any
            // ServerTime, so the item is reported as error_outof_time.
            DateTime outofdateTime = DataConverter.GetDateTime(sOutOfDateTime, DateTime.MinValue);
            if (ServerTime > outofdateTime)
            {
                return "error_outof_time";
            }
            // Callers receive either the item value or one of the three error_ strings and must
            // tell them apart.
            return sVersionItemValue;
        }

        /// <summary>
        /// The only codes that callers copy over a response's own code; see IsAttackRespData.
        /// </summary>
        static Enum_ExcuteCode[] Array_AttackData = new Enum_ExcuteCode[]{
            Enum_ExcuteCode.Fail_SSLApi_RespDeviceIsError,
            Enum_ExcuteCode.Fail_SSLApi_DataIsOutOfTime
        };
        /// <summary>
        /// 根据接口返回的基类数据(OutputBase)校验接口返回数据是否有问题
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        internal static Enum_ExcuteCode CheckAPIRespData(OutputBase result)
        {
            if (result == null)
            {
                return  Enum_ExcuteCode.Default;
            }
            if (result.ExcuteCode != Enum_ExcuteCode.Success)
            {
                return result.ExcuteCode;
            }
            DateTime dGetTime = DateTime.MinValue;
            // On a parse failure TryParse leaves MinValue, which is far more than a day from now,
            // so an unreadable RespTime fails as out of time.
            DateTime.TryParse(result.RespTime, out dGetTime);
            if (IsOverDue(dGetTime, TimeOutOfData_Seconds))//离当前时间1天,规避重放攻击
            {
                return  Enum_ExcuteCode.Fail_SSLApi_DataIsOutOfTime;
            }
            // Plain string comparison against the device code held by AccountValidateUtilForSSL,
            // reached only after the time check passes.
            if (result.RespDeviceCode != AccountValidateUtilForSSL.DeviceCode)// 规避设备码攻击
            {
                return Enum_ExcuteCode.Fail_SSLApi_RespDeviceIsError;
            }
            return Enum_ExcuteCode.Success;//检查通过
        }
        internal static bool IsAttackRespData(Enum_ExcuteCode eCode)
        {
            foreach (Enum_ExcuteCode oneCode in Array_AttackData)
            {
                if (eCode == oneCode)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 获取语言类型
        /// </summary>
        /// <returns></returns>
        internal static LanguageType GetLanguageType()
        {
            LanguageType eLang = LanguageType.CSharp;
            string sLangValue = GlobalConfig.GetAppSetting("languagetype");
            if (string.IsNullOrEmpty(sLangValue))
            {
                return eLang;
            }
            int iLang = -1;
            // Missing, non-numeric or below-1 values fall back to CSharp; a failed TryParse sets
            // iLang to 0, which the below-1 check catches.
            int.TryParse(sLangValue, out iLang);
            if (iLang < 1)
            {
                return eLang;
            }
            if (!LanguageTypeUtils.CheckLanguage(iLang))
            {
                return LanguageType.CSharp;
            }
            return LanguageTypeUtils.GetLanguageType(iLang);

        }
        /// <summary>
        /// 获取客户端UKey加密类型
        /// </summary>
        /// <returns></returns>
        internal static UkeyEncryptType GetUkeyEncryptType()
        {
            UkeyEncryptType result = UkeyEncryptType.UKeyEncryptByJS;
            string sUkeyType = GlobalConfig.GetAppSetting("ukeytype");
            if (string.IsNullOrEmpty(sUkeyType))
            {
                return result;
            }
            // Only a string equal to the numeric code of UkeyEncryptByCsharp, as
            // GetHashCode().ToString() gives it, selects the C# RSA path; any other text selects
            // JS.
            result = sUkeyType == UkeyEncryptType.UkeyEncryptByCsharp.GetHashCode().ToString() ? UkeyEncryptType.UkeyEncryptByCsharp : UkeyEncryptType.UKeyEncryptByJS;
            return result;
        }
    }
}
