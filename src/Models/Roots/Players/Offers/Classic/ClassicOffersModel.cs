/*
 * Groups the six classic offer nodes under fixed JSON keys. Each field has an initializer, so a
 * freshly created tree has every offer. If saved JSON lacks a key, that field keeps its new
 * default instance. The installers read these same fields to expose each offer for injection, so
 * they must stay in step with any field that is renamed or replaced.
 */
using Models.Roots.Players.Offers.Classic.AceInTheHole;
using Models.Roots.Players.Offers.Classic.Adventure;
using Models.Roots.Players.Offers.Classic.Fairytale;
using Models.Roots.Players.Offers.Classic.FirstTreasure;
using Models.Roots.Players.Offers.Classic.NewTreasure;
using Models.Roots.Players.Offers.Classic.SecretOffer;
using Newtonsoft.Json;

namespace Models.Roots.Players.Offers.Classic
{
    public class ClassicOffersModel : ModelNode
    {
        [JsonProperty("ace_in_the_hole")]
        public AceInTheHoleOfferModel AceInTheHole = new AceInTheHoleOfferModel();
        
        [JsonProperty("adventure")]
        public AdventureOfferModel Adventure = new AdventureOfferModel();
        
        [JsonProperty("fairytale")]
        public FairytaleOfferModel Fairytale = new FairytaleOfferModel();
        
        [JsonProperty("first_treasure")]
        public FirstTreasureOfferModel FirstTreasure = new FirstTreasureOfferModel();
        
        [JsonProperty("new_treasure")]
        public NewTreasureOfferModel NewTreasure = new NewTreasureOfferModel();
        
        [JsonProperty("secret_offer")]
        public SecretOfferModel SecretOffer = new SecretOfferModel();
    }
}
