// Stand-in for the BlurstEncryption plug-in that stores the scores: AES with a random IV in front of
// the cipher text, as base64. Decrypt gives "" for "" and for text it cannot decrypt.
using System;
using System.Security.Cryptography;
using System.Text;

public static class BlurstEncryption
{
	static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("scores stored on this device"));

	public static string Encrypt(string plain)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV);
			byte[] all = new byte[aes.IV.Length + data.Length];
			aes.IV.CopyTo(all, 0);
			data.CopyTo(all, aes.IV.Length);
			return Convert.ToBase64String(all);
		}
	}

	public static string Decrypt(string cipher)
	{
		try
		{
			byte[] all = Convert.FromBase64String(cipher);
			if (all.Length < 32) return string.Empty;
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				return Encoding.UTF8.GetString(aes.DecryptCbc(all.AsSpan(16).ToArray(), all.AsSpan(0, 16).ToArray()));
			}
		}
		catch (FormatException)
		{
			return string.Empty;
		}
		catch (CryptographicException)
		{
			return string.Empty;
		}
	}
}
