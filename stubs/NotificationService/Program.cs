// Stand-in for the local notification service, written for this project.
// Command line:
//   mono NotificationService.exe [--address net.tcp://localhost:8733/NotificationService] [--quiet]
//   mono NotificationService.exe --send "Title" "Text" [None|Info|Warning|Error] [--address ...]
// The address comes from --address, else appSettings "NotificationServiceAddress" in
// NotificationService.exe.config, else net.tcp://localhost:8733/NotificationService.
// Host mode prints the address, one line per call, and runs until "quit" on stdin, Ctrl+C or SIGTERM;
// a line "Title|Text[|Icon]" on stdin is sent to every registered client.
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using com.cyvotro.twelve.Windows.Service.NotificationServiceReference;

namespace NotificationService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string address = null;
            bool quiet = false;
            string[] send = null;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--address": address = args[++i]; break;
                        case "--quiet": quiet = true; break;
                        case "--send":
                            send = new[] { args[++i], args[++i], "Info" };
                            if (i + 1 < args.Length && !args[i + 1].StartsWith("--")) send[2] = args[++i];
                            break;
                        default:
                            if (address == null && !args[i].StartsWith("--")) { address = args[i]; break; }
                            throw new ArgumentException("unknown argument " + args[i]);
                    }
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is IndexOutOfRangeException)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine("usage: NotificationService.exe [--address net.tcp://localhost:8733/NotificationService] [--quiet]");
                Console.Error.WriteLine("       NotificationService.exe --send Title Text [None|Info|Warning|Error] [--address ...]");
                return 2;
            }

            address = address ?? ConfigurationManager.AppSettings["NotificationServiceAddress"];
            var uri = new Uri(string.IsNullOrWhiteSpace(address) ? NotificationHost.DefaultAddress : address);

            if (send != null) return Send(uri, send[0], send[1], ParseIcon(send[2]));

            var host = new NotificationHost();
            host.Server.Log = quiet ? null : Console.Out;
            try
            {
                host.Start(uri);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("NotificationService could not start: " + ex);
                return 1;
            }
            Console.WriteLine("NotificationService listening on " + host.Address);
            Console.Out.Flush();

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            StandIn.UnixSignals.Watch(stop);
            new Thread(() => ReadCommands(host, stop)) { IsBackground = true }.Start();
            stop.WaitOne();
            host.Stop();
            Console.WriteLine("NotificationService stopped.");
            return 0;
        }

        /// <summary>"quit" stops; "Title|Text[|Icon]" is sent to every client; end of input just ends reading.</summary>
        private static void ReadCommands(NotificationHost host, ManualResetEvent stop)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit" || line == "exit") { stop.Set(); return; }
                var parts = line.Split('|');
                var icon = parts.Length > 2 ? ParseIcon(parts[2]) : ToolTipIcon.Info;
                Console.WriteLine("stdin: send \"{0}\" \"{1}\" {2}", parts[0], parts.Length > 1 ? parts[1] : "", icon);
                int reached = host.Server.Broadcast(parts[0], parts.Length > 1 ? parts[1] : "", icon, "console");
                Console.WriteLine("stdin: reached {0} client(s)", reached);
            }
        }

        private static ToolTipIcon ParseIcon(string value)
        {
            ToolTipIcon icon;
            return Enum.TryParse(value, true, out icon) ? icon : ToolTipIcon.Info;
        }

        /// <summary>Client mode: registers nothing, just calls Send on a running service.</summary>
        private static int Send(Uri uri, string title, string text, ToolTipIcon icon)
        {
            var factory = new DuplexChannelFactory<INotificationService>(new InstanceContext(new NoCallback()),
                NotificationHost.CreateBinding(uri), new EndpointAddress(uri));
            XmlTypeOperationBehavior.Apply(factory.Endpoint.Contract);
            try
            {
                var channel = factory.CreateChannel();
                channel.Send(title, text, icon);
                Console.WriteLine("sent \"{0}\" \"{1}\" {2} to {3}", title, text, icon, uri);
                try
                {
                    // Under Mono 6.8 closing a duplex client channel does not finish (Mono's
                    // DuplexClientRuntimeChannel.OnClose); the one-way message is out already.
                    ((ICommunicationObject)channel).Close(TimeSpan.FromSeconds(2));
                    factory.Close(TimeSpan.FromSeconds(2));
                }
                catch (Exception ex) when (ex is TimeoutException || ex is CommunicationException)
                {
                    factory.Abort();
                }
                return 0;
            }
            catch (Exception ex)
            {
                factory.Abort();
                Console.Error.WriteLine("send failed: " + ex.Message);
                return 1;
            }
        }

        private class NoCallback : INotificationServiceCallback
        {
            public void OnCallback(NotificationData notification) { }
        }
    }
}
