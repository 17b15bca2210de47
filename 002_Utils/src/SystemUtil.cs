/*
 * Classifies the OS by Environment.OSVersion: the first check is true for version 6.2 or higher
 * and false for 6.1, and IsXp is true for any major version below 6.
 */
using System;

namespace Utils
{
    public static class SystemUtil
    {
        /// <summary>
        /// 是不是不低于WIN 10系统
        /// </summary>
        /// <returns></returns>
        public static bool IsNoLowerThanWindow10()
        {
            var version = Environment.OSVersion.Version;
            return version.Major > 6 || (version.Major == 6 && version.Minor >= 2);
        }

        /// <summary>
        /// 是不是XP系统
        /// </summary>
        /// <returns></returns>
        public static bool IsXp()
        {
            var version = Environment.OSVersion.Version;
            return version.Major < 6;
        }
    }
}
