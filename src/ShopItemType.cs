/// <summary>
/// Purchasable shop items with implicit values, so CoinsPackage1 is 0 and IndependenceDayOffer is
/// 18. Inserting a member renumbers every member after it.
/// </summary>
public enum ShopItemType
{
    //Coins
    CoinsPackage1,
    CoinsPackage2,
    CoinsPackage3,
    CoinsPackage4,    
    OfferNovice,    
    OfferAdventurePackage,
    OfferFairytale1,
    OfferFairytale2,
    OfferFairytale3,
    OfferVelvetSeason1,
    OfferVelvetSeason2,
    OfferAceInTheHole,
    MetaworldSkipLevel,
    OfferValentinesDay,
    NewSeasonOffer,
    MetaworldV2Booster,
    EasterSpecialOffer1,
    EasterSpecialOffer2,
    IndependenceDayOffer
}
