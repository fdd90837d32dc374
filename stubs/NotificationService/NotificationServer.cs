// Stand-in for the local notification service, written for this project. It is NOT the real
// service: it keeps the callback channels of the clients that register (the App as "app", its tray
// process as "service") and passes every Send on to all of them. See README.txt.
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using com.cyvotro.twelve.Windows.Service.NotificationServiceReference;

namespace NotificationService
{
    /// <summary>
    /// One instance serves every client. Registrations are keyed by (identification, source);
    /// a new Register under the same key replaces the older channel.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class NotificationServer : INotificationService
    {
        private readonly object _sync = new object();
        private readonly Dictionary<Tuple<string, string>, INotificationServiceCallback> _clients =
            new Dictionary<Tuple<string, string>, INotificationServiceCallback>();

        /// <summary>One line per call goes here; null = silent.</summary>
        public TextWriter Log { get; set; }

        /// <summary>Number of registered clients.</summary>
        public int Count
        {
            get { lock (_sync) return _clients.Count; }
        }

        public void Register(string identification, string source, string endpoints)
        {
            var callback = OperationContext.Current.GetCallbackChannel<INotificationServiceCallback>();
            var key = Tuple.Create(identification ?? "", source ?? "");
            bool replaced;
            int count;
            lock (_sync)
            {
                INotificationServiceCallback old;
                replaced = _clients.TryGetValue(key, out old) && !ReferenceEquals(old, callback);
                _clients[key] = callback;
                count = _clients.Count;
            }
            var channel = callback as ICommunicationObject;
            if (channel != null)
            {
                // The entry also goes when the client's session ends (Mono 6.8 does not raise these events
                // when a client goes away; the next Send drops it then).
                channel.Closed += (s, e) => Drop(key, callback, "closed");
                channel.Faulted += (s, e) => Drop(key, callback, "faulted");
            }
            Write("Register {0} {1} endpoints={2}{3} ({4} registered)", key.Item1, key.Item2,
                endpoints == null ? "(none)" : "\"" + endpoints + "\"", replaced ? " replaces older channel" : "", count);
        }

        public Task RegisterAsync(string identification, string source, string endpoints)
        {
            Register(identification, source, endpoints);
            return Task.CompletedTask;
        }

        public void Unregister(string identification, string source)
        {
            var key = Tuple.Create(identification ?? "", source ?? "");
            bool removed;
            int count;
            lock (_sync)
            {
                removed = _clients.Remove(key);
                count = _clients.Count;
            }
            Write("Unregister {0} {1}{2} ({3} registered)", key.Item1, key.Item2, removed ? "" : " (was not registered)", count);
        }

        public Task UnregisterAsync(string identification, string source)
        {
            Unregister(identification, source);
            return Task.CompletedTask;
        }

        public void Send(string title, string text, ToolTipIcon icon)
        {
            Write("Send \"{0}\" \"{1}\" {2}", title, text, icon);
            Broadcast(title, text, icon, OperationContext.Current?.SessionId);
        }

        public Task SendAsync(string title, string text, ToolTipIcon icon)
        {
            Send(title, text, icon);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Calls OnCallback on every registered client; a channel that fails is dropped.
        /// Returns the number of clients reached.
        /// </summary>
        public int Broadcast(string title, string text, ToolTipIcon icon, string senderSession)
        {
            List<KeyValuePair<Tuple<string, string>, INotificationServiceCallback>> targets;
            lock (_sync) targets = new List<KeyValuePair<Tuple<string, string>, INotificationServiceCallback>>(_clients);

            int reached = 0;
            foreach (var target in targets)
            {
                var channel = target.Value as ICommunicationObject;
                try
                {
                    if (channel != null && channel.State != CommunicationState.Opened)
                    {
                        throw new CommunicationObjectFaultedException("channel is " + channel.State);
                    }
                    target.Value.OnCallback(new NotificationData
                    {
                        DateTime = DateTime.Now,
                        Identification = target.Key.Item1,
                        SourceSession = target.Key.Item2,
                        SenderSession = senderSession,
                        Title = title,
                        Message = text,
                        Icon = icon
                    });
                    reached++;
                    Write("  OnCallback -> {0} {1}", target.Key.Item1, target.Key.Item2);
                }
                catch (Exception ex) when (ex is CommunicationException || ex is TimeoutException || ex is ObjectDisposedException)
                {
                    Drop(target.Key, target.Value, "failed (" + ex.GetType().Name + ")");
                }
            }
            return reached;
        }

        private void Drop(Tuple<string, string> key, INotificationServiceCallback callback, string why)
        {
            bool removed;
            int count;
            lock (_sync)
            {
                INotificationServiceCallback current;
                removed = _clients.TryGetValue(key, out current) && ReferenceEquals(current, callback) && _clients.Remove(key);
                count = _clients.Count;
            }
            if (removed)
            {
                Write("Dropped {0} {1}, channel {2} ({3} registered)", key.Item1, key.Item2, why, count);
            }
            var channel = callback as ICommunicationObject;
            if (channel != null && channel.State == CommunicationState.Faulted)
            {
                channel.Abort();
            }
        }

        private void Write(string format, params object[] values)
        {
            var log = Log;
            if (log == null) return;
            lock (log)
            {
                log.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + string.Format(format, values));
                log.Flush();
            }
        }
    }
}
