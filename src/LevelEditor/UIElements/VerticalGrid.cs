/*
 * Every frame, including in edit mode, places the active objects of the list in a column starting
 * at the start point, stepping local y by the offset. Inactive objects are skipped and leave no
 * gap.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LevelEditor.UIElements
{
    [ExecuteInEditMode]
    public class VerticalGrid : MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> _objects;
        [SerializeField]
        private float _offset;
        [SerializeField]
        private Vector3 _startPoint;

        [SerializeField]
        private LayoutContainer _container;

        private void Update()
        {
            var index = 0;
            foreach (var obj in _objects)
            {
                if (!obj.activeSelf)
                {
                    continue;
                }
                // Only active objects advance index: with start y 0, offset -30 and the second
                // list entry inactive, the third entry lands at y -30.
                obj.transform.localPosition = new Vector3(_startPoint.x, _startPoint.y + index * _offset, _startPoint.z);
                index++;
            }
        }
    }
}
