/*
 * Base for the reader and writer. It reflects once over the runtime type of the data, caching
 * public and non-public instance fields and properties that carry JsonFieldAttribute.
 * GetKeyForMember then gives the JSON key each such member is stored under.
 */
using System.Linq;
using System.Reflection;

public abstract class PlayerPrefsDataHandler<T> {
    protected T _data;

    protected FieldInfo[] _cachedFields;
    protected PropertyInfo[] _cachedProperties;

    public PlayerPrefsDataHandler(T data)
    {
        this._data = data;
        var type = data.GetType();
        _cachedFields = type.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).ToList()
            .FindAll(c => c.GetCustomAttributes(typeof(JsonFieldAttribute), false).Length > 0).ToArray();
        _cachedProperties = type.GetProperties(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).ToList()
            .FindAll(c => c.GetCustomAttributes(typeof(JsonFieldAttribute), false).Length > 0).ToArray();
    }

    protected string GetKeyForMember(MemberInfo memberInfo)
    {
        var attribute = memberInfo.GetCustomAttributes(typeof(JsonFieldAttribute), false)[0] as JsonFieldAttribute;
        // A positive Version is appended to the member name and Name is ignored, so Score at
        // version 2 becomes Score2. Otherwise Name is used, and when Name is null the member name
        // is used.
        return attribute.Version > 0 ? memberInfo.Name + attribute.Version : attribute.Name ?? memberInfo.Name;
    }
}
