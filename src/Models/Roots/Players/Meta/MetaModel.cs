/*
 * Parent node for the digger and portal states; initializers ensure both exist when JSON omits
 * them.
 */
using Models.Roots.Players.Meta.Digger;
using Models.Roots.Players.Meta.Portal;
using Newtonsoft.Json;

namespace Models.Roots.Players.Meta
{
    public class MetaModel : ModelNode
    {
        [JsonProperty("digger")]
        public DiggerModel Digger = new DiggerModel();
        
        [JsonProperty("portal")]
        public PortalModel Portal = new PortalModel();
    }
}
