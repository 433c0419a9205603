/*
 * Scene references for the score display. The three lengths are local x targets for the progress
 * bar mask.
 */
using UnityEngine;

public class ScoreView : MonoBehaviour
{
    public TextMeshController ScoreText;
    public tk2dSpriteAnimator BronzeStarAnimator;
    public tk2dSpriteAnimator SilverStarAnimator;
    public tk2dSpriteAnimator GoldStarAnimator;
    public int BronzeProgressBarLength;
    public int SilverProgressBarLength;
    public int GoldProgressBarLength;
    public GameObject NormalLevelGroup;
    public GameObject Mask;
    public float MaskXEmpty;
}
