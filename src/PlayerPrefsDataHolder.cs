/*
 * Keeps one T in PlayerPrefs under a key built from T's JsonFieldAttribute. On construction it
 * loads that key if it exists, and otherwise saves the new default. Types marked
 * CryptedDataAttribute are stored AES-encrypted with a random 16-character IV put in front of the
 * Base64 ciphertext; other types are stored as plain JSON. PlayerPrefsDataWriter and
 * PlayerPrefsDataReader do the conversion.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Base for elements of lists that hold subclasses. TypeName writes the concrete class's full name
/// under TYPE_NAME_KEY so the reader can choose the class, and the empty setter makes reading that
/// key back do nothing.
/// </summary>
public class InheritorListElementPlayerPrefsData : IPlayerPrefsData {
    [JsonField(TYPE_NAME_KEY)]
    protected string TypeName
    {
        get
        {
            return this.GetType().FullName;
        }

        set
        {
        }
    }

    public const string TYPE_NAME_KEY = "InheritorListElementTypeName";

}

public class PlayerPrefsDataHolder<T> where T : new() {
    public T Data;

    private const int IV_KEY_LENGTH = 16;

    private Type _cachedType;
    private string _keyName;
    private bool _isCrypted;
    private System.Random _random = new System.Random();
    
    public PlayerPrefsDataHolder()
    {
        _cachedType = typeof(T);
        this.Data = new T();

        var jsonFieldAttribute = _cachedType.GetAttribute<JsonFieldAttribute>();
        int version = jsonFieldAttribute.Version;
        // Same naming rule as GetKeyForMember, applied to the type: a type Settings at Version 3
        // is stored under Settings3.
        _keyName = version > 0 ? _cachedType.Name + version : jsonFieldAttribute.Name ?? _cachedType.Name;

        _isCrypted = _cachedType.GetCustomAttributes(typeof(CryptedDataAttribute), false).Length > 0;

        // After the first construction the key always exists, because the defaults are written at
        // once when it is missing.
        if (PlayerPrefs.HasKey(_keyName))
            ReadData();
        else
            WriteData();
    }
    
    public virtual void WriteData()
    {
        var writer = new PlayerPrefsDataWriter<T>(Data);
        if (!_isCrypted)
        {
            PlayerPrefs.SetString(_keyName, writer.GetSerializedJson());
        }
        else
        {
            var cryptedAttribute = _cachedType.GetAttribute<CryptedDataAttribute>();
            // A new IV is made on each write; its 16 ASCII characters encode to the 16 bytes that
            // a 128-bit block cipher needs.
            string ivKey = GetRandomString(IV_KEY_LENGTH);
            
            var encrypted = AES.Encrypt(writer.GetSerializedJson(), cryptedAttribute.Password, cryptedAttribute.SaltKey, ivKey);
            PlayerPrefs.SetString(_keyName, ivKey + encrypted);
        }
        PlayerPrefs.Save();
    }

    void ReadData()
    {
        var reader = new PlayerPrefsDataReader<T>(Data);

        var dataString = PlayerPrefs.GetString(_keyName);
        if (!_isCrypted)
        {
            reader.ReadFromJson(new JsonObject.JSON(dataString));
        }
        else
        {
            // Splits off the IV that WriteData put in front; the rest is the Base64 ciphertext.
            var ivKey = dataString.Substring(0, IV_KEY_LENGTH);
            dataString = dataString.Substring(IV_KEY_LENGTH);
            
            var cryptedAttribute = _cachedType.GetAttribute<CryptedDataAttribute>();
            var decrypted = AES.Decrypt(dataString, cryptedAttribute.Password, cryptedAttribute.SaltKey, ivKey);
            reader.ReadFromJson(new JsonObject.JSON(decrypted));
        }
    }

    private string GetRandomString(int length)
    {
        // Each character is drawn independently from a fixed single-byte ASCII alphabet, so the
        // string's length in characters equals its length in bytes.
        return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789~{}@|abcdrfghijklmnopqrstuvwxyz", length)
          .Select(s => s[_random.Next(s.Length)]).ToArray());
    }
}
