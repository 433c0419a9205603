namespace Match3.Mechanics.Dragons
{
    /// <summary>
    /// The dragons of the level: how many dragon parts have been destroyed so far.
    /// </summary>
    public class DragonsMechanic
    {
        public static int DestroyedPartsCount;
    }
}
