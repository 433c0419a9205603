namespace Windows
{
	/// <summary>
	/// We will receive this enum from web api
	/// We will send this enum as an answer
	/// </summary>
	public enum PostMessageExchangeType
	{
		Request,
		Response
	}
}
