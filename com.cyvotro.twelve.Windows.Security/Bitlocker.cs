/*
 * Reads BitLocker state for every encryptable volume on the local machine through WMI and answers
 * three nested questions about it. VolumeEncryptionObjects runs the query once and caches the
 * array statically; Encrypted, Protected and Initialized all read that cache. The checks build on
 * each other: Initialized requires Protected, and Protected is true whenever Encrypted is. Each
 * check looks for any matching volume, so different volumes may satisfy the parts of one check.
 */
namespace com.cyvotro.twelve.Windows.Security
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Management;

    public static class Bitlocker
    {
        /// <summary>
        /// One row of Win32_EncryptableVolume. The checks compare the raw numeric codes held in the
        /// Internal properties; the string properties only translate those codes into text.
        /// </summary>
        public class VolumeEncryptionObject
        {
            public string DeviceId { get; set; }

            public string DriveLetter { get; set; }

            public uint EncryptionMethod { get; set; }

            /// <summary>
            /// Example: ConversionStatusInternal 2 gives "Encryption In Progress", and any value
            /// above 5 gives "Unknown".
            /// </summary>
            public string ConversionStatus
            {
                get
                {
                    switch (ConversionStatusInternal)
                    {
                        case 0:
                            return "Decrypted";
                        case 1:
                            return "Encrypted";
                        case 2:
                            return "Encryption In Progress";
                        case 3:
                            return "Decryption In Progress";
                        case 4:
                            return "Encryption Paused";
                        case 5:
                            return "Decryption Paused";
                        default:
                            return "Unknown";
                    }
                }
            }

            public uint ConversionStatusInternal { get; set; }

            /// <summary>
            /// Codes 1 and 2 both mean protection is on, whether the volume is locked or unlocked;
            /// Protected treats them alike.
            /// </summary>
            public string ProtectionStatus
            {
                get
                {
                    switch (ProtectionStatusInternal)
                    {
                        case 0:
                            return "Off";
                        case 1:
                            return "On (Unlocked)";
                        case 2:
                             return "On (Locked)";
                        default:
                            return "Unknown";
                    }
                }
            }

            public uint ProtectionStatusInternal { get; set; }

            public bool IsVolumeInitializedForProtection { get; set; }

            public string PersistentVolumeId { get; set; }

            public uint VolumeType { get; set; }
        }

        /// <summary>
        /// Filled on the first read of VolumeEncryptionObjects and never refreshed, so encryption
        /// started later in the process is not reflected.
        /// </summary>
        private static VolumeEncryptionObject[] _volumeEncryptionObjects;

        private static VolumeEncryptionObject[] VolumeEncryptionObjects
        {
            get
            {
                if (_volumeEncryptionObjects != null)
                {
                    return _volumeEncryptionObjects;
                }

                // Win32_EncryptableVolume lives in its own namespace below root\CIMV2, so the
                // scope must name that full path.
                using var searcher = new ManagementObjectSearcher(
                     new ManagementScope($@"\\{Environment.MachineName}\root\CIMV2\Security\MicrosoftVolumeEncryption", 
                                         new ConnectionOptions { EnablePrivileges = true, Impersonation = ImpersonationLevel.Impersonate }), 
                     new ObjectQuery("SELECT * FROM Win32_EncryptableVolume"));
                using var volumes = searcher.Get();
                IEnumerable<ManagementObject> result = volumes.OfType<ManagementObject>();
                // The uint and bool casts throw if WMI returns null for that property; the
                // exception escapes before the field is assigned, so the cache stays null and the
                // next read queries again.
                _volumeEncryptionObjects = result.Select(item => new VolumeEncryptionObject
                {
                    DeviceId = (string)item["DeviceID"],
                    DriveLetter = (string)item["DriveLetter"],
                    EncryptionMethod = (uint)item["EncryptionMethod"],
                    ConversionStatusInternal = (uint)item["ConversionStatus"],
                    ProtectionStatusInternal = (uint)item["ProtectionStatus"],
                    IsVolumeInitializedForProtection = (bool)item["IsVolumeInitializedForProtection"],
                    PersistentVolumeId = (string)item["PersistentVolumeID"],
                    VolumeType = (uint)item["VolumeType"]
                }).ToArray();

                return _volumeEncryptionObjects;
            }
        }

        /// <summary>
        /// Check, of bitlocker is prepared for protection.
        /// </summary>
        public static bool Initialized => Protected && VolumeEncryptionObjects.Any(v => v.IsVolumeInitializedForProtection);

        /// <summary>
        /// Check, if encrypted or protection is on.
        /// </summary>
        public static bool Protected => Encrypted || VolumeEncryptionObjects.Any(v => v.ProtectionStatusInternal == 1 || v.ProtectionStatusInternal == 2);

        /// <summary>
        /// Check, if yet encrypted.
        /// </summary>
        public static bool Encrypted => VolumeEncryptionObjects.Any(v => v.ConversionStatusInternal == 1);
    }
}
