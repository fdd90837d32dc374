using System;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// web client that sends a client certificate and the product's user-agent
    /// </summary>
    public class SecureWebClient : WebClient
    {
        /// <summary>
        /// user-agent of every web request of the application, "twelve Windows/&lt;version&gt;"
        /// </summary>
        /// <remarks>
        /// The version is the assembly version of twelve.Utility, which is built with the rest of
        /// the application.
        /// </remarks>
        public static string UserAgent { get; } =
            "twelve Windows/" + typeof(SecureWebClient).Assembly.GetName().Version;

        /// <summary>
        /// client certificate attached to each request; none when null
        /// </summary>
        public X509Certificate2 Certificate { get; set; }

        /// <summary>
        /// creates the request, adding the client certificate and, when none is set, the user-agent
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            var httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                if (Certificate != null)
                {
                    httpRequest.ClientCertificates.Add(Certificate);
                }
                if (string.IsNullOrEmpty(httpRequest.UserAgent))
                {
                    httpRequest.UserAgent = UserAgent;
                }
            }
            return request;
        }
    }
}
