/*
 * Runs the program in one of two modes picked by a leading "--service" argument: a tray-only
 * background process that registers with a duplex notification service and shows incoming
 * notifications as balloon tips, or the normal UI that opens MainWindow. Main allows one instance
 * per mode, and UI mode starts the service process when none is running. Tray icon, menu,
 * container, service client and callback are built lazily on first access.
 * ResetNotificationService drops the client so the next access rebuilds it, which lets every
 * register or unregister call retry once. A timer re-registers every ten minutes, and OnExit stops
 * it and unregisters.
 */
using com.cyvotro.twelve.Windows.App.NotificationServiceReference;
using com.cyvotro.twelve.Windows.App.Properties;
using com.cyvotro.twelve.Windows.App.ServiceCallback;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Security;
using com.cyvotro.twelve.Windows.Utility;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Markup;
using System.Windows.Threading;
using MessageBox = System.Windows.MessageBox;
using Application = System.Windows.Application;
using Timer = System.Threading.Timer;
using AppResources = com.cyvotro.twelve.Windows.App.Properties.Resources;

namespace com.cyvotro.twelve.Windows.App
{
    public partial class App : Application, ISingleInstanceApp
    {
        public string Identification
        {
            // Resolves "user@host" once, with the host name taken from a DNS lookup of the machine
            // name. If that lookup throws, nothing is cached and the next read tries again.
            get
            {
                if (this._identification != null) return this._identification;
                this._identification = $@"{Environment.UserName}@{Dns.GetHostEntry(Environment.MachineName).HostName}";
                return this._identification;
            }
        }
        private string _identification;

        public NotifyIcon TrayIcon
        {
            // Reading this also builds ContextMenu and Components, and the icon is added to
            // Components. Both a plain click and a balloon-tip click go to TrayIconClick, which
            // tells them apart.
            get
            {
                if (_trayicon != null) return this._trayicon;
                this._trayicon = new NotifyIcon(this.Components)
                {
                    Icon = AppResources.TwelveIcon,
                    Text = AppResources.NotifyIconText,
                    ContextMenuStrip = this.ContextMenu
                };
                this._trayicon.Click += this.TrayIconClick;
                this._trayicon.BalloonTipClicked += this.TrayIconClick;
                return this._trayicon;
            }
        }
        private NotifyIcon _trayicon;

        public ContextMenuStrip ContextMenu
        {
            get
            {
                if (this._contextmenu != null) return this._contextmenu;
                // The two item fields are assigned only here, so they stay null until the menu is
                // first read.
                this._contextmenu = new ContextMenuStrip(this.Components);
                this._contextmenuitemopen = new ToolStripMenuItem(AppResources.NotifyIconContextMenuItemOpen);
                this._contextmenuitemopen.Click += this.ContextMenuItemOpenClick;
                this._contextmenuitemclose = new ToolStripMenuItem(AppResources.NotifyIconContextMenuItemClose);
                this._contextmenuitemclose.Click += this.ContextMenuItemCloseClick;
                this._contextmenu.Items.AddRange(new ToolStripItem[] { this._contextmenuitemopen, new ToolStripSeparator(), this._contextmenuitemclose });
                return this._contextmenu;
            }
        }
        private ContextMenuStrip _contextmenu;

        private ToolStripMenuItem _contextmenuitemopen;
        private ToolStripMenuItem _contextmenuitemclose;

        public IContainer Components
        {
            get
            {
                if (this._components != null) return this._components;
                this._components = new Container();
                return this._components;
            }
        }
        private IContainer _components;

        public NotificationServiceClient NotificationService
        {
            // The callback goes into the InstanceContext so the service can call back into this
            // process. Timeouts are set on the binding before any call is made through the client.
            get
            {
                if (this._notificationservice != null) return this._notificationservice;
                this._notificationservice = new NotificationServiceClient(new InstanceContext(this.NotificationCallback));
                // A very long receive timeout lets the channel wait idle for callbacks without
                // timing out. Send, open and close use the 10 second minimum instead.
                this._notificationservice.Endpoint.Binding.ReceiveTimeout = this._maxTimeout;
                this._notificationservice.Endpoint.Binding.SendTimeout = this._minTimeout;
                this._notificationservice.Endpoint.Binding.CloseTimeout = this._minTimeout;
                this._notificationservice.Endpoint.Binding.OpenTimeout = this._minTimeout;
                return this._notificationservice;
            }
        }
        private NotificationServiceClient _notificationservice;

        public NotificationServiceCallback NotificationCallback
        {
            get
            {
                // The callback object is kept for the life of the app and reused when
                // ResetNotificationService rebuilds the client.
                if (this._notificationcallback != null) return this._notificationcallback;
                this._notificationcallback = new NotificationServiceCallback();
                this._notificationcallback.PropertyChanged += this.NotificationCallbackChanged;
                return this._notificationcallback;
            }
        }
        private NotificationServiceCallback _notificationcallback;

        /// <summary>
        /// Int32.MaxValue - 1 milliseconds is about 24.8 days.
        /// </summary>
        private readonly TimeSpan _maxTimeout = TimeSpan.FromMilliseconds(Int32.MaxValue - 1);
        private readonly TimeSpan _minTimeout = TimeSpan.FromMilliseconds(10000);
        private Timer _notificationtimer;

        public App()
        {
            Current.DispatcherUnhandledException += this.OnDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += this.OnUnhandledException;
        }

        [STAThread]
        public static void Main(string[] args)
        {
            try
            {
                // Only an exact first argument of "--service" selects service mode. Any other
                // arguments mean UI mode.
                bool service = args.Length > 0 && args[0] == "--service";
                // The two modes use different instance names, so one UI and one service process
                // can run side by side. A second launch of the same mode skips the whole block and
                // returns.
                if (SingleInstance<App>.InitializeAsFirstInstance("CyvotroTwelve" + (service ? "Service" : "")))
                {
                    if (!service)
                    {
                        SplashScreen splashscreen = new SplashScreen("splash.png");
                        // Passing true makes the splash close by itself once the application
                        // starts.
                        splashscreen.Show(true);

                        if (!SingleInstance<App>.InstanceExists("CyvotroTwelveService"))
                        {
                            // Relaunches this same executable with "--service", so the background
                            // process runs the same code path in service mode.
                            Process.Start(Environment.GetCommandLineArgs()[0], "--service");
                        }
                    }

                    // DispatcherHelper is initialized before the App is constructed and run.
                    DispatcherHelper.Initialize();
                    App application = new App();
                    application.InitializeComponent();
                    application.Run();
                    // Runs only after Run returns, when the application has shut down.
                    SingleInstance<App>.Cleanup();
                }
            }
            catch (Exception exception)
            {
                // Startup failures are logged only, and the process then ends.
                Logger.Instance.Log(Level.Exception, "App.Main", exception);
            }
        }

        /// <summary>
        /// Always returns true and ignores the arguments it is given.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            return true;
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                var exception = e.Exception;
                Logger.Instance.Log(Level.Exception, "App.OnDispatcherUnhandledException", exception);
                // Walks down to the innermost exception so the user sees the root message. The
                // full chain has already been logged.
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                }
                MessageBox.Show(exception.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                PdfNetHelper.Terminate();
                // Marking the exception handled keeps the application running. If anything above
                // throws, Handled is set to false and default handling goes ahead.
                e.Handled = true;
            }
            catch
            {
                e.Handled = false;
            }
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                var exception = (Exception)e.ExceptionObject;
                Logger.Instance.Log(Level.Exception, "App.OnUnhandledException", exception);
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                }
                MessageBox.Show(exception.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                PdfNetHelper.Terminate();
                // Ends the process with whatever ExitCode is currently set.
                Environment.Exit(Environment.ExitCode);
            }
            catch
            {

            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            try
            {
                // Upgrade copies values saved by a previous version. The flag is then cleared and
                // saved so this happens only once.
                if (Settings.Default.UpdateSettings)
                {
                    Settings.Default.Upgrade();
                    Settings.Default.UpdateSettings = false;
                    Settings.Default.Save();
                }
                // The setting is a DataProtectionScope member name such as "CurrentUser". A name
                // that does not parse throws, and it is logged with the same upgrade message.
                Encryption.SetScope((DataProtectionScope)Enum.Parse(typeof(DataProtectionScope), Settings.Default.ProtectionScope));
            }
            catch (Exception exception)
            {
                Logger.Instance.Log(Level.Exception, "App.OnStartup", exception, "Error while upgrading settings.");
            }
            if (Settings.Default.Language != Languages.System)
            {
                var culture = LanguageHelper.GetCultureInfo(Settings.Default.Language);
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture; 
            }
            // WPF elements otherwise format with en-US no matter the thread culture. This override
            // makes them use the culture chosen above, so it must come after the culture change.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));
            
            if (Settings.Default.SkipServerCertificateValidation)
            {
                ServicePointManager.ServerCertificateValidationCallback += (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors) => { return true; };
            }
                
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            if (e.Args.Length > 0 && e.Args[0] == "--service")
            {
                // In service mode the tray icon is the only visible UI.
                this.TrayIcon.Visible = true;
                try
                {
                    Logger.Instance.Log(Level.Information, "App.OnStartup", "Registering service as {0}", Identification);

                    try
                    {
                        // If the first attempt fails, the client is rebuilt and registration is
                        // tried once more. A second failure goes to the outer catch.
                        NotificationService.Register(Identification, "service", TenantDataLayer.Instance.PushServiceEndpoints);
                    }
                    catch
                    {
                        ResetNotificationService();
                        NotificationService.Register(Identification, "service", TenantDataLayer.Instance.PushServiceEndpoints);
                    }

		            // The timer starts only after a successful registration. It first fires after
		            // 600000 ms (10 minutes), then every 10 minutes, on a thread-pool thread.
		            this._notificationtimer = new Timer(ReregisterNotificationService, null, 600000, 600000);
                }
                catch (Exception exception)
                {
		            // The exception is logged without a balloon. Only the fixed message below is
		            // shown to the user.
		            Notify(exception, false);
		            Notify("twelve", "Service not available", ToolTipIcon.Error);
                }
            }
            else
            {
                Logger.Instance.Log(Level.Information, "App.OnStartup", CurrentEnvironment.CurrentEnvironmentInformation);
                // The main window opens only in UI mode, since StartupUri is set nowhere else.
                this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
            }
        }

        private void ReregisterNotificationService(object state)
        {
            // Uses the same retry-once pattern as startup. Failures are only logged, and the timer
            // keeps firing, so the next attempt comes ten minutes later.
            try
            {
                Logger.Instance.Log(Level.Information, "App.ReregisterNotificationService", "Reregistering service as {0}", Identification);
                try
                {
                    NotificationService.Register(Identification, "service", TenantDataLayer.Instance.PushServiceEndpoints);
                }
                catch
                {
                    ResetNotificationService();
                    NotificationService.Register(Identification, "service", TenantDataLayer.Instance.PushServiceEndpoints);
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.Log(Level.Exception, "App.ReregisterNotificationService", exception);
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            try
            {
	            // Checks the field instead of the property so that exiting does not create a
	            // client that was never used.
	            if (this._notificationservice != null)
	            {
                    Logger.Instance.Log(Level.Information, "App.OnExit", "Unregistering service as {0}", Identification);
                    // Stops further re-registration callbacks before unregistering.
                    this._notificationtimer?.Dispose();

                    try
                    {
                        NotificationService.Unregister(Identification, "service");
                    }
                    catch
                    {
                        ResetNotificationService();
                        NotificationService.Unregister(Identification, "service");
                    }        
                }
            }
            catch (Exception exception)
            {
                // Logged only, because the app is exiting and no balloon would be useful.
                Notify(exception, false);
            }
            // Disposing the icon removes it from the notification area.
            this._trayicon?.Dispose();
            this._components?.Dispose();
            base.OnExit(e);
        }

        /// <summary>
        /// Each step swallows its own exception so a faulted channel cannot stop the reset.
        /// </summary>
        private void ResetNotificationService()
        {
            try
            {
                NotificationService.Abort();
            }
            catch
            {
            }

            try
            {
                NotificationService.Close();
            }
            catch
            {
            }

            // Clearing the field makes the next NotificationService read build a fresh client with
            // new timeouts and the same callback.
            this._notificationservice = null;
        }

        private void TrayIconClick(object sender, EventArgs eventArgs)
        {
            // A balloon click arrives as plain EventArgs, so the cast gives null and it opens the
            // UI. A right click is left to open the context menu.
            var mouseeventargs = eventArgs as MouseEventArgs;
            if (mouseeventargs == null || mouseeventargs.Button != MouseButtons.Right)
            {
                // Starts the executable with no arguments, which means UI mode. Main's
                // single-instance check decides whether that new process goes on.
                Process.Start(Environment.GetCommandLineArgs()[0]);
            }
        }

        private void ContextMenuItemOpenClick(object sender, EventArgs eventArgs)
        {
            Process.Start(Environment.GetCommandLineArgs()[0]);
        }

        private void ContextMenuItemCloseClick(object sender, EventArgs eventArgs)
        {
            // Shutdown ends in OnExit, which unregisters and removes the tray icon.
            this.Shutdown();
        }

        private void NotificationCallbackChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs on any property change of the callback and always reads the current
            // Notification, whatever property was named.
            Logger.Instance.Log(Level.Information, "App.NotificationCallbackChanged", "Received notification: {0}, {1}, {2}", this.NotificationCallback.Notification.Title, this.NotificationCallback.Notification.Message, this.NotificationCallback.Notification.Icon);
            this.Notify(this.NotificationCallback.Notification.Title, this.NotificationCallback.Notification.Message, this.NotificationCallback.Notification.Icon);
        }

        /// <summary>
        /// The exception is always logged. A balloon with its message appears only when notifyuser
        /// is true.
        /// </summary>
        private void Notify(Exception exception, bool notifyuser = true)
        {
            Logger.Instance.Log(Level.Exception, "App.Notify", exception);
            if (notifyuser)
            {
                this.Notify("twelve", exception.Message, ToolTipIcon.Error);
            }
        }

        private void Notify(string title, string text, ToolTipIcon icon = ToolTipIcon.Info)
        {
            // The timeout setting is scaled by 2000, so a setting of 5 gives 10000 ms. Calling
            // this also creates the tray icon if it does not exist yet.
            this.TrayIcon.ShowBalloonTip(Settings.Default.NotificationTimeout * 2000, title, text, icon);
        }
    }
}
