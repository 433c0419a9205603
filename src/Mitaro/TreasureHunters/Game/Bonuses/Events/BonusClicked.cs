/*
 * Event that carries the type of bonus whose button was clicked.
 */
namespace Mitaro.TreasureHunters.Game.Bonuses.Events
{
	public class BonusClicked
	{
		public BonusType BonusType { get; private set; }
		
		public BonusClicked(BonusType bonusType)
		{
			BonusType = bonusType;
		}
	}
}
