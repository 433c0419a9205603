using JsonObject;
using UnityEngine;

namespace Match3.SeasonsLoading
{
    /// <summary>
    /// The level file Resources/Levels.json, the one the primary's SeasonsDatabase reads: "seasons" (each with its
    /// "levels" and "paywall_level") and "metaworld" (the portal world's "levels"). It is read once, when first asked for.
    /// </summary>
    internal static class LevelsFile
    {
        private static JSON _root;

        public static JSON Root
        {
            get { return _root ?? (_root = new JSON(Resources.Load<TextAsset>("Levels").text)); }
        }
    }
}
