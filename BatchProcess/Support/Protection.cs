using System;
using System.Security.Cryptography;
using System.Text;

namespace BatchProcess.Support
{
    /// <summary>
    /// Provides public methods for securely storing and retrieving encrypted data.
    /// </summary>
    public static class Protection
    {
        /// <summary>
        /// Takes a base64-encoded encrypted string, and decrypts it using DPAPI. The decrypted string is returned.
        /// <para>Returns null if the string could not be decrypted.</para>
        /// </summary>
        public static string Deprotect(string encoded)
        {
            try
            {
                // Null or empty input returns null, the same result as input that fails to
                // decrypt.
                if (string.IsNullOrEmpty(encoded))
                    return null;

                var bytes = Convert.FromBase64String(encoded);

                // Decrypt the string...
                var results = ProtectedData.Unprotect(bytes, null, DataProtectionScope.LocalMachine);

                // Must use UTF-8 to mirror the encoding in Protect.
                return Encoding.UTF8.GetString(results);
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        /// <summary>
        /// Takes a string, protects it using DPAPI (with the LocalMachine DataProtectionScope), then returns
        /// the encrypted and base64-encoded value.
        /// </summary>
        public static string Protect(string value)
        {
            // Null input gives an empty string, not null. Deprotect turns empty back into null, so
            // null survives a round trip.
            string result = string.Empty;

            if (value != null)
            {
                byte[] bytes = Encoding.UTF8.GetBytes(value);

                // Encrypt the string...
                byte[] encrypted =
                    ProtectedData.Protect(
                    bytes,
                    null,
                    DataProtectionScope.LocalMachine);

                // LocalMachine scope means any account on this machine can decrypt the value, but
                // no other machine can.
                result = Convert.ToBase64String(encrypted);
            }

            return result;
        }
    }
}
