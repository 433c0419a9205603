/*
 * Auth window states, from Unlogined (0) through Success (3).
 */
namespace Windows.Auth
{
	public enum AuthWindowState
	{
			Unlogined,
			Process,
			Fail,
			Success
	}
}
