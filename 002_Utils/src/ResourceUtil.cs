/*
 * Looks up a key in the running WPF application's resources and returns its text, or an empty
 * string when the key is not found.
 */
using System.Windows;

namespace Utils
{
    /// <summary>
    /// 获取资源信息
    /// </summary>
    public class ResourceUtil
    {
        /// <summary>
        /// 获取资源文件中的字符串信息
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetString(string key)
        {
            object str = Application.Current.TryFindResource(key);
            if (str == null)
            {
                return string.Empty;
            }
            return str.ToString();
        }
    }
}
