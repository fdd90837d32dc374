/*
 * Maps one row of the tenant table to properties that announce their changes, so a tenant can be
 * stored through the data layer and bound in the user interface. Each mapped property wraps a
 * private field. Its setter compares the new value with the field and returns early when they are
 * equal; otherwise it stores the value and calls the inherited OnPropertyChanged with the
 * property's own name. The comparison depends on the type: ordinal for strings, by value for
 * numbers, flags and dates, and by reference for byte arrays and the translation collection.
 * DisplayName is derived from VisibleName and Name and is not stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace com.cyvotro.twelve.Windows.Data.TenantEntity
{
    /// <summary>
    /// A provisioned mandate: the organisation's service, branding, login state, client
    /// certificates and the location and wrapped key of its twelve store.
    /// </summary>
    [Table("tenant")]
    public class Tenant : TenantEntityBase
    {
        #region Private Members

        /// <summary>
        /// Stays 0, the default of int, until a value is assigned, such as the key the database
        /// generates for the identity column when the row is inserted.
        /// </summary>
        private int _id;
        private string _name;
        private string _visibleName;
        private string _username;
        private string _passwordHash;
        /// <summary>
        /// The wrong-password count and the allowed attempts below are independent ints; nothing in
        /// this class keeps the count within the allowed number or at or above zero.
        /// </summary>
        private int _wrongPasswordCount;
        private int _allowedLoginAttempts;
        private string _accentColor;
        private string _textColor;
        private string _loginAccentColor;
        private string _loginTextColor;
        private string _documentTextColor;
        private string _loginHelpText;
        private string _loginWelcome;
        /// <summary>
        /// Byte array fields hold the very array a caller assigns, without a copy, so writing into
        /// that array later changes the tenant's value without any change notification.
        /// </summary>
        private byte[] _blueLine;
        private byte[] _icon;
        private byte[] _iconHomeScreen;
        private byte[] _backgroundHomeScreen;
        private string _supportCaption;
        private string _supportPhone;
        private string _supportEmail;
        private string _secretariatCaption;
        private string _secretariatPhone;
        private string _secretariatEmail;
        private string _pushServiceEndpoint;
        private string _serviceUrl;
        private string _authenticationMethod;
        private string _identificationField;
        private string _defaultDomain;
        /// <summary>
        /// Nullable flags have three states, and null is not equal to false, so setting false over
        /// null counts as a change and raises the event.
        /// </summary>
        private bool? _isSingleSignOn;
        private bool? _provisioningComplete;
        /// <summary>
        /// A nullable date is compared with DateTime equality, which looks only at ticks. Assigning
        /// the same instant with another DateTimeKind is therefore treated as no change and keeps
        /// the old Kind.
        /// </summary>
        private DateTime? _provisioningDate;
        private bool? _enableCalendarExport;
        private string _clientIdentity;
        private string _clientPassword;
        private byte[] _clientCertificate;
        private byte[] _rootCa1;
        private byte[] _rootCa2;
        private byte[] _rootCa3;
        private string _databasePath;
        private string _databaseKey;
        private bool _databaseCreated;
        /// <summary>
        /// Starts as an empty list, so a new tenant's Translations is never null unless null is
        /// assigned through the setter.
        /// </summary>
        private ICollection<Translation> _translations = new List<Translation>();

        #endregion // Private Members

        #region Interface

        /// <summary>
        /// The Identity option lets the database choose this value on insert. The Translations
        /// helper deletes and loads translation rows whose IdTenant equals this key, so a tenant's
        /// texts are found only through this value.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("idtenant")]
        public override int Id
        {
            get { return _id; }
            set
            {
                // Assigning the current value, for example 5 over 5, returns here and raises
                // nothing; only a different value is stored and announced.
                if (_id == value)
                    return;
                _id = value;
                // The property name is passed as a string literal, so a renamed property needs
                // this literal changed too, or listeners watching the name stop hearing about it;
                // the other setters follow the same pattern.
                OnPropertyChanged("Id");
            }
        }

        [Column("name")]
        public string Name
        {
            get { return _name; }
            set
            {
                // Ordinal comparison is case-sensitive and ignores culture: "Board" over "board"
                // is a change, and so is an empty string over null, while null over null is not.
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        [Column("visiblename")]
        public string VisibleName
        {
            get { return _visibleName; }
            set
            {
                // DisplayName falls back to Name when this is null, empty or whitespace only, so "
                // " shows Name. This setter raises only "VisibleName", so listeners of DisplayName
                // are not told when it changes.
                if (string.Equals(_visibleName, value, StringComparison.Ordinal))
                    return;
                _visibleName = value;
                OnPropertyChanged("VisibleName");
            }
        }

        [Column("username")]
        public string Username
        {
            get { return _username; }
            set
            {
                if (string.Equals(_username, value, StringComparison.Ordinal))
                    return;
                _username = value;
                OnPropertyChanged("Username");
            }
        }

        /// <summary>
        /// Stored and compared ordinally exactly as given; this class computes no hash itself.
        /// </summary>
        [Column("passwordhash")]
        public string PasswordHash
        {
            get { return _passwordHash; }
            set
            {
                if (string.Equals(_passwordHash, value, StringComparison.Ordinal))
                    return;
                _passwordHash = value;
                OnPropertyChanged("PasswordHash");
            }
        }

        [Column("wrongpasswordcount")]
        public int WrongPasswordCount
        {
            get { return _wrongPasswordCount; }
            set
            {
                // The static Equals boxes both ints and compares their values, so 3 over 3 returns
                // early just as the string setters do.
                if (Equals(_wrongPasswordCount, value))
                    return;
                _wrongPasswordCount = value;
                OnPropertyChanged("WrongPasswordCount");
            }
        }

        [Column("allowedloginattempts")]
        public int AllowedLoginAttempts
        {
            get { return _allowedLoginAttempts; }
            set
            {
                // Any int is accepted here, including 0 and negatives; no limit is checked in this
                // class.
                if (Equals(_allowedLoginAttempts, value))
                    return;
                _allowedLoginAttempts = value;
                OnPropertyChanged("AllowedLoginAttempts");
            }
        }

        [Column("accentcolor")]
        public string AccentColor
        {
            get { return _accentColor; }
            set
            {
                // Colours are kept as plain strings; their format is not parsed or checked here.
                if (string.Equals(_accentColor, value, StringComparison.Ordinal))
                    return;
                _accentColor = value;
                OnPropertyChanged("AccentColor");
            }
        }

        [Column("textcolor")]
        public string TextColor
        {
            get { return _textColor; }
            set
            {
                if (string.Equals(_textColor, value, StringComparison.Ordinal))
                    return;
                _textColor = value;
                OnPropertyChanged("TextColor");
            }
        }

        [Column("loginaccentcolor")]
        public string LoginAccentColor
        {
            get { return _loginAccentColor; }
            set
            {
                if (string.Equals(_loginAccentColor, value, StringComparison.Ordinal))
                    return;
                _loginAccentColor = value;
                OnPropertyChanged("LoginAccentColor");
            }
        }

        [Column("logintextcolor")]
        public string LoginTextColor
        {
            get { return _loginTextColor; }
            set
            {
                if (string.Equals(_loginTextColor, value, StringComparison.Ordinal))
                    return;
                _loginTextColor = value;
                OnPropertyChanged("LoginTextColor");
            }
        }

        [Column("documenttextcolor")]
        public string DocumentTextColor
        {
            get { return _documentTextColor; }
            set
            {
                if (string.Equals(_documentTextColor, value, StringComparison.Ordinal))
                    return;
                _documentTextColor = value;
                OnPropertyChanged("DocumentTextColor");
            }
        }

        [Column("loginhelptext")]
        public string LoginHelpText
        {
            get { return _loginHelpText; }
            set
            {
                if (string.Equals(_loginHelpText, value, StringComparison.Ordinal))
                    return;
                _loginHelpText = value;
                OnPropertyChanged("LoginHelpText");
            }
        }

        [Column("loginwelcome")]
        public string LoginWelcome
        {
            get { return _loginWelcome; }
            set
            {
                if (string.Equals(_loginWelcome, value, StringComparison.Ordinal))
                    return;
                _loginWelcome = value;
                OnPropertyChanged("LoginWelcome");
            }
        }

        [Column("blueline")]
        public byte[] BlueLine
        {
            get { return _blueLine; }
            set
            {
                // For arrays Equals compares references. A new array with the same bytes counts as
                // a change and raises the event, while the same array instance returns early even
                // if its content was changed.
                if (Equals(_blueLine, value))
                    return;
                _blueLine = value;
                OnPropertyChanged("BlueLine");
            }
        }

        [Column("icon")]
        public byte[] Icon
        {
            get { return _icon; }
            set
            {
                if (Equals(_icon, value))
                    return;
                _icon = value;
                OnPropertyChanged("Icon");
            }
        }

        [Column("iconhomescreen")]
        public byte[] IconHomeScreen
        {
            get { return _iconHomeScreen; }
            set
            {
                if (Equals(_iconHomeScreen, value))
                    return;
                _iconHomeScreen = value;
                OnPropertyChanged("IconHomeScreen");
            }
        }

        [Column("backgroundhomescreen")]
        public byte[] BackgroundHomeScreen
        {
            get { return _backgroundHomeScreen; }
            set
            {
                if (Equals(_backgroundHomeScreen, value))
                    return;
                _backgroundHomeScreen = value;
                OnPropertyChanged("BackgroundHomeScreen");
            }
        }

        [Column("supportcaption")]
        public string SupportCaption
        {
            get { return _supportCaption; }
            set
            {
                if (string.Equals(_supportCaption, value, StringComparison.Ordinal))
                    return;
                _supportCaption = value;
                OnPropertyChanged("SupportCaption");
            }
        }

        [Column("supportphone")]
        public string SupportPhone
        {
            get { return _supportPhone; }
            set
            {
                if (string.Equals(_supportPhone, value, StringComparison.Ordinal))
                    return;
                _supportPhone = value;
                OnPropertyChanged("SupportPhone");
            }
        }

        [Column("supportemail")]
        public string SupportEmail
        {
            get { return _supportEmail; }
            set
            {
                if (string.Equals(_supportEmail, value, StringComparison.Ordinal))
                    return;
                _supportEmail = value;
                OnPropertyChanged("SupportEmail");
            }
        }

        [Column("secretariatcaption")]
        public string SecretariatCaption
        {
            get { return _secretariatCaption; }
            set
            {
                if (string.Equals(_secretariatCaption, value, StringComparison.Ordinal))
                    return;
                _secretariatCaption = value;
                OnPropertyChanged("SecretariatCaption");
            }
        }

        [Column("secretariatphone")]
        public string SecretariatPhone
        {
            get { return _secretariatPhone; }
            set
            {
                if (string.Equals(_secretariatPhone, value, StringComparison.Ordinal))
                    return;
                _secretariatPhone = value;
                OnPropertyChanged("SecretariatPhone");
            }
        }

        [Column("secretariatemail")]
        public string SecretariatEmail
        {
            get { return _secretariatEmail; }
            set
            {
                if (string.Equals(_secretariatEmail, value, StringComparison.Ordinal))
                    return;
                _secretariatEmail = value;
                OnPropertyChanged("SecretariatEmail");
            }
        }

        [Column("pushserviceendpoint")]
        public string PushServiceEndpoint
        {
            get { return _pushServiceEndpoint; }
            set
            {
                if (string.Equals(_pushServiceEndpoint, value, StringComparison.Ordinal))
                    return;
                _pushServiceEndpoint = value;
                OnPropertyChanged("PushServiceEndpoint");
            }
        }

        /// <summary>
        /// Kept as a string; it is not parsed into a URI or validated when set.
        /// </summary>
        [Column("serviceurl")]
        public string ServiceUrl
        {
            get { return _serviceUrl; }
            set
            {
                if (string.Equals(_serviceUrl, value, StringComparison.Ordinal))
                    return;
                _serviceUrl = value;
                OnPropertyChanged("ServiceUrl");
            }
        }

        [Column("authenticationmethod")]
        public string AuthenticationMethod
        {
            get { return _authenticationMethod; }
            set
            {
                if (string.Equals(_authenticationMethod, value, StringComparison.Ordinal))
                    return;
                _authenticationMethod = value;
                OnPropertyChanged("AuthenticationMethod");
            }
        }

        [Column("identificationfield")]
        public string IdentificationField
        {
            get { return _identificationField; }
            set
            {
                if (string.Equals(_identificationField, value, StringComparison.Ordinal))
                    return;
                _identificationField = value;
                OnPropertyChanged("IdentificationField");
            }
        }

        [Column("defaultdomain")]
        public string DefaultDomain
        {
            get { return _defaultDomain; }
            set
            {
                if (string.Equals(_defaultDomain, value, StringComparison.Ordinal))
                    return;
                _defaultDomain = value;
                OnPropertyChanged("DefaultDomain");
            }
        }

        [Column("issinglesignon")]
        public bool? IsSingleSignOn
        {
            get { return _isSingleSignOn; }
            set
            {
                if (Equals(_isSingleSignOn, value))
                    return;
                _isSingleSignOn = value;
                OnPropertyChanged("IsSingleSignOn");
            }
        }

        [Column("provisioningcomplete")]
        public bool? ProvisioningComplete
        {
            get { return _provisioningComplete; }
            set
            {
                // Example: null over null and true over true return early; true over null, or true
                // over false, stores the value and raises "ProvisioningComplete".
                if (Equals(_provisioningComplete, value))
                    return;
                _provisioningComplete = value;
                OnPropertyChanged("ProvisioningComplete");
            }
        }

        [Column("provisioningdate")]
        public DateTime? ProvisioningDate
        {
            get { return _provisioningDate; }
            set
            {
                // A date over null, or null over a date, is always a change; two dates are equal
                // only when their ticks match.
                if (Equals(_provisioningDate, value))
                    return;
                _provisioningDate = value;
                OnPropertyChanged("ProvisioningDate");
            }
        }

        [Column("enablecalendarexport")]
        public bool? EnableCalendarExport
        {
            get { return _enableCalendarExport; }
            set
            {
                if (Equals(_enableCalendarExport, value))
                    return;
                _enableCalendarExport = value;
                OnPropertyChanged("EnableCalendarExport");
            }
        }

        [Column("clientidentity")]
        public string ClientIdentity
        {
            get { return _clientIdentity; }
            set
            {
                if (string.Equals(_clientIdentity, value, StringComparison.Ordinal))
                    return;
                _clientIdentity = value;
                OnPropertyChanged("ClientIdentity");
            }
        }

        [Column("clientpassword")]
        public string ClientPassword
        {
            get { return _clientPassword; }
            set
            {
                // The value is stored exactly as given; no transformation is applied before it
                // reaches the column.
                if (string.Equals(_clientPassword, value, StringComparison.Ordinal))
                    return;
                _clientPassword = value;
                OnPropertyChanged("ClientPassword");
            }
        }

        [Column("clientcertificate")]
        public byte[] ClientCertificate
        {
            get { return _clientCertificate; }
            set
            {
                if (Equals(_clientCertificate, value))
                    return;
                _clientCertificate = value;
                OnPropertyChanged("ClientCertificate");
            }
        }

        [Column("rootca1")]
        public byte[] RootCa1
        {
            get { return _rootCa1; }
            set
            {
                // The three root certificate columns are independent; each is set, compared by
                // reference and announced on its own.
                if (Equals(_rootCa1, value))
                    return;
                _rootCa1 = value;
                OnPropertyChanged("RootCa1");
            }
        }

        [Column("rootca2")]
        public byte[] RootCa2
        {
            get { return _rootCa2; }
            set
            {
                if (Equals(_rootCa2, value))
                    return;
                _rootCa2 = value;
                OnPropertyChanged("RootCa2");
            }
        }

        [Column("rootca3")]
        public byte[] RootCa3
        {
            get { return _rootCa3; }
            set
            {
                if (Equals(_rootCa3, value))
                    return;
                _rootCa3 = value;
                OnPropertyChanged("RootCa3");
            }
        }

        [Column("databasepath")]
        public string DatabasePath
        {
            get { return _databasePath; }
            set
            {
                if (string.Equals(_databasePath, value, StringComparison.Ordinal))
                    return;
                _databasePath = value;
                OnPropertyChanged("DatabasePath");
            }
        }

        [Column("databasekey")]
        public string DatabaseKey
        {
            get { return _databaseKey; }
            set
            {
                if (string.Equals(_databaseKey, value, StringComparison.Ordinal))
                    return;
                _databaseKey = value;
                OnPropertyChanged("DatabaseKey");
            }
        }

        [Column("databasecreated")]
        public bool DatabaseCreated
        {
            get { return _databaseCreated; }
            set
            {
                // Unlike the nullable flags above, this is a plain bool, so a new tenant starts
                // with false and cannot hold an unknown state.
                if (Equals(_databaseCreated, value))
                    return;
                _databaseCreated = value;
                OnPropertyChanged("DatabaseCreated");
            }
        }

        /// <summary>
        /// name shown in lists and calendars: the organisation's visible name, else the tenant's name
        /// </summary>
        [NotMapped]
        public string DisplayName => string.IsNullOrWhiteSpace(VisibleName) ? Name : VisibleName;

        /// <summary>
        /// The Translations helper reads and replaces a tenant's rows through the data layer's own
        /// set, filtered by tenant id, not through this collection.
        /// </summary>
        public virtual ICollection<Translation> Translations
        {
            get { return _translations; }
            set
            {
                // The collection is compared by reference, so assigning the same collection
                // returns early. Adding or removing items never passes through this setter, so
                // such edits raise no notification for "Translations".
                if (Equals(_translations, value))
                    return;
                _translations = value;
                OnPropertyChanged("Translations");
            }
        }

        #endregion // Interface
    }
}
