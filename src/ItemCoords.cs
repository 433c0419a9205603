/*
 * Holds a cell's integer column and row indices with value equality on both, plus extension
 * helpers for layout and adjacency.
 */
using System;
using UnityEngine;

[Serializable]
public struct ItemCoords
{
    public int I;
    public int J;

    public ItemCoords(int i, int j)
    {
        I = i;
        J = j;
    }

    public override string ToString()
    {
        return String.Format("({0},{1})", I, J);
    }

    public static bool operator ==(ItemCoords coords1, ItemCoords coords2)
    {
        return coords1.I == coords2.I && coords1.J == coords2.J;
    }

    public static bool operator !=(ItemCoords coords1, ItemCoords coords2)
    {
        return coords1.I != coords2.I || coords1.J != coords2.J;
    }
}

public static class ItemCoordsExtensions
{
    public static Vector3 GetLocalPosition(this ItemCoords coords)
    {
        // Cells are 70 units apart and J runs downward, so (2,3) maps to (140,-210,0).
        return new Vector3(coords.I * 70,
            -(coords.J * 70));
    }

    public static bool IsNearby(this ItemCoords coords, ItemCoords coordsForComparsion)
    {
        // True only for orthogonal neighbors: (1,1) and (1,2) are nearby, while (1,1) and (2,2)
        // are not, and neither is a cell and itself.
        return (coords.I == coordsForComparsion.I && Mathf.Abs(coords.J - coordsForComparsion.J) == 1)
            || (coords.J == coordsForComparsion.J && Mathf.Abs(coords.I - coordsForComparsion.I) == 1);
    }
}
