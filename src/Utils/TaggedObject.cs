// The rewrite's scene markers (no file of the project held them), written from the callers of
// TaggedObjects.GetObjectWithId(id): a scene object carries an id that code finds it by.
using UnityEngine;

namespace Utils
{
    public class TaggedObject : MonoBehaviour
    {
        [SerializeField] private string _id;

        public string Id
        {
            get { return _id; }
        }
    }
}
