using System.IO;
using System.Text;
using System.Security.Cryptography;

/// AES Encryption Type.
public static class AES
{
	/// AES key length.
	public static int KeyLength = 128; 
	
	/// Encrypts to Base64 string
	/// Load byte buffer with data to be encrypted then return the encrypted output.
	public static string Encrypt(byte[] value, string password, string saltKey, string ivKey)
	{
		// The salt is the UTF-8 bytes of saltKey; Rfc2898DeriveBytes needs at least 8 salt bytes.
		// With KeyLength 128 this derives a 16-byte key.
		var key = new Rfc2898DeriveBytes (password, Encoding.UTF8.GetBytes (saltKey)).GetBytes (KeyLength/8);
		// Zero padding fills the last block with 0 bytes, so input that itself ends in 0 bytes
		// cannot be told apart from padding on decrypt.
		var symmetricAlg = new RijndaelManaged{Mode = CipherMode.CBC, Padding = PaddingMode.Zeros};
		// The IV is the UTF-8 bytes of ivKey, so it must encode to exactly 16 bytes (the block
		// size) or CreateEncryptor throws.
		var encryptor = symmetricAlg.CreateEncryptor (key, Encoding.UTF8.GetBytes (ivKey));
		using (var ms = new MemoryStream ()) {
			using (var crypto = new CryptoStream (ms, encryptor, CryptoStreamMode.Write)) {
				crypto.Write (value, 0, value.Length);
				// FlushFinalBlock writes the padded last block; ms.ToArray still works after the
				// streams are closed.
				crypto.FlushFinalBlock ();
				crypto.Close ();
				ms.Close ();
				return System.Convert.ToBase64String (ms.ToArray ());
			}
		}
	}

	/// Encrypts to Base64 string
	/// Load byte buffer with data to be encrypted then return the encrypted output.
	public static string Encrypt(string value, string password, string saltKey, string ivKey)
	{
		return Encrypt(Encoding.UTF8.GetBytes(value), password, saltKey, ivKey);
	}
	
	/// Decrypts input string to a string
	/// Input string, usually base64 string to be Decrypted.
	public static string Decrypt(string value, string password, string saltKey, string ivKey)
	{
		// Throws FormatException if value is not valid Base64.
		var str_enc_bytes = System.Convert.FromBase64String (value);
		var key = new Rfc2898DeriveBytes (password, Encoding.UTF8.GetBytes (saltKey)).GetBytes (KeyLength / 8);

		// Padding is None here because the zero padding added by Encrypt is removed by the TrimEnd
		// below, not by the cipher.
		var symmetricAlg = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.None };

		var decryptor = symmetricAlg.CreateDecryptor (key, Encoding.UTF8.GetBytes (ivKey));
		using (var ms = new MemoryStream (str_enc_bytes)) 
		{
			using (var crypto = new CryptoStream (ms, decryptor, CryptoStreamMode.Read)) 
			{
				// Ciphertext is never shorter than the plaintext, so a buffer of the ciphertext
				// length is large enough.
				var byte_buffer = new byte[str_enc_bytes.Length];
				var count = crypto.Read (byte_buffer, 0, byte_buffer.Length);
				ms.Close ();
				crypto.Close ();
				// Strips the zero padding; trailing '\0' characters in the original string are
				// lost too.
				return Encoding.UTF8.GetString(byte_buffer, 0, count).TrimEnd ("\0".ToCharArray ());
			}
		}
	}
}
