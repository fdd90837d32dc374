// Stand-in for the weather service (Weather Underground API v1 shape), written for this project.
// Command line:
//   mono WeatherServer.exe --data example/weather.xml [--port 8090] [--quiet]
// Prints the address it listens on and one line per request, then runs until Enter (when stdin is
// a terminal), Ctrl+C or SIGTERM.
using System;
using System.Threading;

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

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            WatchUnixSignals(stop);
            if (!Console.IsInputRedirected)
            {
                Console.WriteLine("Press Enter to stop.");
                new Thread(() => { Console.ReadLine(); stop.Set(); }) { IsBackground = true }.Start();
            }
            stop.WaitOne();
            host.Stop();
            Console.WriteLine("WeatherServer stopped.");
            return 0;
        }

        /// <summary>
        /// Under Mono, SIGTERM and SIGINT also stop the server cleanly (Mono.Posix's UnixSignal,
        /// loaded by name so the program builds against the plain .NET Framework).
        /// </summary>
        private static void WatchUnixSignals(ManualResetEvent stop)
        {
            const string assembly = ", Mono.Posix, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756";
            var signalType = Type.GetType("Mono.Unix.UnixSignal" + assembly);
            var signumType = Type.GetType("Mono.Unix.Native.Signum" + assembly);
            if (signalType == null || signumType == null) return;
            var signals = Array.CreateInstance(signalType, 2);
            signals.SetValue(Activator.CreateInstance(signalType, Enum.Parse(signumType, "SIGTERM")), 0);
            signals.SetValue(Activator.CreateInstance(signalType, Enum.Parse(signumType, "SIGINT")), 1);
            var waitAny = signalType.GetMethod("WaitAny", new[] { signals.GetType() });
            new Thread(() => { waitAny.Invoke(null, new object[] { signals }); stop.Set(); }) { IsBackground = true }.Start();
        }
    }
}
