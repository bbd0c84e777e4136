using System;
using System.Security.Cryptography;
using System.Text;

namespace MibeRel
{
    /// <summary>
    /// Encrypts a query for the game server: base64(random IV + AES-256-CBC(UTF-8 text)) under the
    /// key installed by TcpNetwork.setkey(). Until a key is installed the key is all zeros, which
    /// the server does not accept.
    /// </summary>
    public static class NodeEncrypt
    {
        public static byte[] key = new byte[32];

        public static string Encrypt(string plain)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                aes.GenerateIV();
                byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV);
                byte[] all = new byte[aes.IV.Length + data.Length];
                aes.IV.CopyTo(all, 0);
                data.CopyTo(all, aes.IV.Length);
                return Convert.ToBase64String(all);
            }
        }
    }
}
