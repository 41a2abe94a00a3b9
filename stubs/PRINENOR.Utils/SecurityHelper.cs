// Stand-in for the maker's SecurityHelper (PRINENOR.Utils / VA.Utils): DES encryption of stored
// secrets (the print service's connection string and manage password) and the query-string filter.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PRINENOR.Utils
{
    /// <summary>The cipher a secret is stored with; DES is the one the code uses.</summary>
    public class CryptProvider
    {
        public static readonly CryptProvider DES = new CryptProvider();

        protected CryptProvider() { }
    }

    public abstract class SecurityHelper
    {
        // This installation's own DES key and IV.
        private static readonly byte[] DesKey = Encoding.ASCII.GetBytes("Rst#Key8");
        private static readonly byte[] DesIV = Encoding.ASCII.GetBytes("Rst#IV08");

        public static string Encrypt(string plainText, CryptProvider provider)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(DesKey, DesIV), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(plainText ?? string.Empty);
                    cs.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static string Decrypt(string cipherText, CryptProvider provider)
        {
            if (string.IsNullOrEmpty(cipherText)) { return string.Empty; }
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(DesKey, DesIV), CryptoStreamMode.Write))
                {
                    byte[] data = Convert.FromBase64String(cipherText);
                    cs.Write(data, 0, data.Length);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        /// <summary>Makes a query-string value safe to stand inside a quoted SQL literal.</summary>
        public static string FiltrateSqlInjectionCharacters(string value)
        {
            if (value == null) { return string.Empty; }
            return value.Replace("'", "''");
        }
    }
}
