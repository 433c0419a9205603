/*
 * Spreads a list of transforms at even intervals along the straight line between two anchor
 * transforms, in local coordinates. Align, which can also be run from the inspector context menu,
 * does nothing until both anchors and a non-empty list are set.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace Mitaro.GUI
{
  public class CenterAligner : MonoBehaviour
  {
    [SerializeField]
    private List<Transform> _objects;
    [SerializeField]
    private Transform _firstAnchor;
    [SerializeField]
    private Transform _secondAnchor;

    public Transform FirstAnchor
    {
      get
      {
        return _firstAnchor;
      }
      set
      {
        _firstAnchor = value;
      }
    }
    public Transform SecondAnchor
    {
      get
      {
        return _secondAnchor;
      }
      set
      {
        _secondAnchor = value;
      }
    }

    [ContextMenu("Align")]
    public void Align()
    {
      if (_firstAnchor == null || _secondAnchor == null || _objects == null || _objects.Count == 0)
      {
        return;
      }

      var difference = _secondAnchor.localPosition - _firstAnchor.localPosition;
      // Dividing by the count plus one leaves a gap at each end. Anchors at x 0 and x 3 with two
      // objects give a step of 1, so the objects land at 1 and 2 and never on an anchor.
      var step = difference / (_objects.Count + 1);

      for (var i = 0; i < _objects.Count; i++)
      {
        _objects[i].transform.localPosition = _firstAnchor.localPosition + step * (i + 1);
      }
    }

    public void SetObjects(List<Transform> transforms)
    {
      _objects = transforms;
    }

    public void SetObjects(List<GameObject> objects)
    {
      // Builds a new list of the objects' transforms, so later changes to the passed list do not
      // reach the aligner.
      _objects = objects.Select(@object => @object.transform).ToList();
    }
  }
}
