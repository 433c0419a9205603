using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Utils
{
    /// <summary>
    /// Finds the camera of a screen layer, and carries a point seen by one layer's camera to the same screen spot
    /// under another's.
    /// </summary>
    public static class TaggedCameras
    {
        public static Camera GetCamera(TaggedCameraId id)
        {
            foreach (var taggedCamera in Object.FindObjectsOfType<TaggedCamera>())
            {
                if (taggedCamera.Id == id)
                    return taggedCamera.GetComponent<Camera>();
            }
            throw new Exception("no tagged camera with id " + id);
        }

        public static Vector3 TransfromPointFromCameraToAnother(Vector3 point, TaggedCameraId from, TaggedCameraId to)
        {
            var screenPoint = GetCamera(from).WorldToScreenPoint(point);
            var result = GetCamera(to).ScreenToWorldPoint(screenPoint);
            result.z = point.z;
            return result;
        }
    }
}
