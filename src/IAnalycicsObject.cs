/*
 * Three forms of one analytics object: JSON text, a string map and an object map.
 */
using System.Collections.Generic;

public interface IAnalycicsObject
{
	string ToJsonString();

	Dictionary<string, string> ToStringDictionary();

	Dictionary<string, object> ToDictionary();
}
