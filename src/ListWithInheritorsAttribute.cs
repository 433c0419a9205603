/*
 * Marker attribute for properties and fields; it carries no data.
 */
using System;

[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
public class ListWithInheritorsAttribute : Attribute
{
		public ListWithInheritorsAttribute()
		{
		}
}
