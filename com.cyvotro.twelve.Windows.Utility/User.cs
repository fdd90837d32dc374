namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// splits a user name as typed or as given by Windows ("DOMAIN\user", "user@domain" or "user")
    /// into the user and the domain
    /// </summary>
    public static class User
    {
        /// <summary>
        /// the user part of a name: "DOMAIN\user" and "user@domain" give "user", a plain name is
        /// returned unchanged (null stays null)
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string ExtractUsername(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            var backslash = name.IndexOf('\\');
            if (backslash >= 0)
            {
                return name.Substring(backslash + 1);
            }

            var at = name.LastIndexOf('@');
            return at >= 0 ? name.Substring(0, at) : name;
        }

        /// <summary>
        /// the domain part of a name: "DOMAIN\user" gives "DOMAIN", "user@domain" gives "domain";
        /// for a plain name (or an empty domain part) the tenant's default domain, and when that
        /// is empty the application's default domain
        /// </summary>
        /// <param name="name"></param>
        /// <param name="tenantDefault">default domain of the tenant; may be null or empty</param>
        /// <param name="appDefault">default domain of the application; returned as given when no other domain applies</param>
        /// <returns></returns>
        public static string ExtractDomain(string name, string tenantDefault, string appDefault)
        {
            string domain = null;
            if (!string.IsNullOrEmpty(name))
            {
                var backslash = name.IndexOf('\\');
                var at = name.LastIndexOf('@');
                if (backslash >= 0)
                {
                    domain = name.Substring(0, backslash);
                }
                else if (at >= 0)
                {
                    domain = name.Substring(at + 1);
                }
            }

            if (!string.IsNullOrEmpty(domain))
            {
                return domain;
            }

            return string.IsNullOrEmpty(tenantDefault) ? appDefault : tenantDefault;
        }
    }
}
