/*
 * Empty base, so that each request group can cast it to its own params type.
 */
namespace Windows.Request
{
	public class BaseRequestGroupParams
	{
	}
}
