/*
 * Text helpers: one detects ideographs in a string, the other splits a string into user-perceived
 * characters with ICU and falls back to single UTF-16 chars.
 */
using Icu;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Utils
{
    public static class StringUtil
    {
        /// <summary>
        /// 检测字符串中是否出现中文
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsContainChinese(string str)
        {
            bool result = false;
            if (str==null)
            {
                return result;
            }
            char[] chars = str.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                // Checks the range U+4E00 to U+9FA5; null, empty or text without such a char gives
                // false, while ab中 gives true.
                if (chars[i] >= 0x4e00 && chars[i] <= 0x9fa5)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        public static List<string> Split(string sourceString)
        {
            try
            {
                BreakIterator b = BreakIterator.CreateCharacterInstance(new Locale("zh_CN"));
                b.SetText(sourceString);
                return b.ToList();
            }
            catch (Exception)
            {
                // If ICU throws, each UTF-16 char becomes its own string, so a surrogate pair
                // splits in two.
                return sourceString.Select(c => c.ToString()).ToList();
            }
        }
    }

   
}
