/*
 * Obscures strings for subclasses by XOR-ing each character with a fixed key and Base64-encoding
 * the UTF-8 result. Decrypt undoes these steps in reverse order.
 */
using System;
using System.Text;
using ObscuredPrefs;

public class CryptDataHolder
{
  private const int SECRET_KEY = 18;

  protected string Encrypt(string input)
  {
    var encrypted = EncryptOrDecrypt(input, SECRET_KEY);
    var encryptedEncoded = Convert.ToBase64String(Encoding.UTF8.GetBytes(encrypted));

    return encryptedEncoded;
  }

  protected string Decrypt(string input)
  {
    var encryptedDecoded = Encoding.UTF8.GetString(Convert.FromBase64String(input));
    var decrypted = EncryptOrDecrypt(encryptedDecoded, SECRET_KEY);

    return decrypted;
  }

  /// <summary>
  /// XOR with the same key twice restores a character, for example 65 ^ 18 = 83 and 83 ^ 18 = 65,
  /// so one method serves both directions.
  /// </summary>
  protected string EncryptOrDecrypt(string text, int key)
  {
    var result = new StringBuilder();

    for (int c = 0; c < text.Length; c++)
    {
      var charVal = Convert.ToInt32(text[c]);
      charVal = charVal ^ key;
      result.Append(char.ConvertFromUtf32(charVal));
    }
    return result.ToString();
  }
}
