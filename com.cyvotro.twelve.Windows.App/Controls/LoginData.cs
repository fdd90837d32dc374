/*
 * Holds the password dialog's entries and reports their errors through IDataErrorInfo. Errors stay
 * null until DoValidation is set, which the dialog's Validate does before it pushes the typed
 * passwords in. Password must not be empty. PasswordConfirm must equal Password only when
 * ChangePassword is true. Each setter also raises "Item" so that bound boxes ask the indexer
 * again.
 */
using System;
using System.ComponentModel;
using com.cyvotro.twelve.Windows.Data.Helper;

namespace com.cyvotro.twelve.Windows.App.Controls
{
    /// <summary>
    /// The entries of the password dialog (<see cref="Login"/>): a password that must not be
    /// empty, and when the password is changed a confirmation that must match it.
    /// </summary>
    public class LoginData : IDataErrorInfo, INotifyPropertyChanged
    {
        private bool _doValidation;
        private string _password;
        private string _passwordConfirm;

        public string Username { get; set; }

        public string Message { get; set; }

        public bool ChangePassword { get; set; }

        /// <summary>
        /// Off while the dialog opens, so empty boxes show no error at first. Setting it raises
        /// "Item" so errors are looked up anew.
        /// </summary>
        public bool DoValidation
        {
            get { return _doValidation; }
            set
            {
                _doValidation = value;
                OnPropertyChanged("Item");
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                // An unchanged value returns early and raises no notification.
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
        /// No object-level error is ever given; only the indexer's per-property errors are.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                // Every column is valid until validation is switched on.
                if (!DoValidation) return null;
                switch (columnName)
                {
                    case "Password":
                        return string.IsNullOrEmpty(Password) ? Translations.Instance.LabelMessageEmptyPasswords : null;
                    case "PasswordConfirm":
                        // The confirmation is checked only when changing the password, with an
                        // ordinal comparison. For example, "abc" and "abd" fail there but pass
                        // otherwise.
                        return ChangePassword && !string.Equals(Password, PasswordConfirm) ? Translations.Instance.LabelMessagePasswordsNotMatch : null;
                }
                return null;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
