using System;
using System.Net;

namespace Updater
{
    /// <summary>
    /// Class to allow the WebClient class to have cookie access
    /// </summary>
    public class CookieAwareWebClient : WebClient
    {
        /// <summary>
        /// Storage for the cookies
        /// </summary>
        private CookieContainer cookie { get; set; }

        /// <summary>
        /// Simple constructor, just copies the shared CookieContainer for access all this client's fuctions share
        /// </summary>
        public CookieAwareWebClient(CookieContainer cookie)
        {
            // Keeps the reference, not a copy, so cookies received here are seen by every client
            // sharing this container.
            this.cookie = cookie;
        }

        /// <summary>
        /// Inserts the cookie information into the connection.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest r = base.GetWebRequest(address);
            var request = r as HttpWebRequest;
            // Non-HTTP requests have no cookie container and pass through unchanged.
            if (request != null)
            {
                request.CookieContainer = cookie;
            }
            return r;
        }
    }
}
