/*
 * Pool of ScoreDigits that creates 81 instances up front on Start.
 */
namespace Game {
    public class ScoreDigitsPool : BasePool<ScoreDigits> {
        private void Start() {
            for (int i = 0; i < 81; i++) {
                CreateInstance();
            }
        }
    }
}
