/*
 * Queries the Windows Security Center WMI namespace on the local machine for registered antivirus
 * products, copies each result into a SecurityObject, and exposes two yes/no checks over that
 * list. The query runs on the first read of SecurityObjects, and the array is kept in a static
 * field for the life of the process, so products installed or updated later are not seen. Both
 * public checks read the same cached array.
 */
namespace com.cyvotro.twelve.Windows.Security
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Management;

    public static class AntiVirus
    {
        public class SecurityObject
        {
            public string DisplayName { get; set; }

            public string InstanceGuid { get; set; }

            public string PathToSignedProductExe { get; set; }

            public string PathToSignedReportingExe { get; set; }

            public uint ProductState { get; set; }

            public DateTime Timestamp { get; set; }
        }

        /// <summary>
        /// Null means the query has not yet completed; an empty array is cached as well, so a
        /// machine with no products is queried only once.
        /// </summary>
        private static SecurityObject[] _securityObjects;

        private static SecurityObject[] SecurityObjects
        {
            get
            {
                if (_securityObjects != null)
                {
                    return _securityObjects;
                }

                using var searcher = new ManagementObjectSearcher(new ManagementScope($@"\\{Environment.MachineName}\root\SecurityCenter2", new ConnectionOptions { EnablePrivileges = true, Impersonation = ImpersonationLevel.Impersonate }), new ObjectQuery("SELECT * FROM AntiVirusProduct"));
                using var products = searcher.Get();
                IEnumerable<ManagementObject> securityCenterProduct = products.OfType<ManagementObject>();
                // ToArray runs every cast and DateTime.Parse before the field is assigned, so a
                // missing property, a value of another type or an unreadable timestamp throws and
                // leaves the cache null, and the next read runs the query again.
                _securityObjects = securityCenterProduct.Select(item => new SecurityObject
                {
                    DisplayName = (string)item["displayName"],
                    InstanceGuid = (string)item["instanceGuid"],
                    PathToSignedProductExe = (string)item["pathToSignedProductExe"],
                    PathToSignedReportingExe = (string)item["pathToSignedReportingExe"],
                    ProductState = (uint)item["productState"],
                    Timestamp = DateTime.Parse((string)item["timestamp"], CultureInfo.InvariantCulture)
                }).ToArray();

                return _securityObjects;
            }
        }

        /// <summary>
        /// Check, if Antivirus software is installed.
        /// </summary>
        public static bool Exists => SecurityObjects.Length > 0;

        /// <summary>
        /// Check, if the Antivirus signatures are up to date.
        /// </summary>
        public static bool UpToDate => Exists && SecurityObjects.Any(o => (DateTime.Now - o.Timestamp).TotalDays <= 30);
    }
}
