using System;

namespace Match3.Models.Seasons.Levels.Drops.Chancable.Medallions
{
    /// <summary>
    /// Medallions: the MedallionId by chance.
    /// </summary>
    [Serializable]
    public class MedallionsDropModel : ChancableDropModel
    {
    }
}
