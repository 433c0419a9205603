/*
 * Holds one server error: the shared error code plus the reason and message read from its JSON.
 */
using UnityEngine;

public class CheckResultError
{
		public int ErrorCode;
		public string Reason;
		public string Message;

		public CheckResultError( int errorCode, JsonObject.JSON json )
		{
				ErrorCode = errorCode;
				Reason = json.ToString( "reason" );
				Message = json.ToString( "message" );
		}
}
