using System;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using com.cyvotro.twelve.Windows.App.NotificationServiceReference;

namespace com.cyvotro.twelve.Windows.App.ServiceCallback
{
    /// <summary>
    /// Callback of the duplex notification client: the local notification service calls OnCallback,
    /// which stores the notification in <see cref="Notification"/> and raises
    /// PropertyChanged("Notification").
    /// WCF calls OnCallback on one of its own threads (UseSynchronizationContext = false), never on the
    /// UI thread, and one call at a time (ConcurrencyMode.Single), so a handler that reads
    /// Notification sees the notification it was raised for. Handlers that touch WPF or WinForms
    /// objects must dispatch to the UI thread themselves.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Single, UseSynchronizationContext = false)]
    public class NotificationServiceCallback : INotificationServiceCallback, INotifyPropertyChanged
    {
        private NotificationData _notification;

        /// <summary>The last notification received; null until the first one.</summary>
        public NotificationData Notification
        {
            get { return Volatile.Read(ref _notification); }
            private set { Volatile.Write(ref _notification, value); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnCallback(NotificationData notification)
        {
            if (notification == null)
            {
                return;
            }

            Notification = notification;
            try
            {
                OnPropertyChanged(nameof(Notification));
            }
            catch (Exception exception)
            {
                // An exception leaving a callback operation would fault the duplex session, and the
                // client would get no further notifications until it is rebuilt.
                Trace.TraceError("NotificationServiceCallback.OnCallback: {0}", exception);
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
