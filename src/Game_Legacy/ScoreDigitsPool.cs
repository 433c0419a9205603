/*
 * Pool that creates 81 score-digit instances up front in Start.
 */
namespace Game_Legacy
{
    public class ScoreDigitsPool : BasePool<ScoreDigits>
    {
        private void Start()
        {
            for (var i = 0; i < 81; i++)
            {
                CreateInstance();
            }
        }
    }
}
