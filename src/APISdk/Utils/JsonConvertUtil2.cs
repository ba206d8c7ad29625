/*
 * Thin wrappers over Json.NET's JsonConvert, plus a textual rewrite that turns
 * DataContractJsonSerializer's key/value-array form into the plain-object form Json.NET reads into
 * dictionaries.
 */
namespace PrinoVio.APISdk.Utils
{
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// Newton Json处理
    /// </summary>
    public class JsonConvertUtil2
    {
        public static T DeserializeObject<T>(string sJsonString)
        {
            // Null or empty text returns default(T); malformed JSON throws from Json.NET.
            if (string.IsNullOrEmpty(sJsonString))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(sJsonString);
        }
        public static string SerializeObject<T>(T eData)
        {
            return JsonConvert.SerializeObject(eData);
        }

        /// <summary>
        /// runtimeserialzation转换为 json.net类型
        /// </summary>
        /// <param name="sJsonData"></param>
        /// <returns></returns>
        public static string ConvertRuntimeSerialization2NewtonJson(string sJsonData)
        {
            // Example: [{"Key":"a","Value":1},{"Key":"b","Value":2}] first loses its outer
            // brackets, then the Key and Value labels, giving {"a":1},{"b":2}, and finally the
            // objects are merged into {"a":1,"b":2}. The replacements apply to the whole string,
            // string values included.
            if (string.IsNullOrEmpty(sJsonData))
            {
                return string.Empty;
            }
            bool bflag = false;
            // Text containing "AnnounceList" keeps its brackets and separate objects; only the
            // Key/Value labels and line breaks are removed.
            if (sJsonData.IndexOf("AnnounceList") > -1)
            {
                bflag = true;
            }
            if (!bflag)
            {
                //去掉[{
                sJsonData = sJsonData.Replace("[{", "{");
                //去掉}]
                sJsonData = sJsonData.Replace("}]", "}");
            }

            //去掉{"Key":字符
            sJsonData = sJsonData.Replace("\"Key\":", "").Replace(",\"Value\"", "");
            // Merges neighbouring objects into one by replacing each "},{" with a comma.
            if (!bflag)
            {
                //去掉},
                sJsonData = sJsonData.Replace("},{", ",");
            }
            //去掉换行符
            sJsonData = sJsonData.Replace("\r\n", "").Replace("\r", "").Replace("\n", "");

            return sJsonData;
        }
    }
}
