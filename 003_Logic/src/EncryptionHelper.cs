/*
 * Turns strings and bytes into encoded, encrypted or hashed text for the Product Center, and back
 * where that is possible. It offers DES with a fixed key and vector in Base64, Windows data
 * protection tied to the current user, a SHA-1 digest, plain Base64, an eight-digit date parser
 * and RSA decryption. UnprotectForCurrentUser falls back on DesDecrypt, so one call reads data in
 * either format. RsaDecrypt throws unless licenseKeyXml holds a key.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace DalreNia.ProductCenter
{
    internal static class EncryptionHelper
    {
        /// <summary>
        /// The eight ASCII bytes of this string are the DES key. DES accepts only an 8-byte key, so
        /// a string of any other length makes CreateEncryptor and CreateDecryptor throw.
        /// </summary>
        private static readonly byte[] desKey = Encoding.ASCII.GetBytes("DalreNia");
        /// <summary>
        /// The initialization vector must also be 8 bytes, one DES block.
        /// </summary>
        private static readonly byte[] desVector = Encoding.ASCII.GetBytes("MapSuite");

        // The public key of the vendor's licence server is not part of this project.
        private static readonly string licenseKeyXml = null;

        public static string DesEncrypt(string text)
        {
            // Null or empty input gives an empty string instead of being encrypted, so it never
            // becomes a padded block of ciphertext.
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            using (var des = new DESCryptoServiceProvider())
            using (var encryptor = des.CreateEncryptor(desKey, desVector))
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                // The default padding fills the last block. For example, 5 UTF-8 bytes become one
                // 8-byte block, which is 12 Base64 characters.
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string DesDecrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            using (var des = new DESCryptoServiceProvider())
            using (var decryptor = des.CreateDecryptor(desKey, desVector))
            {
                // Input that is not Base64 throws FormatException. Ciphertext made with another
                // key, or damaged ciphertext, can throw CryptographicException while the padding
                // is removed.
                var bytes = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public static string ProtectForCurrentUser(byte[] data)
        {
            // No extra entropy is given, so any code running as the same Windows user can
            // unprotect the result.
            return Convert.ToBase64String(ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser));
        }

        // Data written before it was protected for the user is read with the DES key it was written with.
        public static byte[] UnprotectForCurrentUser(string text)
        {
            try
            {
                // Only CryptographicException leads to the DES fallback. Text that is not Base64
                // at all throws FormatException here and is not caught.
                return ProtectedData.Unprotect(Convert.FromBase64String(text), null, DataProtectionScope.CurrentUser);
            }
            catch (CryptographicException)
            {
                // The DES-decrypted text is itself read as Base64, so data in the older format
                // must be the DES encryption of the Base64 form of the bytes.
                return Convert.FromBase64String(DesDecrypt(text));
            }
        }

        /// <summary>
        /// Computes a one-way SHA-1 hash, not an encryption. The 20-byte digest always gives 28
        /// Base64 characters, and null text throws.
        /// </summary>
        public static string Sha1Encrypt(string text)
        {
            using (var sha1 = SHA1.Create())
            {
                return Convert.ToBase64String(sha1.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        /// <summary>
        /// Base64 here only encodes the UTF-8 bytes; it uses no key, and GetBase64Decoding reverses
        /// it exactly.
        /// </summary>
        public static string GetBase64Encoding(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public static string GetBase64Decoding(string text)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(text));
        }

        public static DateTime DeformatDate(string text)
        {
            // Requires exactly four year digits, two month digits and two day digits. Separators,
            // missing digits or an impossible day throw FormatException.
            return DateTime.ParseExact(text, "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        public static string RsaDecrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            // Throws rather than returning text, so a caller cannot mistake a missing key for an
            // empty plaintext.
            if (string.IsNullOrEmpty(licenseKeyXml))
            {
                throw new CryptographicException("The licence server's key is not available.");
            }

            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(licenseKeyXml);
                // Passing false selects PKCS#1 v1.5 padding rather than OAEP, so the text must
                // have been encrypted with that padding.
                return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(text), false));
            }
        }
    }
}
