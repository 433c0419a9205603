// Stand-in for DOTween (DG.Tweening): the enums the game passes to tweens. Ease names the easing curves of
// Easing.cs; PathType/PathMode shape DOPath; RotateMode picks how DORotate treats angles.
namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InSine,
        OutSine,
        InOutSine,
        OutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InOutQuint,
        OutCirc,
        InOutCirc,
        InBack,
        OutBack,
        InOutBack,
        OutBounce
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    // Only orients a look-ahead in the real library; positions are the same in both modes.
    public enum PathMode
    {
        Full3D,
        TopDown2D
    }

    public enum RotateMode
    {
        // Each angle takes the shortest way (at most 180 degrees) to its end value.
        Fast,
        // The angles go straight from their start to the given values, so 0 to 360 is a full turn.
        FastBeyond360
    }
}
