namespace Game.Bonuses.Events
{
	/// <summary>
	/// Вызывается когда игрок применил бонус на плитку
	/// </summary>
	public class PlayerUsedBonus
	{
		/// <summary>
		/// Тип бонуса
		/// </summary>
		public BonusType BonusType { get; private set; }

		/// <summary>
		/// Плитка
		/// </summary>
		public BaseItem Item { get; private set; }

		/// <summary>
		/// Item is the tile the bonus was applied to.
		/// </summary>
		public PlayerUsedBonus(BonusType bonusType, BaseItem item)
		{
			BonusType = bonusType;
			Item = item;
		}
	}
}
