/// <summary>
/// None (0) and Unavailable (6) bracket five named popup kinds.
/// </summary>
public enum PopupWindowType
{
	None,
	Invite,
	LivesGift,
	NoviceOffer,
	AdventureOffer,
	FairytaleOffer,
	Unavailable
}
