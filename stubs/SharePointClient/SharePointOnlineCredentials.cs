// Stand-in for the SharePoint client library (Microsoft.SharePoint.Client), written for this
// project. It is NOT the real library: these credentials are only kept, never sent anywhere.
using System;
using System.Net;
using System.Security;

namespace Microsoft.SharePoint.Client
{
    /// <summary>User name and password for SharePoint Online.</summary>
    public class SharePointOnlineCredentials : ICredentials
    {
        private readonly SecureString _password;

        public SharePointOnlineCredentials(string username, SecureString password)
        {
            if (string.IsNullOrEmpty(username)) throw new ArgumentNullException(nameof(username));
            if (password == null) throw new ArgumentNullException(nameof(password));
            UserName = username;
            _password = password.Copy();
            _password.MakeReadOnly();
        }

        public string UserName { get; }

        public NetworkCredential GetCredential(Uri uri, string authType)
        {
            return new NetworkCredential(UserName, _password);
        }
    }
}
