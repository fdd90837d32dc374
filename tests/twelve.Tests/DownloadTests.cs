/*
 * Runs the App's provisioning downloads against a server hosted in this process, whose main
 * service and provisioning endpoint each listen on their own free loopback port. For customer
 * "board" the XML configuration is read and the CA and client certificates are fetched from the
 * addresses it names. For customer "legacy" the XML request gives 404 and GetConfiguration falls
 * back to the older configuration file. Both Download objects and the host are disposed by using
 * blocks, which stops the endpoints at the end.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using com.cyvotro.twelve.Windows.App;
using TwelveServer;
using Xunit;

namespace com.cyvotro.twelve.Windows.Tests
{
    /// <summary>
    /// The provisioning downloads of the App against the stand-in server's provisioning endpoint,
    /// hosted in this process with the example data (customers "board" and "legacy").
    /// </summary>
    [Collection("CurrentUser")]
    public class DownloadTests
    {
        [Fact]
        public void ProvisioningDownloadsConfigurationAndCertificatesAndFallsBackToTheLegacyFile()
        {
            // The loop climbs from the test binaries' folder to the folder holding twelve.sln, so
            // the server's example data and certificates are found relative to the repository.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "twelve.sln")))
            {
                root = Path.GetDirectoryName(root);
            }
            var server = Path.Combine(root, "stubs", "TwelveServer");
            var certificates = Path.Combine(server, "certificates");

            using (var host = new TwelveServerHost())
            {
                // The main service needs the example data plus the server certificate and key; the
                // provisioning endpoint is started after it on a second free port.
                host.Start(FreePort(), Path.Combine(server, "example", "data.xml"), Path.Combine(certificates, "server.cer"), Path.Combine(certificates, "server.pvk"));
                host.StartProvisioning(FreePort());
                var url = host.Provisioning.Address.ToString();

                // The user, password and domain given here are the credentials for the
                // provisioning requests. The domain "BOARD" is expected back in the configuration
                // as defaultDomain.
                using (var download = new Download("admin", "provision", "BOARD"))
                {
                    var xml = download.GetXmlConfiguration(url, "board");
                    Assert.Equal(host.Address.ToString(), xml.GetElementsByTagName("webServiceUrl")[0].InnerText);
                    Assert.Equal("BOARD", xml.GetElementsByTagName("defaultDomain")[0].InnerText);
                    Assert.Equal("forms", xml.GetElementsByTagName("authenticationMethod")[0].InnerText);
                    Assert.Equal("Email", xml.GetElementsByTagName("identificationField")[0].InnerText);
                    // The CA certificate is fetched from the address listed under addressCAUrl1,
                    // so the download depends on the XML read just before.
                    var ca = new X509Certificate2(download.GetCertificate(xml.GetElementsByTagName("addressCAUrl1")[0].InnerText));
                    Assert.Equal("CN=127.0.0.1", ca.Subject);

                    // The client certificate URL is built from the customer and the login name,
                    // and the backslash in "BOARD\bernd" is escaped as %5C in the path.
                    Assert.EndsWith("/board/BOARD%5Cbernd.pfx", download.BuiltClientCertificateUrl(url, "board", "BOARD\\bernd").AbsoluteUri);
                    // The downloaded .pfx opens with the password "twelve" and carries a private
                    // key.
                    var client = new X509Certificate2(download.GetClientCertificate(url, "board", "BOARD\\bernd"), "twelve");
                    Assert.Equal("CN=twelve-client", client.Subject);
                    Assert.True(client.HasPrivateKey);
                }

                using (var download = new Download("", "", ""))
                {
                    // The XML endpoint answers 404 for the legacy customer. WebException carries
                    // the HTTP response, whose status code the test reads.
                    var error = Assert.Throws<WebException>(() => download.GetXmlConfiguration(url, "legacy"));
                    Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)error.Response).StatusCode);

                    // The legacy file yields three entries: the first is the service address and
                    // the second is the CA certificate address, whose download must match
                    // server.cer byte for byte.
                    var config = download.GetConfiguration(url, "legacy");
                    Assert.Equal(3, config.Length);
                    Assert.Equal(host.Address.ToString(), config[0]);
                    Assert.Equal(File.ReadAllBytes(Path.Combine(certificates, "server.cer")), download.GetCertificate(config[1]));
                    Assert.Equal(File.ReadAllBytes(Path.Combine(certificates, "client.pfx")), download.GetClientCertificate(url, "legacy", "anna"));
                }
            }
        }

        /// <summary>
        /// Binding to port 0 lets the system pick a free port, which is read from the listener's
        /// endpoint before the listener is stopped and the port is handed to the host.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
