/*
 * Wraps Newtonsoft.Json for strings and for saving and reading JSON files; Save and Read log
 * failures instead of throwing, and because Save drops null members, those members keep whatever
 * values a new instance starts with when read back.
 */
using System;
using System.Text;
using Newtonsoft.Json;
using System.IO;

namespace Utils
{
    public static class JsonUtil
    {
        public static string ToJsonString(object obj)
        {
           return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// 序列化时忽略为null的成员
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ToJsonString_IgnoreNull(object obj)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;
            return JsonConvert.SerializeObject(obj, settings);
        }

        public static T Deserialize<T>(string jsonString)
        {
            // On reading, Ignore means JSON nulls are skipped instead of overwriting the value the
            // new object already has.
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;
            return JsonConvert.DeserializeObject<T>(jsonString, settings);
        }

        public static object Deserialize(string jsonString, Type type)
        {
            // Uses default settings, so JSON nulls are assigned here.
            return JsonConvert.DeserializeObject(jsonString, type);
        }

        public static void Save(string filePath, object data)
        {
            try
            {
                // A missing parent directory is created first; a bare file name has no directory
                // part and is written relative to the current directory.
                var directory = Path.GetDirectoryName(filePath);
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                File.WriteAllText(filePath, ToJsonString_IgnoreNull(data), Encoding.UTF8);
            }
            catch (Exception ex)
            {
                LogUtil.Log(ex);
            }
        }

        public static T Read<T>(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    var jsonString = File.ReadAllText(filePath, Encoding.UTF8);
                    return Deserialize<T>(jsonString);
                }
            }
            catch(Exception ex)
            {
                LogUtil.Log(ex);
            }
            // A missing file, an unreadable file or bad JSON all return default(T): null for
            // classes, zero for numbers.
            return default(T);
        }
    }
}
