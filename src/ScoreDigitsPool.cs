/*
 * Pre-creates 81 score popups when the component starts.
 */
using UnityEngine;

public class ScoreDigitsPool : BasePool<ScoreDigits>
{
    private void Start()
    {
        for (int i = 0; i < 81; i++)
        {
            CreateInstance();
        }
    }
}
