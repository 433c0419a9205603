/*
 * Pool of LineExplosion instances, using the BasePool behaviour unchanged.
 */
namespace Mitaro.TreasureHunters.Game {
    using UnityEngine;
    public class LineExplosionPool : BasePool<LineExplosion> {
    }
}
