/*
 * Loads WPF cursors and images from application resource streams and turns any load failure into
 * null; CreateResourceCursor wraps LoadCursor and falls back to the standard arrow cursor.
 */
using System;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Utils
{
    public class CursorUtil
    {
        public static Cursor LoadCursor(string fileName)
        {
            try
            {
                // The URI may be relative or absolute, and any failure, such as a missing resource
                // or a stream that is not a cursor, lands in the catch and yields null.
                return new Cursor(Application.GetResourceStream(new Uri(fileName, UriKind.RelativeOrAbsolute)).Stream);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 加载图片
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static ImageSource LoadImage(string fileName)
        {
            try
            {
                // Only relative URIs are accepted here, so an absolute URI string fails in the Uri
                // constructor and returns null.
                return BitmapFrame.Create(Application.GetResourceStream(new Uri(fileName, UriKind.Relative)).Stream);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 创建资源光标
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static Cursor CreateResourceCursor(string fileName)
        {
            try
            {
                Cursor cursor = LoadCursor(fileName);
                if (cursor != null)
                {
                    return cursor;
                }
            }
            catch
            {
            }
            return Cursors.Arrow;
        }
    }
}
