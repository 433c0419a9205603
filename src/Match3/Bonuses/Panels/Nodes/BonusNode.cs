/*
 * One entry in the bonuses panel. It holds its bonus id and a single section child, chosen from
 * whether the bonus is unlocked for the current level. BonusesPanel calls Initialize once right
 * after creation, and BonusId is unset until then. The section is created through the injected
 * factory, parented under _sectionsParentTransform at local zero, and then given this node.
 */
using System;
using JetBrains.Annotations;
using Match3.Bonuses.Panels.Nodes.Sections;
using Match3.Worlds;
using Match3.Worlds.LevelInfo;
using Match3.Worlds.LevelInfo.ClassicWorld;
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;
using Scenes.Match3.Bonuses;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Zenject;

namespace Match3.Bonuses.Panels.Nodes
{
    public class BonusNode : MonoBeh
    {
        [Inject] [NotNull] private readonly SectionsFactory _sectionsFactory;
        [SerializeField] [NotNull] private Transform _sectionsParentTransform;

        /// <summary>
        /// Assigned in Initialize. A second Initialize call would create another section without
        /// removing the first.
        /// </summary>
        [NotNull] private Section _section;

        public BonusId BonusId { get; private set; }

        public void Initialize(BonusId bonusId, [NotNull] ILevelInfo levelInfo)
        {
            BonusId = bonusId;
            _section = _sectionsFactory.Create(new SectionsFactoryParams(CalculateSectionId(bonusId, levelInfo)));
            _section.transform.UnderTransform(_sectionsParentTransform).ToLocalZero();
            _section.Initialize(this);
        }

        /// <summary>
        /// For a normal Classic level, the section is Inactive while ThroughLevelNumber is below
        /// the unlocking level. With an unlocking level of 12, level 11 is Inactive and level 12
        /// onward is Active. For a Paywall level, (SeasonNumber + 1) * 20 is compared instead: with
        /// an unlocking level of 25, season 0 gives 20 (Inactive) and season 1 gives 40 (Active).
        /// Worlds other than Classic always get Active.
        /// </summary>
        private static SectionId CalculateSectionId(BonusId bonusId, [NotNull] ILevelInfo levelInfo)
        {
            switch (levelInfo.LevelWorld)
            {
                case LevelWorld.Classic:
                    var classicLevelInfo = (ClassicWorldLevelInfo) levelInfo;
                    int unlockingLevelInfo = BonusesConstants.UnlockingLevels[bonusId];
                    switch (classicLevelInfo.LevelType)
                    {
                        case Worlds.ClassicWorldLevelType.Classic:
                            var normalClassicLevelInfo = (ClassicLevelInfo) classicLevelInfo;
                            return normalClassicLevelInfo.ThroughLevelNumber < unlockingLevelInfo
                                ? SectionId.Inactive
                                : SectionId.Active;
                        case Worlds.ClassicWorldLevelType.Paywall:
                            return (classicLevelInfo.SeasonNumber + 1) * 20 <
                                   unlockingLevelInfo
                                ? SectionId.Inactive
                                : SectionId.Active;
                        default:
                            throw new Exception("cant find implementation for {0}".FormatString(classicLevelInfo.LevelType));
                    }

                default:
                    return SectionId.Active;
            }
        }
    }
}
