/*
 * String helpers: the text between two markers, and RSA decryption of a base64 text with a base64
 * key blob.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Obsalin.LocantoAt
{
    public static class StringHelper
    {
        // Returns "" when either marker is missing.
        public static string GetBetween(string text, string start, string end)
        {
            var from = text.IndexOf(start, StringComparison.Ordinal);
            if (from < 0) return "";
            from += start.Length;
            var to = text.IndexOf(end, from, StringComparison.Ordinal);
            return to < 0 ? "" : text.Substring(from, to - from);
        }

        public static string DecryptRSA(this string text, string key)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportCspBlob(Convert.FromBase64String(key));
                return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(text), false));
            }
        }
    }
}
