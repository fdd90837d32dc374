// Stand-in for the organisation's twelve web service (IVRService), written for this project.
// Command line:
//   mono TwelveServer.exe --port 8443 --data example/data.xml --cert certificates/server.cer --key certificates/server.pvk
//        [--provisioning-port 8080] [--quiet]
// Prints the address it listens on, then runs until Enter (when stdin is a terminal), Ctrl+C or SIGTERM.
using System;

namespace TwelveServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8443, provisioningPort = 0;
            string data = null, cert = null, key = null;
            bool quiet = false;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--port": port = int.Parse(args[++i]); break;
                        case "--data": data = args[++i]; break;
                        case "--cert": cert = args[++i]; break;
                        case "--key": key = args[++i]; break;
                        case "--provisioning-port": provisioningPort = int.Parse(args[++i]); break;
                        case "--quiet": quiet = true; break;
                        default: throw new ArgumentException("unknown argument " + args[i]);
                    }
                }
                if (data == null) throw new ArgumentException("--data is required");
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is IndexOutOfRangeException)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine("usage: TwelveServer.exe --port 8443 --data data.xml --cert server.cer --key server.pvk [--provisioning-port 8080] [--quiet]");
                return 2;
            }

            var host = new TwelveServerHost { Log = quiet ? null : Console.Out };
            try
            {
                host.Start(port, data, cert, key);
                if (provisioningPort != 0) host.StartProvisioning(provisioningPort);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("TwelveServer could not start: " + ex);
                host.Stop();
                return 1;
            }
            Console.WriteLine("TwelveServer listening on " + host.Address);
            if (host.Provisioning != null) Console.WriteLine("Provisioning served on " + host.Provisioning.Address);
            Console.Out.Flush();

            StandIn.UnixSignals.WaitForStop();
            host.Stop();
            Console.WriteLine("TwelveServer stopped.");
            return 0;
        }
    }
}
