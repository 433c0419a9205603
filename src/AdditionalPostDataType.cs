/// <summary>
/// Names four kinds of additional post data, valued 0 to 3.
/// </summary>
public enum AdditionalPostDataType
{
	AppTitle,
	AppText,
	ActionText,
	Text
}
