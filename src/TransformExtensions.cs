/*
 * Transform helpers that change one axis of the world or local position. Each one reads the
 * position, passes the Vector3 through the helper of the same name and assigns the result back.
 * This is needed because position and localPosition return struct copies that cannot be edited in
 * place. SetX, SetY and SetZ replace a component, while AddX, AddY and AddZ act on world position
 * only.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void SetX(this Transform transform, float x)
    {
        transform.position = transform.position.SetX(x);
    }

    public static void SetY(this Transform transform, float y)
    {
        transform.position = transform.position.SetY(y);
    }

    public static void SetZ(this Transform transform, float z)
    {
        transform.position = transform.position.SetZ(z);
    }

    public static void SetLocalX(this Transform transform, float x)
    {
        transform.localPosition = transform.localPosition.SetX(x);
    }

    public static void SetLocalY(this Transform transform, float y)
    {
        transform.localPosition = transform.localPosition.SetY(y);
    }

    public static void SetLocalZ(this Transform transform, float z)
    {
        transform.localPosition = transform.localPosition.SetZ(z);
    }

    public static void AddX(this Transform transform, float x)
    {
        transform.position = transform.position.AddX(x);
    }

    public static void AddY(this Transform transform, float y)
    {
        transform.position = transform.position.AddY(y);
    }

    public static void AddZ(this Transform transform, float z)
    {
        transform.position = transform.position.AddZ(z);
    }
}
