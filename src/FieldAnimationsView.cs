/*
 * Serialized Transform references that FieldAnimationsController hides at initialization and
 * tweens into place; the component also hosts that controller's coroutines.
 */
using UnityEngine;

public class FieldAnimationsView : MonoBehaviour
{
    public Transform FirstTask;
    public Transform FirstTaskCount;
    public Transform SecondTask;
    public Transform SecondTaskCount;
    public Transform ThirdTask;
    public Transform ThirdTaskCount;
    public Transform ScorePane;
    /// <summary>
    /// Moved along local X from 220 to 5 instead of being scaled like the other elements.
    /// </summary>
    public Transform MaskForScorePane;
    public Transform ScoreText;
    public Transform FirstScoreStar;
    public Transform SecondScoreStar;
    public Transform ThirdScoreStar;
    public Transform WindroseMain;
    public Transform WindroseBack;
    public Transform MovesCount;
    public Transform FirstBonus;
    public Transform SecondBonus;
    public Transform ThirdBonus;
}
