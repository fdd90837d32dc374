/*
 * Maps one row of the certificate table, which holds a client identity, a client password, a
 * client certificate blob and up to three root CA blobs. It also offers static helpers that load
 * certificate bytes into X509Certificate2 and add them to the current user's Windows certificate
 * stores. Nothing in the class ties the stored blobs to the install helpers, so callers pass the
 * bytes across themselves. Each setter returns early when the value is unchanged and otherwise
 * calls OnPropertyChanged with the property name.
 */
using System;
using System.Linq.Expressions;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;



using com.cyvotro.twelve.Windows.Security;

namespace com.cyvotro.twelve.Windows.Data.TwelveEntity
{
    [Table("certificate")]
    public class Certificate : TwelveEntityBase
    {
       
        /// <summary>
        /// DatabaseGeneratedOption.None means the database does not generate this key, so the
        /// caller must assign Id before the row is inserted. Unlike the other entities here, it has
        /// no Autoincrement attribute.
        /// </summary>
        [Column("idcertificate")]
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public override int Id
        {
            get { return _id; }
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged("Id");
            }
        }
        
        [Column("clientidentity")]
        public string ClientIdentity
        {
            get { return _clientIdentity; }
            set
            {
                if (string.Equals(_clientIdentity, value, StringComparison.Ordinal)) return;
                _clientIdentity = value;
                OnPropertyChanged("ClientIdentity");
            }
        }
        
        /// <summary>
        /// The backing field keeps only the result of Encryption.Protect. The getter runs
        /// Encryption.Unprotect on every read, so readers of ClientPassword get the unprotected
        /// value while the object holds the protected one.
        /// </summary>
        private string _clientPassword;
        [Column("clientpassword")]
        public string ClientPassword
        {
            get { return Encryption.Unprotect(_clientPassword, null); }
            set
            {
                if (string.Equals(_clientPassword, value, StringComparison.Ordinal)) return;
                _clientPassword = Encryption.Protect(value, null);
                OnPropertyChanged("ClientPassword");
            }
        }
        
        [Column("clientcertificate")]
        public byte[] ClientCertificate
        {
            get { return _clientCertificate; }
            set
            {
                // Equals on byte arrays compares references, so assigning a new array with
                // identical bytes still counts as a change and raises the notification. The three
                // root CA setters behave the same way.
                if (Equals(_clientCertificate, value)) return;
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
                if (Equals(_rootCa1, value)) return;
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
                if (Equals(_rootCa2, value)) return;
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
                if (Equals(_rootCa3, value)) return;
                _rootCa3 = value;
                OnPropertyChanged("RootCa3");
            }
        }

        
        /// <summary>
        /// Installs a client certificate (PKCS#12 with its password) into the user's personal
        /// store and returns its subject, by which the service layer finds it again.
        /// </summary>
        public static string InstallClientCertificate(byte[] certificate, string password)
        {
            // PersistKeySet keeps the private key after this object is released, and UserKeySet
            // puts the key in the current user's key store rather than the machine's. A wrong
            // password or malformed data throws here, before any store is opened.
            var clientCertificate = new X509Certificate2(certificate, password, X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.UserKeySet);
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            // Close runs in finally, so the store handle is released even when Open or Add throws.
            // The exception still reaches the caller.
            try
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(clientCertificate);
            }
            finally
            {
                store.Close();
            }
            // Subject is read from the loaded certificate object, so it is still available after
            // the store has been closed.
            return clientCertificate.Subject;
        }

        /// <summary>
        /// Installs a root CA certificate (DER or Base64, no key) into the user's trusted root store.
        /// </summary>
        public static void InstallRootCertificate(byte[] certificate)
        {
            // The certificate is loaded without a password or key storage flags, so the bytes are
            // expected to hold only the public certificate. Unreadable data throws before the
            // store is opened.
            var rootCertificate = new X509Certificate2(certificate);
            // StoreName.Root at CurrentUser is the per-user Trusted Root Certification Authorities
            // store, so the added certificate affects chain building for this Windows user only.
            var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            try
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(rootCertificate);
            }
            finally
            {
                store.Close();
            }
        }

        /// <summary>
        /// Installs an intermediate CA certificate (DER or Base64, no key) into the user's
        /// intermediate certification authorities store.
        /// </summary>
        public static void InstallIntermediateCertificate(byte[] certificate)
        {
            var intermediateCertificate = new X509Certificate2(certificate);
            // StoreName.CertificateAuthority is the Intermediate Certification Authorities store.
            // The open, add and close sequence matches the two methods above.
            var store = new X509Store(StoreName.CertificateAuthority, StoreLocation.CurrentUser);
            try
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(intermediateCertificate);
            }
            finally
            {
                store.Close();
            }
        }

        private int _id;

        private string _clientIdentity;
        
        private byte[] _clientCertificate;
        
        /// <summary>
        /// The three root CA slots are independent and may each be null. Nothing in this class
        /// requires them to be filled in order.
        /// </summary>
        private byte[] _rootCa1;
        
        private byte[] _rootCa2;
        
        private byte[] _rootCa3;
    }
}
