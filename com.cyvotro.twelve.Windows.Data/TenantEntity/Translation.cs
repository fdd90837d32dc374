using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace com.cyvotro.twelve.Windows.Data.TenantEntity
{
    /// <summary>
    /// One translated text of a tenant: the text of a control on a screen, in one language.
    /// The key is (Id, IdTenant, Language).
    /// </summary>
    [Table("translation")]
    public class Translation : TenantEntityBase
    {
        #region Private Members

        private int _id;
        private int _idTenant;
        private string _language;
        private string _screen;
        private string _control;
        private string _translatedText;
        private Tenant _tenant;

        #endregion // Private Members

        #region Interface

        /// <summary>
        /// The database does not generate this value, so the caller must set Id before saving. Two
        /// translations of one tenant in one language need different ids, because the three values
        /// form the key.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [Column("idtranslation")]
        public override int Id
        {
            get { return _id; }
            set
            {
                if (_id == value)
                    return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Holds the owning tenant's Id in the column named like the tenant's key. Setting it does
        /// not touch Tenant, and setting Tenant does not change it here.
        /// </summary>
        [Column("idtenant")]
        public int IdTenant
        {
            get { return _idTenant; }
            set
            {
                if (Equals(_idTenant, value))
                    return;
                _idTenant = value;
                OnPropertyChanged("IdTenant");
            }
        }

        [Column("language")]
        public string Language
        {
            get { return _language; }
            set
            {
                if (string.Equals(_language, value, StringComparison.Ordinal))
                    return;
                _language = value;
                OnPropertyChanged("Language");
            }
        }

        [Column("screen")]
        public string Screen
        {
            get { return _screen; }
            set
            {
                if (string.Equals(_screen, value, StringComparison.Ordinal))
                    return;
                _screen = value;
                OnPropertyChanged("Screen");
            }
        }

        [Column("control")]
        public string Control
        {
            get { return _control; }
            set
            {
                if (string.Equals(_control, value, StringComparison.Ordinal))
                    return;
                _control = value;
                OnPropertyChanged("Control");
            }
        }

        [Column("translatedtext")]
        public string TranslatedText
        {
            get { return _translatedText; }
            set
            {
                if (string.Equals(_translatedText, value, StringComparison.Ordinal))
                    return;
                _translatedText = value;
                OnPropertyChanged("TranslatedText");
            }
        }

        /// <summary>
        /// Virtual so the entity framework can load the owning tenant on first access.
        /// </summary>
        public virtual Tenant Tenant
        {
            get { return _tenant; }
            set
            {
                if (Equals(_tenant, value))
                    return;
                _tenant = value;
                OnPropertyChanged("Tenant");
            }
        }

        #endregion // Interface
    }
}
