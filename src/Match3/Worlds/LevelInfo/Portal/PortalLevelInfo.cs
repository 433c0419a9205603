namespace Match3.Worlds.LevelInfo.Portal
{
    /// <summary>
    /// A level of the portal world.
    /// </summary>
    public class PortalLevelInfo : ILevelInfo
    {
        public readonly int LevelNumber;

        public PortalLevelInfo(int levelNumber)
        {
            LevelNumber = levelNumber;
        }

        public LevelWorld LevelWorld
        {
            get { return LevelWorld.Portal; }
        }
    }
}
