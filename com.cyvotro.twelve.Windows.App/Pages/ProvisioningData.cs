/*
 * Holds the entries of a provisioning form as bindable string properties and validates them for
 * the page. Each setter stores a new value and raises PropertyChanged only when the value really
 * differs, so bound controls refresh and re-validate only on a real edit. Validation runs per
 * property through the IDataErrorInfo indexer, which reads the named property by reflection. It
 * treats every empty entry as missing except the description.
 */
using System.ComponentModel;
using JetBrains.Annotations;
using System.Runtime.CompilerServices;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    public class ProvisioningData : INotifyPropertyChanged, IDataErrorInfo
    {
        #region members

        /// <summary>
        /// Backing fields start as null, and the indexer treats null the same as an empty or
        /// whitespace-only entry.
        /// </summary>
        private string adminUser;
        private string adminPassword;
        private string provisioningUrl;
        private string customerName;
        private string customerUser;
        private string certificatePassword;
        private string provisioningDescription;

        #endregion members

        #region public members

        public string AdminUser
        {
            get { return this.adminUser; }
            set
            {
                // Ordinal comparison is case-sensitive, so "Admin" to "admin" counts as a change
                // and notifies. An equal value, including null to null, returns before notifying.
                if (string.Equals(this.adminUser, value, System.StringComparison.Ordinal)) return;

                this.adminUser = value;

                OnPropertyChanged();
            }
        }

        public string AdminPassword
        {
            get { return this.adminPassword; }
            set
            {
                if (string.Equals(this.adminPassword, value, System.StringComparison.Ordinal)) return;

                this.adminPassword = value;

                OnPropertyChanged();
            }
        }

        public string ProvisioningUrl
        {
            get { return this.provisioningUrl; }
            set
            {
                if (string.Equals(this.provisioningUrl, value, System.StringComparison.Ordinal)) return;

                this.provisioningUrl = value;

                OnPropertyChanged();
            }
        }

        public string CustomerName
        {
            get { return this.customerName; }
            set
            {
                if (string.Equals(this.customerName, value, System.StringComparison.Ordinal)) return;

                this.customerName = value;

                OnPropertyChanged();
            }
        }

        public string CustomerUser
        {
            get { return this.customerUser; }
            set
            {
                if (string.Equals(this.customerUser, value, System.StringComparison.Ordinal)) return;

                this.customerUser = value;

                OnPropertyChanged();
            }
        }

        public string CertificatePassword
        {
            get { return this.certificatePassword; }
            set
            {
                if (string.Equals(this.certificatePassword, value, System.StringComparison.Ordinal)) return;

                this.certificatePassword = value;

                OnPropertyChanged();
            }
        }

        public string ProvisioningDescription
        {
            get { return this.provisioningDescription; }
            set
            {
                if (string.Equals(this.provisioningDescription, value, System.StringComparison.Ordinal)) return;

                this.provisioningDescription = value;

                OnPropertyChanged();
            }
        }
        #endregion public members

        #region interface IDataErrorInfo

        /// <summary>
        /// Always null, so there is no object-level error, and all messages come from the indexer
        /// per property.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// The entries the page validates must not be empty; the page checks the admin and the
        /// customer user's entries only when they are enabled.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // An unknown column name gives no property, so the null-conditional yields null. A
                // non-string property also gives null through the "as" cast. Either way the entry
                // is reported as required.
                var value = GetType().GetProperty(columnName)?.GetValue(this) as string;
                // Only ProvisioningDescription may stay blank. For example, CustomerName set to "
                // " returns "This field is required.", while the same value in
                // ProvisioningDescription returns null.
                return columnName != "ProvisioningDescription" && string.IsNullOrWhiteSpace(value) ? "This field is required." : null;
            }
        }

        #endregion interface IDataErrorInfo

        #region interface INotifyPropertyChanged
        /// <summary>
        /// The field target applies NonSerialized to the event's generated delegate field, so
        /// subscribers are left out of serialization.
        /// </summary>
        [field: System.NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion interface INotifyPropertyChanged
    }
}
