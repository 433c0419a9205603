using Game;

// The game's own code, written from its callers: spheres with the same Index open and break
// together (SpheresController groups them by it).
public class SphereData : BaseItemData
{
    public int Index;

    public SphereData(int index)
    {
        ItemType = ItemType.Sphere;
        Index = index;
    }
}
