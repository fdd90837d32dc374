using System.Configuration;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// keys of the program's stores
    /// </summary>
    public static class Password
    {
        /// <summary>
        /// key of the tenant store, from the setting "TenantKey" of the program's configuration;
        /// null when none is configured, and the store is then opened without a key
        /// </summary>
        public static string TenantKey
        {
            get
            {
                var key = ConfigurationManager.AppSettings["TenantKey"];
                return string.IsNullOrEmpty(key) ? null : key;
            }
        }
    }
}
