/*
 * Drives the application's main window. It picks the first page from the provisioned tenants, and
 * it tracks login and tenant selection through the visibility of the menu grids. It reacts to
 * synchronisation, notification, translation and system-parameter events by moving their work onto
 * the UI thread. Notification registration, single sign-on, credential renewal and log upload run
 * on plain threads and return through Dispatcher.Invoke for anything that touches controls. A
 * one-second dispatcher timer logs an idle user out, and the logout, mandate, provisioning and
 * wipe handlers dispose synchronisation and data layers before they navigate. A password change
 * re-encrypts the tenant's database key with the new password before the current user is
 * reinitialised.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using com.cyvotro.twelve.Windows.App.Controls;
using com.cyvotro.twelve.Windows.App.Handler;
using com.cyvotro.twelve.Windows.App.NotificationServiceReference;
using com.cyvotro.twelve.Windows.App.Pages;
using com.cyvotro.twelve.Windows.App.Properties;
using com.cyvotro.twelve.Windows.App.ServiceCallback;
using com.cyvotro.twelve.Windows.Common.MessengerModel;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Data.TenantEntity;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Security;
using com.cyvotro.twelve.Windows.Sync;
using com.cyvotro.twelve.Windows.Sync.TwelveServiceReference;
using com.cyvotro.twelve.Windows.Utility;
using com.cyvotro.twelve.Windows.Utility.Assistants;
using com.cyvotro.twelve.Windows.Utility.Extensions;
using FirstFloor.ModernUI.Presentation;
using FirstFloor.ModernUI.Windows.Controls;
using FirstFloor.ModernUI.Windows.Converters;
using FirstFloor.ModernUI.Windows.Navigation;
using SharePoint = Microsoft.SharePoint.Client;
using GalaSoft.MvvmLight.Messaging;
using System.Security.Principal;
using HWND = System.IntPtr;
using Path = System.IO.Path;
using Screen = System.Windows.Forms.Screen;
using SystemParameters = com.cyvotro.twelve.Windows.Data.Helper.SystemParameters;
using System.Windows.Interop;

#endregion

namespace com.cyvotro.twelve.Windows.App
{
    /// <summary>
    ///     Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// Receive timeout for the duplex notification client, about 24.8 days. It lets the channel
        /// wait for incoming callbacks far longer than the ten-second limits used for its own
        /// calls.
        /// </summary>
        private readonly System.TimeSpan _maxTimeout = System.TimeSpan.FromMilliseconds(2147483646D);
        /// <summary>
        /// Ten-second limit used for sending, opening and closing the notification channel.
        /// </summary>
        private readonly System.TimeSpan _minTimeout = System.TimeSpan.FromMilliseconds(10000D);
        /// <summary>
        /// Cache for the user@host string, filled on the first read of Identification.
        /// </summary>
        private string _identification;
        /// <summary>
        /// Notification client. It is null until the first read of NotificationService.
        /// ResetNotificationService sets it back to null, so the next read builds a fresh client.
        /// </summary>
        private NotificationServiceClient _notificationservice;
        private NotificationServiceCallback _notificationcallback;
        /// <summary>
        /// Calls TimerCallback every second on this window's dispatcher. Only the constructor
        /// assigns it.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer _timer;
        /// <summary>
        /// Re-registers with the notification service every ten minutes. WindowClosed disposes it
        /// before unregistering.
        /// </summary>
        private System.Threading.Timer _notificationtimer;
        /// <summary>
        /// Running total and step count for the determinate progress bar. The Total and Step
        /// statuses in SynchronisationStatusChanged set them.
        /// </summary>
        private double _progresstotal;
        private double _progressstep;
        /// <summary>
        /// True while the constructor puts the saved values into the toggle and the language box.
        /// The handlers of those controls then return early and do not write the same values back
        /// to Settings.
        /// </summary>
        private bool _init = true;
        /// <summary>
        /// These two flags let the offline dialog and the unavailable dialog each appear only for
        /// the first such error. Nothing in this class sets them back to true.
        /// </summary>
        private bool _firstOfflineException = true;
        private bool _firstUnavailableException = true;
        /// <summary>
        /// Busy dialog opened by TwelveDataInProgressChanged. It is non-null from the moment it is
        /// created until a stop event closes it.
        /// </summary>
        private ModernDialog _inProgressDlg;

        #region Binding Variables

        /// <summary>
        /// Text form of the running assembly's version.
        /// </summary>
        public string ApplicationVersion => CurrentEnvironment.AssemblyVersion.ToString();

        #endregion

        #region Properties

        /// <summary>
        /// Shared translation singleton, exposed so the window and its code can reach the current
        /// language strings.
        /// </summary>
        public Translations Translations => Translations.Instance;

        /// <summary>
        /// Shared system-parameter singleton; SystemParametersChanged listens to its
        /// PropertyChanged once InitializeEvents has run.
        /// </summary>
        public SystemParameters SystemParameters => SystemParameters.Instance;

        /// <summary>
        /// Built on first read as "user@host", where host is the DNS host name resolved for the
        /// machine name. If the lookup throws, nothing is cached and the next read tries again.
        /// Registration, re-registration and unregistration all use this value as the client's key.
        /// </summary>
        public string Identification
        {
            get
            {
                if (_identification != null)
                {
                    return _identification;
                }

                _identification = string.Format("{0}@{1}", System.Environment.UserName,
                    System.Net.Dns.GetHostEntry(System.Environment.MachineName).HostName);
                return _identification;
            }
        }

        /// <summary>
        /// Lazily creates the duplex client with an InstanceContext around NotificationCallback, so
        /// server callbacks reach that object and then NotificationCallbackChanged. Timeouts are
        /// set on the binding before the client's first use. After ResetNotificationService clears
        /// the field, the next read builds a new client with the same timeouts. The new client
        /// reuses the same callback object.
        /// </summary>
        public NotificationServiceClient NotificationService
        {
            get
            {
                if (_notificationservice != null)
                {
                    return _notificationservice;
                }

                _notificationservice =
                    new NotificationServiceClient(new System.ServiceModel.InstanceContext(NotificationCallback));
                _notificationservice.Endpoint.Binding.ReceiveTimeout = _maxTimeout;
                _notificationservice.Endpoint.Binding.SendTimeout = _minTimeout;
                _notificationservice.Endpoint.Binding.CloseTimeout = _minTimeout;
                _notificationservice.Endpoint.Binding.OpenTimeout = _minTimeout;
                return _notificationservice;
            }
        }

        /// <summary>
        /// Created once and kept for the window's lifetime. The PropertyChanged subscription is
        /// made here, so NotificationCallbackChanged is attached before any client can deliver a
        /// callback to this object.
        /// </summary>
        public NotificationServiceCallback NotificationCallback
        {
            get
            {
                if (_notificationcallback != null)
                {
                    return _notificationcallback;
                }

                _notificationcallback = new NotificationServiceCallback();
                // Each server notification sets a property on the callback. That raises
                // PropertyChanged, which drives NotificationCallbackChanged.
                _notificationcallback.PropertyChanged += NotificationCallbackChanged;
                return _notificationcallback;
            }
        }

        /// <summary>
        /// The open document viewers, hidden at idle logout and closed with the window.
        /// </summary>
        public List<ModernWindow> Viewers { get; } = new List<ModernWindow>();

        /// <summary>
        /// The page open at idle logout, shown again after the next login.
        /// </summary>
        public string LogoutSource { get; set; }

        /// <summary>
        /// The tenant-selected state exists only as the visibility of GrdChangeMandate. Reading or
        /// writing it therefore has to happen on the UI thread.
        /// </summary>
        public bool IsTenantSelected
        {
            get => GrdChangeMandate.Visibility == System.Windows.Visibility.Visible;
            set
            {
                GrdChangeMandate.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                // StpLoggedIn stays visible while either this flag or IsLoggedIn is true.
                StpLoggedIn.Visibility = value || IsLoggedIn ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Login state is read from GrdResetMandate alone. The setter updates all five logged-in
        /// menu grids together, so that grid always matches the others.
        /// </summary>
        public bool IsLoggedIn
        {
            get => GrdResetMandate.Visibility == System.Windows.Visibility.Visible;
            set
            {
                GrdMarkAsRead.Visibility = GrdLogout.Visibility = GrdChangePassword.Visibility =
                    GrdResetMandate.Visibility = GrdSendLog.Visibility =
                        value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                // Same combined rule as in IsTenantSelected. Clearing both flags is the only way
                // to collapse StpLoggedIn.
                StpLoggedIn.Visibility = value || IsTenantSelected ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Sets up the window, restores the saved toggle and language, chooses the first page,
        /// starts the idle timer and registers with the notification service in the background. Any
        /// exception before the background thread starts is logged and rethrown, so the window is
        /// not created.
        /// </summary>
        public MainWindow()
        {
            try
            {
                Application.Current.MainWindow = this;

                // Hooked before InitializeComponent, so every later failed load of a PDFNet
                // assembly goes through PdfNetResolveEventHandler.
                AppDomain.CurrentDomain.AssemblyResolve += this.PdfNetResolveEventHandler;

                InitializeComponent();

                // The cancel and start actions of the window's progress area are forwarded to the
                // synchronisation singleton. Run(null) passes no task, unlike the rerun in
                // SynchronisationUnauthorized, which passes the failed one.
                ProgressCancel =
                    (sender, args) => { twelve.Windows.Sync.Synchronisation.Instance.Cancel(); };
                ProgressStart =
                    (sender, args) => { twelve.Windows.Sync.Synchronisation.Instance.Run(null); };
                TbtnAutoSync.IsChecked = Settings.Default.AutoSyncOnStartup;
                // First throws InvalidOperationException when no item's Tag equals the current
                // language, and the outer catch then rethrows it. Setting SelectedItem raises
                // CbLanguageChanged, which returns early because _init is still true.
                CbLanguage.SelectedItem =
                    CbLanguage.Items.OfType<ComboBoxItem>().First(i => (Languages) i.Tag ==
                                                                       Translations.Instance.Language);
                // From here on, changes to the toggle and the language box are saved to Settings.
                _init = false;

                // Link messages can be sent from any thread. Both handlers marshal their work to
                // the UI thread themselves.
                Messenger.Default.Register<LinkErrorNotification>(this, OnLinkInvalidEvent);
                Messenger.Default.Register<LinkNotification>(this, OnInternalLinkOpen);

                // Chooses the first page. For a single sign-on tenant this already starts
                // DoSingleSignOn.
                SetContentSource();

                // This constructor overload starts the timer immediately, so idle checks begin as
                // soon as the window exists.
                _timer = new DispatcherTimer(new System.TimeSpan(0, 0, 1), DispatcherPriority.Normal, TimerCallback,
                    Dispatcher);
                // Registration runs on its own thread, so window creation does not wait for the
                // service. A failed call can take up to the ten-second send timeout before the
                // retry.
                new System.Threading.Thread(() =>
                {
                    try
                    {
                        // Register this app for notification services.
                        Logger.Instance.Log(Level.Debug, "MainWindow", "Registering app as {0}", Identification);
                        // One retry with a fresh client after a failure. If the retry also throws,
                        // the outer catch logs it and the ten-minute re-registration timer is
                        // never created.
                        try
                        {
                            this.NotificationService.Register(this.Identification, "app", null);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.Instance.Log(Level.Warning, "MainWindow.MainWindow", ex);
                            this.ResetNotificationService();
                            this.NotificationService.Register(this.Identification, "app", null);
                        }
                        // First re-registration after ten minutes, then every ten minutes on a
                        // thread-pool thread.
                        _notificationtimer = new System.Threading.Timer(this.ReregisterNotificationService, null, 600000, 600000);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.Instance.Log(Level.Warning, "MainWindow", ex);
                    }
                }).Start();
            }
            catch (System.Exception ex)
            {
                Logger.Instance.Log(Level.Warning, "MainWindow", ex);
                // Rethrown after logging, so the code creating the window still sees the failure.
                throw;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Attaches the synchronisation, translation and system-parameter handlers. DoSingleSignOn
        /// calls it once the service layer is initialised, and each call leaves every handler
        /// attached once.
        /// </summary>
        public void InitializeEvents()
        {
            // Each handler is taken off first, so a repeated sign-on subscribes it once.
            Synchronisation.Instance.SynchronisationStatusChanged -= SynchronisationStatusChanged;
            Synchronisation.Instance.SynchronisationStatusChanged += SynchronisationStatusChanged;
            Synchronisation.Instance.Unauthorized -= SynchronisationUnauthorized;
            Synchronisation.Instance.Unauthorized += SynchronisationUnauthorized;
            this.Translations.PropertyChanged -= TranslationsChanged;
            this.Translations.PropertyChanged += TranslationsChanged;
            this.SystemParameters.PropertyChanged -= SystemParametersChanged;
            this.SystemParameters.PropertyChanged += SystemParametersChanged;
        }

        /// <summary>
        /// Opens the password-change dialog for code outside the window. The click handler reads
        /// neither sender nor event arguments, so null is passed for the arguments.
        /// </summary>
        public void ChangePassword()
        {
            // Shows the dialog modally. This call returns only after the dialog has closed.
            this.BtnChangePasswordClick(this, null);
        }

        #endregion

        #region Eventhandler

        /// <summary>
        /// Timer callback on a thread-pool thread. It follows the constructor's pattern of one
        /// retry with a new client, and a final failure is only logged, so the timer keeps firing.
        /// </summary>
        private void ReregisterNotificationService(object state)
        {
            try
            {
                // Register this app for notification services.
                Logger.Instance.Log(Level.Debug, "MainWindow.ReregisterNotificationService", "Reregistering app as {0}", Identification);
                try
                {
                    this.NotificationService.Register(this.Identification, "app", null);
                }
                catch
                {
                    this.ResetNotificationService();
                    this.NotificationService.Register(this.Identification, "app", null);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.Log(Level.Warning, "MainWindow.ReregisterNotificationService", ex);
            }
        }

        /// <summary>
        /// Only a change of TabBarItemVoting relabels the links; other translation properties are
        /// ignored here.
        /// </summary>
        private void TranslationsChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TabBarItemVoting")
            {
                // Invoke blocks the thread that raised the event until UpdateTranslations has run
                // on the UI thread.
                Dispatcher.Invoke(UpdateTranslations);
            }
        }

        private void OnInternalLinkOpen(LinkNotification notification)
        {
            // The LinkHandler is created and run on the UI thread. The sending thread waits in
            // Invoke until the link has been handled.
            this.Dispatcher.Invoke(
                new System.Action(() => new LinkHandler(false).ParseUri(notification.Uri)));
        }

        /// <summary>
        /// Shows a modal, resizable information dialog for an invalid link. The sending thread
        /// stays in Invoke until the user closes it.
        /// </summary>
        private void OnLinkInvalidEvent(LinkErrorNotification notification)
        {
            this.Dispatcher.Invoke(
                new System.Action(() =>
                {
                    var dlg = new ModernDialog
                    {
                        Title = this.Translations.MessageTitleInfo,
                        Content = new BBCodeBlock
                        {
                            BBCode = this.Translations.MessageBodyLinkInvalid,
                            Margin = new Thickness(0, 0, 0, 8)
                        },
                        MinHeight = 180,
                        MinWidth = 320,
                        ResizeMode = ResizeMode.CanResize
                    };
                    // Replaces the default button set, so OK is the only button.
                    dlg.Buttons = new[] { dlg.OkButton };
                    dlg.ShowDialog();
                }));
        }

        /// <summary>
        /// Reacts to four system-parameter changes: License, ShowVoting, AccentColor and TextColor.
        /// The first two rebuild the menu; the last two reapply the tenant colours.
        /// </summary>
        private void SystemParametersChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "License")
            {
                // A stored licence of 0 is passed on as 1, and any other value is passed
                // unchanged, so 0 becomes 1 and 3 stays 3. The menu is then rebuilt on the UI
                // thread, so licence-dependent links such as Voting appear or disappear.
                LicensingService.SetLicens((SystemParameters.License == 0) ? 1 : SystemParameters.License);
                Dispatcher.Invoke(UpdateSystemParameters);
            }
            // A ShowVoting change only needs the menu rebuilt, with no change to the licence.
            if (e.PropertyName == "ShowVoting")
            {
                Dispatcher.Invoke(UpdateSystemParameters);
            }
            // Tenant colours are only reapplied while a user is logged in, which is read on the UI
            // thread. A missing or malformed colour string throws in ConvertFromString and is
            // logged, leaving the old colours.
            if ((e.PropertyName == "AccentColor") || (e.PropertyName == "TextColor"))
            {
                if (Dispatcher.Invoke(() => IsLoggedIn))
                {
                    Dispatcher.Invoke(() =>
                                          {
                                              try
                                              {
                                                  var accentcolor =
                                                      ColorConverter.ConvertFromString(
                                                          TenantDataLayer.Instance.CurrentTenant.AccentColor);
                                                  var textcolor =
                                                      ColorConverter.ConvertFromString(
                                                          TenantDataLayer.Instance.CurrentTenant.TextColor);
                                                  // Document text falls back to #333333 when the
                                                  // tenant's value is null, empty or only whitespace.
                                                  var documentcolor =
                                                      ColorConverter.ConvertFromString(
                                                          string.IsNullOrWhiteSpace(
                                                              TenantDataLayer.Instance.CurrentTenant.
                                                                  DocumentTextColor)
                                                              ? "#333333"
                                                              : TenantDataLayer.Instance.CurrentTenant.
                                                                  DocumentTextColor);
                                                  // ConvertFromString returns an object, so each
                                                  // result is checked for null before it is unboxed to
                                                  // Color.
                                                  if (accentcolor != null && textcolor != null &&
                                                      documentcolor != null)
                                                  {
                                                      ChangeAccentColor((Color) accentcolor, (Color) textcolor,
                                                          (Color) documentcolor);
                                                  }
                                              }
                                              catch (System.Exception ex)
                                              {
                                                  Logger.Instance.Log(Level.Warning, "MainWindow.SystemParametersChanged", ex);
                                              }
                                          });
                }
            }
        }

        /// <summary>
        /// Fires every second on the UI thread. When the user has been idle long enough, it
        /// switches the window to the login page.
        /// </summary>
        private void TimerCallback(object sender, System.EventArgs eventArgs)
        {
            // Checks run in order, and each early return skips the idle test: nobody logged in, a
            // single sign-on tenant, or a synchronisation in progress.
            if (!IsLoggedIn)
            {
                return;
            }
            if (IsTenantSelected && TenantDataLayer.Instance.CurrentTenant != null && TenantDataLayer.Instance.CurrentTenant.IsSingleSignOn == true)
            {
                return;
            }

            if (Synchronisation.Instance.IsRunning)
            {
                return;
            }
            // Logs out once the idle time reported by IdleTimeDetector reaches LogoutDuration
            // minutes. With a LogoutDuration of 15, an idle time of 15.2 minutes logs out on that
            // tick and 14.9 does not. A LogoutDuration of 0 or less logs out on the first tick
            // that passes the checks above.
            if (IdleTimeDetector.GetIdleTimeInfo().IdleTime.TotalMinutes >= SystemParameters.LogoutDuration)
            {
                if (Viewers.Count > 0)
                {
                    // Viewers and dialogs are hidden, not closed, so they stay in their lists.
                    // WindowClosing still closes the hidden viewers when the window goes away.
                    Viewers.ForEach(v => v.Hide());
                }
                if (ModernDialog.Dialogs.Count > 0)
                {
                    ModernDialog.Dialogs.ForEach(d => d.Hide());
                }
                LogoutSource = ContentSource.OriginalString;
                // Only the UI state changes here. Synchronisation and data layers are not
                // disposed, unlike in BtnLogoutClick.
                IsLoggedIn = false;
                ContentSource = new System.Uri("Pages/Login.xaml", System.UriKind.Relative);
            }
        }

        /// <summary>
        /// Answers only requests whose assembly name begins with "PDFNet,". Every other name
        /// returns null, so the runtime's usual resolution failure applies.
        /// </summary>
        private System.Reflection.Assembly PdfNetResolveEventHandler(object sender, ResolveEventArgs args)
        {
            try
            {
                if (!args.Name.StartsWith("PDFNet,"))
                    return null;

                // Loads the DLL from BaseDirectory\PDFNet\x64 or BaseDirectory\PDFNet\x86,
                // depending on the process bitness. A 64-bit process loads PDFNet\x64\PDFNet.dll.
                // If the load fails, the error is logged and rethrown to the runtime.
                return System.Reflection.Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine( Path.Combine("PDFNet", Environment.Is64BitProcess ? "x64" : "x86"), "PDFNet.dll")));
            }
            catch (System.Exception ex)
            {
                Logger.Instance.Log(Level.Warning, "MainWindow.PdfNetResolveEventHandler", ex);
                throw;
            }
        }

        /// <summary>
        /// True while the busy dialog from TwelveDataInProgressChanged is open.
        /// </summary>
        public bool IsProgress { get; set; }

        /// <summary>
        /// Receives start and stop events for long operations, such as data-layer setup or log
        /// upload, on any thread. It queues them to the UI thread with BeginInvoke, so the caller
        /// does not wait. A start while a dialog is already open does nothing, and so does a stop
        /// with no dialog. ShowDialog runs a nested message loop, so a queued stop event is
        /// processed inside it; it closes the dialog and lets the start call return.
        /// </summary>
        public void TwelveDataInProgressChanged(object sender, InProgressEventArgs args)
        {
            try
            {
                Dispatcher.BeginInvoke(
                    new System.Action(
                        () =>
                            {
                                if (args.IsRunning && _inProgressDlg == null)
                                {
                                    IsProgress = true;
                                    // Buttons is an empty array, so closing the dialog is left to
                                    // the stop event.
                                    _inProgressDlg = new ModernDialog
                                                        {
                                                            Title = args.Title,
                                                            Owner = this,
                                                            Content =
                                                                new BBCodeBlock
                                                                    {
                                                                        BBCode = args.Message,
                                                                        Margin =
                                                                            new Thickness(0, 0, 0, 8)
                                                                    },
                                                            Buttons = new Button[0],
                                                            MinHeight = 0,
                                                            MinWidth = 0,
                                                            MaxHeight = 480,
                                                            MaxWidth = 640
                                                        };
                                    // Modal: this call does not return until _inProgressDlg is
                                    // closed by the stop branch.
                                    _inProgressDlg.ShowDialog();
                                }
                                else if (!args.IsRunning && _inProgressDlg != null)
                                {
                                    // Closing ends the nested loop of the earlier ShowDialog call.
                                    // The field is then cleared, so the next start event can open
                                    // a new dialog.
                                    _inProgressDlg.Close();
                                    _inProgressDlg = null;
                                    IsProgress = false;
                                }
                            }));
            }
            catch (System.Exception ex)
            {
                Logger.Instance.Log(Level.Warning, "MainWindow.TwelveDataInProgressChanged", ex);
            }
        }

        /// <summary>
        /// Status updates arrive from the synchronisation thread and are applied synchronously on
        /// the UI thread. While nobody is logged in they are dropped. Exceptions raised inside the
        /// delegate come back through Invoke to the outer catch.
        /// </summary>
        private void SynchronisationStatusChanged(object sender, SynchronisationStatusEventArgs args)
        {
            try
            {
                Dispatcher.Invoke(
                    new System.Action(
                        () =>
                            {
                                if (!IsLoggedIn)
                                {
                                    return;
                                }
                                switch (args.Status)
                                {
                                    case SynchronisationStatus.Running:
                                        // Data is a string for Running, Message and Cancel, the
                                        // total step count as an int for Total, and an Exception
                                        // for Error. A different type throws here and the update
                                        // is lost to the log.
                                        ProgressMessage = (string) args.Data;
                                        IsProgressIndeterminate = true;
                                        IsProgressActive = true;
                                        break;
                                    // Each new total resets the step count and the bar to zero. A
                                    // total of 0 makes 0/0, which is NaN in double arithmetic.
                                    case SynchronisationStatus.Total:
                                        _progressstep = 0;
                                        _progresstotal = (int) args.Data;
                                        ProgressValue = _progressstep/_progresstotal;
                                        IsProgressIndeterminate = false;
                                        break;
                                    case SynchronisationStatus.Message:
                                        ProgressMessage = (string) args.Data;
                                        break;
                                    // Makes the bar determinate again with the current step and
                                    // total, without resetting them. The step counter is refreshed
                                    // as well.
                                    case SynchronisationStatus.Continue:
                                        IsProgressIndeterminate = false;
                                        UpdateCounter(true);
                                        break;
                                    case SynchronisationStatus.Step:
                                        // Steps are counted only after Total has made the bar
                                        // determinate. Example: with a total of 40, ten Step
                                        // events give 0.25.
                                        if (!IsProgressIndeterminate)
                                        {
                                            _progressstep++;
                                            // Fraction done between 0 and 1. It can exceed 1 if
                                            // more Step events arrive than the total announced.
                                            ProgressValue = _progressstep/_progresstotal;
                                        }
                                        UpdateCounter(true);
                                        break;
                                    // Hides the bar, refreshes the counters and rebuilds the
                                    // current page through UpdateView, so the page shows the new
                                    // data.
                                    case SynchronisationStatus.Completed:
                                        IsProgressActive = false;
                                        ProgressMessage = string.Empty;
                                        UpdateCounter(true);
                                        UpdateView();
                                        break;
                                    // The message supplied with the cancellation stays visible
                                    // after the bar is hidden.
                                    case SynchronisationStatus.Cancel:
                                        IsProgressActive = false;
                                        ProgressMessage = (string) args.Data;
                                        break;
                                    case SynchronisationStatus.Error:
                                        IsProgressActive = false;
                                        var ex = (Exception) args.Data;
                                        // The shown message is that of the exception returned by
                                        // GetInnerException, not necessarily that of the reported
                                        // exception itself.
                                        ProgressMessage = ex.GetInnerException().Message;
                                        if ((ex is OfflineException) && _firstOfflineException)
                                        {
                                            _firstOfflineException = false;
                                            ModernDialog.ShowMessage(Translations.Instance.MessageBodyOffline,
                                                Translations.Instance.MessageTitleOffline,
                                                MessageBoxButton.OK, this, null, null, null,
                                                Translations.Instance.MessageOk, null
                                                );
                                        }
                                        // An exception type matching neither check only updates
                                        // the progress message.
                                        if ((ex is UnavailableException) && _firstUnavailableException)
                                        {
                                            _firstUnavailableException = false;
                                            ModernDialog.ShowMessage(Translations.Instance.MessageBodyUnavailable,
                                                Translations.Instance.MessageTitleUnavailable,
                                                MessageBoxButton.OK, this, null, null, null,
                                                Translations.Instance.MessageOk, null
                                                );
                                        }
                                        break;
                                }
                            }));
            }
            catch (System.Exception ex)
            {
                Logger.Instance.Log(Level.Warning, "MainWindow.SynchronisationStatusChanged", ex);
            }
        }

        /// <summary>
        /// Asks for a new password when synchronisation reports an authorisation failure. On OK it
        /// checks the password against the service, stores it and runs task e.Task again.
        /// </summary>
        private void SynchronisationUnauthorized(object sender, UnauthorizedEventArgs e)
        {
            Dispatcher.Invoke(new System.Action(
                () =>
                {
                    try
                    {
                        // show dialog to update credentials.
                        var dlg = new ModernDialog
                        {
                            Title = string.Format("{0} {1}", Translations.AlertTitlePasswordChangeDetected, TenantDataLayer.Instance.CurrentTenant.Username),
                            Content = new Controls.Login(TenantDataLayer.Instance.CurrentTenant.Username, Translations.AlertTextPasswordChangeDetected, false)
                        };
                        // Clamps the dialog to the screen's working area in device-independent
                        // units. Example: a 1920-pixel-wide working area at 150% scaling (M11 =
                        // 1.5) allows 1280 units. Min, Width and Max are all pinned and the dialog
                        // is moved to the left or top edge of that screen's working area.
                        dlg.SizeChanged += (o, args) =>
                        {
                            var window = (Window)o;
                            var windowInteropHelper = new WindowInteropHelper(window);
                            var screen = Screen.FromHandle(windowInteropHelper.Handle);
                            var source = (HwndSource)PresentationSource.FromVisual(window);
                            // Without a composition target there is no DPI transform yet, so the
                            // size is left alone.
                            if (source?.CompositionTarget == null)
                            {
                                return;
                            }
                            var m = source.CompositionTarget.TransformToDevice;
                            var max_w = screen.WorkingArea.Width / m.M11;
                            if (window.MinWidth > max_w || window.Width > max_w)
                            {
                                window.MinWidth = max_w;
                                window.Width = max_w;
                                window.MaxWidth = max_w;
                                window.Left = screen.WorkingArea.Left / m.M11;
                            }
                            var max_h = screen.WorkingArea.Height / m.M22;
                            if (window.MinHeight > max_h || window.Height > max_h)
                            {
                                window.MinHeight = max_h;
                                window.Height = max_h;
                                window.MaxHeight = max_h;
                                window.Top = screen.WorkingArea.Top / m.M22;
                            }
                        };
                        // The OK button's command is replaced by a LoginCommand built from the
                        // dialog's Login control and the button's previous command.
                        dlg.OkButton.Command = new LoginCommand((Controls.Login)dlg.Content, dlg.OkButton.Command);
                        dlg.OkButton.Content = Translations.MessageOk;
                        dlg.OkButton.IsDefault = true;
                        dlg.CancelButton.Content = Translations.MessageCancel;
                        dlg.Buttons = new[] { dlg.OkButton, dlg.CancelButton };
                        // Closed is used rather than Closing, so the dialog is already gone before
                        // any work starts. A repeated 401 opens a new dialog instead of keeping
                        // this one open.
                        dlg.Closed += (o, args) =>
                        {
                            if (dlg.MessageBoxResult != MessageBoxResult.OK)
                            {
                                return;
                            }
                            // Read on the UI thread before the worker thread starts, because the
                            // Login control belongs to the UI thread.
                            var password = ((Controls.Login)dlg.Content).Data.Password;
                            new System.Threading.Thread(() =>
                            {
                                try
                                {
                                    // reinitialize services
                                    TwelveServiceLayer.Dispose(true);
                                    // The new password is checked against the service first. When
                                    // IsOnline returns false nothing else runs, and the service
                                    // layer stays disposed.
                                    if (TwelveServiceLayer.IsOnline(TenantDataLayer.Instance.CurrentTenant.ServiceUrl,
                                            TwelveDataLayer.Instance.Certificates.ClientIdentity,
                                            new NetworkCredential(CurrentUser.Instance.Username, password,
                                                CurrentUser.Instance.Domain)))
                                    {
                                        // Order matters here. The key is unprotected with the old
                                        // password, which CurrentUser still holds, and protected
                                        // with the new one before CurrentUser.Initialize replaces
                                        // it. Swapping these steps would unprotect with the new
                                        // password.
                                        TenantDataLayer.Instance.CurrentTenant.DatabaseKey = twelve.Windows.Security.Encryption.Protect(twelve.Windows.Security.Encryption.Unprotect(TenantDataLayer.Instance.CurrentTenant.DatabaseKey, CurrentUser.Instance.Password), password);
                                        TenantDataLayer.Instance.CurrentTenant.PasswordHash =
                                            twelve.Windows.Security.Encryption.ComputeHash(password);
                                        TenantDataLayer.Instance.SaveChanges();
                                        CurrentUser.Initialize(CurrentUser.Instance.Username, password,
                                            CurrentUser.Instance.Domain,
                                            TenantDataLayer.Instance.CurrentTenant.IdentificationField);
                                        // Rebuilt with the tenant's service URL, the saved
                                        // settings and the client certificates from
                                        // TwelveDataLayer, as after a password login.
                                        TwelveServiceLayer.Initialize(
                                            TenantDataLayer.Instance.CurrentTenant.ServiceUrl, Settings.Default.SyncSendTimeout, Settings.Default.ChecksumCheckRetry, Settings.Default.ExtractInitialAnnotations, Settings.Default.WebServiceAvailableCheck, TwelveDataLayer.Instance.Certificates.ClientIdentity, TwelveDataLayer.Instance.Certificates.ClientCertificate, TwelveDataLayer.Instance.Certificates.ClientPassword);
                                        // rerun synchronisation
                                        Synchronisation.Instance.Run(e.Task);
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    Logger.Instance.Log(Level.Warning, "MainWindow.SynchronisationUnauthorized", ex);
                                    // Only a WebException with a protocol error, whose response is
                                    // HTTP 401, for a user not on single sign-on, reopens the
                                    // password dialog on the UI thread. Any other failure is only
                                    // logged. Each further 401 repeats this once per confirmed
                                    // dialog.
                                    var authenticationException = ex as WebException;
                                    if (authenticationException != null && authenticationException.Status == WebExceptionStatus.ProtocolError &&
                                        ((HttpWebResponse)authenticationException.Response).StatusCode ==
                                        HttpStatusCode.Unauthorized && !CurrentUser.Instance.IsSingleSignOn)
                                    {
                                        Dispatcher.Invoke(
                                            () => SynchronisationUnauthorized(sender, e));
                                    }
                                }
                            }).Start();
                        };
                        dlg.ShowDialog();
                    }
                    catch (System.Exception ex)
                    {
                        Logger.Instance.Log(Level.Warning, "MainWindow.SynchronisationUnauthorized1", ex);
                    }
                }));
        }

        /// <summary>
        /// Unregisters from the notification service and then disposes the synchronisation and data
        /// singletons, each failure being logged or ignored so the rest still runs.
        /// </summary>
        private void WindowClosed(object sender, System.EventArgs e)
        {
            try
            {
                // Unregistration happens only if a client was ever created. The re-registration
                // timer is disposed first, so no new re-registration is queued during shutdown.
                if (_notificationservice != null)
                {
                    _notificationtimer?.Dispose();
                    // Unregister this app for notification services.
                    Logger.Instance.Log(Level.Debug, "MainWindow.WindowClosed", "Unregistering app as {0}", Identification);
                    try
                    {
                        // Same single retry with a new client as registration uses.
                        this.NotificationService.Unregister(this.Identification, "app");
                    }
                    catch
                    {
                        this.ResetNotificationService();
                        this.NotificationService.Unregister(this.Identification, "app");
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.Log(Level.Warning, "MainWindow.WindowClosed", ex);
            }
            // Each layer is disposed in its own try, so one failure does not stop the rest. The
            // order is synchronisation, Twelve data layer, current user, then tenant data layer.
            try
            {
                twelve.Windows.Sync.Synchronisation.Dispose(true);
            }
            catch
            {
            }
            try
            {
                TwelveDataLayer.Dispose(true);
            }
            catch
            {
            }
            try
            {
                CurrentUser.Dispose(true);
            }
            catch
            {
            }
            try
            {
                TenantDataLayer.Dispose(true);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Tries Abort and then Close, ignoring errors from either, whatever state the channel is
        /// in. If the field was already null, the first read here builds a client only to abort it.
        /// </summary>
        private void ResetNotificationService()
        {
            try
            {
                this.NotificationService.Abort();
            }
            catch
            {
            }
            try
            {
                this.NotificationService.Close();
            }
            catch
            {
            }
            // Clearing the field makes the next NotificationService read create a new client.
            _notificationservice = null;
        }

        /// <summary>
        /// Chooses the start page from the number of provisioned tenants. None opens provisioning,
        /// one is selected at once, and more than one opens the selection page. Errors are logged
        /// and leave ContentSource unchanged.
        /// </summary>
        private void SetContentSource()
        {
            try
            {
                if (TenantDataLayer.Instance.ProvisionedTenants.Any())
                {
                    if (TenantDataLayer.Instance.ProvisionedTenants.Count() == 1)
                    {
                        Logger.Instance.Log(Level.Debug, "MainWindow.SetContentSource", "One tenant found. Starting login.");
                        // With exactly one tenant, FirstTenant is that tenant, and it becomes
                        // current without a selection step.
                        TenantDataLayer.Instance.CurrentTenant = TenantDataLayer.Instance.FirstTenant;
                        IsTenantSelected = true;
                        // Anything other than true uses the password login page. A single sign-on
                        // tenant is marked logged in and signed in with the Windows account.
                        if (TenantDataLayer.Instance.CurrentTenant.IsSingleSignOn != true)
                        {
                            ContentSource = new System.Uri("Pages/Login.xaml", System.UriKind.Relative);
                        }
                        else
                        {
                            IsLoggedIn = true;
                            DoSingleSignOn();
                        }
                    }
                    else
                    {
                        Logger.Instance.Log(Level.Debug, "MainWindow.SetContentSource", "More than one tenant found. Starting selection.");
                        ContentSource = new System.Uri("Pages/Selection.xaml", System.UriKind.Relative);
                    }
                }
                else
                {
                    Logger.Instance.Log(Level.Debug, "MainWindow.SetContentSource", "No tenant found. Starting provisioning.");
                    ContentSource = new System.Uri("Pages/Provisioning.xaml", System.UriKind.Relative);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.Log(Level.Warning, "MainWindow.SetContentSource", ex);
            }
        }

        /// <summary>
        /// Runs on whichever thread raises the callback's PropertyChanged. With AutoSyncOnStartup
        /// on, every notification not titled "Error" starts a synchronisation and skips the warning
        /// checks. Otherwise the message is searched for "AntiVirus" and then "Bitlocker", and the
        /// first match shows its warning.
        /// </summary>
        private void NotificationCallbackChanged(object sender, PropertyChangedEventArgs e)
        {
            Logger.Instance.Log(Level.Debug, "MainWindow.NotificationCallbackChanged", "Received notification: {0}, {1}, {2}", this.NotificationCallback.Notification.Title, this.NotificationCallback.Notification.Message, this.NotificationCallback.Notification.Icon);
            // Immediate start sync if intend to sync documents on startup.
            if (this.NotificationCallback.Notification.Title != "Error" && Settings.Default.AutoSyncOnStartup)
            {
                Synchronisation.Instance.Run(null);
            }
            else if (NotificationCallback.Notification.Message.Contains("AntiVirus"))
            {
                // Reached when auto sync is off or the title is "Error". Only one of the two
                // warnings is shown per notification.
                ModernDialog.ShowMessage(Translations.Instance.MessageBodyWarningAntiVirus, Translations.Instance.MessageTitleWarningAntiVirus, MessageBoxButton.OK, this, null, null, null, Translations.Instance.MessageOk, null);
            }
            else if (NotificationCallback.Notification.Message.Contains("Bitlocker"))
            {
                ModernDialog.ShowMessage(Translations.Instance.MessageBodyWarningBitlocker, Translations.Instance.MessageTitleWarningBitlocker, MessageBoxButton.OK, this, null, null, null, Translations.Instance.MessageOk, null);
            }
        }

        /// <summary>
        /// Saves the toggle state as the new auto-sync-on-startup setting.
        /// </summary>
        private void TbtnAutoSyncClick(object sender, RoutedEventArgs e)
        {
            if (_init)
            {
                return;
            }
            // A null IsChecked is saved as false.
            Settings.Default.AutoSyncOnStartup = TbtnAutoSync.IsChecked.HasValue && TbtnAutoSync.IsChecked.Value;
            Settings.Default.Save();
        }

        /// <summary>
        /// Saves the chosen language and switches the culture of the current UI thread only.
        /// </summary>
        private void CbLanguageChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_init)
            {
                return;
            }
            // Only the first added item is used; the box selects one item at a time.
            Settings.Default.Language = (Languages) ((ComboBoxItem) e.AddedItems[0]).Tag;
            Settings.Default.Save();
            if (Settings.Default.Language != Languages.System)
            {
                var cultureinfo = LanguageHelper.GetCultureInfo(Settings.Default.Language);
                System.Threading.Thread.CurrentThread.CurrentCulture = cultureinfo;
                System.Threading.Thread.CurrentThread.CurrentUICulture = cultureinfo;
            }
            else
            {
                // Languages.System uses the culture the operating system was installed with.
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InstalledUICulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InstalledUICulture;
            }
            // Translations are reset before the message is built, so the dialog already uses the
            // new language's strings.
            Translations.Reset();
            ModernDialog.ShowMessage(Translations.Instance.MessageBodyLanguageChange, Translations.Instance.MessageTitleLanguageChange, MessageBoxButton.OK, this, null, null, null, Translations.Instance.MessageOk, null);
        }

        /// <summary>
        /// Refreshes the link labels, then the link visibility and order, then the counters.
        /// UpdateCounter is called with true so that it does its work.
        /// </summary>
        public void UpdateNavigation()
        {
            UpdateTranslations();
            UpdateSystemParameters();
            UpdateCounter(true);
        }

        /// <summary>
        /// Links are found by their page source, so each listed page must be present in TitleLinks
        /// or MenuLinks, or First throws InvalidOperationException.
        /// </summary>
        public void UpdateTranslations()
        {
            ShowRightBarText = Translations.Instance.TabBarItemSettings;
            TitleLinks.First(l => l.Source.OriginalString == "Pages/Help.xaml").DisplayName =
                Translations.Instance.TabBarItemHelp;
            MenuLinks.First(l => l.Source.OriginalString == "Pages/Overview.xaml").DisplayName =
                Translations.Instance.TabBarItemHome;
            MenuLinks.First(l => l.Source.OriginalString == "Pages/Personal.xaml").DisplayName =
                Translations.Instance.TabBarItemMyMeetings;
            MenuLinks.First(l => l.Source.OriginalString == "Pages/Meetings.xaml").DisplayName =
                Translations.Instance.TabBarItemAllMeetings;
            MenuLinks.First(l => l.Source.OriginalString == "Pages/Auxiliary.xaml").DisplayName =
                Translations.Instance.TabBarItemAuxiliary;
            MenuLinks.First(l => l.Source.OriginalString == "Pages/Constitution.xaml").DisplayName =
                Translations.Instance.TabBarItemConstitution;
            MenuLinks.First(l => l.Source.OriginalString == "Pages/Search.xaml").DisplayName =
                Translations.Instance.TabBarItemSearch;
            MenuLinks.First(l => l.Source.OriginalString == "Pages/Voting.xaml").DisplayName =
                Translations.Instance.TabBarItemVoting;
        }

        /// <summary>
        /// Shows and orders the menu links by SystemParameters.VisibleScreens, whose entries use
        /// screen names; four pages are mapped to other names below. Screens ["Search","Home"] and
        /// links Overview, Personal, Meetings, Search give the keys 1, 4, 5, 0 and the order
        /// Search, Overview, Personal, Meetings.
        /// </summary>
        public void UpdateSystemParameters()
        {
            var boolconverter = new FirstFloor.ModernUI.Windows.Converters.BooleanToVisibilityConverter();
            var linkpositions = new Dictionary<int, Link>();
            var visiblescreens = SystemParameters.VisibleScreens;
            foreach (var l in MenuLinks)
            {
                // Strips the folder and the extension, so "Pages/Search.xaml" becomes "Search".
                // Overview, Personal, Meetings and Auxiliary then get their screen names.
                var link = l.Source.OriginalString.Replace("Pages/", "").Replace(".xaml", "");
                if (link == "Overview")
                {
                    link = "Home";
                }
                if (link == "Personal")
                {
                    link = "MyMeetings";
                }
                if (link == "Meetings")
                {
                    link = "AllMeetings";
                }
                if (link == "Auxiliary")
                {
                    link = "InformationDocuments";
                }

                // Visible only when the screen name is listed. The converter gives Visible for
                // true.
                l.Visibility =
                    (System.Windows.Visibility) boolconverter.Convert(visiblescreens.Contains(link), null, null, null);
                // A listed link uses its index in VisibleScreens as its sort key. Two links
                // mapping to the same listed name would get the same key, and Add would throw.
                var pos = System.Array.IndexOf(visiblescreens, link);
                if (pos >= 0)
                {
                    linkpositions.Add(pos, l);
                }
                else
                {
                    // An unlisted link gets Count + Length + 1. That is always above every listed
                    // index and grows with each link, so hidden links keep their relative order at
                    // the end.
                    linkpositions.Add(linkpositions.Count + visiblescreens.Length + 1, l);
                }
            }

            // Rebuilds MenuLinks from the same Link objects in key order.
            MenuLinks = new LinkCollection(linkpositions.OrderBy(l => l.Key).Select(l => l.Value));

            // These three flags override the list result for Voting, Constitution and Auxiliary.
            // Voting also needs the voting licence.
            MenuLinks.First(l => l.Source.OriginalString == "Pages/Voting.xaml").Visibility =
                (System.Windows.Visibility)
                    boolconverter.Convert(SystemParameters.ShowVoting && LicensingService.LicenseVoting, null, null, null);
            MenuLinks.First(l => l.Source.OriginalString == "Pages/Constitution.xaml").Visibility =
                (System.Windows.Visibility)
                    boolconverter.Convert(SystemParameters.ShowConstitution, null, null, null);
            MenuLinks.First(l => l.Source.OriginalString == "Pages/Auxiliary.xaml").Visibility =
                (System.Windows.Visibility)
                    boolconverter.Convert(SystemParameters.ShowInformation, null, null, null);
            // Help lives in TitleLinks. It is shown only when VisibleScreens lists "Help", and its
            // position is not changed.
            TitleLinks.First(l => l.Source.OriginalString == "Pages/Help.xaml").Visibility =
                (System.Windows.Visibility) boolconverter.Convert(visiblescreens.Contains("Help"), null, null, null);
        }

        /// <summary>
        /// Does nothing unless update is true, which is not the default. Without an initialised data
        /// layer or a current person, the three counters are set to zero.
        /// </summary>
        public void UpdateCounter(bool update = false)
        {
            // flag for updating
            if (update == false)
            {
                return;
            }

            // Counters are computed only when the data layer is initialised and a current person
            // is set.
            if (twelve.Windows.Data.TwelveDataLayer.IsInitialized && twelve.Windows.Data.TwelveDataLayer.Instance.CurrentPerson != null)
            {
                try
                {
                    // Counters set before an exception keep their new values, later ones keep
                    // their old values, and the error is logged.
                    MenuLinks.First(l => l.Source.OriginalString == "Pages/Personal.xaml").Counter =
                        twelve.Windows.Data.TwelveDataLayer.Instance.UnreadDocumentsPersonalMeetingsCount;
                    MenuLinks.First(l => l.Source.OriginalString == "Pages/Auxiliary.xaml").Counter =
                        TwelveDataLayer.Instance.UnreadInformationDocuments.Count();

                    // The voting counter is updated only while voting is shown and licensed;
                    // otherwise it keeps its last value. Each unviewed poll counts 1, or 0 if it
                    // has poll documents but a null PollContent.DocumentBlob, plus its unread poll
                    // documents. An unviewed poll with content and 2 unread documents counts 3, a
                    // viewed poll with 1 unread counts 1, and an unviewed poll with documents but
                    // no blob counts 0, for a total of 4.
                    if (SystemParameters.Instance.ShowVoting && LicensingService.LicenseVoting)
                    {
                        MenuLinks.First(l => l.Source.OriginalString == "Pages/Voting.xaml").Counter =
                            TwelveDataLayer.Instance.FilteredPolls
                                                    .Sum(p =>
                                                             (!p.ViewDate.HasValue
                                                                  ? (p.HasPollDocuments && p.PollContent.DocumentBlob == null ? 0 : 1)
                                                                  : 0) +
                                                             p.UnreadPollDocuments
                                                        );
                    }
                }
                catch (System.Exception ex)
                {
                    Logger.Instance.Log(Level.Warning, "MainWindow.UpdateCounter", ex);
                }
            }
            else
            {
                MenuLinks.First(l => l.Source.OriginalString == "Pages/Personal.xaml").Counter = 0;
                MenuLinks.First(l => l.Source.OriginalString == "Pages/Auxiliary.xaml").Counter = 0;
                MenuLinks.First(l => l.Source.OriginalString == "Pages/Voting.xaml").Counter = 0;
            }

            // flag the overview pages for updating
            var overviewpages = this.FindChildren<Overview>();
            // Runs in both branches, so every Overview page under the window refreshes its own
            // counters as well.
            foreach (var overviewpage in overviewpages)
            {
                overviewpage.UpdateCounter();
            }
        }

        /// <summary>
        /// Navigates the frame found by FindFrame to the page it already shows. It uses two calls
        /// with the source in swapped argument positions, so the page is loaded again with current
        /// data. A null frame throws NullReferenceException to the caller.
        /// </summary>
        public void UpdateView()
        {
            // refresh navigation to kickstart new data information
            var frame = FindFrame(this);
            var currentsource = frame.Source;
            frame.Navigate(currentsource, null, NavigationType.New);
            frame.Navigate(null, currentsource, NavigationType.New);
        }

        /// <summary>
        /// Logout stops synchronisation, clears the progress area and disposes the data layers with
        /// false. It keeps the tenant selected, unlike BtnChangeMandateClick, which passes true and
        /// clears the selection.
        /// </summary>
        private void BtnLogoutClick(object sender, RoutedEventArgs e)
        {
            twelve.Windows.Sync.Synchronisation.Dispose(true);
            ProgressMessage = "";
            IsProgressActive = false;
            BaseDataLayer.DisposeAll(false);
            IsLoggedIn = false;
            // Runs before the navigation, after IsLoggedIn has been cleared.
            ResetContentCache();
            Navigate("Pages/Login.xaml");
        }

        /// <summary>
        /// Builds the password-change dialog around a Login control in change mode (true), half as
        /// wide as this window.
        /// </summary>
        private void BtnChangePasswordClick(object sender, RoutedEventArgs e)
        {
            var dlg = new ModernDialog
                          {
                              Title =
                                  string.Format("{0} {1}", Translations.Instance.CaptionChangePassword,
                                      TenantDataLayer.Instance.CurrentTenant.Username),
                              Content =
                                  new Controls.Login(TenantDataLayer.Instance.CurrentTenant.Username,
                                      Translations.Instance.MessageChangePasswordStart, true)
                                      {
                                          Width = this.Width/2
                                      },
                          };
            // Clamps the dialog to its screen's working area the same way as the dialog in
            // SynchronisationUnauthorized does.
            dlg.SizeChanged += (o, args) =>
                                   {
                                       var window = (Window) o;
                                       var windowInteropHelper = new WindowInteropHelper(window);
                                       var screen = Screen.FromHandle(windowInteropHelper.Handle);
                                       var source = (HwndSource) PresentationSource.FromVisual(window);
                                       if (source?.CompositionTarget == null)
                                       {
                                           return;
                                       }
                                       var m = source.CompositionTarget.TransformToDevice;
                                       var max_w = screen.WorkingArea.Width/m.M11;
                                       if (window.MinWidth > max_w || window.Width > max_w)
                                       {
                                           window.MinWidth = max_w;
                                           window.Width = max_w;
                                           window.MaxWidth = max_w;
                                           window.Left = screen.WorkingArea.Left / m.M11;
                                       }
                                       var max_h = screen.WorkingArea.Height/m.M22;
                                       if (window.MinHeight > max_h || window.Height > max_h)
                                       {
                                           window.MinHeight = max_h;
                                           window.Height = max_h;
                                           window.MaxHeight = max_h;
                                           window.Top = screen.WorkingArea.Top / m.M22;
                                       }
                                   };
            dlg.OkButton.Command = new LoginCommand((Controls.Login)dlg.Content, dlg.OkButton.Command);
            dlg.OkButton.Content = Translations.Instance.MessageOk;
            dlg.OkButton.IsDefault = true;
            dlg.CancelButton.Content = Translations.Instance.MessageCancel;
            dlg.Buttons = new[] { dlg.OkButton, dlg.CancelButton };
            // Closing is used rather than Closed, so a failed change can set args.Cancel and keep
            // the dialog open for another try. Any result other than OK closes it without changes.
            // The handler runs on the UI thread, so the window waits for the service call.
            dlg.Closing += (o, args) =>
            {
                if (dlg.MessageBoxResult != MessageBoxResult.OK)
                {
                    return;
                }
                // Read from the control before any change is made, while the dialog is still open.
                var password = ((Controls.Login)dlg.Content).Data.Password;
                try
                {
                    Logger.Instance.Log(Level.Info, "MainWindow.PasswordChange", "Starting password change for current user.");
                    Logger.Instance.Log(Level.Info, "MainWindow.PasswordChange", $"The parametr SuppressPasswordChangeInAD has value- {SystemParameters.SuppressPasswordChangeInAD}.");
                    ChangePasswordResultType result = new ChangePasswordResultType();
                    // With SuppressPasswordChangeInAD set, the server is not called and the result
                    // counts as success. Only the local key and hash are then switched to the new
                    // password.
                    if (!SystemParameters.SuppressPasswordChangeInAD)
                    {
                        result = TwelveServiceLayer.Instance.ChangePassword(password);
                    }
                    else
                    {
                        result.Success = true;
                    }
                    if (result.Success)
                    {
                        Logger.Instance.Log(Level.Info, "MainWindow.PasswordChange", "Password changes successfully.");
                        MessageBox.Show(
                            Translations.Instance.MessageChangePasswordSuccess,
                            dlg.Title,
                            MessageBoxButton.OK,
                            MessageBoxImage.Information);
                        // The service layer is disposed before the local steps. It is rebuilt at
                        // the end with the same arguments as at login, including the client
                        // certificates.
                        TwelveServiceLayer.Dispose(true);
                        Logger.Instance.Log(Level.Info, "MainWindow.PasswordChange", "Changing database key.");
                        // Unprotects with the old password, which CurrentUser still holds, and
                        // protects with the new one. This must happen before
                        // CurrentUser.Initialize, which replaces the stored password.
                        TenantDataLayer.Instance.CurrentTenant.DatabaseKey =
                            Security.Encryption.Protect(
                                Security.Encryption.Unprotect(
                                    TenantDataLayer.Instance.CurrentTenant.DatabaseKey,
                                    CurrentUser.Instance.Password),
                                password);
                        TenantDataLayer.Instance.CurrentTenant.PasswordHash =
                            Security.Encryption.ComputeHash(password);
                        // The re-protected key and the new hash are saved in one SaveChanges call.
                        TenantDataLayer.Instance.SaveChanges();
                        Logger.Instance.Log(Level.Info, "MainWindow.PasswordChange", "Reinitialize user with new password.");
                        CurrentUser.Initialize(
                            CurrentUser.Instance.Username,
                            password,
                            CurrentUser.Instance.Domain,
                            TenantDataLayer.Instance.CurrentTenant.IdentificationField);
                        TwelveServiceLayer.Initialize(
                            TenantDataLayer.Instance.CurrentTenant.ServiceUrl, Settings.Default.SyncSendTimeout, Settings.Default.ChecksumCheckRetry, Settings.Default.ExtractInitialAnnotations, Settings.Default.WebServiceAvailableCheck, TwelveDataLayer.Instance.Certificates.ClientIdentity, TwelveDataLayer.Instance.Certificates.ClientCertificate, TwelveDataLayer.Instance.Certificates.ClientPassword
                            );
                    }
                    else
                    {
                        // The server's message is logged and shown after the translated error
                        // text.
                        Logger.Instance.Log(Level.Warning, "MainWindow.PasswordChange", result.Message);
                        MessageBox.Show(
                            string.Format("{0} {1}", Translations.Instance.MessageChangePasswordError, result.Message),
                            dlg.Title,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                        // Cancelling the close leaves the dialog open, so the user can try another
                        // password.
                        args.Cancel = true;
                    }
                }
                catch (System.Exception ex)
                {
                    // An exception from the server call or from any local step is shown with its
                    // message, and the dialog stays open.
                    Logger.Instance.Log(Level.Warning, "MainWindow.PasswordChange", ex);
                    MessageBox.Show(
                        string.Format("{0} {1}", Translations.Instance.MessageChangePasswordError, ex.Message),
                        dlg.Title,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    args.Cancel = true;
                }
            };
            dlg.ShowDialog();
        }

        /// <summary>
        /// Like logout, but the data layers are disposed with true, both flags are cleared and the
        /// tenant selection page opens.
        /// </summary>
        private void BtnChangeMandateClick(object sender, RoutedEventArgs e)
        {
            twelve.Windows.Sync.Synchronisation.Dispose(true);
            ProgressMessage = "";
            IsProgressActive = false;
            BaseDataLayer.DisposeAll(true);
            // Assigns IsTenantSelected and then IsLoggedIn, both false, so StpLoggedIn ends up
            // collapsed.
            IsLoggedIn = IsTenantSelected = false;
            ResetContentCache();
            Navigate("Pages/Selection.xaml");
        }

        /// <summary>
        /// Takes a relative URI such as "Pages/Login.xaml" and also closes the right-hand bar.
        /// </summary>
        public void Navigate(string url)
        {
            ContentSource = new System.Uri(url, System.UriKind.Relative);
            IsRightBarOpen = false;
        }

        /// <summary>
        /// Replaces application-wide resources, so every style using these keys takes the tenant's
        /// colours. All accent keys share one brush instance, while the window border gets its own
        /// brush. Any WindowTextBackup or MenuTextSelectedBackup entry is copied back to its
        /// original key and then removed, so that restore happens once.
        /// </summary>
        public void ChangeAccentColor(Color accent, Color text, Color documenttext)
        {
            // Do not use OS theme colors.
            Application.Current.Resources["AccentColor"] = accent;

            // Override these reources to style the application by the accent color specified
            var accentColorBrush = new SolidColorBrush(accent);
            Application.Current.Resources["Accent"] = accentColorBrush;
            Application.Current.Resources["WindowBorderActive"] = accentColorBrush;
            Application.Current.Resources["ButtonBackgroundPressed"] = accentColorBrush;
            Application.Current.Resources["ButtonBorderPressed"] = accentColorBrush;
            Application.Current.Resources["DataGridCellBackgroundSelected"] = accentColorBrush;
            Application.Current.Resources["DataGridHeaderBackgroundPressed"] = accentColorBrush;
            Application.Current.Resources["DataGridHeaderBackgroundSelected"] = accentColorBrush;
            Application.Current.Resources["DataGridDropSeparator"] = accentColorBrush;
            Application.Current.Resources["Hyperlink"] = accentColorBrush;
            Application.Current.Resources["HyperlinkHover"] = accentColorBrush;
            Application.Current.Resources["ItemBackgroundSelected"] = accentColorBrush;
            Application.Current.Resources["ModernButtonIconBackgroundPressed"] = accentColorBrush;
            Application.Current.Resources["SliderSelectionBackground"] = accentColorBrush;
            Application.Current.Resources["SliderSelectionBorder"] = accentColorBrush;
            Application.Current.Resources["SliderThumbBackgroundDragging"] = accentColorBrush;
            Application.Current.Resources["SliderSelectionBorderSliderThumbBorderDragging"] = accentColorBrush;

            var windowBorderBrush = new SolidColorBrush(accent);
            // A separate brush is needed here, because setting Opacity on the shared accent brush
            // would fade every other accent key too.
            windowBorderBrush.Opacity = 0.5;
            Application.Current.Resources["WindowBorder"] = windowBorderBrush;

            // Override these reources to style the application by the accent text color specified
            Application.Current.Resources["AccentTextColor"] = text;
            var accentTextColorBrush = new SolidColorBrush(text);
            Application.Current.Resources["AccentForeground"] = accentTextColorBrush;
            Application.Current.Resources["DocumentTextColor"] = documenttext;
            var documentTextColorBrush = new SolidColorBrush(documenttext);
            Application.Current.Resources["DocumentForeground"] = documentTextColorBrush;

            // reset changed colors of the modern ui framework to the initial state
            if (Application.Current.Resources.Contains("WindowTextBackup"))
            {
                Application.Current.Resources["WindowText"] = Application.Current.Resources["WindowTextBackup"];
                Application.Current.Resources.Remove("WindowTextBackup");
            }
            if (Application.Current.Resources.Contains("MenuTextSelectedBackup"))
            {
                Application.Current.Resources["MenuTextSelected"] = Application.Current.Resources["MenuTextSelectedBackup"];
                Application.Current.Resources.Remove("MenuTextSelectedBackup");
            }
        }

        /// <summary>
        /// Signs in with the Windows account. The account name is split into user and domain, with
        /// the tenant's and the settings' default domains passed to ExtractDomain. Data-layer setup
        /// runs on a worker thread, and the remaining setup runs back on the UI thread.
        /// </summary>
        public void DoSingleSignOn()
        {
            this.GrdLogout.Visibility = Visibility.Collapsed;
            // The logout button is collapsed first. The name comes from the Windows identity of
            // the running process.
            var name = WindowsIdentity.GetCurrent().Name;
            CurrentUser.Initialize(User.ExtractUsername(name), User.ExtractDomain(name, TenantDataLayer.Instance.CurrentTenant.DefaultDomain, Settings.Default.DefaultDomain));
            new System.Threading.Thread(() =>
            {
                // Captured through the dispatcher and then used as the owner of the progress
                // callback. It refers to this window.
                MainWindow parentWindow = null;
                Dispatcher.Invoke(new System.Action(() =>
                {
                    parentWindow = this;
                }));
                try
                {
                    // Progress dialogs raised during data-layer setup go through
                    // TwelveDataInProgressChanged.
                    TwelveDataLayer.Initialize(TenantDataLayer.Instance.CurrentTenant, parentWindow.TwelveDataInProgressChanged);
                }
                catch (TwelveDataLayer.OutOfDateException ex)
                {
                    Logger.Instance.Log(Level.Warning, "MainWindow.DoSingleSignOn.OutOfDateException", ex);
                    // Only handle the resetting of expired certificates.
                    if (ex.Task == twelve.Windows.Data.TwelveDataLayer.OutOfDateException.OutOfDateTask.CertificatesExpired)
                    {
                        // The dialog is a window, so it is made on the UI thread.
                        Dispatcher.Invoke(() => ModernDialog.ShowMessage(
                            "Current mandate will be reseted.",
                            ex.Message,
                            MessageBoxButton.OK,
                            this,
                            result =>
                                {
                                    // Once the message is confirmed, synchronisation is stopped
                                    // and the certificates are copied to the tenant before
                                    // BaseDataLayer.Reset. The data layer is then initialised
                                    // again.
                                    Synchronisation.Dispose(true);
                                    BaseDataLayer.CopyCertificatesToTenant();
                                    BaseDataLayer.Reset();
                                    Logger.Instance.Log(Level.Info, "MainWindow.DoSingleSignOn", "Mandate reseted.");
                                    TwelveDataLayer.Initialize(TenantDataLayer.Instance.CurrentTenant, parentWindow.TwelveDataInProgressChanged);
                                },
                            null,
                            null,
                            Translations.Instance.MessageOk,
                            null));
                    }
                }
                catch (System.Exception ex)
                {
                    // Any other failure is only logged. The UI setup below still runs.
                    Logger.Instance.Log(Level.Warning, "MainWindow.DoSingleSignOn", ex);
                }
                // Runs on the UI thread whether or not the data-layer setup succeeded.
                Dispatcher.Invoke(new System.Action(() =>
                {
                    // initialise the saved tenant colors
                    if (TenantDataLayer.Instance.CurrentTenant.RootCa1 != null)
                    {
                        // Certificates are copied from the tenant only when it holds RootCa1.
                        BaseDataLayer.CopyCertificatesToTwelve();
                    }
                    var accentcolor = ColorConverter.ConvertFromString(
                        TenantDataLayer.Instance.CurrentTenant.AccentColor);
                    var textcolor = ColorConverter.ConvertFromString(
                        TenantDataLayer.Instance.CurrentTenant.TextColor);
                    var documentcolor = ColorConverter.ConvertFromString(
                        string.IsNullOrWhiteSpace(TenantDataLayer.Instance.CurrentTenant.DocumentTextColor)
                            ? "#333333"
                            : TenantDataLayer.Instance.CurrentTenant.DocumentTextColor);
                    if (accentcolor != null && textcolor != null && documentcolor != null)
                    {
                        ChangeAccentColor((Color)accentcolor, (Color)textcolor, (Color)documentcolor);
                    }
                    // Unlike the password paths, the service layer is initialised here without the
                    // client certificate arguments.
                    TwelveServiceLayer.Initialize(
                        TenantDataLayer.Instance.CurrentTenant.ServiceUrl, Settings.Default.SyncSendTimeout, Settings.Default.ChecksumCheckRetry, Settings.Default.ExtractInitialAnnotations, Settings.Default.WebServiceAvailableCheck);
                    // Handlers are attached only now, after the service layer exists.
                    InitializeEvents();
                    // The licence is applied as at the password login.
                    SystemParametersChanged(this, new PropertyChangedEventArgs("License"));

                    // Single sign-on always lands on the overview page, not on LogoutSource.
                    ContentSource = new System.Uri("Pages/Overview.xaml", System.UriKind.Relative);
                }));
            }).Start();
        }

        /// <summary>
        /// Stamps every unread item of every kind with the current time as ViewDate and saves once.
        /// The change notifications that follow make bound lists re-read their data, and the
        /// counters are then recomputed. An item that is in several collections is stamped more
        /// than once.
        /// </summary>
        private void BtnMarkAsReadClick(object sender, RoutedEventArgs e)
        {
            var documents = new List<DocumentBase>();
            documents.AddRange(twelve.Windows.Data.TwelveDataLayer.Instance.UnreadDocuments);
            documents.AddRange(twelve.Windows.Data.TwelveDataLayer.Instance.UnreadInformationDocuments);
            documents.AddRange(twelve.Windows.Data.TwelveDataLayer.Instance.UnreadMyFiles);
            documents.AddRange(twelve.Windows.Data.TwelveDataLayer.Instance.UnreadPolls);
            documents.AddRange(twelve.Windows.Data.TwelveDataLayer.Instance.UnreadPollDocuments);
            documents.AddRange(twelve.Windows.Data.TwelveDataLayer.Instance.UnreadSignatureDocuments);
            documents.AddRange(twelve.Windows.Data.TwelveDataLayer.Instance.UnreadTaskDocuments);
            documents.AddRange(twelve.Windows.Data.TwelveDataLayer.Instance.UnreadCollaborationDocuments);
            documents.AddRange(twelve.Windows.Data.TwelveDataLayer.Instance.UnreadAnswers);
            // Local time, as elsewhere in this class.
            documents.ForEach(d => d.ViewDate = System.DateTime.Now);
            twelve.Windows.Data.TwelveDataLayer.Instance.SaveChanges();
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("FilteredDocuments");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("UnreadDocuments");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("InformationDocumentTypes");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("UnreadInformationDocuments");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("FilteredMyFiles");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("UnreadMyFiles");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("FilteredPolls");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("OrderedPolls");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("UnreadPolls");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("FilteredPollDocuments");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("OrderedSignatureDocuments");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("UnreadSignatureDocuments");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("OrderedTaskDocuments");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("UnreadTaskDocuments");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("OrderedCollaborationDocuments");
            twelve.Windows.Data.TwelveDataLayer.Instance.OnPropertyChanged("UnreadCollaborationDocuments");
            // Recomputes the menu and overview counters, which should now show no unread items.
            UpdateCounter(true);
        }

        /// <summary>
        /// Collects the logs into a zip and uploads it on a worker thread, with the busy dialog
        /// shown throughout. The temporary folder and the zip are deleted in finally whatever the
        /// outcome. On success the database logs are cleared and LastLogSend is set.
        /// </summary>
        private void BtnSendLogClick(object sender, RoutedEventArgs e)
        {
            var thread = new System.Threading.Thread(() =>
            {
                // Opens the busy dialog through the same handler the data layer uses.
                Dispatcher.Invoke(() => this.TwelveDataInProgressChanged(sender, new InProgressEventArgs { IsRunning = true, Title = Translations.ButtonSendLog, Message = Translations.SendLogProcessing }));
                var now = System.DateTime.Now;
                bool error = false;
                string file = null;
                DirectoryInfo folder = null;
                try
                {
                    // build zip file
                    var tmp = System.IO.Path.GetTempPath();
                    // A folder named with a new GUID under the temp path keeps this run's copies
                    // apart from any other run.
                    folder = Directory.CreateDirectory(System.IO.Path.Combine(tmp, System.Guid.NewGuid().ToString("N")));
                    // The application log under the roaming AppData folder is copied only if it
                    // exists.
                    var applog = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), @"cyvotro\twelve\Logs\twelve.log");
                    if (File.Exists(applog))
                    {
                        var applogcopy = System.IO.Path.Combine(folder.FullName, "twelve_app.log");
                        File.Copy(applog, applogcopy);
                    }
                    // The service log is looked for next to the entry assembly.
                    var servicelog = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "twelve.log");
                    if (File.Exists(servicelog))
                    {
                        var servicelogcopy = System.IO.Path.Combine(folder.FullName, "twelve_service.log");
                        File.Copy(servicelog, servicelogcopy);
                    }
                    if (twelve.Windows.Data.TwelveDataLayer.IsInitialized)
                    {
                        // Database-held log lines are included only while the data layer is
                        // initialised.
                        File.WriteAllLines(System.IO.Path.Combine(folder.FullName, "twelve_db.log"), twelve.Windows.Data.TwelveDataLayer.Instance.GetAppLogs());
                    }
                    // Lower-cased name built from the local time, the tenant name, the domain and
                    // the user name. hh is the hour on a 12-hour clock.
                    var filename = string.Format("twelve_{0:yyyyMMddhhmmss}_{1}_{2}_{3}.zip",
                        now,
                        TenantDataLayer.Instance.CurrentTenant.Name,
                        CurrentUser.Instance.Domain,
                        CurrentUser.Instance.Username).ToLower();
                    // The zip is written next to the folder being compressed, not inside it, so it
                    // is not added to itself.
                    file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), filename);
                    ZipFile.CreateFromDirectory(folder.FullName, file, CompressionLevel.Optimal, false);

                    // send to destination
                    string location = null;
                    string locationType = null;
                    string username = null;
                    string password = null;
                    // The support settings are read on the UI thread and copied into locals for
                    // the worker.
                    Dispatcher.Invoke(() =>
                    {
                        location = SystemParameters.SupportLocation;
                        locationType = SystemParameters.SupportLocationType;
                        username = SystemParameters.SupportUsername;
                        password = SystemParameters.SupportPassword;
                    });
                    // "sp" or "spo", in any case, uploads to SharePoint; any other value uses an
                    // HTTP PUT. A null type throws here, and the error dialog shows the message.
                    if (locationType.Equals("sp", StringComparison.InvariantCultureIgnoreCase) || locationType.Equals("spo", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // sharepoint
                        using (var client = new SharePoint.ClientContext(location))
                        {
                            // "spo" uses SharePoint Online credentials with the password turned
                            // into a SecureString. "sp" uses network credentials with the user and
                            // domain split from the username.
                            client.Credentials = "spo".Equals(locationType, StringComparison.InvariantCultureIgnoreCase) ? (ICredentials)new SharePoint.SharePointOnlineCredentials(username, new System.Net.NetworkCredential("", password).SecurePassword) : (ICredentials)new NetworkCredential(User.ExtractUsername(username), password, User.ExtractDomain(username, "", ""));
                            using (var stream = new FileStream(file, FileMode.Open))
                            {
                                // Saved under the server-relative path of location plus file name,
                                // overwriting an existing file.
                                SharePoint.File.SaveBinaryDirect(client, new System.Uri(location + "/" + filename).AbsolutePath, stream, true);
                            }
                        }
                    }
                    else
                    {
                        // circuit
                        var data = File.ReadAllBytes(file);
                        // PUT to location/filename with pre-authentication and default proxy
                        // credentials.
                        var request = (HttpWebRequest)WebRequest.Create(location + "/" + filename);
                        request.UserAgent = SecureWebClient.UserAgent;
                        request.Proxy.Credentials = CredentialCache.DefaultCredentials;
                        request.Credentials = new NetworkCredential(User.ExtractUsername(username), password, User.ExtractDomain(username, "", ""));
                        request.PreAuthenticate = true;
                        request.Method = "PUT";
                        request.ContentLength = data.Length;
                        request.SendChunked = true;
                        using (var stream = request.GetRequestStream())
                        {
                            stream.Write(data, 0, data.Length);
                        }
                        // Only 201 Created counts as success. Any other status throws with its
                        // description.
                        var response = (HttpWebResponse)request.GetResponse();
                        if (response.StatusCode != HttpStatusCode.Created)
                        {
                            throw new System.Exception(response.StatusDescription);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The busy dialog is closed before the error message is shown.
                    error = true;
                    Dispatcher.Invoke(() => this.TwelveDataInProgressChanged(sender, new InProgressEventArgs { IsRunning = false }));
                    Dispatcher.Invoke(() => ModernDialog.ShowMessage(ex.Message, Translations.ButtonSendLog, MessageBoxButton.OK, null));
                }
                finally
                {
                    // Cleanup runs on both paths, and file is checked because the failure may have
                    // come before the zip existed.
                    if (folder != null && folder.Exists)
                    {
                        folder.Delete(true);
                    }
                    if (!string.IsNullOrWhiteSpace(file) && File.Exists(file))
                    {
                        File.Delete(file);
                    }
                    // On the success path, the logs are cleared and LastLogSend is recorded only
                    // if the data layer is initialised. Then the busy dialog closes and completion
                    // is shown.
                    if (!error)
                    {
                        if (twelve.Windows.Data.TwelveDataLayer.IsInitialized)
                        {
                            twelve.Windows.Data.TwelveDataLayer.Instance.ClearAppLogs();
                            Dispatcher.Invoke(() => SystemParameters.LastLogSend = now);
                        }
                        Dispatcher.Invoke(() => this.TwelveDataInProgressChanged(sender, new InProgressEventArgs { IsRunning = false }));
                        Dispatcher.Invoke(() => ModernDialog.ShowMessage(Translations.SendLogComplete, Translations.ButtonSendLog, MessageBoxButton.OK, null));
                    }
                }
            });
            thread.Start();
        }

        /// <summary>
        /// Every page under the window receives the same CancelEventArgs. The viewers are closed
        /// afterwards, whatever the pages set.
        /// </summary>
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            var pages = this.FindChildren<PageBase>();
            foreach (var page in pages)
            {
                page.WindowClosing(sender, e);
            }
            while (Viewers.Count > 0)
            {
                // The loop ends only if closing a viewer removes it from Viewers.
                Viewers[0].Close();
            }
        }

        /// <summary>
        /// Runs once the window handle exists, which the screen lookup and the DPI transform need.
        /// </summary>
        private void WindowSourceInitialized(object sender, System.EventArgs e)
        {
            UpdateWindowSize();
        }

        /// <summary>
        /// Shrinks the window to the working area of its screen in device-independent units and
        /// moves it to that area's edge. Unlike the dialogs, MaxWidth and MaxHeight are not set, so
        /// the window can still be made larger later.
        /// </summary>
        private void UpdateWindowSize()
        {
            var windowInteropHelper = new WindowInteropHelper(this);
            var screen = Screen.FromHandle(windowInteropHelper.Handle);
            var source = (HwndSource)PresentationSource.FromVisual(this);
            if (source?.CompositionTarget == null)
            {
                return;
            }
            var m = source.CompositionTarget.TransformToDevice;
            // A working area 1920 pixels wide at 150% scaling (M11 = 1.5) allows 1280 units of
            // width.
            var max_w = screen.WorkingArea.Width / m.M11;
            if (this.MinWidth > max_w || this.Width > max_w)
            {
                this.MinWidth = max_w;
                this.Width = max_w;
                this.Left = screen.WorkingArea.Left / m.M11;
            }
            // A working area 1080 pixels high at 125% scaling (M22 = 1.25) allows 864 units of
            // height.
            var max_h = screen.WorkingArea.Height / m.M22;
            if (this.MinHeight > max_h || this.Height > max_h)
            {
                this.MinHeight = max_h;
                this.Height = max_h;
                this.Top = screen.WorkingArea.Top / m.M22;
            }
        }
        #endregion

        /// <summary>
        /// Same teardown as a mandate change, then the provisioning page.
        /// </summary>
        private void BtnStartProvisioningClick(object sender, RoutedEventArgs e)
        {
            twelve.Windows.Sync.Synchronisation.Dispose(true);
            ProgressMessage = "";
            IsProgressActive = false;
            BaseDataLayer.DisposeAll(true);
            IsLoggedIn = IsTenantSelected = false;
            ResetContentCache();
            Navigate("Pages/Provisioning.xaml");
        }

        /// <summary>
        /// Asks for confirmation, and only Yes resets. The tenant stays selected.
        /// </summary>
        private void BtnResetMandateClick(object sender, RoutedEventArgs e)
        {
            ModernDialog.ShowMessage(Translations.MessageBodyWipeMandate, Translations.MessageTitleWipeMandate,
                MessageBoxButton.YesNo, this,
                result =>
                {
                    if (result != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    twelve.Windows.Sync.Synchronisation.Dispose(true);
                    ProgressMessage = "";
                    IsProgressActive = false;
                    // Certificates are copied to the tenant before BaseDataLayer.Reset runs.
                    BaseDataLayer.CopyCertificatesToTenant();
                    BaseDataLayer.Reset();
                    Logger.Instance.Log(Level.Info, "MainWindow.BtnResetMandateClick", "Mandate reseted.");
                    IsLoggedIn = false;
                    ResetContentCache();
                    // Password tenants go to the login page. Single sign-on tenants are marked
                    // logged in again and signed in at once.
                    if (TenantDataLayer.Instance.CurrentTenant.IsSingleSignOn != true)
                    {
                        Navigate("Pages/Login.xaml");
                    }
                    else
                    {
                        IsLoggedIn = true;
                        DoSingleSignOn();
                    }
                }, Translations.AlertButtonYes, Translations.AlertButtonNo);
        }

        /// <summary>
        /// Asks for confirmation with Yes and No, and only Yes calls DoWipeData.
        /// </summary>
        private void BtnWipeDataClick(object sender, RoutedEventArgs e)
        {
            ModernDialog.ShowMessage(Translations.Instance.MessageBodyWipeData, Translations.Instance.MessageTitleWipeData,
                MessageBoxButton.YesNo, this,
                result =>
                {
                    if (result != MessageBoxResult.Yes)
                    {
                        return;
                    }
                    DoWipeData();
                }, Translations.Instance.AlertButtonYes, Translations.Instance.AlertButtonNo);
        }

        /// <summary>
        /// Wipes all data with BaseDataLayer.Wipe, without the certificate copy used by a mandate
        /// reset. It then clears both flags, so StpLoggedIn collapses, and opens provisioning.
        /// </summary>
        private void DoWipeData()
        {
            twelve.Windows.Sync.Synchronisation.Dispose(true);
            ProgressMessage = "";
            IsProgressActive = false;
            BaseDataLayer.Wipe();
            Logger.Instance.Log(Level.Info, "MainWindow.DoWipeData", "All data wiped.");
            IsLoggedIn = IsTenantSelected = false;
            ResetContentCache();
            Navigate("Pages/Provisioning.xaml");
        }
    }
}
