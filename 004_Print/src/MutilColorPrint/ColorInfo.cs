/*
 * Holds a named color. Its ColorType and WPF Color value are fixed once constructed, while Name
 * can still be changed.
 */
using System.Windows.Media;

namespace Print.MutilColorPrint
{
    /// <summary>
    /// 颜色信息
    /// </summary>
    public class ColorInfo
    {
        /// <summary>
        /// Stores the arguments as given, with no checks for null or empty names.
        /// </summary>
        public ColorInfo(string name, ColorType colorType, Color color)
        {
            this.Name = name;
            this.ColorType = colorType;
            ColorValue = color;
        }
        /// <summary>
        /// 颜色类型
        /// </summary>
        public ColorType ColorType { get; private set; }
        /// <summary>
        /// 颜色值
        /// </summary>
        public Color ColorValue { get; private set; }
        /// <summary>
        /// 颜色名称
        /// </summary>
        public string Name { get; set; }

    }
}
