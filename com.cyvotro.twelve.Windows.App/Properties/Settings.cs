/*
 * Gives typed access to the App's settings through one shared instance built from
 * ApplicationSettingsBase. Each property reads or writes the base indexer under its own name, and
 * ApplicationSettingsBase turns the default attribute's string into the property's type when no
 * stored value exists. The user-scoped properties have setters and keep what is assigned for the
 * current user. The application-scoped ones are read-only here and can change only through the
 * config file. Values are loaded on the first read of any property.
 */
namespace com.cyvotro.twelve.Windows.App.Properties
{
    /// <summary>
    /// The App's settings: user settings (saved per user) and application settings, whose
    /// values come from the config file or the defaults below. The provisioning address points
    /// at the provisioning stand-in of stubs/TwelveServer on this machine.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that property reads and writes from several threads
        /// go through the base class's lock. The static initializer builds it once, so every caller
        /// of Default shares one instance and one set of loaded values.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// A user-scoped setting: a setter changes only the value in memory, and it is written to
        /// the user's settings store when Save is called on Default. The indexer key must match the
        /// property name exactly, because ApplicationSettingsBase finds the setting by the property
        /// of that name; a misspelt key throws SettingsPropertyNotFoundException instead of
        /// returning a default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpdateSettings
        {
            // The default string "True" is converted to a bool, so the unboxing cast holds. A
            // stored value of another type would make it throw InvalidCastException.
            get { return (bool)this["UpdateSettings"]; }
            set { this["UpdateSettings"] = value; }
        }

        /// <summary>
        /// The default "System" is converted by the enum's type converter, which parses the member
        /// name, so the first read gives Languages.System. Renaming that enum member would make
        /// this default fail to load.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("System")]
        public global::com.cyvotro.twelve.Windows.Data.Helper.Languages Language
        {
            get { return (global::com.cyvotro.twelve.Windows.Data.Helper.Languages)this["Language"]; }
            // Assigning a value here changes the language for the current user only. The value is
            // kept once Save is called on Default.
            set { this["Language"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoSyncOnStartup
        {
            get { return (bool)this["AutoSyncOnStartup"]; }
            set { this["AutoSyncOnStartup"] = value; }
        }

        /// <summary>
        /// Application-scoped settings have no setter, and ApplicationSettingsBase does not save
        /// them. Their values come from the application's config file, or from the default
        /// attribute when the config file has none.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CurrentUser")]
        public string ProtectionScope
        {
            get { return (string)this["ProtectionScope"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SkipServerCertificateValidation
        {
            get { return (bool)this["SkipServerCertificateValidation"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public int NotificationTimeout
        {
            get { return (int)this["NotificationTimeout"]; }
        }

        /// <summary>
        /// The default "00:05:00" is parsed as hours:minutes:seconds, so the first read gives a
        /// TimeSpan of five minutes. A config value has to be in a format TimeSpan can parse, or
        /// loading the setting fails.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00:05:00")]
        public global::System.TimeSpan SyncSendTimeout
        {
            // The unboxing cast works because the setting's type is TimeSpan, taken from the
            // property's declared type.
            get { return (global::System.TimeSpan)this["SyncSendTimeout"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int ChecksumCheckRetry
        {
            get { return (int)this["ChecksumCheckRetry"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ExtractInitialAnnotations
        {
            get { return (bool)this["ExtractInitialAnnotations"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WebServiceAvailableCheck
        {
            get { return (bool)this["WebServiceAvailableCheck"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SaveBookmarkInDocument
        {
            get { return (bool)this["SaveBookmarkInDocument"]; }
        }

        /// <summary>
        /// When the default attribute holds an empty string, the first read gives an empty string,
        /// unless the config file supplies a value.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultDomain
        {
            get { return (string)this["DefaultDomain"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TechnicalSupportMail
        {
            get { return (string)this["TechnicalSupportMail"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TechnicalSupportPhone
        {
            get { return (string)this["TechnicalSupportPhone"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DefaultProvisioningSingleSignOn
        {
            get { return (bool)this["DefaultProvisioningSingleSignOn"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DefaultProvisioningAnonymous
        {
            get { return (bool)this["DefaultProvisioningAnonymous"]; }
        }

        /// <summary>
        /// The default is read as a plain string. It is not parsed or checked here, so each caller
        /// must deal with an address it cannot use.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:8080")]
        public string DefaultProvisioningUrl
        {
            get { return (string)this["DefaultProvisioningUrl"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultProvisioningAdminUser
        {
            get { return (string)this["DefaultProvisioningAdminUser"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultProvisioningAdminPassword
        {
            get { return (string)this["DefaultProvisioningAdminPassword"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultProvisioningCustomerName
        {
            get { return (string)this["DefaultProvisioningCustomerName"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultProvisioningCustomerUser
        {
            get { return (string)this["DefaultProvisioningCustomerUser"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultProvisioningCertificatePassword
        {
            get { return (string)this["DefaultProvisioningCertificatePassword"]; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProvisioningDescription
        {
            // A config file entry overrides this default at load time, without any change to the
            // code.
            get { return (string)this["ProvisioningDescription"]; }
        }
    }
}
