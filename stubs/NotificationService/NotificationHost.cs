// Stand-in for the local notification service, written for this project: the WCF host around
// NotificationServer, and the binding and serializer that the App's NotificationServiceClient uses too.
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using com.cyvotro.twelve.Windows.Service.NotificationServiceReference;

namespace NotificationService
{
    public class NotificationHost
    {
        /// <summary>Address used when neither the command line nor App.config names one.</summary>
        public const string DefaultAddress = "net.tcp://localhost:8733/NotificationService";

        private ServiceHost _host;

        public NotificationServer Server { get; } = new NotificationServer();

        public Uri Address { get; private set; }

        public void Start(Uri address)
        {
            var host = new ServiceHost(Server);
            var endpoint = host.AddServiceEndpoint(typeof(INotificationService), CreateBinding(address), address);
            XmlTypeOperationBehavior.Apply(endpoint.Contract);
            host.Open();
            _host = host;
            Address = address;
        }

        public void Stop()
        {
            var host = _host;
            _host = null;
            if (host == null) return;
            try
            {
                host.Close(TimeSpan.FromSeconds(5));
            }
            catch
            {
                host.Abort();
            }
        }

        /// <summary>
        /// NetTcpBinding without security (the service is local). The receive timeout is long because
        /// a client's session stays idle between its re-registrations (every 10 minutes in the App).
        /// Only net.tcp: Mono 6.8 has no WSDualHttpBinding (NotImplementedException on open).
        /// </summary>
        public static Binding CreateBinding(Uri address)
        {
            if (address.Scheme != "net.tcp")
            {
                throw new ArgumentException("the address must be net.tcp://host:port/path, not " + address);
            }
            return new NetTcpBinding(SecurityMode.None) { ReceiveTimeout = TimeSpan.FromDays(24) };
        }
    }
}
