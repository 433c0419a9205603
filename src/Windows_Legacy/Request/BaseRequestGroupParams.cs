/*
 * Empty base for the arguments passed to a request group's Initialize.
 */
namespace Windows_Legacy.Request
{
	public class BaseRequestGroupParams
	{
		
	}
}
