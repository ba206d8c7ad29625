/*
 * Checks, ignoring case under the current culture, that a string contains every one of a set of
 * fragments, with all of them required to match.
 */
using System;

namespace PrinoVio.APISdk
{
    public class StringUtils
    {
        /// <summary>
        /// 检查input是否包含了sItems数组内所有元素（不区分大小写）
        /// </summary>
        /// <param name="sInputStr">输入字符串</param>
        /// <param name="sItems">检查</param>
        /// <returns></returns>
        public static bool StringContains(string sInputStr, string[] sItems)
        {
            // An empty or null fragment list counts as a match even when the input is null, so
            // StringContains(null, new string[0]) returns true.
            if (sItems == null || sItems.Length == 0)
            {
                return true;
            }

            if (string.IsNullOrEmpty(sInputStr))
            {
                return false;
            }

            foreach (string item in sItems)
            {
                if (sInputStr.IndexOf(item,StringComparison.CurrentCultureIgnoreCase) < 0)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
