// Stand-in for 2D Toolkit (tk2d): tk2dCamera and tk2dCameraAnchor. The camera's ScreenExtents is the visible area
// in world units: the engine stand-in's Screen size divided by ZoomFactor, centred on the camera. An anchor only
// keeps the camera it is told to follow.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
    [SerializeField] private float _zoomFactor = 1f;

    public float ZoomFactor
    {
        get { return _zoomFactor; }
        set { _zoomFactor = value; }
    }

    public Rect ScreenExtents
    {
        get
        {
            float zoom = _zoomFactor > 0f ? _zoomFactor : 1f;
            float w = Screen.width / zoom;
            float h = Screen.height / zoom;
            return new Rect(-w / 2f, -h / 2f, w, h);
        }
    }
}

public class tk2dCameraAnchor : MonoBehaviour
{
    private Camera _anchorCamera;

    public Camera AnchorCamera
    {
        get { return _anchorCamera; }
        set { _anchorCamera = value; }
    }
}
