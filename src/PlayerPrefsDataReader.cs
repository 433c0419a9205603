/*
 * Fills an existing T from parsed JSON by reflection, the inverse of PlayerPrefsDataWriter.
 * ReadFromJson looks up each cached member's key and converts the stored value through
 * GetValueForMember. That method splits collections from single values and recurses for element,
 * key and value types. Nested IPlayerPrefsData members arrive as JSON strings and are rebuilt by a
 * reader for their own type.
 */
using System;
using JsonObject;
using System.Linq;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Appmetrica;

public class PlayerPrefsDataReader<T> : PlayerPrefsDataHandler<T>
{
    public PlayerPrefsDataReader(T data) : base(data) { }

    public void ReadFromJson(JSON json)
    {
        foreach (var field in _cachedFields)
        {
            string key = GetKeyForMember(field);
            // Missing keys are skipped, so members with no stored value, including those the
            // writer left out for being null, keep their value in the object passed in.
            if (json.fields.ContainsKey(key))
            {
                // The member's own attributes are passed down the recursion, so ListWithInheritors
                // and EnumStoreType on the member also apply to its elements and to dictionary
                // keys and values.
                field.SetValue(_data, GetValueForMember(field.FieldType, json[key], field.GetCustomAttributes(false)));
            }
        }
        foreach (var property in _cachedProperties)
        {
            string key = GetKeyForMember(property);
            if (json.fields.ContainsKey(key))
            {
                property.SetValue(_data, GetValueForMember(property.PropertyType, json[key], property.GetCustomAttributes(false)), null);
            }
        }
    }

    private object GetValueForMember(Type memberType, object @object, object[] customAttributes)
    {
        if (memberType.GetInterfaces().Contains(typeof(IEnumerable)))
        {
            return GetValueForCollectionMember(memberType, @object, customAttributes);
        }
        else
        {
            return GetValueForNonCollectionMember(memberType, @object, customAttributes);
        }
    }

    private object GetValueForCollectionMember(Type memberType, object @object, object[] customAttributes)
    {
        if (memberType.IsGenericType)
        {
            var genericType = memberType.GetGenericTypeDefinition();
            if (genericType == typeof(List<>))
            {
                var innerType = memberType.GetGenericArguments()[0];
                Type listType = typeof(List<>).MakeGenericType(new[] { innerType });
                var list = (IList)Activator.CreateInstance(listType);

                // The stored list is expected as a List<object>. Without the inheritors attribute,
                // each element is converted with the declared element type.
                var arrayDatas = @object as List<object>;
                var inheritorsAttribute = customAttributes.FirstOrDefault(a => a.GetType() == typeof(ListWithInheritorsAttribute));
                if (inheritorsAttribute == null)
                {
                    foreach (var d in arrayDatas)
                    {
                        list.Add(GetValueForMember(innerType, d, customAttributes));
                    }
                }
                else
                {
                    // With ListWithInheritorsAttribute each element is a JSON string whose
                    // TYPE_NAME_KEY entry names its class. That type is looked up in the assembly
                    // that declares InheritorListElementPlayerPrefsData and used in place of the
                    // declared element type.
                    var assembly = typeof(InheritorListElementPlayerPrefsData).Assembly;
                    foreach (var d in arrayDatas)
                    {
                        JSON json = new JSON(d as string);
                        string typeName = json.ToString(InheritorListElementPlayerPrefsData.TYPE_NAME_KEY);
                        // A fixed namespace prefix is removed from the stored name before the
                        // lookup.
                        if (typeName.Contains("Mitaro.TreasureHunters."))
                            typeName = typeName.Replace("Mitaro.TreasureHunters.", string.Empty);
                        try
                        {
                            // Any exception while finding or converting an element is logged and
                            // the element is skipped, so the list can come back shorter than it
                            // was saved.
                            Type c = assembly.GetType(typeName);
                            list.Add(GetValueForMember(c, d, customAttributes));
                        }
                        catch(Exception e)
                        {
                            AppmetricaLogsManager.SendError("Wrong type name in player prefs data", e, false);
                        }
                    }
                }
                return list;
            }
            else if (genericType == typeof(Dictionary<,>))
            {
                var genericArguments = memberType.GetGenericArguments();
                var dictType = typeof(Dictionary<,>).MakeGenericType(genericArguments);
                var dict = (IDictionary)Activator.CreateInstance(dictType);

                var dictDatas = @object as List<object>;
                foreach (var d in dictDatas)
                {
                    var keyValueDatas = d as List<object>;
                    // Each entry is a list of key then value. The writer leaves out a null value,
                    // so an entry with one item reads back as that key with a null value. A
                    // duplicate key makes Add throw.
                    object secondValue = keyValueDatas.Count > 1 ? GetValueForMember(genericArguments[1], keyValueDatas[1], customAttributes) : null;
                    dict.Add(GetValueForMember(genericArguments[0], keyValueDatas[0], customAttributes), secondValue);
                }
                return dict;
            }
            else
            {
                // Other generic collections give null, which ReadFromJson then assigns to the
                // member.
                return null;
            }
        }
        else if (memberType == typeof(string))
        {
            return GetValueForNonCollectionMember(memberType, @object, customAttributes);
        }
        else
        {
            // Any other enumerable is treated as an array: GetElementType gives the element type,
            // and the array is sized to the stored count.
            var arrayDatas = @object as List<object>;
            var arrayType = memberType.GetElementType();
            Array array = Array.CreateInstance(arrayType, arrayDatas.Count);

            for (int i = 0; i < arrayDatas.Count; ++i)
            {
                array.SetValue(GetValueForMember(arrayType, arrayDatas[i], customAttributes), i);
            }
            return array;
        }
    }

    private object GetValueForNonCollectionMember(Type memberType, object @object, object[] customAttributes)
    {
        // The member type needs a parameterless constructor. The new instance is filled by a
        // PlayerPrefsDataReader made for that type through reflection, because the type is only
        // known at run time.
        if (typeof(IPlayerPrefsData).IsAssignableFrom(memberType))
        {
            var value = Activator.CreateInstance(memberType);

            var readerType = typeof(PlayerPrefsDataReader<>);
            var concreteReaderType = readerType.MakeGenericType(memberType);
            var reader = Activator.CreateInstance(concreteReaderType, value);
            var methodInfo = concreteReaderType.GetMethod("ReadFromJson", BindingFlags.Public | BindingFlags.Instance);
            methodInfo.Invoke(reader, new[] { new JSON(@object as string) });

            return value;
        }
        else if (memberType == typeof(DateTime))
        {
            // DateTime is stored as a string and read back with DateTime.Parse, which uses the
            // current culture.
            return Convert.ChangeType(DateTime.Parse(@object as string), memberType);
        }
        else if (memberType.IsEnum)
        {
            var storeTypeAttribute = customAttributes.FirstOrDefault(c => c.GetType() == typeof(EnumStoreTypeAttribute)) as EnumStoreTypeAttribute;
            // Without EnumStoreTypeAttribute the numeric value is expected. With Name, a stored
            // "Red" is parsed into the Red member.
            EnumStoreType storeType = storeTypeAttribute != null ? storeTypeAttribute.StoreType : EnumStoreType.Value;

            if (storeType == EnumStoreType.Name)
            {
                string valueName = @object as string;
                object newEnumValue = System.Enum.Parse(memberType, valueName);
                return System.Enum.ToObject(memberType, newEnumValue);
            }
            else
            {
                return System.Enum.ToObject(memberType, @object);
            }
        }
        else if (memberType == typeof(string))
        {
            return @object as string;
        }
        else
        {
            // Other values are converted to the member type with Convert.ChangeType; a long 5
            // becomes an int 5 for an int member.
            return Convert.ChangeType(@object, memberType);
        }
    }
}
