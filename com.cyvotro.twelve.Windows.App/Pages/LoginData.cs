/*
 * Backs a login screen by holding the tenant, its logo and the typed credentials, and reports
 * field errors through the IDataErrorInfo indexer. Each setter skips unchanged values. Otherwise
 * it raises PropertyChanged for its own name, for dependent names, and often for "Item", the
 * indexer's name, so bindings re-read validation. The Password check hashes the input and compares
 * it with the tenant's stored hash. It persists each wrong attempt and picks a message by attempts
 * remaining, raising WipeData when none remain. Tenant must be set before FirstLogin, TenantName,
 * WelcomeText or the indexer's password checks run, since they dereference it.
 */
using System;
using System.ComponentModel;
using System.Text;
using com.cyvotro.twelve.Windows.App.Properties;
using com.cyvotro.twelve.Windows.Data;
using com.cyvotro.twelve.Windows.Data.Helper;
using com.cyvotro.twelve.Windows.Security;
using com.cyvotro.twelve.Windows.Utility.Converter;
using Translations = com.cyvotro.twelve.Windows.Data.Helper.Translations;
using TenantEntity = com.cyvotro.twelve.Windows.Data.TenantEntity;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    public class LoginData : IDataErrorInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// Gates the indexer: while false every column reports no error.
        /// </summary>
        private bool _doValidation;
        private TenantEntity.Tenant _tenant;
        private byte[] _logo;
        private string _username;
        private string _password;
        private string _passwordConfirm;

        public bool DoValidation
        {
            get { return _doValidation; }
            set
            {
                if (_doValidation == value) return;
                _doValidation = value;
                // Toggling validation changes every column's error result, so the indexer is
                // announced as changed.
                OnPropertyChanged("Item");
                OnPropertyChanged("DoValidation");
            }
        }

        public TenantEntity.Tenant Tenant
        {
            get { return _tenant; }
            set
            {
                if (Equals(_tenant, value)) return;
                _tenant = value;
                // FirstLogin, TenantName and WelcomeText are computed from Tenant, so their
                // bindings are refreshed here too.
                OnPropertyChanged("FirstLogin");
                OnPropertyChanged("Item");
                OnPropertyChanged("TenantName");
                OnPropertyChanged("WelcomeText");
                OnPropertyChanged("Tenant");
            }
        }

        public byte[] Logo
        {
            get { return _logo; }
            set
            {
                // Equals on arrays compares references, so a new array with identical bytes still
                // raises a change.
                if (Equals(_logo, value)) return;
                _logo = value;
                OnPropertyChanged("Logo");
            }
        }

        public bool FirstLogin
        {
            // A tenant with no stored password hash counts as a first login. The screen then asks
            // for a matching confirmation instead of checking the password.
            get { return string.IsNullOrEmpty(Tenant.PasswordHash); }
        }

        public string TenantName
        {
            // Falls back to Name when VisibleName is null or empty.
            get { return string.IsNullOrEmpty(Tenant.VisibleName) ? Tenant.Name : Tenant.VisibleName; }
        }

        public string WelcomeText
        {
            // With prefix P, name N and suffix S the text becomes "P N. S".
            get { return string.Format("{0} {1}. {2}", Translations.Instance.NavigationBarPrefix, TenantName, Translations.Instance.NavigationBarSuffix); }
        }

        public string Username
        {
            get { return _username; }
            set
            {
                // Ordinal comparison, so a change in letter case alone counts as a change.
                if (string.Equals(_username, value, StringComparison.Ordinal)) return;
                _username = value;
                OnPropertyChanged("Item");
                OnPropertyChanged("Username");
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal)) return;
                _password = value;
                OnPropertyChanged("Item");
                OnPropertyChanged("Password");
            }
        }

        public string PasswordConfirm
        {
            get { return _passwordConfirm; }
            set
            {
                if (string.Equals(_passwordConfirm, value, StringComparison.Ordinal)) return;
                _passwordConfirm = value;
                OnPropertyChanged("Item");
                OnPropertyChanged("PasswordConfirm");
            }
        }
        /// <summary>
        /// No object-level error is ever reported; all messages come from the indexer.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                if (!DoValidation) return null;
                string validationMessage = null;

                switch (columnName)
                {
                    case "Username":
                        if (string.IsNullOrEmpty(Username))
                        {
                            validationMessage = Translations.Instance.LabelMessageEmptyUsername;
                        }
                        break;
                    case "Password":
                        if (string.IsNullOrEmpty(Password))
                        {
                            validationMessage = Translations.Instance.LabelMessageEmptyPasswords;
                        }
                        else if (!FirstLogin && Tenant.PasswordHash != Encryption.ComputeHash(Password))
                        {
                            // Reading this column has side effects: each evaluation with a wrong
                            // password adds one failed attempt and saves it at once.
                            Tenant.WrongPasswordCount++;
                            TenantDataLayer.Instance.SaveChanges();
                            // Clearing the password raises "Item" again. The next evaluation takes
                            // the empty-password branch rather than counting a second failure.
                            Password = string.Empty;
                            // Example: AllowedLoginAttempts 5 and WrongPasswordCount 2 give 3,
                            // which selects the three-attempts-left message. A count below zero
                            // matches no case and leaves the message null.
                            int count = Tenant.AllowedLoginAttempts - Tenant.WrongPasswordCount;
                            if (count > 4)
                                validationMessage = Translations.Instance.LabelMessageMoreThanFourAttemptsLeft;
                            else
                            {
                                switch (count)
                                {
                                    case 4:
                                        validationMessage = Translations.Instance.LabelMessageFourAttemptsLeft;
                                        break;
                                    case 3:
                                        validationMessage = Translations.Instance.LabelMessageThreeAttemptsLeft;
                                        break;
                                    case 2:
                                        validationMessage = Translations.Instance.LabelMessageTwoAttemptsLeft;
                                        break;
                                    case 1:
                                        validationMessage = Translations.Instance.LabelMessageOneAttemptLeft;
                                        // The converter turns each phone number into the link
                                        // target inside the [url=...] markup, while the raw number
                                        // is the visible text. The support number comes from
                                        // application settings, and the secretariat details come
                                        // from TenantDataLayer's CurrentTenant.
                                        StringToPhoneConverter converter = new StringToPhoneConverter();
                                        FirstFloor.ModernUI.Windows.Controls.ModernDialog.ShowMessage(
                                            $"{Translations.Instance.LabelCaptionSupport}: [url={converter.Convert(Settings.Default.TechnicalSupportPhone, null, null, null)}]{Settings.Default.TechnicalSupportPhone}[/url]\n{TenantDataLayer.Instance.CurrentTenant.SecretariatCaption}: [url={converter.Convert(TenantDataLayer.Instance.CurrentTenant.SecretariatPhone, null, null, null)}]{TenantDataLayer.Instance.CurrentTenant.SecretariatPhone}[/url]",
                                            Translations.Instance.LabelMessageLastAttempt,
                                            System.Windows.MessageBoxButton.OK,
                                            null,
                                            null,
                                            null,
                                            null,
                                            Translations.Instance.MessageOk,
                                            null);
                                        break;
                                    case 0:
                                        // Only raises the event; subscribers do the wiping.
                                        OnWipeData();
                                        validationMessage = Translations.Instance.LabelCaptionDataWiped;
                                        break;
                                }
                            }
                        }
                        break;
                    case "PasswordConfirm":
                        // Confirmation is checked only on first login, using string.Equals, which
                        // compares ordinally.
                        if (FirstLogin && !string.Equals(Password, PasswordConfirm))
                        {
                            validationMessage = Translations.Instance.LabelMessagePasswordsNotMatch;
                        }
                        break;
                }
                return validationMessage;
            }
        }

        public event EventHandler WipeData;

        protected virtual void OnWipeData()
        {
            // The null-conditional call makes raising with no subscribers a no-op.
            WipeData?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Keeps subscriber delegates out of any serialization of this object.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps an unsubscribe between the null check and the
            // call from causing a null reference.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
