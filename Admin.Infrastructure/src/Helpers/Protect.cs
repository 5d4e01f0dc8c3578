/*
 * Encrypts and decrypts data with AES, using a key and IV derived from a password by
 * Rfc2898DeriveBytes with a constant salt. Encrypt puts 4 to 16 random padding bytes in front of
 * the data, with the padding length hidden two bits at a time in the first four of them, and then
 * encrypts. Decrypt reverses this: it decrypts, rebuilds the length from those bits, and drops the
 * padding. The string overloads wrap the byte versions with UTF-8 and Base64 and pass null or
 * empty input through unchanged. On an exception every method returns an empty result instead of
 * throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using SystemRandom = System.Random;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    /// <summary>
    /// Encrypts or decrypts data using a strong encryption method
    /// </summary>
    internal static class Protect
    {
        /// <summary>
        /// Encrypt the specified <paramref name="data"/> by using the specified <paramref name="password" />.
        /// </summary>
        /// <param name="data">The data to encrypt.</param>
        /// <param name="password">The password to use for encryption</param>
        /// <returns>The encrypted data.</returns>
        internal static Byte[] Encrypt(Byte[] data, String password)
        {
            try {
                var r = new RNGCryptoServiceProvider();
                var pad = new Byte[128];
                r.GetBytes(pad);
                var n = 0;
                var i = 0;
                // Draws random bytes until one falls between 4 and 16, refilling the 128-byte
                // buffer when it runs out. The padding length is therefore equally likely to be
                // any of those 13 values.
                while (n < 4 || n > 16) {
                    if (i >= pad.Length) {
                        r.GetBytes(pad);
                        i = 0;
                    }
                    n = pad[i++];
                }
                pad = new Byte[n];
                r.GetBytes(pad);
                // A zero in any of the first four bytes is replaced by its index plus one, so a
                // zero at index 2 becomes 3.
                for (Int32 p = 0; p < 4; p++) {
                    if (pad[p] == 0) {
                        pad[p] = (Byte)(p + 1);
                    }
                }
                // The length's bits 0-1 go into pad[0], bits 2-3 into pad[1], bits 4-5 into pad[2]
                // and bits 6-7 into pad[3], and the remaining bits stay random. For length 13
                // (binary 1101), pad[0] carries 01, pad[1] carries 11 in bits 2-3, and pad[2] and
                // pad[3] carry 0.
                pad[0] = (Byte)((pad[0] & 0xFC) | (pad.Length & 0x03));
                pad[1] = (Byte)((pad[1] & 0xF3) | (pad.Length & 0x0C));
                pad[2] = (Byte)((pad[2] & 0xCF) | (pad.Length & 0x30));
                pad[3] = (Byte)((pad[3] & 0x3F) | (pad.Length & 0xC0));
                // Array.Resize allocates a new array, so the caller's array is left unchanged. The
                // copy then shifts the data right by the padding length, and overlapping
                // Array.Copy within one array is well defined. With 5 data bytes and 7 padding
                // bytes, the plaintext is 12 bytes with the data at indexes 7 to 11.
                Array.Resize(ref data, data.Length + pad.Length);
                Array.Copy(data, 0, data, pad.Length, data.Length - pad.Length);
                Array.Copy(pad, data, pad.Length);
                using (var Aes = new AesManaged()) {
                    // The salt is the UTF-8 bytes of a constant string, so the same password
                    // always derives the same key and IV. That lets Decrypt rebuild them from the
                    // password alone, and changing the salt makes existing ciphertext unreadable.
                    var k = new Rfc2898DeriveBytes(password, s_assemblyCompany);
                    // AES allows a maximum key size of 256 bits and a block size of 128 bits. The
                    // key takes the first 32 derived bytes and the IV the next 16, and Decrypt
                    // must request them in the same order.
                    Aes.KeySize = Aes.LegalKeySizes[0].MaxSize;
                    Aes.BlockSize = Aes.LegalBlockSizes[0].MaxSize;
                    Aes.Key = k.GetBytes(Aes.KeySize / 8);
                    Aes.IV = k.GetBytes(Aes.BlockSize / 8);
                    var mStream = new MemoryStream();
                    using (var s = new CryptoStream(mStream, Aes.CreateEncryptor(), CryptoStreamMode.Write)) {
                        s.Write(data, 0, data.Length);
                        s.FlushFinalBlock();
                        // The buffer is read after FlushFinalBlock, so the final padded block is
                        // included.
                        data = mStream.ToArray();
                    }
                }
                return data;
            }
            catch {
                // Any exception, for example a null data array or null password, yields an empty
                // array.
                return new Byte[0];
            }
        }
        /// <summary>
        /// Encrypt the specified text by using the specified <paramref name="password" />.
        /// </summary>
        /// <param name="clearText">the clear text to be encrypted.</param>
        /// <param name="password">The password to use for encryption.</param>
        /// <returns>The encrypted text.</returns>
        internal static String Encrypt(String clearText, String password)
        {
            try {
                // Null or empty input is returned as it is, without encryption, and Decrypt passes
                // it through the same way.
                if (String.IsNullOrEmpty(clearText) || String.IsNullOrEmpty(password)) {
                    return clearText;
                }
                return Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(clearText), password));
            }
            catch {
                return String.Empty;
            }
        }
        /// <summary>
        /// Decrypt the specified <paramref name="cipherData"/> by using the specified <paramref name="password" />.
        /// </summary>
        /// <param name="cipherData">The data to decrypt.</param>
        /// <param name="password">The password to use for decryption.</param>
        /// <returns>The decrypted data.</returns>
        internal static Byte[] Decrypt(Byte[] cipherData, String password)
        {
            try {
                // The buffer is sized to the ciphertext, which is at least as long as the
                // plaintext. The byte count returned by Read trims it to the decrypted length.
                var decryptedData = new Byte[cipherData.Length];
                using (var Aes = new AesManaged()) {
                    var k = new Rfc2898DeriveBytes(password, s_assemblyCompany);
                    Aes.KeySize = Aes.LegalKeySizes[0].MaxSize;
                    Aes.BlockSize = Aes.LegalBlockSizes[0].MaxSize;
                    Aes.Key = k.GetBytes(Aes.KeySize / 8);
                    Aes.IV = k.GetBytes(Aes.BlockSize / 8);
                    using (var s = new CryptoStream(new MemoryStream(cipherData), Aes.CreateDecryptor(), CryptoStreamMode.Read)) {
                        var r = s.Read(decryptedData, 0, decryptedData.Length);
                        Array.Resize(ref decryptedData, r);
                    }
                }
                // Rebuilds the padding length from the same bit positions Encrypt used, giving 13
                // in the example above. Fewer than four decrypted bytes throw here, and the catch
                // returns an empty array.
                var pads = (decryptedData[0] & 0x03) | (decryptedData[1] & 0x0C) | (decryptedData[2] & 0x30) | (decryptedData[3] & 0xC0);
                // The data is shifted left over the padding and the array is then cut to the
                // remaining length.
                Array.Copy(decryptedData, pads, decryptedData, 0, decryptedData.Length - pads);
                Array.Resize(ref decryptedData, decryptedData.Length - pads);
                return decryptedData;
            }
            catch {
                return new Byte[0];
            }
        }
        /// <summary>
        /// Decrypts the specified <paramref name="cipherText"/> by using the specified <paramref name="password" />.
        /// </summary>
        /// <param name="cipherText">the cipher text which is decrypted.</param>
        /// <param name="password">The password to use for decryption.</param>
        /// <returns>The decrypted text.</returns>
        internal static String Decrypt(String cipherText, String password)
        {
            try {
                if (String.IsNullOrEmpty(cipherText) || String.IsNullOrEmpty(password)) {
                    // Null or empty input, or an empty password, is returned unchanged, which
                    // matches the string Encrypt.
                    return cipherText;
                }
                var d = Decrypt(Convert.FromBase64String(cipherText), password);
                // Invalid Base64 throws FormatException, which yields String.Empty. A failed byte
                // decryption returns an empty array, which also decodes to an empty string.
                return Encoding.UTF8.GetString(d, 0, d.Length);
            }
            catch {
                return String.Empty;
            }
        }
        /// <summary>
        /// A default salt for default cryptography function.
        /// </summary>
        private static readonly Byte[] s_assemblyCompany = Encoding.UTF8.GetBytes("G Data Software AG");
    }
}
