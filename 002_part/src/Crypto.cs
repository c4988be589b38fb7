using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES for the score link. The key string is hashed to a 256-bit key (an empty key works too);
/// the result is base64 of a random IV followed by the CBC ciphertext of the UTF-8 text.
/// </summary>
public class Crypto {

	public static string AesEncrypt (string plain, string key) {
		using (Aes aes = Aes.Create()) {
			using (SHA256 sha = SHA256.Create()) {
				aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
			}
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.GenerateIV();
			
			byte[] data = Encoding.UTF8.GetBytes(plain ?? string.Empty);
			byte[] cipher;
			using (ICryptoTransform encryptor = aes.CreateEncryptor()) {
				cipher = encryptor.TransformFinalBlock(data, 0, data.Length);
			}
			
			byte[] result = new byte[aes.IV.Length + cipher.Length];
			Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
			Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
			return Convert.ToBase64String(result);
		}
	}
}
