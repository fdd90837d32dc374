// Stand-in for the organisation's twelve web service (IVRService), written for this project.
// Hosts the service with WCF: BasicHttpsBinding on https://127.0.0.1:PORT/VRService.svc, help
// page on (a GET answers 200, which TwelveServiceLayer.IsOnline relies on). Usable in-process:
//   var host = new TwelveServerHost(); host.Start(8443, "data.xml", "server.cer", "server.pvk");
//   ... lock (host.Data) { host.Data.Get<PollVoteType>() ... } ... host.Stop();
// With host.StartProvisioning(8080) it also serves provisioning on http://127.0.0.1:8080/ (see ProvisioningServer).
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml;

namespace TwelveServer
{
    public class TwelveServerHost : IDisposable
    {
        private ServiceHost _host;

        /// <summary>What the server holds (lock it while the server runs).</summary>
        public ServerData Data { get; private set; }

        /// <summary>The service instance answering every call.</summary>
        public VRServer Service { get; private set; }

        /// <summary>https://127.0.0.1:PORT/VRService.svc</summary>
        public Uri Address { get; private set; }

        /// <summary>One line per call is written here when set (before Start).</summary>
        public TextWriter Log { get; set; }

        /// <summary>The provisioning web server once StartProvisioning ran; its Address is the provisioning URL.</summary>
        public ProvisioningServer Provisioning { get; private set; }

        /// <summary>
        /// After Start: also serves the data's Provisioning customers on http://127.0.0.1:PORT/,
        /// handing out this server's Address as web service URL where a customer names none.
        /// </summary>
        public void StartProvisioning(int port)
        {
            if (Data == null || _host == null) throw new InvalidOperationException("Start the server first.");
            if (Provisioning != null) throw new InvalidOperationException("Provisioning is already served.");
            var provisioning = new ProvisioningServer(Data, Address) { Log = Log };
            provisioning.Start(port);
            Provisioning = provisioning;
        }

        /// <summary>Loads the data file and starts listening.</summary>
        public void Start(int port, string dataFile, string certFile, string keyFile) =>
            Start(port, ServerData.Load(dataFile), certFile, keyFile);

        /// <summary>Starts listening with data built in code.</summary>
        public void Start(int port, ServerData data, string certFile, string keyFile)
        {
            if (_host != null) throw new InvalidOperationException("The server is already running.");
            InstallCertificate(port, certFile, keyFile);
            Data = data;
            Service = new VRServer(data) { Log = Log };
            Address = new Uri("https://127.0.0.1:" + port + "/VRService.svc");

            var binding = new BasicHttpsBinding(BasicHttpsSecurityMode.Transport)
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max,
                // Only the address given: 127.0.0.1, not every interface.
                HostNameComparisonMode = HostNameComparisonMode.Exact
            };
            binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;

            var host = new ServiceHost(Service, Address);
            host.AddServiceEndpoint(typeof(IVRServer), binding, "");
            var debug = host.Description.Behaviors.Find<ServiceDebugBehavior>();
            if (debug == null) host.Description.Behaviors.Add(debug = new ServiceDebugBehavior());
            debug.IncludeExceptionDetailInFaults = true;
            debug.HttpHelpPageEnabled = false;
            debug.HttpsHelpPageEnabled = true;
            OnOwnThread(host.Open);
            _host = host;
        }

        public void Stop()
        {
            Provisioning?.Stop();
            Provisioning = null;
            var host = _host;
            _host = null;
            if (host == null) return;
            OnOwnThread(() =>
            {
                try { host.Close(TimeSpan.FromSeconds(5)); }
                catch (Exception) { host.Abort(); }
            });
        }

        public void Dispose() => Stop();

        /// <summary>
        /// Opens and closes the host on a thread of its own: Mono's ServiceHost leaves a finished
        /// TransactionScope as the ambient transaction of the thread that opens or closes it, and
        /// every database connection opened on that thread afterwards would enlist in it.
        /// </summary>
        private static void OnOwnThread(Action action)
        {
            Exception error = null;
            var thread = new System.Threading.Thread(() =>
            {
                try { action(); }
                catch (Exception ex) { error = ex; }
            });
            thread.Start();
            thread.Join();
            if (error != null) throw error;
        }

        /// <summary>
        /// Mono's HttpListener takes the certificate of an HTTPS port from
        /// ~/.config/.mono/httplistener/PORT.cer and PORT.pvk (what `httpcfg -add` writes). On the
        /// .NET Framework the port must instead be bound with `netsh http add sslcert`.
        /// </summary>
        public static void InstallCertificate(int port, string certFile, string keyFile)
        {
            if (Type.GetType("Mono.Runtime") == null) return;
            if (certFile == null || keyFile == null) throw new ArgumentException("Under Mono the server needs --cert (DER .cer) and --key (.pvk).");
            var directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener");
            Directory.CreateDirectory(directory);
            File.Copy(certFile, Path.Combine(directory, port + ".cer"), true);
            File.Copy(keyFile, Path.Combine(directory, port + ".pvk"), true);
        }
    }
}
