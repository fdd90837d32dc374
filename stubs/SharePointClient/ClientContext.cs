// Stand-in for the SharePoint client library (Microsoft.SharePoint.Client), written for this
// project. It is NOT the real library: no server is contacted; see File.SaveBinaryDirect.
using System;
using System.Net;

namespace Microsoft.SharePoint.Client
{
    /// <summary>
    /// The site the caller talks to: its URL and the credentials to use. The stand-in keeps both
    /// and checks neither.
    /// </summary>
    public class ClientContext : IDisposable
    {
        public ClientContext(string webFullUrl)
        {
            if (webFullUrl == null) throw new ArgumentNullException(nameof(webFullUrl));
            Uri uri;
            if (!Uri.TryCreate(webFullUrl, UriKind.Absolute, out uri))
            {
                throw new ArgumentException("not an absolute URL: " + webFullUrl, nameof(webFullUrl));
            }
            Url = webFullUrl;
        }

        /// <summary>The URL given to the constructor.</summary>
        public string Url { get; }

        /// <summary>Credentials for the site (NetworkCredential or SharePointOnlineCredentials).</summary>
        public ICredentials Credentials { get; set; }

        /// <summary>true after Dispose.</summary>
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }

        internal void ThrowIfDisposed()
        {
            if (IsDisposed) throw new ObjectDisposedException(nameof(ClientContext));
        }
    }
}
