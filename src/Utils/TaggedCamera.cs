// The rewrite's camera markers (no file of the project held them), written from the callers of TaggedCameras: each
// camera of a screen layer carries its TaggedCameraId.
using UnityEngine;

namespace Utils
{
    public class TaggedCamera : MonoBehaviour
    {
        [SerializeField] private TaggedCameraId _id;

        public TaggedCameraId Id
        {
            get { return _id; }
        }
    }
}
