// The rewrite's chained transform helpers (no file of the project held them), written from their callers:
// `x.transform.UnderTransform(parent).ToLocalZero().ToOneScale().SetAsLastSibling()`, `.ToLocalPosition(p)`,
// `.ToLocalRotation(r)` and `SetLocalXY(x, y)`. Global, like the other
// extension classes here, because callers reach them with and without `using Utils`.
using UnityEngine;

public static class TransformChainExtensions
{
    /// <summary>
    /// Puts the transform under the parent (null: at the scene root), keeping its local values, or its place in
    /// the world when worldPositionStays.
    /// </summary>
    public static Transform UnderTransform(this Transform transform, Transform parent, bool worldPositionStays = false)
    {
        transform.SetParent(parent, worldPositionStays);
        return transform;
    }

    public static GameObject UnderTransform(this GameObject gameObject, Transform parent, bool worldPositionStays = false)
    {
        gameObject.transform.SetParent(parent, worldPositionStays);
        return gameObject;
    }

    public static Transform ToLocalZero(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        return transform;
    }

    public static Transform ToOneScale(this Transform transform)
    {
        transform.localScale = Vector3.one;
        return transform;
    }

    public static Transform ToLocalPosition(this Transform transform, Vector3 localPosition)
    {
        transform.localPosition = localPosition;
        return transform;
    }

    public static Transform ToLocalRotation(this Transform transform, Quaternion localRotation)
    {
        transform.localRotation = localRotation;
        return transform;
    }

    public static void SetLocalXY(this Transform transform, float x, float y)
    {
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
    }
}
