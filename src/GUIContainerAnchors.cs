/*
 * Holds up to four anchors that a container's edges follow and turns them into a world size and
 * position for it. The indexer keeps each anchor's ChildContainers in step with the binding and
 * reapplies at once, so Container must be set first. CalculateAnchors pins each bound edge to its
 * anchor plus padding. ApplyAnchors then writes the result and notifies the container's own
 * anchors when it moved.
 */
using System;
using UnityEngine;
[Serializable]
public class GUIContainerAnchors
{
	public GUIContainer Container;

    public GUIContainerAnchor LeftAnchor;
    public GUIContainerAnchor RightAnchor;
    public GUIContainerAnchor TopAnchor;
    public GUIContainerAnchor BottomAnchor;

	public GUIContainerAnchor this[AnchorType type]
	{
		get
		{
			switch (type)
			{
				case AnchorType.Bottom:
					return BottomAnchor;
				case AnchorType.Left:
					return LeftAnchor;
				case AnchorType.Right:
					return RightAnchor;
				case AnchorType.Top:
					return TopAnchor;
			}
			return null;
		}
		set
		{
			// Unregisters from the old anchor before replacing it, so that anchor stops notifying
			// this container.
			if (null != this[type])
			{
				this[type].RemoveChild(Container);
			} 
			switch (type)
			{
				case AnchorType.Bottom:
					BottomAnchor = value;
					break;
				case AnchorType.Left:
					LeftAnchor = value;
					break;
				case AnchorType.Right:
					RightAnchor = value;
					break;
				case AnchorType.Top:
					TopAnchor = value;
					break;
			}
			if (null != this[type])
			{
				this[type].AddChild(Container);
			}  
			ApplyAnchors(Container);
		}
	}
    public bool AllAnchorsBound { get { return BottomAnchor && LeftAnchor && RightAnchor && TopAnchor; } }
    public bool Unbound { get { return (null == BottomAnchor && null == LeftAnchor && null == RightAnchor && null == TopAnchor); } }

    public void CalculateAnchors(GUIContainer container, out Vector3 size, out Vector3 position)
    {
        // An axis with one bound edge keeps its current size and only moves; an axis with both
        // edges bound stretches. Example: LeftAnchor at world x 10, Padding.Left 1, no RightAnchor
        // and Size.x 4 give a left edge of 11 and a right edge of 15.
        var lt = container.GlobalLeftTop;
        var rb = container.GlobalRightBottom;

        if (LeftAnchor)
        {
            lt.x = LeftAnchor.GetGlobalAbsoluteValue().x+container.Padding.Left;
            if (!RightAnchor)
            {
                rb.x = lt.x + container.Size.x;
            }
        }
        if (RightAnchor)
        {
            rb.x = RightAnchor.GetGlobalAbsoluteValue().x-container.Padding.Right;
            if (!LeftAnchor)
            {
                lt.x = rb.x - container.Size.x;
            }
        }
        if (TopAnchor)
        {
            lt.y = TopAnchor.GetGlobalAbsoluteValue().y-container.Padding.Top;
            if (!BottomAnchor)
            {
                rb.y = lt.y - container.Size.y;
            }
        }
        if (BottomAnchor)
        {
            rb.y = BottomAnchor.GetGlobalAbsoluteValue().y+container.Padding.Bottom;
            if (!TopAnchor)
            {
                lt.y = rb.y + container.Size.y;
            }
        }
        // Abs keeps the size positive even if the anchors cross.
        size = (lt-rb).Abs();
        position = (lt+rb)*0.5f;
    }

	public void ApplyAnchors(GUIContainer container)
	{
        Vector3 position;
        Vector3 size;
        CalculateAnchors(container, out size, out position);
		// A size change and a move may both be applied in the same call. Setting Size does not move
		// the transform, so the position is checked and applied here as well.
		if (container.Size != size)
		{
            container.Size = size;
		}
        // Unity's Vector3 comparison is approximate, so tiny drifts do not trigger a move and a
        // new round of notifications.
        if (container.Transform.position != position)
		{
			container.Transform.position = position;
			container.NotifyAnchors(ignoreChild: true);
			container.transform.hasChanged = false;
		}
	}

	public bool Contains(GUIContainerAnchor anchor)
	{
		return  LeftAnchor == anchor
			 || RightAnchor == anchor 
			 || TopAnchor == anchor 
			 || BottomAnchor == anchor;
	}

	public void UnBindAll()
	{
		this[AnchorType.Bottom] = null;
		this[AnchorType.Top] = null;
		this[AnchorType.Left] = null;
		this[AnchorType.Right] = null;
	}
	
	public void FillContainer(GUIContainer container, bool vertical=true, bool horizontal=true)
	{
		if (container == null)
		{
			return;
		}

		if (vertical)
		{
			// Each assignment reapplies at once, so the container passes through states where only
			// some edges are bound.
			this[AnchorType.Bottom] = container.GetDefaultAnchor(AnchorType.Bottom);
			this[AnchorType.Top] = container.GetDefaultAnchor(AnchorType.Top);
		}
		if (horizontal)
		{
			this[AnchorType.Left] = container.GetDefaultAnchor(AnchorType.Left);
			this[AnchorType.Right] = container.GetDefaultAnchor(AnchorType.Right);
		}
	}
	
	public void FillParent(bool vertical=true, bool horizontal=true)
	{
		// Requires a parent transform; a parent without a GUIContainer makes this a no-op.
		FillContainer(Container.transform.parent.GetComponent<GUIContainer>(), vertical, horizontal);
	}
}
