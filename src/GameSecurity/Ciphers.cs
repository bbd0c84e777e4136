/*
 * The encodings of the game's own data: StringCipher for the local save, postData for what is
 * posted to the studio's pages (the stand-in server undoes it), EncryptionHash for check sums.
 * Both ciphers are AES-256-CBC under the SHA-256 of a pass phrase, a random IV in front of the
 * cipher text, written as base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GameSecurity
{
	public static class StringCipher
	{
		const string savePhrase = "ShepherdSave";

		public static string Encrypt(string plain)
		{
			return Encrypt(plain, savePhrase);
		}

		public static string Decrypt(string cipher)
		{
			return Decrypt(cipher, savePhrase);
		}

		public static string Encrypt(string plain, string phrase)
		{
			return Encrypt(plain, SHA256.HashData(Encoding.UTF8.GetBytes(phrase)));
		}

		public static string Encrypt(string plain, byte[] key)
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

		public static string Decrypt(string cipher, string phrase)
		{
			byte[] all = Convert.FromBase64String(cipher);
			using (Aes aes = Aes.Create())
			{
				aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(phrase));
				byte[] iv = new byte[16];
				Array.Copy(all, iv, 16);
				return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(all, 16, all.Length - 16), iv));
			}
		}
	}

	public static class postData
	{
		public const string phrase = "ZalladexPost";

		public static string Encrypt(string plain)
		{
			return StringCipher.Encrypt(plain, phrase);
		}
	}

	public static class EncryptionHash
	{
		/// <summary>
		/// The MD5 of the text's UTF-8 bytes in lower-case hex.
		/// </summary>
		public static string Md5Sum(string text)
		{
			return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}
	}
}
