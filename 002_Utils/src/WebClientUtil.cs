/*
 * Downloads with a new WebClient per call and no shared cookies; Download decodes the whole
 * response with the given encoding, UTF-8 by default, and DownloadFile writes the response to
 * localPath. Failures are not caught here.
 */
using System.Net;
using System.Text;

namespace Utils
{
    public class WebClientUtil
    {
        public static string Download(string url)
        {
            return Download(url, Encoding.UTF8);
        }
        
        public static string Download(string url, Encoding encoding)
        {
            using (WebClient wc = new WebClient())
            {
                byte[] retval = wc.DownloadData(url);
                return encoding.GetString(retval);

            }
        }

        public static void DownloadFile(string url, string localPath)
        {
            using (WebClient wc = new WebClient())
            {
                wc.DownloadFile(url, localPath);
            }
        }
    }
}
