using System;

using UnityEngine;

[AttributeUsage( AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field )]
public class JsonFieldAttribute : Attribute
{
		public readonly int Version;
		public readonly string Name;

		public JsonFieldAttribute( int version )
		{
				Version = version;
		}

		public JsonFieldAttribute( string name )
		{
				Name = name;
		}
}
