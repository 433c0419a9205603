using System;

using UnityEngine;

/// <summary>
/// Names or versions a class or member for JSON saving. Version stays 0 and Name null unless their
/// constructor sets them.
/// </summary>
[AttributeUsage( AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field )]
public class JsonFieldAttribute : Attribute
{
		public readonly int Version;
		public readonly string Name;

		/// <summary>
		/// No version and no name: the member is saved under its own name (the class under its type
		/// name).
		/// </summary>
		public JsonFieldAttribute()
		{
		}

		public JsonFieldAttribute( JsonSaveOption saveOption )
		{
		}

		public JsonFieldAttribute( int version )
		{
				Version = version;
		}

		public JsonFieldAttribute( string name )
		{
				Name = name;
		}
}
