// The game's own reflection helper (no file of the project held it), written from its caller:
// PlayerPrefsDataHolder reads the JsonField and CryptedData attributes of a data class.
using System;

public static class TypeExtensions
{
    /// <summary>
    /// The attribute of type T declared on the type itself, or null when it has none.
    /// </summary>
    public static T GetAttribute<T>(this Type type) where T : Attribute
    {
        object[] attributes = type.GetCustomAttributes(typeof(T), false);
        return attributes.Length > 0 ? (T) attributes[0] : null;
    }
}
