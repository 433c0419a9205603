/*
 * Empty base type for the parameters that each request group receives in Initialize.
 */
namespace Mitaro.TreasureHunters.Windows.Request
{
	public class BaseRequestGroupParams
	{
		public BaseRequestGroupParams()
		{

		}
	}
}
