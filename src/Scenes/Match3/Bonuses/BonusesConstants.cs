/*
 * Holds the static bonus tables and lookups for match-3 bonuses: the level each bonus unlocks at,
 * single-item prices, pack offers, the rule choosing single or pack purchasing, and each bonus's
 * localized name and description.
 */
using System.Collections.Generic;
using Configs;
using Localizations;
using Match3;
using Match3.Worlds;
using Models;
using UnityEngine;
using Utils.Extensions;

namespace Scenes.Match3.Bonuses
{
    public static class BonusesConstants
    {
        /// <summary>
        /// Only Single, Mixer and Line have unlock levels; indexing CrossLines or Rhombus here
        /// throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<BonusId, int> UnlockingLevels = new Dictionary<BonusId, int>
                                                                          {
                                                                              {BonusId.Single, 7},
                                                                              {BonusId.Mixer, 17},
                                                                              {BonusId.Line, 29}
                                                                          };

        /// <summary>
        /// Holds a price for each of the five bonus ids used in these files, so an indexer lookup
        /// succeeds for any of them.
        /// </summary>
        public static readonly Dictionary<BonusId, int> SinglePrices = new Dictionary<BonusId, int>
                                                                       {
                                                                           {BonusId.Single, 400},
                                                                           {BonusId.Line, 500},
                                                                           {BonusId.Mixer, 300},
                                                                           {BonusId.CrossLines, 600},
                                                                           {BonusId.Rhombus, 900}
                                                                       };

        /// <summary>
        /// Each bonus here has a 3-item and a 9-item pack. In the 9-item packs the third value is
        /// 1.2 times the second (2900 to 3480), while the 3-item packs keep both values equal.
        /// </summary>
        public static readonly List<BonusesPackage> PacksPrices = new List<BonusesPackage>
                                                                  {
                                                                      new BonusesPackage(BonusId.Single, 1200, 1200, 3),
                                                                      new BonusesPackage(BonusId.Single, 2900, 3480, 9),
                                                                      new BonusesPackage(BonusId.Line, 1500, 1500, 3),
                                                                      new BonusesPackage(BonusId.Line, 3600, 4320, 9),
                                                                      new BonusesPackage(BonusId.Mixer, 900, 900, 3),
                                                                      new BonusesPackage(BonusId.Mixer, 2200, 2640, 9),
                                                                  };

        /// <summary>
        /// Portal-world levels always use single purchases. Elsewhere the result follows the
        /// language: the player's option in the editor, or the device's system language in builds,
        /// with Russian selecting single purchases. It reads the Match3 scene params, so it depends
        /// on them being set when evaluated.
        /// </summary>
        public static bool IsSinglePurchaseBonusesManager
        {
            get
            {
                var match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
                var isPortalLevel = match3Params.LevelInfo.LevelWorld == LevelWorld.Portal;
                if (isPortalLevel)
                {
                    return true;
                }

                if (Config.IsEditor)
                {
                    return Model.Root.Player.Options.Language == LanguageId.Ru;
                }
                else
                {
                    return Application.systemLanguage == SystemLanguage.Russian;
                }
            }
        }

        /// <summary>
        /// Only Single, Line and Mixer have description texts; any other id, including CrossLines
        /// and Rhombus, throws.
        /// </summary>
        public static string GetDescriptionString(BonusId bonusId)
        {
            switch (bonusId)
            {
                case BonusId.Single: return Localization.GetString(LocalizationStringId.BonusPickaxeDesciption);
                case BonusId.Line: return Localization.GetString(LocalizationStringId.BonusThunderDescription);
                case BonusId.Mixer: return Localization.GetString(LocalizationStringId.BonusTyphoonDescription);
                default: throw new System.Exception("cant find implementation for {0}".FormatString(bonusId));
            }
        }

        /// <summary>
        /// Covers the same three ids as GetDescriptionString and throws for the rest.
        /// </summary>
        public static string GetNameString(BonusId bonusId)
        {
            switch (bonusId)
            {
                case BonusId.Single: return Localization.GetString(LocalizationStringId.BonusPickaxeName);
                case BonusId.Line: return Localization.GetString(LocalizationStringId.BonusThunderName);
                case BonusId.Mixer: return Localization.GetString(LocalizationStringId.BonusTyphoonName);
                default: throw new System.Exception("cant find implementation for {0}".FormatString(bonusId));
            }
        }
    }
}
