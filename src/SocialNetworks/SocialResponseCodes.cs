/*
 * Integer response codes. SUCCESS is positive 10, UNKNOWN_ERROR is 0, and every remaining code is
 * negative.
 */
namespace SocialNetworks
{
	public static class SocialResponseCodes
	{
		public const int SUCCESS = 10;
		public const int UNKNOWN_ERROR = 0;
		public const int NO_INTERNET = -99;
		public const int USER_CANCEL = -101;
		public const int ALREADY_IN_PROCESS = -103;
		public const int CANCEL = -13;
		public const int TIMEOUT = -12;
		public const int HTTP_ERROR = -11;
	}
}
