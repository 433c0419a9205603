// The game's own code, written from its callers: RewardsPanel calls Align() on a reward group
// after the group's count text changed, because the text width can change.
using UnityEngine;

/// <summary>
/// Lays out the active children of this object in a row along X, in sibling order, so that the
/// row is centred on this object. Each child is as wide as the renderers it holds.
/// </summary>
public class AlignmentObject : MonoBehaviour
{
    [SerializeField] private float _spacing;

    public void Align()
    {
        Transform root = transform;
        float totalWidth = 0f;
        int count = 0;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            totalWidth += GetBounds(child).size.x;
            count++;
        }
        if (count == 0)
        {
            return;
        }
        totalWidth += _spacing * (count - 1);

        float left = root.position.x - totalWidth / 2f;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            Bounds bounds = GetBounds(child);
            Vector3 position = child.position;
            position.x += left - bounds.min.x;
            child.position = position;
            left += bounds.size.x + _spacing;
        }
    }

    /// <summary>
    /// World bounds of the child's renderers; a child without renderers is a point at its pivot.
    /// </summary>
    private static Bounds GetBounds(Transform child)
    {
        Bounds bounds = new Bounds(child.position, Vector3.zero);
        bool found = false;
        foreach (Renderer renderer in child.GetComponentsInChildren<Renderer>())
        {
            if (!found)
            {
                bounds = renderer.bounds;
                found = true;
            }
            else
            {
                bounds.Encapsulate(renderer.bounds);
            }
        }
        return bounds;
    }
}
