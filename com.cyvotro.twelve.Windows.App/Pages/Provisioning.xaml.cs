/*
 * Collects provisioning settings, either typed in or read from a webcam QR code, checks them
 * through the bound controls' validation, and then provisions a tenant on a separate thread.
 * Scanning begins when BtnScanQrClick switches to the scan panels and lists capture devices.
 * Selecting a device starts a stream whose frames pass through ScanBitmap, which fills Data from a
 * six-field code separated by ">>" and starts provisioning itself when Validate passes.
 * Provisioning downloads an XML configuration, falls back to a line-based configuration on HTTP
 * 404, installs the certificates it names and, unless single sign-on is used, a client
 * certificate, then saves the tenant as current. The shared flag _skipscanning stops decoding
 * while provisioning runs and is cleared again only on failure; progress goes to LbOutput through
 * AddToOutput, which marshals to the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Xml;
using com.cyvotro.twelve.Windows.App.Properties;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.TenantEntity;
using com.cyvotro.twelve.Windows.Data.TwelveEntity;
using com.cyvotro.twelve.Windows.Utility;
using com.cyvotro.twelve.Windows.Utility.Extensions;
using FirstFloor.ModernUI.Windows.Controls;
using ZXing;
using ZXing.Common;
using Bitmap = System.Drawing.Bitmap;
using Button = FirstFloor.ModernUI.Windows.Controls.ModernButton;
using Image = System.Windows.Controls.Image;
using ListBoxItem = System.Windows.Controls.ListBoxItem;
namespace com.cyvotro.twelve.Windows.App.Pages
{
    /// <summary>
    /// Interaction logic for Provisioning.xaml
    /// </summary>
    public partial class Provisioning
    {
        /// <summary>
        /// Tracks whether the scan panels are open; BtnScanQrClick flips it on each click and uses
        /// it to choose between preparing the device list and stopping the stream.
        /// </summary>
        private bool _webcam;
        /// <summary>
        /// Set when provisioning begins so frames are still shown but no longer decoded, which
        /// keeps a further scan from starting a second run; only a failed run resets it.
        /// </summary>
        private bool _skipscanning;
        /// <summary>
        /// Current capture stream; replaced on each webcam selection and set to null after
        /// SignalToStop when scanning is closed, when the app is started or when the window closes.
        /// </summary>
        private Utility.VideoCapture.VideoCaptureDevice _videoStream;
        /// <summary>
        /// Created on the first opening of the scan panel; ScanBitmap plays these sounds, so they
        /// must exist before a frame is decoded.
        /// </summary>
        private System.Media.SoundPlayer _beep;
        private System.Media.SoundPlayer _error;
        /// <summary>
        /// Text of the last QR result reported as bad, so the same code held in front of the camera
        /// sounds the error only once instead of on every frame.
        /// </summary>
        private string _previousResult;
        /// <summary>
        /// Message of the last exception reported by ScanBitmap; a repeat of the same message is
        /// ignored for the same reason.
        /// </summary>
        private string _previousError;

        /// <summary>
        /// Typed view of DataContext; it is null until PageLoaded assigns a new ProvisioningData.
        /// </summary>
        public ProvisioningData Data
        {
            get { return (ProvisioningData)DataContext; }
        }

        public Provisioning()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each load resets the page to its entry state: menu hidden, startup mode, fixed accent
        /// colours, only the begin button shown, output cleared, and fresh ProvisioningData built
        /// from the saved defaults.
        /// </summary>
        internal override   void PageLoaded(object sender, RoutedEventArgs e)
        {
            // Skipped while the page is unloading so the parent window is not reset on the way
            // out.
            if (IsUnloading)
            {
                return;
            }

            base.PageLoaded(sender, e);

            ParentWindow.IsMenuVisible = false;
            ParentWindow.IsStartup = true;

            ParentWindow.ProgressMessage = string.Empty;

            ParentWindow.ChangeAccentColor((Color)ColorConverter.ConvertFromString("#1BA1E2"), (Color)ColorConverter.ConvertFromString("#D1D1D1"), (Color)ColorConverter.ConvertFromString("#333333"));

            BtnBeginProvisioning.Visibility = Visibility.Visible;
            BtnStartTwelve.Visibility = Visibility.Collapsed;
            BtnBeginProvisioning.Cursor = Cursors.Hand;
            BtnBeginProvisioning.IsEnabled = true;
            CbCurrentUser.IsChecked = Settings.Default.DefaultProvisioningSingleSignOn;
            CbAnonymous.IsChecked = Settings.Default.DefaultProvisioningAnonymous;

            LbOutput.Items.Clear();

            // A tenant counts as selected as soon as at least one tenant is already provisioned.
            ParentWindow.IsTenantSelected = TenantDataLayer.Instance.ProvisionedTenants.Any();

            // The anonymous default blanks the admin credentials and the single sign-on default
            // blanks the customer user and certificate password, matching what AnonymousChecked
            // and CurrentUserChecked clear. Example: with DefaultProvisioningAnonymous true,
            // AdminUser and AdminPassword start empty whatever admin values are stored.
            DataContext = new ProvisioningData
            {
                ProvisioningUrl = Settings.Default.DefaultProvisioningUrl,
                AdminUser = Settings.Default.DefaultProvisioningAnonymous ? string.Empty :  Settings.Default.DefaultProvisioningAdminUser,
                AdminPassword =  Settings.Default.DefaultProvisioningAnonymous ? string.Empty :  Settings.Default.DefaultProvisioningAdminPassword,
                CustomerName = Settings.Default.DefaultProvisioningCustomerName,
                CustomerUser =  Settings.Default.DefaultProvisioningSingleSignOn ? string.Empty :  Settings.Default.DefaultProvisioningCustomerUser,
                CertificatePassword =  Settings.Default.DefaultProvisioningSingleSignOn ? string.Empty :  Settings.Default.DefaultProvisioningCertificatePassword,
                ProvisioningDescription = Settings.Default.ProvisioningDescription
            };
        }

        /// <summary>
        /// Switches between the manual entry panels and the QR scan panels; the opening click
        /// prepares the webcam list and the closing click stops the stream.
        /// </summary>
        private void BtnScanQrClick(object sender, RoutedEventArgs e)
        {
            // The provisioning panels take the scan panel's visibility before it is flipped, so
            // the pairs swap: if the scan panel was Collapsed, the provisioning panels become
            // Collapsed and the scan panels Visible.
            PnlProvisioningLeft.Visibility = 
                PnlProvisioningRight.Visibility = 
                    PnlScanQrLeft.Visibility;

            PnlScanQrLeft.Visibility = 
                PnlScanQrRight.Visibility = 
                    PnlScanQrLeft.Visibility == Visibility.Visible
                        ? Visibility.Collapsed
                        : Visibility.Visible;

            // Manual provisioning is allowed only while the scan panels are hidden.
            BtnBeginProvisioning.IsEnabled = PnlScanQrLeft.Visibility == Visibility.Collapsed;

            BtnScanQr.IsSelected = (PnlScanQrLeft.Visibility == Visibility.Visible);

            // On the opening click _webcam is false, so this branch sets up scanning and returns;
            // the closing click falls through to stop the stream.
            if (_webcam == false)
            {
                _webcam = true;

                try
                {
                    // The players are kept across later toggles, so each is built and loaded once
                    // per page instance.
                    if (_beep == null)
                    {
                        _beep = new System.Media.SoundPlayer(Properties.Resources.beep);
                        _beep.LoadAsync();
                    }

                    if (_error == null)
                    {
                        _error = new System.Media.SoundPlayer(Properties.Resources.error);
                        _error.LoadAsync();
                    }

                    TxtQrScanResult.Foreground = (SolidColorBrush)Application.Current.Resources["WindowText"];
                    TxtQrScanResult.Text = "Please hold your QR Code to your web camera.";

                    // Clearing the selection first makes WebCamSelectionChanged return early while
                    // the list is rebuilt.
                    CbxWebCam.SelectedIndex = -1;
                    CbxWebCam.Items.Clear();


                    // Each capture device of the category given by this GUID is added as a pair of
                    // moniker string and display name.
                    new Utility.VideoCapture.FilterInfoCollection(new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86")).OfType<Utility.VideoCapture.FilterInfo>().ToList().ForEach(f => CbxWebCam.Items.Add(new KeyValuePair<string, string>(f.MonikerString, f.Name)));

                    // Selecting the first entry raises WebCamSelectionChanged, which starts
                    // streaming from that device.
                    CbxWebCam.SelectedIndex = 0;

                    // The chooser is shown only when there is more than one device to pick from.
                    CbxWebCam.Visibility = CbxWebCam.Items.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
                }
                catch (Exception ex)
                {
                    // A setup failure is shown in red in the result text; _webcam stays true, so
                    // the next click still takes the stopping branch.
                    TxtQrScanResult.Foreground = Brushes.Red;
                    TxtQrScanResult.Text = ex.Message;
                }

                return;
            }

            // Closing the scan panels stops and drops the stream; any error from stopping is
            // ignored.
            _webcam = false;
            try
            {
                if (_videoStream != null)
                {
                    _videoStream.SignalToStop();
                    _videoStream = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts streaming from the chosen device, stopping any earlier stream first so only one
        /// feeds VideoCaptureNewFrame.
        /// </summary>
        private void WebCamSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is -1 while BtnScanQrClick rebuilds the list.
            if (CbxWebCam.SelectedIndex < 0)
            {
                return;
            }

            if (_videoStream != null)
            {
                _videoStream.SignalToStop();
            }

            _videoStream = new Utility.VideoCapture.VideoCaptureDevice((string)CbxWebCam.SelectedValue);
            // ScanBitmap reaches the controls only through Dispatcher.Invoke, so this handler does
            // not need to run on the UI thread.
            _videoStream.NewFrame += VideoCaptureNewFrame;
            _videoStream.Start();
        }

        private void VideoCaptureNewFrame(object sender, Utility.VideoCapture.NewFrameEventArgs eventArgs)
        {
            // The copies of the frame are disposed once it has been shown and scanned.
            using (var frame = (Bitmap)eventArgs.Frame.Clone())
            using (var bitmap = (Bitmap)frame.Clone())
            {
                ScanBitmap(sender, bitmap);
            }
        }

        private void ScanBitmap(object sender, Bitmap bitmap)
        {
            try
            {
                // The frame is converted and shown synchronously through Invoke, before the caller
                // disposes the bitmap.
                Dispatcher.Invoke(new Action(() => ImgWebCam.Source = bitmap.ToBitmapSource()));

                // While provisioning runs, frames are still displayed but not decoded.
                if (_skipscanning)
                {
                    return;
                }

                // A new reader decodes its own clone of the frame, which is disposed right after
                // decoding.
                var bcr = new BarcodeReader();
                Result result;
                using (var scanned = (Bitmap)bitmap.Clone())
                {
                    result = bcr.Decode(scanned);
                }

                // A frame without a code is the usual case and is passed over silently.
                if (result == null)
                {
                    return;
                }

                try
                {
                    // Text without the separator is thrown so the inner catch reports it as
                    // unexpected data.
                    if (!result.Text.Contains(">>"))
                    {
                        throw new Exception();
                    }

                    // Example: "admin>>pw>>url>>Cust>>user>>certpw" gives six parts, mapped in
                    // that order to admin user, admin password, provisioning URL, customer name,
                    // customer user and certificate password. RemoveEmptyEntries drops blank
                    // fields, so "a>>>>c>>d>>e>>f" gives five parts and is rejected.
                    var results =
                        result.Text.Split(new[]
                        {
                            ">>"
                        }, StringSplitOptions.RemoveEmptyEntries);

                    if (results.Length != 6)
                    {
                        throw new Exception();
                    }

                    // Data is bound to the form, so it is filled on the UI thread before Validate
                    // pushes the controls back to their sources and runs the binding validation on
                    // them.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        Data.AdminUser = results[0];
                        Data.AdminPassword = results[1];
                        Data.ProvisioningUrl = results[2];
                        Data.CustomerName = results[3];
                        Data.CustomerUser = results[4];
                        Data.CertificatePassword = results[5];

                        TxtQrScanResult.Foreground = Brushes.Green;
                        TxtQrScanResult.Text = "QR Code found.";

                        // Valid data starts provisioning straight away; BtnBeginProvisioningClick
                        // validates again and sets _skipscanning, so later frames are no longer
                        // decoded.
                        if (Validate())
                        {
                            _beep.Play();
                            TxtQrScanResult.Text += Environment.NewLine + "Data is valid.";

                            BtnBeginProvisioningClick(sender, new RoutedEventArgs());
                            // These returns leave only the dispatcher lambda, not ScanBitmap.
                            return;
                        }

                        // An invalid code that was already reported does not sound the error
                        // again.
                        if (_previousResult == result.Text)
                        {
                            return;
                        }

                        _previousResult = result.Text;

                        _error.Play();
                        TxtQrScanResult.Foreground = Brushes.Red;
                        TxtQrScanResult.Text += Environment.NewLine + "Data is invalid.";
                    }));
                }
                catch
                {
                    // Covers the separator and field-count checks with the same once-per-code
                    // rule; here the sound plays before the message is shown.
                    if (_previousResult == result.Text)
                    {
                        return;
                    }

                    _previousResult = result.Text;

                    _error.Play();

                    Dispatcher.Invoke(new Action(() =>
                    {
                        TxtQrScanResult.Foreground = Brushes.Red;
                        TxtQrScanResult.Text = "QR Code found.";

                        TxtQrScanResult.Text += Environment.NewLine + "Data it is not as expected.";
                    }));
                }
            }
            catch (Exception ex)
            {
                // Any other failure, for example while displaying or decoding, is reported once
                // per distinct message.
                if (_previousError == ex.Message)
                {
                    return;
                }

                _previousError = ex.Message;

                _error.Play();
                Dispatcher.Invoke(new Action(() =>
                {
                    TxtQrScanResult.Foreground = Brushes.Red;
                    TxtQrScanResult.Text = ex.Message;
                }));
            }
        }

        /// <summary>
        /// Validates, locks the buttons and swaps in the output list, then runs the whole
        /// provisioning on a new thread so the window stays responsive; the thread reads the form
        /// through the dispatcher and reports through AddToOutput.
        /// </summary>
        private void BtnBeginProvisioningClick(object sender, RoutedEventArgs e)
        {
            if (!Validate())
            {
                return;
            }

            // Set before the thread starts so frames arriving meanwhile are not decoded into a
            // second run.
            _skipscanning = true;

            ParentWindow.IsProgressActive = true;
            BtnBeginProvisioning.IsEnabled = BtnScanQr.IsEnabled = false;
            BtnBeginProvisioning.Cursor = BtnScanQr.Cursor = Cursors.Wait;
            // The output list takes the place of the border so progress lines can be seen.
            BdOutput.Visibility  = Visibility.Hidden;
            LbOutput.Visibility  = Visibility.Visible;
            Cursor = Cursors.Wait;

            new Thread(() =>
            {
                ProvisioningData data = null;
                var usecurrentuser = false;

                // The form values are read on the UI thread; the thread then works on the same
                // ProvisioningData object that the page is bound to.
                Dispatcher.Invoke(new Action(() =>
                {
                    data = Data;
                    usecurrentuser = CbCurrentUser.IsChecked == true;
                }));

                try
                {
                    // The admin user is split into name and domain, with the default domain
                    // setting passed to ExtractDomain; the download object is disposed when this
                    // block ends, on success or failure.
                    using (var download =
                        new Download(User.ExtractUsername(data.AdminUser),
                            data.AdminPassword,
                            User.ExtractDomain(data.AdminUser, null, Settings.Default.DefaultDomain)))
                    {
                        // With single sign-on the customer user becomes the current Windows
                        // account name, and no client certificate is fetched later.
                        if (usecurrentuser)
                        {
                            data.CustomerUser = System.Security.Principal.WindowsIdentity.GetCurrent()?.Name;
                        }

                        AddToOutput(@"Creating Tenant: {0}", data.CustomerName);

                        // SaveChanges below is reached only when every download and install step
                        // succeeds.
                        var tenant = TenantDataLayer.Instance.GetTenant(data.CustomerName, data.CustomerUser, true);

                        XmlDocument configXmlDoc = null;
                        string[] config = null;

                        // The XML configuration is tried first; a 404 switches to the older
                        // line-based file, and any other web error ends provisioning through the
                        // outer catch.
                        try
                        {
                            AddToOutput("Downloading xml configuration file: {0}", download.BuiltConfigurationUrl(data.ProvisioningUrl, data.CustomerName, true).AbsolutePath);
                            configXmlDoc = download.GetXmlConfiguration(data.ProvisioningUrl, data.CustomerName);
                        }
                        catch (WebException wex)
                        {
                            // Response is null when no HTTP response arrived, so the comparison
                            // fails and the error is rethrown.
                            if (((HttpWebResponse)wex.Response)?.StatusCode == HttpStatusCode.NotFound)
                            {
                                AddToOutput("Xml configuration file not found.\r\nDownloading configuration file: {0}", download.BuiltConfigurationUrl(data.ProvisioningUrl, data.CustomerName, false).AbsolutePath);
                                config = download.GetConfiguration(data.ProvisioningUrl, data.CustomerName);
                            }
                            else
                            {
                                throw;
                            }
                        }

                        // Defaults kept when the XML file lacks these elements or when the
                        // line-based file is used.
                        tenant.AuthenticationMethod = "ntlm";
                        tenant.IdentificationField = "UniqueId";

                        if (configXmlDoc != null)
                        {
                            // Only the first element of each name is used and empty elements are
                            // skipped, except webServiceUrl, which must exist and be non-empty.
                            // Tags are handled in this order, so the domain and service URL are
                            // applied before any certificate is downloaded.
                            foreach (var tagName in new[] { "defaultDomain", "webServiceUrl", "addressCAUrl1", "addressCAUrl2", "addressCAUrl3", "authenticationMethod", "identificationField" })
                            {
                                var nodes = configXmlDoc.GetElementsByTagName(tagName);

                                if (tagName == "webServiceUrl" && nodes.Count == 0)
                                {
                                    throw new Exception("Not enough lines in configuration file. Check the file on the server.");
                                }

                                if (nodes.Count != 0)
                                {
                                    var element = nodes[0].InnerText;

                                    if (tagName == "webServiceUrl" && string.IsNullOrEmpty(element))
                                    {
                                        throw new Exception("Not enough lines in configuration file. Check the file on the server.");
                                    }

                                    if (!string.IsNullOrEmpty(element))
                                    {
                                        switch (tagName)
                                        {
                                            case "defaultDomain":
                                                tenant.DefaultDomain = element;
                                                AddToOutput("Received default domain: {0}", tenant.DefaultDomain);
                                                break;
                                            case "webServiceUrl":
                                                tenant.ServiceUrl = element;
                                                AddToOutput("Received web service url: {0}", tenant.ServiceUrl);
                                                break;
                                            case "authenticationMethod":
                                                tenant.AuthenticationMethod = element;
                                                AddToOutput("Received authentication method: {0}", tenant.AuthenticationMethod);
                                                break;
                                            case "identificationField":
                                                tenant.IdentificationField = element;
                                                AddToOutput("Received identification field: {0}", tenant.IdentificationField);
                                                break;
                                            // The first CA address is installed as a root
                                            // certificate; the second and third as intermediates,
                                            // stored as RootCa2 and RootCa3.
                                            case "addressCAUrl1":
                                                {
                                                    AddToOutput("Downloading root certificate: {0}", element);
                                                    var cadata = download.GetCertificate(element);
                                                    AddToOutput("Installing root certificate");
                                                    Certificate.InstallRootCertificate(cadata);
                                                    tenant.RootCa1 = cadata;
                                                }
                                                break;
                                            case "addressCAUrl2":
                                            case "addressCAUrl3":
                                                {
                                                    AddToOutput("Downloading intermediate certificate: {0}", element);
                                                    var cadata = download.GetCertificate(element);
                                                    AddToOutput("Installing intermediate certificate");
                                                    Certificate.InstallIntermediateCertificate(cadata);

                                                    if (tagName == "addressCAUrl2")
                                                    {
                                                        tenant.RootCa2 = cadata;
                                                    }
                                                    else if (tagName == "addressCAUrl3")
                                                    {
                                                        tenant.RootCa3 = cadata;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        // old configuration files
                        else if (config != null)
                        {
                            // An empty file is rejected; line one is the service URL, line two the
                            // root certificate address and later lines intermediate addresses.
                            if (config.Length < 1)
                            {
                                throw new Exception("Not enough lines in configuration file. Check the file on the server.");
                            }

                            tenant.ServiceUrl = config[0];

                            AddToOutput("Received web service url: {0}", tenant.ServiceUrl);

                            if (config.Length >= 2)
                            {
                                AddToOutput("Downloading root certificate: {0}", config[1]);
                                var cadata = download.GetCertificate(config[1]);
                                AddToOutput("Installing root certificate");
                                Certificate.InstallRootCertificate(cadata);
                                tenant.RootCa1 = cadata;

                                // Example: with five lines, line three becomes RootCa2 and line
                                // four RootCa3, while line five is downloaded and installed but
                                // not stored on the tenant. An empty intermediate line is skipped
                                // but still uses up its index.
                                var others = config.Skip(2).ToArray();

                                for (var index = 0; index < others.Length; index++)
                                {
                                    var ca = others[index];

                                    if (!string.IsNullOrEmpty(ca))
                                    {
                                        AddToOutput("Downloading intermediate certificate: {0}", ca);
                                        var intermediateData = download.GetCertificate(ca);
                                        AddToOutput("Installing intermediate certificate");
                                        Certificate.InstallIntermediateCertificate(intermediateData);

                                        if (index == 0)
                                        {
                                            tenant.RootCa2 = intermediateData;
                                        }
                                        else if (index == 1)
                                        {
                                            tenant.RootCa3 = intermediateData;
                                        }
                                    }
                                }
                            }
                        }

                        // Only tenants without single sign-on get a client certificate; its
                        // installed identity, the password and the raw data are stored on the
                        // tenant.
                        if (!usecurrentuser)
                        {
                            AddToOutput("Downloading client certificate: {0}", download.BuiltClientCertificateUrl(data.ProvisioningUrl, data.CustomerName, data.CustomerUser));
                            var cdata =
                                download.GetClientCertificate(data.ProvisioningUrl,
                                    data.CustomerName,
                                    data.CustomerUser);
                            AddToOutput("Installing client certificate");
                            tenant.ClientIdentity = Certificate.InstallClientCertificate(cdata, data.CertificatePassword);
                            tenant.ClientPassword = data.CertificatePassword;
                            tenant.ClientCertificate = cdata;
                        }

                        // The saved tenant becomes current, which BtnStartTwelveClick reads to
                        // choose between login and single sign-on.
                        tenant.IsSingleSignOn = usecurrentuser;
                        tenant.Username = data.CustomerUser;
                        tenant.ProvisioningComplete = true;
                        tenant.ProvisioningDate = DateTime.Now;
                        TenantDataLayer.Instance.SaveChanges();

                        TenantDataLayer.Instance.CurrentTenant = tenant;
                        AddToOutput(@"Provisioning complete.");
                    }

                    // On success only the start button remains; _skipscanning stays set, so
                    // scanning cannot start provisioning again.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        BtnBeginProvisioning.Visibility = BtnScanQr.Visibility = Visibility.Collapsed;
                        BtnStartTwelve.Visibility = Visibility.Visible;
                    }));
                }
                catch (Exception ex)
                {
                    // The exception and its inner chain are listed, then scanning resumes and the
                    // buttons return; manual start is enabled again only while the scan panel is
                    // hidden.
                    AddToOutput(ex);
                    AddToOutput("Provisioning failed. Check setting and restart the provisioning process.");
                    Dispatcher.Invoke(new Action(() =>
                    {
                        _skipscanning = false;

                        BtnBeginProvisioning.Cursor = BtnScanQr.Cursor = Cursors.Hand;
                        BtnBeginProvisioning.IsEnabled = PnlScanQrLeft.Visibility == Visibility.Collapsed;
                        BtnScanQr.IsEnabled = true;
                    }));
                }

                // Runs after both success and failure to clear the wait cursor and the progress
                // indicator.
                Dispatcher.Invoke(new Action(() =>
                {
                    Cursor = null;
                    ParentWindow.IsProgressActive = false;
                }));

            }).Start();
        }

        /// <summary>
        /// Stops the capture stream, marks a tenant as selected, then sends tenants without single
        /// sign-on to the login page and signs the others in directly.
        /// </summary>
        private void BtnStartTwelveClick(object sender, RoutedEventArgs e)
        {
            if (_videoStream != null)
            {
                _videoStream.SignalToStop();
            }

            _videoStream = null;

            ParentWindow.IsTenantSelected = true;

            // Any value other than true leads to the login page.
            if (TenantDataLayer.Instance.CurrentTenant.IsSingleSignOn != true)
            {
                ParentWindow.ContentSource = new Uri("Pages/Login.xaml", UriKind.Relative);
                return;
            }

            ParentWindow.IsLoggedIn = true;
            ParentWindow.DoSingleSignOn();
        }

        /// <summary>
        /// Logs at debug level and appends a line to LbOutput on the UI thread, selecting and
        /// scrolling to it so the latest step stays in view; Invoke lets the provisioning thread
        /// call this.
        /// </summary>
        private void AddToOutput(string text)
        {
            Logger.Instance.Log(Level.Debug, "Provisioning", text);
            Dispatcher.Invoke(new Action(() =>
            {
                LbOutput.SelectedIndex = LbOutput.Items.Add(new ListBoxItem
                {
                    Content = text
                });

                LbOutput.ScrollIntoView(LbOutput.SelectedItem);
            }));
        }
        private void AddToOutput(string format, params object[] args)
        {
            // Uses string.Format, so a stray brace in the format text throws FormatException.
            AddToOutput(string.Format(format, args));
        }

        /// <summary>
        /// Logs the exception as an error, shows its message in red, then recurses into
        /// InnerException so each nested cause gets its own line, outermost first.
        /// </summary>
        private void AddToOutput(Exception ex)
        {
            Logger.Instance.Log(Level.Error, "Provisioning", ex);
            Dispatcher.Invoke(new Action(() =>
            {
                LbOutput.SelectedIndex = LbOutput.Items.Add(new ListBoxItem
                {
                    Content = string.Format(@"Error: {0}", ex.Message),
                    Foreground = Brushes.Red
                });
                LbOutput.ScrollIntoView(LbOutput.SelectedItem);
            }));

            if (ex.InnerException != null)
            {
                AddToOutput(ex.InnerException);
            }
        }

        /// <summary>
        /// Pushes each relevant bound control into its source so the binding validation runs now,
        /// then reports whether any has an error; every checked field is updated even after one
        /// fails, so all invalid fields are marked at once.
        /// </summary>
        private bool Validate()
        {
            var valid = true;
            
            // Admin credentials are checked only when not anonymous, and the customer user and
            // certificate password only when not using the current user.
            if (CbAnonymous.IsChecked != true)
            {
                TbAdminUser.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                if (Validation.GetHasError(TbAdminUser))
                {
                    valid = false;
                }

                // PasswordBox.Password cannot be bound, so the attached BoundPassword property
                // carries the binding.
                PbAdminPassword.GetBindingExpression(Windows.Utility.Assistants.PasswordBoxAssistant.BoundPassword)?.UpdateSource();
                if (Validation.GetHasError(PbAdminPassword))
                {
                    valid = false;
                }
            }

            TbProvisioningUrl.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            if (Validation.GetHasError(TbProvisioningUrl))
            {
                valid = false;
            }

            TbCustomerName.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            if (Validation.GetHasError(TbCustomerName))
            {
                valid = false;
            }

            if (CbCurrentUser.IsChecked != true)
            {
                TbCustomerUser.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                if (Validation.GetHasError(TbCustomerUser))
                {
                    valid = false;
                }

                PbCertificatePassword.GetBindingExpression(Windows.Utility.Assistants.PasswordBoxAssistant.BoundPassword)?.UpdateSource();
                if (Validation.GetHasError(PbCertificatePassword))
                {
                    valid = false;
                }
            }

            return valid;
        }

        /// <summary>
        /// Links on the page go through the parent window's link navigator; Handled stops the
        /// default navigation.
        /// </summary>
        private void Navigate(object sender, RequestNavigateEventArgs e)
        {
            ParentWindow.LinkNavigator.Navigate(e.Uri, ParentWindow);
            e.Handled = true;
        }

        /// <summary>
        /// Ticking single sign-on clears the customer user and certificate password and their
        /// validation errors, since Validate stops checking them; unticking changes nothing.
        /// </summary>
        private void CurrentUserChecked(object sender, RoutedEventArgs e)
        {
            if (CbCurrentUser.IsChecked != true)
            {
                return;
            }

            TbCustomerUser.Text = string.Empty;

            Validation.ClearInvalid(TbCustomerUser.GetBindingExpression(TextBox.TextProperty));

            PbCertificatePassword.Password = string.Empty;

            Validation.ClearInvalid(PbCertificatePassword.GetBindingExpression(Windows.Utility.Assistants.PasswordBoxAssistant.BoundPassword));
        }

        /// <summary>
        /// Ticking anonymous clears the admin credentials and their validation errors in the same
        /// way.
        /// </summary>
        private void AnonymousChecked(object sender, RoutedEventArgs e)
        {
            if (CbAnonymous.IsChecked != true)
            {
                return;
            }

            TbAdminUser.Text = string.Empty;

            Validation.ClearInvalid(TbAdminUser.GetBindingExpression(TextBox.TextProperty));

            PbAdminPassword.Password = string.Empty;

            Validation.ClearInvalid(PbAdminPassword.GetBindingExpression(Windows.Utility.Assistants.PasswordBoxAssistant.BoundPassword));
        }

        /// <summary>
        /// The capture stream is stopped before the base closing logic runs.
        /// </summary>
        internal override void WindowClosing(object sender, CancelEventArgs e)
        {
            if (_videoStream != null)
            {
                _videoStream.SignalToStop();
            }

            _videoStream = null;

            base.WindowClosing(sender, e);
        }

        private void BdOutputOnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Marking the event handled keeps the context menu from opening on the output border.
            e.Handled = true;
        }
    }
}
