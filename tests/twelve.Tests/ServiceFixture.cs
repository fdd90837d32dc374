using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TenantEntity;
using com.cyvotro.twelve.Windows.Sync;
using TwelveServer;

namespace com.cyvotro.twelve.Windows.Tests
{
    /// <summary>
    /// The stand-in twelve service hosted in this process on a free loopback port with the example
    /// data, and a forms tenant of user anna whose twelve store and service layer are set up as
    /// the login does it.
    /// </summary>
    public sealed class ServiceFixture : IDisposable
    {
        private readonly StoreFolder _folder = new StoreFolder();
        private readonly ManualResetEventSlim _ended = new ManualResetEventSlim();

        public ServiceFixture(string password = "secret")
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(System.IO.Path.Combine(root, "twelve.sln")))
            {
                root = System.IO.Path.GetDirectoryName(root);
            }
            var server = System.IO.Path.Combine(root, "stubs", "TwelveServer");
            var certificates = System.IO.Path.Combine(server, "certificates");

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => true;

            Security.CurrentUser.Initialize("anna", password, "BOARD", "Email");
            Tenant = TenantDataLayer.Instance.GetTenant("board", "anna", true);
            Tenant.AuthenticationMethod = "forms";
            Tenant.IdentificationField = "Email";
            Tenant.ServiceUrl = "https://127.0.0.1:" + port + "/VRService.svc";
            Tenant.ProvisioningComplete = true;
            var clientCertificate = File.ReadAllBytes(System.IO.Path.Combine(certificates, "client.pfx"));
            // Mono's certificate store keeps no private keys, so the certificate is not installed:
            // the service layer falls back to the stored bytes, and the test runs without the
            // online check, which needs the installed certificate.
            Tenant.ClientIdentity = new X509Certificate2(clientCertificate, "twelve").Subject;
            Tenant.ClientPassword = "twelve";
            Tenant.ClientCertificate = clientCertificate;
            TenantDataLayer.Instance.SaveChanges();
            TenantDataLayer.Instance.CurrentTenant = Tenant;

            TwelveDataLayer.Initialize(Tenant, null);
            BaseDataLayer.CopyCertificatesToTwelve();
            var certificate = TwelveDataLayer.Instance.Certificates;
            TwelveServiceLayer.Initialize(Tenant.ServiceUrl, TimeSpan.FromSeconds(60), 3, false, false, certificate.ClientIdentity, certificate.ClientCertificate, certificate.ClientPassword);

            Host = new TwelveServerHost();
            Host.Start(port, System.IO.Path.Combine(server, "example", "data.xml"), System.IO.Path.Combine(certificates, "server.cer"), System.IO.Path.Combine(certificates, "server.pvk"));
            Synchronisation.Instance.SynchronisationStatusChanged += StatusChanged;
            Synchronisation.Instance.Unauthorized += (sender, e) => Unauthorized = true;
        }

        public TwelveServerHost Host { get; }

        public Tenant Tenant { get; }

        public Exception Error { get; private set; }

        public bool Unauthorized { get; private set; }

        private void StatusChanged(object sender, SynchronisationStatusEventArgs e)
        {
            if (e.Status == SynchronisationStatus.Error)
            {
                Error = e.Data as Exception;
            }
            if (e.Status == SynchronisationStatus.Completed || e.Status == SynchronisationStatus.Error)
            {
                _ended.Set();
            }
        }

        /// <summary>
        /// Starts a run as the App does and waits for its end; true when it completed.
        /// </summary>
        public bool Run(Action<Synchronisation> start = null)
        {
            _ended.Reset();
            Error = null;
            (start ?? (s => s.Run()))(Synchronisation.Instance);
            if (!_ended.Wait(TimeSpan.FromMinutes(3)))
            {
                throw new TimeoutException("The synchronisation did not end.");
            }
            while (Synchronisation.Instance.IsRunning)
            {
                Thread.Sleep(20);
            }
            return Error == null;
        }

        public void Dispose()
        {
            Synchronisation.Dispose(true);
            TwelveServiceLayer.Dispose(true);
            Utility.LicensingService.SetLicens(0);
            Host.Stop();
            _folder.Dispose();
        }
    }
}
