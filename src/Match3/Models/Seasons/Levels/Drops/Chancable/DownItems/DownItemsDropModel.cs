using System;

namespace Match3.Models.Seasons.Levels.Drops.Chancable.DownItems
{
    /// <summary>
    /// Down items (bags): the DownItemId by chance.
    /// </summary>
    [Serializable]
    public class DownItemsDropModel : ChancableDropModel
    {
    }
}
