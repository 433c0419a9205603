/*
 * One compile-time constant of 1000 first-login coins; const values are copied into callers when
 * they compile.
 */
namespace SocialNetworks
{
	public static class SocialLoginerConstants
	{
		public const int FIRST_LOGIN_COINS_COUNT = 1000;
	}
}
