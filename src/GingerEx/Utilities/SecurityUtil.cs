/*
 * Wraps EncryptDecrypt with its shared EncryptDecryptKey to encrypt and decrypt strings, logging
 * entry and exit around each call. A null or empty input returns an empty string without calling
 * the cipher.
 */
using System.Runtime.CompilerServices;
using ElreVan.Utilities;

namespace GingerEx.Utilities
{
    public class SecurityUtil
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDecryptedString(string encryptedText)
        {
            Tracer.LogEntrace();
            // The cipher object is built before the empty check here, whereas GetEncryptedString
            // builds it only when there is text.
            EncryptDecrypt encryptDecrypt = new EncryptDecrypt();
            string decryptedText = string.Empty;

            // Skipping null or empty input means both directions map it to an empty string.
            if (!string.IsNullOrEmpty(encryptedText))
            {
                decryptedText = encryptDecrypt.Decrypt(encryptedText, EncryptDecrypt.EncryptDecryptKey);
            }

            Tracer.LogExit();
            return decryptedText;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetEncryptedString(string plain_text)
        {
            Tracer.LogEntrace();

            string encryptedString = string.Empty;
            if (!string.IsNullOrEmpty(plain_text))
            {
                EncryptDecrypt objEncryptDecrypt = new EncryptDecrypt();
                encryptedString = objEncryptDecrypt.Encrypt(plain_text, EncryptDecrypt.EncryptDecryptKey);
            }

            Tracer.LogExit();
            return encryptedString;
        }
    }
}
