/*
 * Empty base for the parameters passed to InitializeLevels; subclasses add the fields.
 */
namespace Mitaro.TreasureHunters.Map.Levels
{
	public abstract class BaseLevelsParams
	{
		protected BaseLevelsParams()
		{
		}
	}
}
