/// <summary>
/// Why a cross-promo screen was requested: after the first level, or before the lives screen.
/// </summary>
public enum CrossPromoCallReason
{
	AfterFirstLevel,
	BeforeLives
}
