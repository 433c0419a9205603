/*
 * Creates ten inactive explosions on Start, so that many requests need no instantiation.
 */
namespace Mitaro.TreasureHunters.Game {
    public class SquareExplosionPool : BasePool<SquareExplosion> {
        private void Start() {
            for (int i = 0; i < 10; i++) {
                CreateInstance();
            }
        }
    }
}
