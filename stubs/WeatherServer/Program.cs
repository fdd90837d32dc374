// Stand-in for the weather service (Weather Underground API v1 shape), written for this project.
// Command line:
//   mono WeatherServer.exe --data example/weather.xml [--port 8090] [--quiet]
// Prints the address it listens on and one line per request, then runs until Enter (when stdin is
// a terminal), Ctrl+C or SIGTERM.
using System;

namespace WeatherServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = WeatherHost.DefaultPort;
            string data = null;
            bool quiet = false;
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--port": port = int.Parse(args[++i]); break;
                        case "--data": data = args[++i]; break;
                        case "--quiet": quiet = true; break;
                        default: throw new ArgumentException("unknown argument " + args[i]);
                    }
                }
                if (data == null) throw new ArgumentException("--data is required");
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is IndexOutOfRangeException)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine("usage: WeatherServer.exe --data weather.xml [--port 8090] [--quiet]");
                return 2;
            }

            WeatherHost host;
            try
            {
                host = new WeatherHost(WeatherData.Load(data)) { Log = quiet ? null : Console.Out };
                host.Start(port);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("WeatherServer could not start: " + ex.Message);
                return 1;
            }
            Console.WriteLine("WeatherServer listening on {0} ({1} places from {2})", host.Address, host.Data.Places.Count, data);
            Console.Out.Flush();

            StandIn.UnixSignals.WaitForStop();
            host.Stop();
            Console.WriteLine("WeatherServer stopped.");
            return 0;
        }
    }
}
