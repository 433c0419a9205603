/*
 * Keeps a rectangle of stored size centred on its own transform and lets edge anchors drive it.
 * The edges are read as local corners, LeftTop and RightBottom, and setting one corner resizes the
 * rectangle while moving the transform so the opposite corner stays in place. Bindings pulls this
 * rectangle to other containers' anchors, and NotifyAnchors passes changes on to containers bound
 * to this one's anchors. Update polls local position and scale, while OnValidate and OnSizeChanged
 * run the same apply-and-notify chain, so edits made in the editor also propagate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[ExecuteInEditMode]
public class GUIContainer : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private Vector3 _size;
	private Transform _transform;
	#endregion

	#region Interface
	
	public List<GUIContainerAnchor> Anchors = new List<GUIContainerAnchor>();
	/// <summary>
	/// Holds the external anchors this container follows; its Container is set in Awake so that the
	/// indexer can register this container with those anchors.
	/// </summary>
	public GUIContainerAnchors Bindings = new GUIContainerAnchors();
	public LayoutPadding Padding = new LayoutPadding();

	public Bounds Bounds { get {return new Bounds(transform.position, _size);} }
	public Vector3 Size {
		get{return _size;}
		set{_size = value;}
	}
	
	public Transform Transform
	{
		get {
			if (_transform == null)
			{
				_transform = GetComponent<Transform>();
			}
			return _transform;
		}
	}

	[ContextMenu ("Resize to bounds")]
	public void ResizeToBounds()
	{
		var fb = gameObject.FullBounds();
		_size = fb.size;
	}

	[ContextMenu ("Resize to children")]
	public void ResizeToChildren()
	{
		var fb = gameObject.FullBounds();
		_size = fb.size;

		// Direct children are detached before the move and re-parented after it, so their world
		// positions stay where they were and only the container shifts to the bounds centre.
		var children = new List<Transform> ();
		foreach (var c in transform.GetComponentsInChildren<Transform>())
		{//Тут использовать только прямых потомков, с полной вложенностью херня получается
			if (c.parent != transform)
			{
				continue;
			}
			children.Add(c);
			c.parent = null;
		}
		//Иначе позиция не учитывается, почему? Oo
		transform.position = transform.position.SetXY(fb.center.x, fb.center.y);

		foreach (var c in children)
		{
			c.parent = transform;
		}
	}

	/// <summary>
	/// Each edge setter goes through LeftTop or RightBottom, so setting one edge keeps the opposite
	/// edge where it was.
	/// </summary>
	public float Left {
		get{ return LeftTop.x;}
		set { LeftTop = LeftTop.SetX(value); }
	}
	public float Right {
		get{ return RightBottom.x; }
		set { RightBottom = RightBottom.SetX(value); }
	}
	public float Top {
		get{ return LeftTop.y; }
		set { LeftTop = LeftTop.SetY(value); }
	}
	public float Bottom {
		get{ return RightBottom.y; }
		set { RightBottom = RightBottom.SetY(value); }
	}

	public Vector3 LeftTop
	{
		get {
			var halfSize = _size*0.5f;
			var localLT = Vector3.zero + new Vector3(-halfSize.x, halfSize.y, 0);
			return localLT;
		}
		set
		{
			// Example: size (4,2) gives RightBottom (2,-1). Setting LeftTop to (-3,1) makes the
			// size (5,2) and the new RightBottom (2.5,-1), so the transform moves by -0.5 in x and
			// the right and bottom edges stay put. The Vector2 also sets the depth to zero.
			var oldRB = RightBottom;
			_size = new Vector2(oldRB.x-value.x, value.y-oldRB.y);
			var diff = oldRB-RightBottom;
			transform.localPosition+=diff;
		}
	}

	public Vector3 GlobalLeftTop
	{
		get {return transform.TransformPoint(LeftTop);}
		set {LeftTop = transform.InverseTransformPoint(value); }
	}

	public Vector3 RightBottom
	{
		get 
		{
			var halfSize = _size*0.5f;
			halfSize.y = -halfSize.y;
			var localRB = Vector3.zero + halfSize;
			return localRB;
		}
		set
		{
			var oldLT=LeftTop;
			_size = new Vector3(value.x-oldLT.x, oldLT.y-value.y, 0);
			var diff = oldLT-LeftTop;
			transform.localPosition+=diff;
		}
	}

	public Vector3 GlobalRightBottom
	{
		get {return transform.TransformPoint(RightBottom);}
		set {RightBottom = transform.InverseTransformPoint(value); }
	}
	
	public GUIContainerAnchor GetDefaultAnchor(AnchorType type)
	{
		// First throws if no NonEditable anchor of that type exists; CreateDefaultAnchors, run
		// from Reset, creates one for each side.
		var anchor = Anchors.First(a=>{return a.Type == type && a.NonEditable;});
		return anchor;
	}
	
	public void NotifyAnchors(bool ignoreChild=false)
	{
		for (int i=0; i<Anchors.Count; ++i)
		{
			var anchor = Anchors[i];
			anchor.Notify(ignoreChild);
		}
	}
	
	public GUIContainerAnchor CreateAnchor(AnchorType type)
	{
		var anchor = gameObject.AddComponent<GUIContainerAnchor>();
		anchor.Type = type;
		Anchors.Add(anchor);
		return anchor;
	}
	
	[ContextMenu ("ShowAnchors")]
	public void ShowAnchors()
	{
		foreach (var c in GetComponents<Component>())
		{
			c.hideFlags = HideFlags.None;
		}
	}

	#endregion

	protected void Awake()
	{
		Bindings.Container = this;
	}

	#region Monobehaviour

	// Use this for initialization
	void Start () {
		Anchors = new List<GUIContainerAnchor>(GetComponents<GUIContainerAnchor>());
		SendUpdateLayout();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (_localPosition != Transform.localPosition
		    || _localScale != Transform.localScale)
		{
			TransformChanged();
		}
	}

	void Reset()
	{
		CreateDefaultAnchors();
	}

	void CreateDefaultAnchors()
	{
		CreateAnchor(AnchorType.Left).NonEditable = true;
		CreateAnchor(AnchorType.Right).NonEditable = true;
		CreateAnchor(AnchorType.Top).NonEditable = true;
		CreateAnchor(AnchorType.Bottom).NonEditable = true;
	}

	protected virtual void TransformChanged()
	{
		// This container's own bindings are reapplied first, then its dependants are moved.
		// ignoreChild skips containers inside this hierarchy, which have already moved with the
		// transform.
		Bindings.ApplyAnchors(this);
		NotifyAnchors(ignoreChild: true);
		_localPosition = Transform.localPosition;
		_localScale = Transform.localScale;
	}

	protected virtual void OnValidate()
	{
		if (this.CheckOnValidateIgnore()) return;
		Anchors = new List<GUIContainerAnchor>(GetComponents<GUIContainerAnchor>());
		foreach (var a in Anchors)
		{
			a.hideFlags |= HideFlags.NotEditable;
		}
		OnSizeChanged();
		TransformChanged();
	}

	#endregion

	#region Property change notification
	private int _stackCounter;
	private Vector3 _localPosition;
	private Vector3 _localScale;

	public virtual void OnSizeChanged()
	{
		// Counts nested calls, so at most eleven levels run (counter 0 through 10) before the
		// chain is cut with an error.
		if (_stackCounter >10)
		{
			Debug.LogError("Stack overflow " + _stackCounter);
			_stackCounter = 0;
			return;
		}
		++_stackCounter;
		Bindings.ApplyAnchors(this);
		SendUpdateLayout();
		NotifyAnchors(ignoreChild: false);

		--_stackCounter;
	}

	protected virtual void SendUpdateLayout()
	{
		// Reaches UpdateLayout on every MonoBehaviour of this GameObject and passes this
		// container; DontRequireReceiver keeps it silent when there is no receiver.
		this.SendMessage("UpdateLayout", this, SendMessageOptions.DontRequireReceiver);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireCube((LeftTop+RightBottom)*0.5f, (LeftTop-RightBottom));
	}
	#endregion
}

[System.Serializable]
public class LayoutPadding
{
	public float Left;
	public float Right;
	public float Top;
	public float Bottom;

	public void Clear()
	{
		Left = 0f;
		Right = 0f;
		Top = 0f;
		Bottom = 0f;
	}
}
