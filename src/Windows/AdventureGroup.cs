/*
 * Single-lot offer panel that uses OneLotOfferGroup behavior unchanged.
 */
namespace Windows {
    public class AdventureGroup : OneLotOfferGroup
    {
    
    }
}
