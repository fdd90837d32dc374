using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using com.cyvotro.twelve.Windows.Utility;

namespace com.cyvotro.twelve.Windows.App
{
    /// <summary>
    /// Downloads what the provisioning of a tenant needs from the provisioning server, with the
    /// administrator's credentials (NTLM / Windows authentication) and the App's user agent.
    /// </summary>
    /// <remarks>
    /// URL layout below the provisioning URL; the customer name and the customer user are escaped as
    /// one path segment each ("BOARD\anna" becomes "BOARD%5Canna"):
    /// <list type="bullet">
    /// <item><c>&lt;provisioningUrl&gt;/&lt;customer&gt;/configuration.xml</c>: XML configuration, elements
    /// defaultDomain, webServiceUrl, addressCAUrl1 (root CA), addressCAUrl2-3 (intermediate CAs),
    /// authenticationMethod, identificationField.</item>
    /// <item><c>&lt;provisioningUrl&gt;/&lt;customer&gt;/configuration.txt</c>: legacy configuration, line 1 the
    /// web service URL, line 2 the root CA URL, further lines intermediate CA URLs.</item>
    /// <item><c>&lt;provisioningUrl&gt;/&lt;customer&gt;/&lt;customer user&gt;.pfx</c>: the user's client
    /// certificate (PKCS#12).</item>
    /// </list>
    /// CA certificates are downloaded from the absolute URLs the configuration names. A missing file
    /// is a <see cref="WebException"/> whose <see cref="HttpWebResponse"/> has status 404 NotFound.
    /// </remarks>
    public sealed class Download : IDisposable
    {
        private readonly SecureWebClient _client;

        /// <summary>
        /// Creates a download session.
        /// </summary>
        /// <param name="username">administrator's user name without domain; empty for the Windows logon
        /// (or anonymous access when the server asks for no authentication)</param>
        /// <param name="password">administrator's password</param>
        /// <param name="domain">administrator's domain</param>
        public Download(string username, string password, string domain)
        {
            _client = new SecureWebClient();

            if (!string.IsNullOrEmpty(username))
            {
                _client.Credentials = new NetworkCredential(username, password, domain);
            }
            else
            {
                _client.UseDefaultCredentials = true;
            }
        }

        /// <summary>
        /// URL of the customer's configuration file.
        /// </summary>
        /// <param name="provisioningUrl">base URL of the provisioning server</param>
        /// <param name="customerName">customer (tenant) name</param>
        /// <param name="xml">true for configuration.xml, false for the legacy configuration.txt</param>
        public Uri BuiltConfigurationUrl(string provisioningUrl, string customerName, bool xml)
        {
            return BuiltUrl(provisioningUrl, customerName, xml ? "configuration.xml" : "configuration.txt");
        }

        /// <summary>
        /// Downloads the customer's XML configuration file.
        /// </summary>
        /// <exception cref="WebException">the download failed; status 404 NotFound when there is no XML
        /// configuration (then the legacy file is to be used)</exception>
        public XmlDocument GetXmlConfiguration(string provisioningUrl, string customerName)
        {
            var data = _client.DownloadData(BuiltConfigurationUrl(provisioningUrl, customerName, true));
            var document = new XmlDocument { XmlResolver = null };

            using (var reader = XmlReader.Create(new MemoryStream(data), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                document.Load(reader);
            }

            return document;
        }

        /// <summary>
        /// Downloads the customer's legacy configuration file: its lines, trimmed, without trailing empty
        /// lines (line 1 web service URL, line 2 root CA URL, further lines intermediate CA URLs).
        /// </summary>
        /// <exception cref="WebException">the download failed</exception>
        public string[] GetConfiguration(string provisioningUrl, string customerName)
        {
            var data = _client.DownloadData(BuiltConfigurationUrl(provisioningUrl, customerName, false));
            var lines = new List<string>();

            using (var reader = new StreamReader(new MemoryStream(data), Encoding.UTF8, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lines.Add(line.Trim());
                }
            }

            while (lines.Count > 0 && lines[lines.Count - 1].Length == 0)
            {
                lines.RemoveAt(lines.Count - 1);
            }

            return lines.ToArray();
        }

        /// <summary>
        /// Downloads a CA certificate from the URL named in the configuration.
        /// </summary>
        /// <exception cref="WebException">the download failed</exception>
        public byte[] GetCertificate(string url)
        {
            return _client.DownloadData(new Uri(url.Trim()));
        }

        /// <summary>
        /// URL of the customer user's client certificate.
        /// </summary>
        /// <param name="provisioningUrl">base URL of the provisioning server</param>
        /// <param name="customerName">customer (tenant) name</param>
        /// <param name="customerUser">user, possibly "DOMAIN\user"</param>
        public Uri BuiltClientCertificateUrl(string provisioningUrl, string customerName, string customerUser)
        {
            return BuiltUrl(provisioningUrl, customerName, Uri.EscapeDataString(customerUser ?? string.Empty) + ".pfx");
        }

        /// <summary>
        /// Downloads the customer user's client certificate (PKCS#12).
        /// </summary>
        /// <exception cref="WebException">the download failed</exception>
        public byte[] GetClientCertificate(string provisioningUrl, string customerName, string customerUser)
        {
            return _client.DownloadData(BuiltClientCertificateUrl(provisioningUrl, customerName, customerUser));
        }

        /// <summary>
        /// Releases the web client.
        /// </summary>
        public void Dispose()
        {
            _client.Dispose();
        }

        /// <summary>
        /// &lt;provisioningUrl&gt;/&lt;escaped customer&gt;/&lt;file&gt;, whether or not the provisioning URL ends
        /// with a slash.
        /// </summary>
        private static Uri BuiltUrl(string provisioningUrl, string customerName, string file)
        {
            return new Uri((provisioningUrl ?? string.Empty).Trim().TrimEnd('/') + "/" + Uri.EscapeDataString(customerName ?? string.Empty) + "/" + file);
        }
    }
}
