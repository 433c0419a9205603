// The game's own Vector3 helpers (no file of the project held them), written from their callers:
// position.SetX(x) / .AddY(dy) ... return a changed copy (TransformExtensions writes it back); a Vector2 size
// (a sprite's dimensions, a text's sizeDelta) has SetX too.
using UnityEngine;

public static class VectorExtensions
{
    public static Vector3 SetX(this Vector3 vector, float x)
    {
        return new Vector3(x, vector.y, vector.z);
    }

    public static Vector2 SetX(this Vector2 vector, float x)
    {
        return new Vector2(x, vector.y);
    }

    public static Vector3 SetY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, y, vector.z);
    }

    public static Vector3 SetZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, z);
    }

    public static Vector3 AddX(this Vector3 vector, float x)
    {
        return new Vector3(vector.x + x, vector.y, vector.z);
    }

    public static Vector3 AddY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, vector.y + y, vector.z);
    }

    public static Vector3 AddZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, vector.z + z);
    }

    public static Vector3 SetXY(this Vector3 vector, float x, float y)
    {
        return new Vector3(x, y, vector.z);
    }

    public static Vector3 AddXY(this Vector3 vector, float x, float y)
    {
        return new Vector3(vector.x + x, vector.y + y, vector.z);
    }

    /// <summary>
    /// Each component made non-negative.
    /// </summary>
    public static Vector3 Abs(this Vector3 vector)
    {
        return new Vector3(Mathf.Abs(vector.x), Mathf.Abs(vector.y), Mathf.Abs(vector.z));
    }

    /// <summary>
    /// The x and y of the vector; z is dropped (mouse positions compared with Vector2 values).
    /// </summary>
    public static Vector2 ToV2(this Vector3 vector)
    {
        return new Vector2(vector.x, vector.y);
    }
}
