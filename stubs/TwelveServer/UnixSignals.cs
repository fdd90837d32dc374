// Part of the stand-in servers written for this project (TwelveServer, and linked into
// WeatherServer and NotificationService): lets a console host stop cleanly under Mono.
using System;
using System.Threading;

namespace StandIn
{
    public static class UnixSignals
    {
        /// <summary>
        /// Blocks until Ctrl+C, SIGTERM or SIGINT, or Enter when the console is interactive.
        /// </summary>
        public static void WaitForStop()
        {
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            Watch(stop);
            if (!Console.IsInputRedirected)
            {
                Console.WriteLine("Press Enter to stop.");
                new Thread(() => { Console.ReadLine(); stop.Set(); }) { IsBackground = true }.Start();
            }
            stop.WaitOne();
        }

        /// <summary>
        /// Under Mono, SIGTERM and SIGINT set stop (Mono.Posix's UnixSignal, loaded by name so the
        /// program builds against the plain .NET Framework); elsewhere nothing is watched.
        /// </summary>
        public static void Watch(ManualResetEvent stop)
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
