/*
 * Marks a line along one edge of its container, offset inward by Value, that other containers can
 * bind their edges to. Type picks the starting corner and the inward direction. ValueType decides
 * whether Value is in local units or a fraction of the container's size along that axis. The
 * position getters and setters convert between Value and local or world points, and Notify makes
 * each registered child container reapply its bindings after a change.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * For better performance put anchors on bottom level of hierarchy.
 * Bacause anchors under them will be also notified after move of this one
 */
[ExecuteInEditMode]
public class GUIContainerAnchor : MonoBehaviour {

	#region Fields

	/// <summary>
	/// Lists the containers whose bindings use this anchor; GUIContainerAnchors' indexer keeps it
	/// current through AddChild and RemoveChild.
	/// </summary>
	public List<GUIContainer> ChildContainers = new List<GUIContainer>();
	public AnchorValueType ValueType;
	public float Value;
	public AnchorType Type;
	public bool NonEditable;

	GUIContainer _container;
	public GUIContainer Container
	{
		get
		{
			if (_container == null)
			{
				_container = GetComponent<GUIContainer>();
			}
			return _container;
		}
	}

	public void AddChild(GUIContainer container)
	{
		if (ChildContainers.Contains(container))
		{
			return;
		}
		ChildContainers.Add(container);
	}
	public void RemoveChild(GUIContainer container)
	{
		ChildContainers.Remove(container);
	}

	public void Start()
	{
		// An anchor with no GUIContainer removes itself; otherwise it adds itself to that
		// container's list once.
		var cont = GetComponent<GUIContainer>();
		if (cont == null)
		{
			DestroyImmediate(this);
			return;
		}
		if (cont.Anchors == null)
		{
			cont.Anchors = new List<GUIContainerAnchor>();
		}
		if (!cont.Anchors.Contains(this))
		{
			cont.Anchors.Add(this);
		}
	}
	
	public void OnDestroy()
	{
		if (null != Container && null != Container.Anchors)
		{
			Container.Anchors.Remove(this);
		}
	}

	#endregion

	#region Positioning

	public Vector3 GetGlobalAbsoluteValue()
	{
		if (null==Container)
		{
			return Vector3.zero;
		}
		return Container.transform.TransformPoint(GetAbsoluteValue());
	}
	
	public void SetGlobalAbsoluteValue(Vector3 value)
	{
		SetAbsoluteValue(Container.transform.InverseTransformPoint(value));
	}

	public Vector3 GetAbsoluteValue()
	{
		// Example: a relative Left anchor with Value 0.25 on a container 8 wide starts at LeftTop
		// x = -4 and moves right by 2, giving x = -2.
		var absoluteValue = Value*GetMeasure();
		var absolutePos = GetOriginPoint() + GetDirection()*absoluteValue;
		return absolutePos;
	}

	public void SetAbsoluteValue(Vector3 value)
	{
		// Works as the inverse of GetAbsoluteValue, so only the part of the point along the
		// direction counts. A relative anchor on a zero-size axis divides by zero, the dot product
		// becomes NaN, and Value falls back to 0.
		var dir = GetDirection()/GetMeasure();
		Value = Vector3.Dot((value-GetOriginPoint()), dir);
		
		if (float.IsNaN(this.Value))
		{
			Value = 0f;
		}
		Notify();
	}

	/// <summary>
	/// Each direction points from the anchor's origin corner into the rectangle, so a growing Value
	/// moves the anchor inward.
	/// </summary>
	public Vector3 GetDirection()
    {
        var dir = Vector3.zero;
        switch (Type)
        {
            case AnchorType.Bottom:
                dir = Vector3.up;
                break;
            case AnchorType.Top:
                dir = Vector3.down;
                break;
            case AnchorType.Left:
                dir = Vector3.right;
                break;
            case AnchorType.Right:
                dir = Vector3.left;
                break;
        }
        return dir;
    }

	/// <summary>
	/// Локальные координаты опорной точки
	/// </summary>
	/// <returns></returns>
	public Vector3 GetOriginPoint()
	{
		var orig = Vector3.zero;
		switch (Type)
        {
            case AnchorType.Bottom:
                orig = Container.RightBottom;
                break;
            case AnchorType.Top:
                orig = Container.LeftTop;
                break;
            case AnchorType.Left:
                orig = Container.LeftTop;
                break;
            case AnchorType.Right:
                orig = Container.RightBottom;
                break;
        }
		return orig;
	}
	
	public float GetMeasure()
	{
		// Absolute anchors use 1, so Value is in local units; relative anchors use the size along
		// their own direction.
		if (ValueType == AnchorValueType.Absolute) return 1;
		float measure = 0f;
		switch (Type)
		{
		case AnchorType.Bottom:
			measure = Container.Size.y;
			break;
		case AnchorType.Top:
			measure = Container.Size.y;
			break;
		case AnchorType.Left:
			measure = Container.Size.x;
			break;
		case AnchorType.Right:
			measure = Container.Size.x;
			break;
		}
		return measure;
	}
	/// <summary>
	/// Gives the length of the edge the anchor lies on, measured across its direction.
	/// </summary>
	public float GetAMeasure()
	{
	    float measure = 0f;
	    switch (Type)
	    {
	        case AnchorType.Bottom:
	            measure = Container.Size.x;
	            break;
	        case AnchorType.Top:
	            measure = Container.Size.x;
	            break;
	        case AnchorType.Left:
				measure = Container.Size.y;
	            break;
	        case AnchorType.Right:
				measure = Container.Size.y;
	            break;
	    }
	    return measure;
	}

	public void GetLine(out Vector3 start, out Vector3 end)
	{
		Vector3 dir;
		
		// The cross product gives a perpendicular that runs along the edge from the origin corner.
		// For example, Bottom: up × back = left, so the line runs from RightBottom leftwards over
		// the full width.
		if (Type == AnchorType.Bottom || Type == AnchorType.Top)
		{
			dir = Vector3.Cross(GetDirection().normalized, Vector3.back);
		}
		else
		{
			dir = Vector3.Cross(GetDirection().normalized, Vector3.forward);
		}

		start = GetAbsoluteValue();
		end = start+dir*GetAMeasure();
	}

	public void GetGlobalLine(out Vector3 start, out Vector3 end)
	{
		Vector3 dir;
		
		if (Type == AnchorType.Bottom || Type == AnchorType.Top)
		{
			dir = Vector3.Cross(GetDirection().normalized, Vector3.back);
		}
		else
		{
			dir = Vector3.Cross(GetDirection().normalized, Vector3.forward);
		}

		start = GetGlobalAbsoluteValue();
		// The offset is added in world space using the local edge length, without applying the
		// container's scale or rotation.
		end = start+dir*GetAMeasure();
	}

	public Vector3 ScenePos
	{
		get
		{
			Vector3 start, end;
			GetGlobalLine(out start, out end);
			return (start+end)/2f;
		}
		set
		{
			// Only the component of the point along the anchor's direction is kept.
			SetGlobalAbsoluteValue(value);
		}
	}

	#endregion

	#region Notification

	public void Notify(bool ignoreChild=false)
	{
		for (int i=0;i < ChildContainers.Count; ++i)
		{
			var c = ChildContainers[i];
			// Destroyed containers test false and are dropped; i-- keeps the next entry from being
			// skipped.
			if (!c)
			{
				ChildContainers.RemoveAt(i--);
				continue;
			}
			// IsChildOf is also true for a container on this same transform and for any depth
			// below it.
			if (ignoreChild && c.transform.IsChildOf(transform))
			{//Похоже нужно учитывать только непосредственных детей
				continue;
			}
			c.Bindings.ApplyAnchors(c);
		}
	}

	#endregion
}
