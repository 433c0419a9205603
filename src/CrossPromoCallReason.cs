/// <summary>
/// Why a cross-promo screen was requested: after the first level, before the lives screen, or before a win.
/// </summary>
public enum CrossPromoCallReason
{
	AfterFirstLevel,
	BeforeLives,
	BeforeWin
}
