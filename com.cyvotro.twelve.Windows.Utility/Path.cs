using System;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// locations of the program's stores
    /// </summary>
    public static class Path
    {
        private static string _dataDirectory;

        /// <summary>
        /// folder that holds the tenant store and each tenant's twelve store; the user's local
        /// application data folder unless set otherwise. It is created on first use.
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                var directory = _dataDirectory ?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "twelve");
                System.IO.Directory.CreateDirectory(directory);
                return directory;
            }
            set { _dataDirectory = value; }
        }

        /// <summary>
        /// file of the tenant store
        /// </summary>
        public static string TenantDatabase => System.IO.Path.Combine(DataDirectory, "tenant.db");

        /// <summary>
        /// folder for temporary files, such as documents handed to the PDF converter
        /// </summary>
        public static string Temp => System.IO.Path.GetTempPath();
    }
}
