/// <summary>
/// The reason for the call the transaction
/// </summary>
public enum TransactionCallReason
{
	Default,
	Bonus,
	Moves,
	Lives,
	Season,
	OfferPopupAtStartApp,
	Owls,
	OfferPopupAtLevelClick,
	Bomb,
	Cats,
	Sands,
	OfferOfferMapButtonClick,
	OfferPopupAfterLevel,
	Paywall,
	BonusForLastTarget
}
