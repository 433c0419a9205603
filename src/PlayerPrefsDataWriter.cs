/*
 * Turns the marked members of a T into a JSON object and returns its serialized text, mirroring
 * PlayerPrefsDataReader. Lists and arrays become arrays of converted elements, and dictionaries
 * become arrays of key and value pairs. Nested IPlayerPrefsData members become their own
 * serialized JSON string, enums become numbers or names, and other values go in unchanged. The
 * member's attributes are passed down the recursion so they also govern its elements.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using JsonObject;

public class PlayerPrefsDataWriter<T> : PlayerPrefsDataHandler<T> {
    public PlayerPrefsDataWriter(T data) : base(data) { }

    public string GetSerializedJson()
    {
        var json = new JSON();

        foreach (var field in _cachedFields)
        {
            var fieldValue = field.GetValue(_data);

            // Null members are left out of the JSON; on reading, the missing key leaves the
            // target's current value in place.
            if (fieldValue == null)
                continue;

            json.fields.Add(GetKeyForMember(field), GetJsonObjectForMember(field.FieldType, fieldValue, field.GetCustomAttributes(false)));
        }

        foreach (var property in _cachedProperties)
        {
            var propertyValue = property.GetValue(_data, null);
            
            if (propertyValue == null)
                continue;

            json.fields.Add(GetKeyForMember(property), GetJsonObjectForMember(property.PropertyType, propertyValue, property.GetCustomAttributes(false)));
        }

        return json.serialized;
    }

    object GetJsonObjectForMember(Type memberType, object value, object[] customAttributes)
    {
        if (memberType.GetInterfaces().Contains(typeof(IEnumerable)))
        {
            return GetJsonObjectForCollectionMember(memberType, value, customAttributes);
        }
        else
        {
            return GetJsonObjectForNonCollectionMember(memberType, value, customAttributes);
        }
    }

    object GetJsonObjectForCollectionMember(Type memberType, object collectionValue, object[] customAttributes)
    {
        var arrayValues = new List<object>();

        if (memberType.IsGenericType)
        {
            var genericType = memberType.GetGenericTypeDefinition();

            if (genericType == typeof(List<>))
            {
                var inheritorsAttribute = customAttributes.FirstOrDefault(a => a.GetType() == typeof(ListWithInheritorsAttribute));
                if (inheritorsAttribute == null)
                {
                    var innerType = memberType.GetGenericArguments()[0];
                    foreach (var value in collectionValue as IEnumerable)
                    {
                        // Null elements are dropped, so a list saved as [a, null, b] reads back
                        // with two items.
                        if(value != null)
                            arrayValues.Add(GetJsonObjectForMember(innerType, value, customAttributes));
                    }
                }
                else
                {
                    // Each element is converted by its runtime type, so a subclass writes its own
                    // marked members, including TypeName, which the reader uses to choose the
                    // class.
                    foreach (var value in collectionValue as IEnumerable)
                    {
                        if (value != null)
                            arrayValues.Add(GetJsonObjectForMember(value.GetType(), value, customAttributes));
                    }
                }

               
                return arrayValues;
            }
            else if (genericType == typeof(Dictionary<,>))
            {
               
                // Each entry becomes a list of key then value, with their types taken from the
                // KeyValuePair's generic arguments. A null value is left out, giving a one-item
                // list that reads back as null.
                foreach (var value in collectionValue as IEnumerable)
                {
                    var descriptionList = new List<object>();
                    var type = value.GetType();
                    var genericArguments = type.GetGenericArguments();

                    var keyValue = type.GetProperty("Key").GetValue(value, null);
                    var value2 = type.GetProperty("Value").GetValue(value, null);

                    descriptionList.Add(GetJsonObjectForMember(genericArguments[0], keyValue, customAttributes));
                    if(value2 != null)
                        descriptionList.Add(GetJsonObjectForMember(genericArguments[1], value2, customAttributes));

                    arrayValues.Add(descriptionList);
                }

                return arrayValues;
            }
            else
            {
                // Other generic collections are written as null.
                return null;
            }
        }
        else if (memberType == typeof(string))
        {
            // A string is an IEnumerable of char, so it is routed back to be stored as a plain
            // value.
            return GetJsonObjectForNonCollectionMember(memberType, collectionValue, customAttributes);
        }
        else
        {
            // Arrays: each non-null element is converted with the array's element type.
            foreach (var value in collectionValue as IEnumerable)
            {
                if (value != null)
                    arrayValues.Add(GetJsonObjectForMember(memberType.GetElementType(), value, customAttributes));
            }
            return arrayValues;
        }
    }

    object GetJsonObjectForNonCollectionMember(Type memberType, object value, object[] customAttributes)
    {
       
        if (typeof(IPlayerPrefsData).IsAssignableFrom(memberType))
        {
            // A writer for the member type is built at run time, and its serialized text is
            // returned, so the parent holds the child as a JSON string.
            var writerType = typeof(PlayerPrefsDataWriter<>);
            var concreteWriterType = writerType.MakeGenericType(memberType);
            var writer = Activator.CreateInstance(concreteWriterType, value);
            var methodInfo = concreteWriterType.GetMethod("GetSerializedJson", BindingFlags.Public | BindingFlags.Instance);
            methodInfo.Invoke(writer, null);
            return methodInfo.Invoke(writer, null);
        }
        else if (memberType.IsEnum)
        {
            var storeType = customAttributes.FirstOrDefault(a => a.GetType() == typeof(EnumStoreTypeAttribute));
            var attributeValue = storeType as EnumStoreTypeAttribute;
            // With EnumStoreType.Name the enum value is returned unchanged. Otherwise, the
            // default, it goes through its string form and Enum.Parse and is stored as an Int32; a
            // member with value 2 is stored as 2.
            if ((attributeValue != null ? attributeValue.StoreType : EnumStoreType.Value) == EnumStoreType.Name)
                return value;

            var robot = Enum.Parse(memberType, Convert.ToString(value));
            return Convert.ToInt32(robot);
        }
        else
        {
            // Strings, numbers, bools, DateTime and any other value are put into the JSON object
            // as they are, and the JSON class decides how they are written.
            return value;
        }
    }
}
