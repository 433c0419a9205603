/*
 * Pool of ScoreDigits objects that creates 81 instances up front in Start.
 */
namespace Mitaro.TreasureHunters.Game
{
	public class ScoreDigitsPool : BasePool<ScoreDigits>
	{
		private void Start()
		{
			for (var i = 0; i < 81; i++)
			{
				CreateInstance();
			}
		}
	}
}
