/*
 * Holds the credentials of the signed-in user as a process-wide singleton. One of the two
 * Initialize overloads must run before Instance is read, or Instance throws. Each Initialize call
 * replaces the previous instance without disposing it. The static Dispose(bool) drops the
 * singleton, optionally wiping the old instance's strings first through the instance Dispose.
 */
namespace com.cyvotro.twelve.Windows.Security
{
    using System;
    using System.Diagnostics;
    using System.Net;
    using System.Security;

    public class CurrentUser : IDisposable
    {
        private static CurrentUser _instance;
        public static CurrentUser Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Throws instead of returning null, so callers get a non-null instance but
                    // must call Initialize first.
                    throw new NullReferenceException("User isn't initialized.");
                }

                return _instance;
            }
        }
        public string Username { get; private set; }
        public string Password { get; private set; }
        public string Domain { get; private set; }
        public bool IsSingleSignOn { get; private set; } = false;
        /// <summary>
        /// Settable from outside, unlike the other properties, and cleared by Dispose.
        /// </summary>
        public int? PersonId { get; set; }
        public ICredentials Credential { get; private set; }

        /// <summary>
        /// With dispose false the singleton is only dropped and its values stay in the object for
        /// anyone still holding it; with true they are wiped first.
        /// </summary>
        public static void Dispose(bool dispose)
        {
            if (dispose)
            {
                _instance?.Dispose();
            }

            _instance = null;
        }

        private CurrentUser()
        {

        }

        /// <summary>
        /// Only when identificationField is exactly "UniqueId" does the NetworkCredential carry the
        /// domain; any other value, including null, gives a credential from user name and password
        /// alone, though Domain is still stored.
        /// </summary>
        public static void Initialize(string username, string password, string domain, string identificationField)
        {
            if (Debugger.IsAttached)
            {
                throw new SecurityException("Debugger is attached.");
            }

            _instance = new CurrentUser()
            {
                Username = username,
                Password = password,
                Domain = domain,
                Credential = identificationField == "UniqueId" ? new NetworkCredential(username, password, domain) : new NetworkCredential(username, password)
            };
        }

        /// <summary>
        /// Single sign-on variant: Password is set to empty and Credential is left null.
        /// </summary>
        public static void Initialize(string username, string domain)
        {
            if (Debugger.IsAttached)
            {
                throw new SecurityException("Debugger is attached.");
            }

            _instance = new CurrentUser()
            {
                Username = username,
                Password = string.Empty,
                Domain = domain,
                IsSingleSignOn = true
            };
        }

        /// <summary>
        /// Release currently stored data.
        /// </summary>
        public void Dispose()
        {
            // Only these four values are cleared; Credential and IsSingleSignOn keep theirs.
            Username = null;
            Password = null;
            Domain = null;
            PersonId = null;
        }
    }
}
