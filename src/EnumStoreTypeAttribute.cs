/*
 * Attaches an EnumStoreType value to a property or field; the attribute only stores it.
 */
using System;

[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field )]
public class EnumStoreTypeAttribute : Attribute
{
		public readonly EnumStoreType StoreType;

		public EnumStoreTypeAttribute( EnumStoreType storeType )
		{
				StoreType = storeType;
		}
}
