/*
 * Wraps one Tenant for a tile in the selection list. It exposes the tenant's image, a display
 * name, an install line and a Selected flag, and raises PropertyChanged for bindings. Image, Name
 * and Date are computed from Tenant on every read. Replacing the Tenant therefore raises change
 * notifications for all three before notifying for Tenant itself.
 */
using System;
using System.ComponentModel;
using JetBrains.Annotations;
using System.Runtime.CompilerServices;
using com.cyvotro.twelve.Windows.Data.TenantEntity;

namespace com.cyvotro.twelve.Windows.App.Pages
{
    public class SelectionData : INotifyPropertyChanged
    {
        #region members

        private Tenant tenant;
        private bool selected;

        #endregion members

        #region constructors

        public SelectionData(Tenant tenant)
        {
            this.tenant = tenant;
        }

        #endregion constructors

        #region public members

        public Tenant Tenant
        {
            get { return this.tenant; }
            set
            {
                // Static object.Equals is null-safe and uses the Tenant type's own equality, so
                // assigning an equal tenant raises nothing.
                if(Equals(this.tenant, value)) return;

                this.tenant = value;

                this.OnPropertyChanged("Image");
                this.OnPropertyChanged("Name");
                this.OnPropertyChanged("Date");
                this.OnPropertyChanged();
            }
        }

        public bool Selected
        {
            get { return this.selected; }
            set
            {
                if (this.selected == value) return;

                this.selected = value;

                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read straight from the tenant on each access, with no cached copy.
        /// </summary>
        public byte[] Image => this.Tenant.IconHomeScreen;

        /// <summary>
        /// Falls back to Tenant.Name when VisibleName is null or empty.
        /// </summary>
        public string Name => !string.IsNullOrEmpty(this.Tenant.VisibleName) ? this.Tenant.VisibleName : this.Tenant.Name;

        /// <summary>
        /// Both {0:d} and {0:t} format the same ProvisioningDate, as short date and short time in
        /// the current culture, followed by the tenant's Username in parentheses.
        /// </summary>
        public string Date => string.Format("Installed: {0:d} {0:t} ({1})", this.Tenant.ProvisioningDate, this.Tenant.Username);
        
        #endregion public members

        #region interface INotifyPropertyChanged

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        
        [NotifyPropertyChangedInvocator]
        public virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The local copy keeps the delegate in hand even if a handler unsubscribes between the
            // check and the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion interface INotifyPropertyChanged
    }
}
