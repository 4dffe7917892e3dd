/*
 * Encrypts and decrypts diagnostic text with AES: Encrypt puts the random IV of its Aes instance
 * in front of the ciphertext and Base64-encodes the whole, and Decrypt splits the first 16 bytes
 * off as IV and decrypts the rest with the same key.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Cryptography
{
    /// <summary>
    /// Encryption of the diagnostic files (*.dgn): AES with the program's own key and a fresh IV
    /// in front of each text, written as Base64.
    /// </summary>
    public static class Crypto
    {
        private const int IV_LENGTH = 16;

        /// <summary>
        /// SHA-256 gives 32 bytes, so each Aes instance runs with a 256-bit key.
        /// </summary>
        private static readonly byte[] Key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("welnoRix diagnostics"));

        public static string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                byte[] plain = Encoding.UTF8.GetBytes(text);
                // With the Aes defaults (CBC, PKCS7) the ciphertext fills whole 16-byte blocks: a
                // 10-byte text gives 16 bytes, 32 with the IV, 44 Base64 characters.
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                byte[] all = new byte[IV_LENGTH + cipher.Length];
                aes.IV.CopyTo(all, 0);
                cipher.CopyTo(all, IV_LENGTH);
                return Convert.ToBase64String(all);
            }
        }

        public static string Decrypt(string text)
        {
            byte[] all = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                byte[] iv = new byte[IV_LENGTH];
                // Non-Base64 text already throws in FromBase64String, and fewer than 16 decoded
                // bytes make this copy throw.
                Array.Copy(all, iv, IV_LENGTH);
                aes.Key = Key;
                aes.IV = iv;
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(all, IV_LENGTH, all.Length - IV_LENGTH);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
