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
            return GameSecurity.StringCipher.Encrypt(plain, key);
        }
    }
}
