/*
 * Code-behind for the sign-in page of the current tenant. On load it builds a LoginData from
 * TenantDataLayer.Instance.CurrentTenant, hooks a handler that wipes all data and sends the user
 * to provisioning, and applies the tenant's login colors and background. The login button
 * validates the bound fields and stores credentials on first login. It then either returns to the
 * page recorded in LogoutSource, or initializes the data layer on a worker thread and the service
 * layer back on the UI thread before opening the overview page. A password expiry check runs last.
 */
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Security;
using com.cyvotro.twelve.Windows.Sync;
using com.cyvotro.twelve.Windows.Utility;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using FirstFloor.ModernUI.Windows.Controls;
using Tenant = com.cyvotro.twelve.Windows.Data.TenantEntity.Tenant;

namespace com.cyvotro.twelve.Windows.App.Pages {
    public partial class Login : PageBase {
        const int WaitLogin = 3000;

        public LoginData Data {
            get { return (LoginData)DataContext; }
        }

        public Login() {
            InitializeComponent();
        }

        internal override void PageLoaded(object sender, RoutedEventArgs e) {
            try {
                if (IsUnloading)
                    return;

                base.PageLoaded(sender, e);
                ParentWindow.IsStartup = true;
                ParentWindow.IsMenuVisible = false;
                ParentWindow.ProgressMessage = string.Empty;
                twelve.Windows.Data.Helper.Translations.Reset();

                // A new LoginData is created on every load, so earlier input is not kept; the
                // username is prefilled from the tenant.
                DataContext = new LoginData {
                    Tenant = TenantDataLayer.Instance.CurrentTenant,
                    Username = TenantDataLayer.Instance.CurrentTenant.Username,
                    Logo = TenantDataLayer.Instance.CurrentTenant.IconHomeScreen
                };

                // The message reads the tenant's secretariat fields before BaseDataLayer.Wipe runs
                // and before navigating to provisioning, so the dialog is built from the data as
                // it was before the wipe.
                Data.WipeData += (object o, EventArgs args) => {
                    Utility.Converter.StringToPhoneConverter phoneConverter = new Utility.Converter.StringToPhoneConverter();
                    Utility.Converter.StringToMailConverter mailConverter = new Utility.Converter.StringToMailConverter();

                    StringBuilder message = new StringBuilder();
                    message.AppendLine(Translations.LabelMessageDataWiped);
                    message.AppendLine();
                    message.AppendFormat("[b]{0}[/b]\n", Translations.LabelCaptionSupport);
                    // Each contact line is a label followed by a [url=target]text[/url] BBCode tag
                    // rendered by ModernDialog. The visible text is the raw setting, and the
                    // target is that value passed through the mail or phone converter.
                    message.AppendFormat("{0} [url={2}]{1}[/url]\n", Translations.LabelCaptionEmailTechSupport, Properties.Settings.Default.TechnicalSupportMail, mailConverter.Convert(Properties.Settings.Default.TechnicalSupportMail, null, null, null));
                    message.AppendFormat("{0} [url={2}]{1}[/url]\n\n", Translations.LabelCaptionPhoneTechSupport, Properties.Settings.Default.TechnicalSupportPhone, phoneConverter.Convert(Properties.Settings.Default.TechnicalSupportPhone, null, null, null));
                    message.AppendFormat("[b]{0}[/b]\n", TenantDataLayer.Instance.CurrentTenant.SecretariatCaption);
                    message.AppendFormat("{0} [url={2}]{1}[/url]\n", Translations.LabelCaptionEmailSecretariat, TenantDataLayer.Instance.CurrentTenant.SecretariatEmail, mailConverter.Convert(TenantDataLayer.Instance.CurrentTenant.SecretariatEmail, null, null, null));
                    message.AppendFormat("{0} [url={2}]{1}[/url]\n", Translations.LabelCaptionPhoneSecretariat, TenantDataLayer.Instance.CurrentTenant.SecretariatPhone, phoneConverter.Convert(TenantDataLayer.Instance.CurrentTenant.SecretariatPhone, null, null, null));

                    string caption = Translations.LabelCaptionDataWiped;

                    BaseDataLayer.Wipe();
                    Logger.Instance.Log(Level.Info, "Login.PageLoaded", "All data wiped.");
                    // Both flags are cleared together before the window navigates to provisioning.
                    ParentWindow.IsLoggedIn = ParentWindow.IsTenantSelected = false;
                    ParentWindow.Navigate("Pages/Provisioning.xaml");

                    // The dialog is shown after the navigation call, over the provisioning page.
                    ModernDialog.ShowMessage(message.ToString(), caption, MessageBoxButton.OK, button1: Translations.MessageOk);

                };

                // The username can only be typed on first login; later logins use the username
                // stored on the tenant.
                TbUsername.IsEnabled = Data.FirstLogin;
                // Login-specific colors are used when set, otherwise the general tenant colors;
                // document text falls back to #333333. A null string converts to null, which the
                // check below catches, while an unparsable string throws and is logged by the
                // outer catch.
                object accentColorUnconverted = ColorConverter.ConvertFromString(string.IsNullOrWhiteSpace(TenantDataLayer.Instance.CurrentTenant.LoginAccentColor) ? TenantDataLayer.Instance.CurrentTenant.AccentColor : TenantDataLayer.Instance.CurrentTenant.LoginAccentColor);
                object textColorUnconverted = ColorConverter.ConvertFromString(string.IsNullOrWhiteSpace(TenantDataLayer.Instance.CurrentTenant.LoginTextColor) ? TenantDataLayer.Instance.CurrentTenant.TextColor : TenantDataLayer.Instance.CurrentTenant.LoginTextColor);
                object documentTextColor = ColorConverter.ConvertFromString(string.IsNullOrWhiteSpace(TenantDataLayer.Instance.CurrentTenant.DocumentTextColor) ? "#333333" : TenantDataLayer.Instance.CurrentTenant.DocumentTextColor);

                if (accentColorUnconverted != null && textColorUnconverted != null && documentTextColor != null) {
                    ParentWindow.ChangeAccentColor((Color)accentColorUnconverted, (Color)textColorUnconverted, (Color)documentTextColor);
                    var accentBrush = new SolidColorBrush((Color)accentColorUnconverted);
                    // The original WindowText brush is saved only once under WindowTextBackup. The
                    // Contains check keeps a later load from overwriting the saved original with a
                    // tenant brush; MenuTextSelected is handled the same way below.
                    if (!Application.Current.Resources.Contains("WindowTextBackup"))
                        Application.Current.Resources.Add("WindowTextBackup", Application.Current.Resources["WindowText"]);

                    Application.Current.Resources["WindowText"] = accentBrush;
                    var textBrush = new SolidColorBrush((Color)textColorUnconverted);
                    if (!Application.Current.Resources.Contains("MenuTextSelectedBackup"))
                        Application.Current.Resources.Add("MenuTextSelectedBackup", Application.Current.Resources["MenuTextSelected"]);

                    Application.Current.Resources["MenuTextSelected"] = textBrush;
                }

                ParentWindow.BackgroundContent = new Rectangle {
                    Fill = new ImageBrush {
                        ImageSource = Utility.Convert.ToImageSource(TenantDataLayer.Instance.CurrentTenant.BackgroundHomeScreen)
                    }
                };

                // Focus starts in the password box, since the username is already filled in.
                PbPassword.Focus();
            } catch (Exception ex) {
                // Any failure during setup is only logged, which can leave the page partly styled.
                Logger.Instance.Log(Level.Error, "Login.Error", ex);
            }
        }

        /// <summary>
        /// Sets DoValidation, then pushes each field's current value to its source so binding
        /// validation runs, and reports whether all three fields are free of errors. The checks run
        /// bottom-up so the last Focus call lands on the topmost invalid field. For example, if
        /// both the username and the password are invalid, focus ends in the username box.
        /// </summary>
        public bool Validate() {
            Data.DoValidation = true;
            bool valid = true;

            // The null-conditional skips a control that has no binding on that property.
            TbUsername.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            PbPassword.GetBindingExpression(Utility.Assistants.PasswordBoxAssistant.BoundPassword)?.UpdateSource();
            PbPasswordConfirm.GetBindingExpression(Utility.Assistants.PasswordBoxAssistant.BoundPassword)?.UpdateSource();

            if (Validation.GetHasError(PbPasswordConfirm)) {
                valid = false;
                PbPasswordConfirm.Focus();
            }

            if (Validation.GetHasError(PbPassword)) {
                valid = false;
                PbPassword.Focus();
            }

            if (Validation.GetHasError(TbUsername)) {
                valid = false;
                TbUsername.Focus();
            }

            return valid;
        }

        void BtnInformationClick(object sender, RoutedEventArgs e) {
            ModernDialog.ShowMessage(Data.Tenant.LoginHelpText, Translations.ButtonInformation, MessageBoxButton.OK, ParentWindow, button1: Translations.MessageOk);
        }

        void BtnLoginClick(object sender, RoutedEventArgs e) {
            if (!Validate())
                return;

            // Input stays blocked while signing in. It is re-enabled in the UI-thread block after
            // the service layer starts, or when the data layer fails to start.
            IsHitTestVisible = false;

            // On first login the typed username and a hash of the password become the tenant's
            // stored credentials.
            if (Data.FirstLogin) {
                Data.Tenant.Username = Data.Username;
                Data.Tenant.PasswordHash = Security.Encryption.ComputeHash(Data.Password);
            }

            // The wrong-password counter is reset and saved before either branch below runs.
            Data.Tenant.WrongPasswordCount = 0;
            TenantDataLayer.Instance.SaveChanges();

            // When LogoutSource is set, the page returns to that recorded page without
            // initializing the data or service layers. Clearing it makes the next login take the
            // full path.
            if (ParentWindow.LogoutSource != null) {
                ParentWindow.IsLoggedIn = true;
                twelve.Windows.Data.Helper.SystemParameters.Reset();
                ParentWindow.ContentSource = new Uri(ParentWindow.LogoutSource, UriKind.Relative);
                ParentWindow.LogoutSource = null;
                return;
            }

            // The username and domain are split out of the typed name; the tenant's default domain
            // and the application setting are passed as fallbacks for the domain.
            CurrentUser.Initialize(Utility.User.ExtractUsername(Data.Username), Data.Password, Utility.User.ExtractDomain(Data.Username, Data.Tenant.DefaultDomain, Properties.Settings.Default.DefaultDomain), TenantDataLayer.Instance.CurrentTenant.IdentificationField);

            // DataContext may only be read on the UI thread, so Data and ParentWindow are fetched
            // through Dispatcher.Invoke before the worker thread initializes the data layer.
            Task.Run(() => {
                LoginData data = null;
                MainWindow parentWindow = null;
                Dispatcher.Invoke(() => {
                    data = Data;
                    parentWindow = ParentWindow;
                });

                try {
                    TwelveDataLayer.Initialize(data.Tenant, parentWindow.TwelveDataInProgressChanged);
                } catch (TwelveDataLayer.OutOfDateException ex) {
                    // Only the InitDatabase case shows the reset dialog. When the dialog is
                    // closed, its callback disposes sync, copies certificates to the tenant,
                    // resets the data layer and initializes it again.
                    if (ex.Task == TwelveDataLayer.OutOfDateException.OutOfDateTask.InitDatabase)
                        Dispatcher.Invoke(() => ModernDialog.ShowMessage("Current mandate will be reseted.", ex.Message, MessageBoxButton.OK, parentWindow, new Action<MessageBoxResult>(result => {
                            Sync.Synchronisation.Dispose(true);
                            BaseDataLayer.CopyCertificatesToTenant();
                            BaseDataLayer.Reset();
                            Logger.Instance.Log(Level.Info, "Login.BtnLoginClick", "Mandate reseted.");
                            TwelveDataLayer.Initialize(data.Tenant, parentWindow.TwelveDataInProgressChanged);
                        }), button1: parentWindow.Translations.MessageOk));
                } catch (Exception ex) {
                    // Any other failure is logged and shown, and the input is enabled again so
                    // the user can try once more.
                    Logger.Instance.Log(Level.Error, "Login.BtnLoginClick", ex);
                    // Input is enabled again on this path so the user can retry.
                    Dispatcher.Invoke(() => IsHitTestVisible = true);
                    Dispatcher.Invoke(() => ModernDialog.ShowMessage(ex.Message, "Login", MessageBoxButton.OK, parentWindow, button1: parentWindow.Translations.MessageOk));
                    return;
                }

                // Once the data layer is up, the remaining steps run on the UI thread.
                // CopyCertificatesToTwelve runs before TwelveServiceLayer.Initialize, which takes
                // its certificates from TwelveDataLayer.Instance.
                Dispatcher.Invoke(() => {
                    ParentWindow.IsLoggedIn = true;
                    if (Data.Tenant.ClientIdentity != null)
                        BaseDataLayer.CopyCertificatesToTwelve();
                    TwelveServiceLayer.Initialize(Data.Tenant.ServiceUrl, Properties.Settings.Default.SyncSendTimeout, Properties.Settings.Default.ChecksumCheckRetry, Properties.Settings.Default.ExtractInitialAnnotations, Properties.Settings.Default.WebServiceAvailableCheck, TwelveDataLayer.Instance.Certificates.ClientIdentity, TwelveDataLayer.Instance.Certificates.ClientCertificate, TwelveDataLayer.Instance.Certificates.ClientPassword);

                    ParentWindow.InitializeEvents();

                    // The full tenant colors are applied here, replacing the login-specific ones
                    // set on load.
                    object accentColorUnconverted = ColorConverter.ConvertFromString(TenantDataLayer.Instance.CurrentTenant.AccentColor);
                    object textColorUnconverted = ColorConverter.ConvertFromString(TenantDataLayer.Instance.CurrentTenant.TextColor);
                    object documentTextColor = ColorConverter.ConvertFromString(string.IsNullOrWhiteSpace(TenantDataLayer.Instance.CurrentTenant.DocumentTextColor) ? "#333333" : TenantDataLayer.Instance.CurrentTenant.DocumentTextColor);

                    if (accentColorUnconverted != null && textColorUnconverted != null && documentTextColor != null)
                        ParentWindow.ChangeAccentColor((Color)accentColorUnconverted, (Color)textColorUnconverted, (Color)documentTextColor);

                    // Input is enabled only after the service layer and window events are set up.
                    IsHitTestVisible = true;
                    // A license value of 0 is passed as 1; any other value is passed unchanged.
                    Utility.LicensingService.SetLicens(SystemParameters.License == 0 ? 1 : SystemParameters.License);
                    ParentWindow.ContentSource = new Uri("Pages/Overview.xaml", UriKind.Relative);
                    new Handler.LinkHandler(true).ParseArgs();
                    // Runs last, after the switch to the overview page, so any expiry dialog
                    // appears once the user is signed in.
                    CheckPasswordExpirationDate();
                });
            });

        }

        /// <summary>
        /// Asks the service for its version. From 4.5.1 on, and only with both system parameters
        /// enabled, it fetches the password expiry date and offers a password change when that date
        /// falls within the lead time. Every exception is logged and swallowed, so it does not
        /// interrupt the login that called it.
        /// </summary>
        private void CheckPasswordExpirationDate() {
            try {
                Logger.Instance.Log(Level.Info, $"{nameof(Login)}.{nameof(CheckPasswordExpirationDate)}", $"Enter");

                Version version = TwelveServiceLayer.Instance.GetVersion().Version;

                if (version >= new Version("4.5.1")) {
                    Logger.Instance.Log(Level.Info, $"{nameof(Login)}.{nameof(CheckPasswordExpirationDate)}", $"The parameter {nameof(SystemParameters.EnableResetPassword)} - {SystemParameters.EnableResetPassword}");
                    Logger.Instance.Log(Level.Info, $"{nameof(Login)}.{nameof(CheckPasswordExpirationDate)}", $"The parameter {nameof(SystemParameters.CheckPasswordExpirationDate)} - {SystemParameters.CheckPasswordExpirationDate}");
                    Logger.Instance.Log(Level.Info, $"{nameof(Login)}.{nameof(CheckPasswordExpirationDate)}", $"The parameter {nameof(SystemParameters.CheckPasswordExpirationLeadTimeInDays)} - {SystemParameters.CheckPasswordExpirationLeadTimeInDays}");

                    if (SystemParameters.EnableResetPassword && SystemParameters.CheckPasswordExpirationDate) {
                        DateTime expireDate = TwelveServiceLayer.Instance.GetPasswordExpireDate();

                        // An expiry equal to the default DateTime is treated as no date, and no
                        // dialog is shown.
                        if (expireDate.Date != new DateTime().Date) {
                            // Example: with a lead time of 7 days, an expiry 5 days away is
                            // earlier than now plus 7 days and shows the dialog, while one 10 days
                            // away does not.
                            if (DateTime.Now.AddDays(SystemParameters.CheckPasswordExpirationLeadTimeInDays) > expireDate) {
                                ModernDialog.ShowMessage(Translations.MessageChangePasswordProposition, $"{Translations.CaptionChangePasswordProposition} {expireDate.ToLongDateString()}", MessageBoxButton.YesNo, ParentWindow, new Action<MessageBoxResult>(result => {

                                    // Only the first button, which yields Yes, opens the
                                    // change-password flow; the other just closes the dialog.
                                    if (result != MessageBoxResult.Yes)
                                        return;

                                    Logger.Instance.Log(Level.Info, "Login.CheckPasswordExpirationDate", "An user pressed OK");
                                    ParentWindow.ChangePassword();
                                }), button1: Translations.MessageOk, button2: Translations.MessageCancel);
                            }
                        }
                    }
                } else {
                    Logger.Instance.Log(Level.Info, $"{nameof(Login)}.{nameof(CheckPasswordExpirationDate)}", $"The current version of a service - {version}, but for this functional expected  4.5.1 or more");
                }
            } catch (Exception ex) {
                Logger.Instance.Log(Level.Error, "Login.CheckPasswordExpirationDate", ex);
            }

            // Sits outside the try, so Exit is logged even after a caught exception.
            Logger.Instance.Log(Level.Info, $"{nameof(Login)}.{nameof(CheckPasswordExpirationDate)}", $"Exit");
        }
    }
}
