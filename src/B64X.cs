/*
 * XORs UTF-8 text with a repeating key and wraps the bytes in Base64. Encode and Decode use the
 * shared Key, while Encrypt and Decrypt take a key string from the caller.
 */
using System;
using System.Text;

public static class B64X
{
	/// <summary>
	/// A new GUID's 16 bytes are made once per process, so text encoded with this key can only be
	/// decoded during the same run.
	/// </summary>
	public static byte[] Key = Guid.NewGuid().ToByteArray();
	
	#region --------------------- [ Base 64 and XOR Encoding ] ---------------------
	public static string Encode(string value) {
		return Convert.ToBase64String(Encode(Encoding.UTF8.GetBytes(value), Key));
	}
	
	public static string Decode(string value) {
		return Encoding.UTF8.GetString(Encode(Convert.FromBase64String(value), Key));
	}
	#endregion
	
	#region --------------------- [ XOR Encoding ] ---------------------
	public static string Encrypt(string value, string key) {
		return Convert.ToBase64String(Encode(Encoding.UTF8.GetBytes(value), Encoding.UTF8.GetBytes(key)));
	}
	
	public static string Decrypt(string value, string key) {
		return Encoding.UTF8.GetString(Encode(Convert.FromBase64String(value), Encoding.UTF8.GetBytes(key)));
	}
	#endregion
	
	#region --------------------- [ Utility Functions ] ---------------------
	static byte[] Encode(byte[] bytes, byte[] key) {
		// The key index j wraps to 0 after its last byte, so with a 3-byte key bytes 0,1,2,3 are
		// XORed with key[0],key[1],key[2],key[0]. XOR undoes itself, so the same routine decodes,
		// and the input array is changed in place.
		for(int i = 0, j = 0; i < bytes.Length; i++, j = j == key.Length - 1 ? 0 : j + 1)
			bytes[i] ^= key[j];
		
		return bytes;
	}
	#endregion
}
