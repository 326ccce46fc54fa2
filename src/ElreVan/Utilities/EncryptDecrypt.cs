/*
 * Encrypts and decrypts data with AES, using either a caller-supplied key and IV or a pair derived
 * from a password and the fixed salt. Each password overload derives the same 32-byte key and
 * 16-byte IV for the same password, so data encrypted by one Encrypt overload is read back by the
 * matching Decrypt overload. The string overloads wrap the byte overloads with UTF-16 encoding and
 * Base64.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;


namespace ElreVan.Utilities
{
    public class EncryptDecrypt
    {
        /// <summary>
        /// Fixed salt shared by every password overload; changing it makes data encrypted earlier
        /// undecryptable with the same password.
        /// </summary>
        private static readonly byte[] PasswordSalt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            MemoryStream encryptedStream = new MemoryStream();

            AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider();
            aesAlg.Key = Key;
            aesAlg.IV = IV;
            // Closing the CryptoStream flushes the final padded block into the MemoryStream, so
            // Close must come before ToArray or the last block is lost.
            CryptoStream cs = new CryptoStream(encryptedStream,
            aesAlg.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(clearData, 0, clearData.Length);
            cs.Close();
            return encryptedStream.ToArray();
        }
        /// <summary>
        /// encrpyt string with Password 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Encrypt(string clearText, string Password)
        {
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, PasswordSalt);


            // The two GetBytes calls read one continuing derived stream: the first 32 bytes become
            // the AES-256 key and the next 16 the IV, so swapping their order changes both.
            byte[] encryptedData = Encrypt(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16));
            return Convert.ToBase64String(encryptedData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] Encrypt(byte[] clearData, string Password)
        {
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, PasswordSalt);
            return Encrypt(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            MemoryStream decryptedStream = new MemoryStream();
            AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider();
            aesAlg.Key = Key;
            aesAlg.IV = IV;
            CryptoStream cs = new CryptoStream(decryptedStream,
             aesAlg.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(cipherData, 0, cipherData.Length);
            cs.Close();
            return decryptedStream.ToArray();
        }

        /// <summary>
        /// Descrypt with Password 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Decrypt(string cipherText, string Password)
        {
            // Expects the Base64 text produced by Encrypt(string, string); input that is not
            // Base64 throws FormatException here.
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, PasswordSalt);

            byte[] decryptedData = Decrypt(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));
            return Encoding.Unicode.GetString(decryptedData);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] Decrypt(byte[] cipherData, string Password)
        {
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, PasswordSalt);
            return Decrypt(cipherData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        public static string EncryptDecryptKey = "";
    }
}
