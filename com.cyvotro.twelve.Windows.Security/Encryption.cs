/*
 * Encrypts and decrypts strings as Base64 text through Windows DPAPI (ProtectedData), and hashes
 * strings with MD5. Protect turns a string into UTF-8 bytes, encrypts them with the fixed entropy
 * plus an optional caller entropy and Base64-encodes the result; Unprotect reverses those steps
 * and needs the same entropy and scope. The scope is a static setting shared by every call, so
 * SetScope affects all later Protect and Unprotect calls in the process.
 */
namespace com.cyvotro.twelve.Windows.Security
{
    using System;
    using System.Diagnostics;
    using System.Security;
    using System.Security.Cryptography;
    using System.Text;

    public static class Encryption
    {
        // Add custom entropy in addition to local computer
        // Do not change otherwise old saved settings do not work anymore
        private const string Entropy = "<ENTROPY_PLACEHOLDER>";

        /// <summary>
        /// CurrentUser scope lets only the same Windows user unprotect the data, while LocalMachine
        /// allows any user on the computer; text protected under one scope cannot be read back
        /// under the other.
        /// </summary>
        private static DataProtectionScope _dataProtectionScope = DataProtectionScope.CurrentUser;

        public static string Protect(string data, string entropy = null)
        {
            // Null and empty input pass through unchanged without touching DPAPI, so they
            // round-trip as themselves.
            return string.IsNullOrEmpty(data) ? data : Convert.ToBase64String(Protect(Encoding.UTF8.GetBytes(data), GetEntropy(entropy)));
        }

        private static byte[] Protect(byte[] data, byte[] entropy)
        {
            if (Debugger.IsAttached)
            {
                throw new SecurityException("Debugger is attached.");
            }

            try
            {
                return ProtectedData.Protect(data, entropy, _dataProtectionScope);
            }
            catch (CryptographicException cryptographicException)
            {
                // The CryptographicException is wrapped in a plain Exception, so callers catching
                // CryptographicException will not see it.
                throw new Exception("Data was not encrypted. An error occurred.", cryptographicException);
            }
        }

        public static string Unprotect(string data, string entropy = null)
        {
            // Text that is not Base64 throws FormatException; a wrong entropy, scope or user makes
            // DPAPI fail, which surfaces as the wrapped Exception from the private Unprotect.
            return string.IsNullOrEmpty(data) ? data : Encoding.UTF8.GetString(Unprotect(Convert.FromBase64String(data), GetEntropy(entropy)));
        }

        public static void SetScope(DataProtectionScope scope)
        {
            _dataProtectionScope = scope;
        }

        private static byte[] Unprotect(byte[] data, byte[] entropy)
        {
            if (Debugger.IsAttached)
            {
                throw new SecurityException("Debugger is attached.");
            }

            try
            {
                return ProtectedData.Unprotect(data, entropy, _dataProtectionScope);
            }
            catch (CryptographicException cryptographicException)
            {
                throw new Exception("Data was not decrypted. An error occurred.", cryptographicException);
            }
        }

        /// <summary>
        /// Compute a hash from a string.
        /// </summary>
        /// <param name="data">Input string</param>
        /// <returns>Base64 encoded hash.</returns>
        public static string ComputeHash(string data)
        {
            // Null input throws from Encoding.GetBytes. MD5 yields 16 bytes, so the result is
            // always a 24-character Base64 string ending in "==".
            return Convert.ToBase64String(ComputeHash(Encoding.UTF8.GetBytes(data)));
        }

        /// <summary>
        /// Compute a hash from a byte-array.
        /// </summary>
        /// <param name="data">Input array</param>
        /// <returns>Hashed byte-array</returns>
        private static byte[] ComputeHash(byte[] data)
        {
            if (Debugger.IsAttached)
            {
                throw new SecurityException("Debugger is attached.");
            }

            return MD5.Create().ComputeHash(data);
        }

        private static byte[] GetEntropy(string entropy)
        {
            if (Debugger.IsAttached)
            {
                throw new SecurityException("Debugger is attached.");
            }

            // Caller entropy is appended to the fixed entropy, so text protected with "a" can only
            // be unprotected with "a"; null and "" give the same bytes.
            return Encoding.UTF8.GetBytes(Entropy + (entropy ?? string.Empty));
        }
    }
}
