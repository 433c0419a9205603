namespace Match3.Worlds.LevelInfo.ClassicWorld.Paywall
{
    /// <summary>
    /// The paywall level that closes a season.
    /// </summary>
    public class PaywallLevelInfo : ClassicWorldLevelInfo
    {
        public PaywallLevelInfo(int seasonNumber) : base(seasonNumber)
        {
        }

        public override ClassicWorldLevelType LevelType
        {
            get { return ClassicWorldLevelType.Paywall; }
        }
    }
}
