/*
 * Class-only attribute that stores a salt key and a password as given, with no checks.
 */
using System;

[AttributeUsage( AttributeTargets.Class )]
public class CryptedDataAttribute : Attribute
{
		public readonly string SaltKey;
		public readonly string Password;

		public CryptedDataAttribute( string saltKey, string password )
		{
				SaltKey = saltKey;
				Password = password;
		}
}
