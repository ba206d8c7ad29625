/*
 * Parses text into a DateTime and returns the caller's default when the text is null, empty or
 * unparsable.
 */
using System;

namespace PrinoVio.APISdk.Utils
{
    public class DataConverter
    {
        /// <summary>
        /// 将字符串转换为日期时间
        /// </summary>
        /// <param name="strDateTime">输入字符串</param>
        /// <param name="defaultValue">缺省值</param>
        /// <returns></returns>
        public static DateTime GetDateTime(string strDateTime, DateTime defaultValue)
        {
            if (string.IsNullOrEmpty(strDateTime))
            {
                return defaultValue;
            }

            DateTime result = defaultValue;
            // TryParse uses the current culture's formats, so input such as "abc" yields
            // defaultValue.
            if (DateTime.TryParse(strDateTime, out result))
            {
                return result;
            }

            return defaultValue;
        }
    }
}
