/*
 * Holds the bonus type to sell, the reason it was requested, and a callback that receives whether
 * a package was bought.
 */
using System;

namespace Windows.BuyBonus
{
	public class BuyBonusWindowParams : BaseWindowParams
	{
		public BonusType BonusType;
        public Action<bool> Callback;
        public UseBonusCallReason CallReason;


		public BuyBonusWindowParams (BonusType bonusType, Action<bool> callback, UseBonusCallReason callReason)
		{
			BonusType = bonusType;
			Callback = callback;
			CallReason = callReason;
		}
	}
}
