using System;
using System.Security.Cryptography;
using System.Text;

namespace MacMBoxExport
{
    // The config file's text cipher: AES with a key made from the given key text, as Base64 text.
    // Errors reach the callers, which report them.
    public static class Security
    {
        public static string Encrypt(string strText, string strKey)
        {
            using (Aes aes = CreateAes(strKey))
            {
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(strText), aes.IV));
            }
        }

        public static string Decrypt(string strText, string strKey)
        {
            using (Aes aes = CreateAes(strKey))
            {
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(strText), aes.IV));
            }
        }

        static Aes CreateAes(string strKey)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(strKey);
            Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(keyBytes);
            aes.IV = MD5.HashData(keyBytes);
            return aes;
        }
    }
}
