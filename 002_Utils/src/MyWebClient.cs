/*
 * A WebClient that attaches a CookieContainer to each HTTP request it creates, so cookies set by
 * one response are sent with later requests. Instances built with the parameterless constructor
 * all share one static container, while the other constructor gives an instance its own.
 */
using System;
using System.Net;

namespace Utils
{
    public class MyWebClient : WebClient
    {
        static MyWebClient()
        {
            DefaultCookieContainer = new CookieContainer();
        }

        public static CookieContainer DefaultCookieContainer { get; private set; }

        public MyWebClient()
        {
            CookieContainer = DefaultCookieContainer;
        }


        public MyWebClient(CookieContainer cookieContainer)
        {
            CookieContainer = cookieContainer;
        }


        public CookieContainer CookieContainer { get; set; }

        /// <summary>
        /// 重写GetWebRequest,添加WebRequest对象的Cookie
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            // Other request types, such as file or FTP requests, are returned unchanged.
            if (request is HttpWebRequest)
            {
                HttpWebRequest httpRequest = request as HttpWebRequest;
                httpRequest.CookieContainer = this.CookieContainer;
            }
            return request;
        }
    }
}
