/*
 * Editor layout block that places itself against neighbouring containers and sizes an optional
 * sliced background sprite. Each Update, also in edit mode, reads each set neighbour's anchor
 * point from its full bounds. It shifts this transform along one axis so its facing edge sits the
 * given offset away. Top and bottom adjust Y, right and left adjust X, and they run in that order,
 * so a later one on the same axis decides the result. ResizeToContent records the content size and
 * moves the pivot to the chosen anchor while children keep their world positions.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils.Extensions;

namespace LevelEditor.UIElements
{
    [ExecuteInEditMode]
    public class LayoutContainer : MonoBehaviour
    {
        public LayoutHAnchor HAnchor;
        public LayoutVAnchor VAnchor;

        /// <summary>
        /// Recorded by ResizeToContent and not refreshed automatically. The sprite size and the
        /// gizmo box both use these values.
        /// </summary>
        public float XLength;
        public float YLength;

        public LayoutContainer TopContainer;
        public float TopOffset;

        public LayoutContainer BottomContainer;
        public float BottomOffset;

        public LayoutContainer RightContainer;
        public float RightOffset;

        public LayoutContainer LeftContainer;
        public float LeftOffset;

        public tk2dSlicedSprite Sprite;
        public float SpriteXOffset;
        public float SpriteYOffset;

        public enum LayoutHAnchor
        {
            Left,
            Center,
            Right
        }

        public enum LayoutVAnchor
        {
            Top,
            Middle,
            Bottom,
        }

        public Vector3 GetAnchorPosition(LayoutHAnchor hAnchor, LayoutVAnchor vAnchor)
        {
            var bounds = gameObject.FullBounds();
            return GetAnchorPosition(hAnchor, vAnchor, bounds);
        }

        /// <summary>
        /// Picks a point on the edges or centre of the bounds and keeps this transform's z.
        /// Example: centre (2,0) and extents (1,3) with Right and Top give (3,3).
        /// </summary>
        public Vector3 GetAnchorPosition(LayoutHAnchor hAnchor, LayoutVAnchor vAnchor, Bounds bounds)
        {
            float x = 0;
            float y = 0;

            switch (hAnchor)
            {
                case LayoutHAnchor.Left:
                    x = bounds.center.x - bounds.extents.x;
                    break;
                case LayoutHAnchor.Center:
                    x = bounds.center.x;
                    break;
                case LayoutHAnchor.Right:
                    x = bounds.center.x + bounds.extents.x;
                    break;
            }

            switch (vAnchor)
            {
                case LayoutVAnchor.Bottom:
                    y = bounds.center.y - bounds.extents.y;
                    break;
                case LayoutVAnchor.Middle:
                    y = bounds.center.y;
                    break;
                case LayoutVAnchor.Top:
                    y = bounds.center.y + bounds.extents.y;
                    break;
            }

            return new Vector3(x, y, transform.position.z);
        }

        [ContextMenu("Resize to content")]
        public void ResizeToContent()
        {
            var bounds = gameObject.FullBounds();
            XLength = bounds.size.x;
            YLength = bounds.size.y;

            var childs = new List<GameObject>();
            foreach (Transform child in transform)
            {
                childs.Add(child.gameObject);
            }

            // Children are detached before the parent moves and then reattached, so SetParent
            // keeps their world positions and only the pivot moves.
            childs.ForEach(c => { c.transform.SetParent(null); });

            transform.position = GetAnchorPosition(HAnchor, VAnchor, bounds);

            childs.ForEach(c => { c.transform.SetParent(transform); });
        }

        private void Update()
        {
            if (TopContainer != null)
            {
                // Example: the top neighbour's bottom edge at y=5 with TopOffset 1, and this top
                // edge at y=3, gives a step of 1 upward.
                var topAnchor = TopContainer.GetAnchorPosition(LayoutHAnchor.Center, LayoutVAnchor.Bottom);
                var myAnchor = GetAnchorPosition(LayoutHAnchor.Center, LayoutVAnchor.Top);
                var destination = topAnchor.AddY(-TopOffset);
                var step = destination - myAnchor;
                transform.AddY(step.y);
            }

            if (Sprite != null)
            {
                // The sprite is sized to the recorded length plus the offsets, not to live bounds.
                Sprite.dimensions = new Vector2(XLength + SpriteXOffset, YLength + SpriteYOffset);
            }

            if (BottomContainer != null)
            {
                // Runs after the top adjustment, so with both set the final Y satisfies the bottom
                // neighbour.
                var bottomAnchor = BottomContainer.GetAnchorPosition(LayoutHAnchor.Center, LayoutVAnchor.Top);
                var myAnchor = GetAnchorPosition(LayoutHAnchor.Center, LayoutVAnchor.Bottom);
                var destination = bottomAnchor.AddY(BottomOffset);
                var step = destination - myAnchor;
                transform.AddY(step.y);
            }

            if (RightContainer != null)
            {
                // This container's right edge is aligned to the right neighbour's left edge,
                // RightOffset to its left.
                var rightAnchor = RightContainer.GetAnchorPosition(LayoutHAnchor.Left, LayoutVAnchor.Middle);
                var myAnchor = GetAnchorPosition(LayoutHAnchor.Right, LayoutVAnchor.Middle);
                var destination = rightAnchor.AddX(-RightOffset);
                var step = destination - myAnchor;
                transform.AddX(step.x);
            }

            if (LeftContainer != null)
            {
                // Runs after the right adjustment, so with both set the final X satisfies the left
                // neighbour.
                var leftAnchor = LeftContainer.GetAnchorPosition(LayoutHAnchor.Right, LayoutVAnchor.Middle);
                var myAnchor = GetAnchorPosition(LayoutHAnchor.Left, LayoutVAnchor.Middle);
                var destination = leftAnchor.AddX(LeftOffset);
                var step = destination - myAnchor;
                transform.AddX(step.x);
            }
        }

        /// <summary>
        /// Draws the recorded box in local space, offset so the pivot sits at the chosen anchor.
        /// Example: Top places the box centre half a height below the pivot. Center has no
        /// horizontal case and leaves x at 0.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.cyan;
            Gizmos.matrix = transform.localToWorldMatrix;

            var center = Vector3.zero;

            switch (VAnchor)
            {
                case LayoutVAnchor.Top:
                    center = Vector3.zero.SetY(-YLength / 2);
                    break;
                case LayoutVAnchor.Middle:
                    center = Vector3.zero;
                    break;
                case LayoutVAnchor.Bottom:
                    center = Vector3.zero.SetY(YLength / 2);
                    break;
            }

            switch (HAnchor)
            {
                case LayoutHAnchor.Left:
                    center = center.SetX(XLength / 2);
                    break;
                case LayoutHAnchor.Right:
                    center = center.SetX(-XLength / 2);
                    break;
            }

            Gizmos.DrawWireCube(center, new Vector3(XLength, YLength, 0));
        }
    }
}
