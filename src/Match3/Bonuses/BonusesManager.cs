/*
 * Coordinates choosing and using bonuses in the match-3 scene. It listens to click signals from
 * bonus nodes and from the description panel, and swaps the view between the bonuses panel and the
 * description when a node is selected or unselected. Subclasses implement UseBonus to decide
 * whether a use is allowed and then call UseBonusImpl, which runs a cached bonus instance.
 * Subclasses also implement OnBonusNodeHasBeenClicked, which calls SelectBonusNode. Initialize
 * must run before subclasses read _match3Params, because that field is filled there. While a bonus
 * runs, controls stay locked under the BonusesUsing source until the bonus calls back.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Match3.Bonuses.Panels;
using Match3.Bonuses.Panels.Descriptions;
using Match3.Bonuses.Panels.Descriptions.Signals;
using Match3.Bonuses.Panels.Nodes;
using Match3.Bonuses.Panels.Nodes.Sections.Signals;
using Match3.ControlsLocking;
using Match3.Fields.Cells;
using Match3.Worlds;
using Match3.Worlds.LevelInfo;
using Models.Roots.Players.Resources.Bonuses;
using Models.Roots.Players.Resources.Coins;
using Scenes.Match3.Bonuses;
using Scenes.Match3.Bonuses.Signals;
using Scenes;
using Sounds;
using Utils.Extensions;
using Zenject;

namespace Match3.Bonuses
{
    public abstract class BonusesManager : IBonusesManager, IInitializable, IDisposable
    {
        [NotNull] private readonly BonusesFactory _bonusesFactory;
        [NotNull] protected readonly BonusesModel _bonusesModel;
        [NotNull] protected readonly CoinsModel _coinsModel;
        [NotNull] private readonly BonusesPanel _bonusesPanel;
        [NotNull] private readonly IBonusDescription _bonusDescription;
        [NotNull] private readonly BonusStartedBeingUsed _bonusStartedBeingUsed;
        [NotNull] private readonly BonusNodeHasBeenSelected _bonusNodeHasBeenSelected;
        [NotNull] private readonly BonusNodeHasBeenUnselected _bonusNodeHasBeenUnselected;
        [NotNull] private readonly UseSelectedBonus _useSelectedBonus;

        /// <summary>
        /// These three are not readonly because the += and -= in Initialize and Dispose assign
        /// their result back to the field.
        /// </summary>
        [NotNull] private BonusNodeHasBeenClicked _bonusNodeHasBeenClicked;
        [NotNull] private BonusDescriptionHasBeenClicked _bonusDescriptionHasBeenClicked;
        [NotNull] private BonusDescriptionUseButtonHasBeenClicked _bonusDescriptionUseButtonHasBeenClicked;

        /// <summary>
        /// Set by SelectBonusNode and cleared by UnselectBonusNode, so it is null whenever no node
        /// is selected.
        /// </summary>
        [CanBeNull] public BonusNode SelectedBonusNode { get; private set; }
        /// <summary>
        /// Filled in Initialize from the Match3 scene parameters and null before that; subclasses
        /// read LevelInfo from it.
        /// </summary>
        [NotNull] protected Match3Params _match3Params;
        
        /// <summary>
        /// Bonus instances are created on the first use of each id and reused on later uses of the
        /// same id.
        /// </summary>
        [NotNull] private readonly Dictionary<BonusId, Bonus> _bonuses = new Dictionary<BonusId, Bonus>();

        protected BonusesManager([NotNull] BonusesFactory bonusesFactory, [NotNull] BonusesModel bonusesModel,
            [NotNull] CoinsModel coinsModel, [NotNull] BonusNodeHasBeenClicked bonusNodeHasBeenClicked,
            [NotNull] BonusDescriptionHasBeenClicked bonusDescriptionHasBeenClicked,
            [NotNull] BonusesPanel bonusesPanel, [NotNull] IBonusDescription bonusDescription,
            [NotNull] BonusNodeHasBeenSelected bonusNodeHasBeenSelected,
            [NotNull] BonusStartedBeingUsed bonusStartedBeingUsed,
            [NotNull] BonusNodeHasBeenUnselected bonusNodeHasBeenUnselected,
            [NotNull] BonusDescriptionUseButtonHasBeenClicked bonusDescriptionUseButtonHasBeenClicked,
            [NotNull] UseSelectedBonus useSelectedBonus)
        {
            _bonusesFactory = bonusesFactory;
            _bonusesModel = bonusesModel;
            _coinsModel = coinsModel;
            _bonusNodeHasBeenClicked = bonusNodeHasBeenClicked;
            _bonusDescriptionHasBeenClicked = bonusDescriptionHasBeenClicked;
            _bonusesPanel = bonusesPanel;
            _bonusDescription = bonusDescription;
            _bonusNodeHasBeenSelected = bonusNodeHasBeenSelected;
            _bonusStartedBeingUsed = bonusStartedBeingUsed;
            _bonusNodeHasBeenUnselected = bonusNodeHasBeenUnselected;
            _bonusDescriptionUseButtonHasBeenClicked = bonusDescriptionUseButtonHasBeenClicked;
            _useSelectedBonus = useSelectedBonus;
        }

        public abstract void UseBonus(BonusId bonusId, Cell cell, [CanBeNull] Action onComplete);

        /// <summary>
        /// Runs through Zenject's IInitializable after construction, so the subscriptions start
        /// only once the container is built.
        /// </summary>
        [UsedImplicitly]
        public void Initialize()
        {
            _bonusNodeHasBeenClicked += OnBonusNodeHasBeenClicked;
            _bonusDescriptionHasBeenClicked += OnBonusDescriptionHasBeenClicked;
            _bonusDescriptionUseButtonHasBeenClicked += OnBonusDescriptionUseButtonHasBeenClicked;
            // Any UseBonus call that consults _match3Params depends on this line having run.
            _match3Params = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
        }

        /// <summary>
        /// Removes the same three handlers that Initialize added, so the signals stop calling into
        /// this manager after it is disposed.
        /// </summary>
        public void Dispose()
        {
            _bonusNodeHasBeenClicked -= OnBonusNodeHasBeenClicked;
            _bonusDescriptionHasBeenClicked -= OnBonusDescriptionHasBeenClicked;
            _bonusDescriptionUseButtonHasBeenClicked -= OnBonusDescriptionUseButtonHasBeenClicked;
        }

        protected void UseBonusImpl(BonusId bonusId, [CanBeNull] Cell cell, [CanBeNull] Action onComplete)
        {
            // The started signal fires before the lock and before the description closes, so
            // listeners see the state as it was before the use.
            _bonusStartedBeingUsed.Fire();
            // The lock is released only in the completion callback below. If a bonus never invokes
            // its callback, controls stay locked.
            ControlsLocker.AddLockSource(ControlsLockSource.BonusesUsing);
            // Using a bonus closes an open description and brings back the bonuses panel.
            if (SelectedBonusNode != null)
                UnselectBonusNode();
            // Lazy creation: the factory is asked for a bonus id only once, and that instance is
            // reused afterwards.
            if (!_bonuses.ContainsKey(bonusId))
                _bonuses.Add(bonusId, _bonusesFactory.Create(new BonusesFactoryParams(bonusId)));
            _bonuses[bonusId].Use(cell, () =>
            {
                // The lock is removed before onComplete runs, so code in onComplete already sees
                // controls unlocked.
                ControlsLocker.RemoveLockSource(ControlsLockSource.BonusesUsing);
                onComplete?.Invoke();
            });
        }

        /// <summary>
        /// Fires on the description's cancel button. It unselects without checking whether a node
        /// is selected.
        /// </summary>
        private void OnBonusDescriptionHasBeenClicked()
        {
            UnselectBonusNode();
        }

        protected abstract void OnBonusNodeHasBeenClicked([NotNull] BonusNode bonusNode);

        [NotNull]
        protected void SelectBonusNode([NotNull] BonusNode bonusNode)
        {
            // Selecting hides the bonuses panel and shows the description filled for this bonus.
            // It then plays the selection sound and fires the selected signal with the bonus id.
            SelectedBonusNode = bonusNode;
            _bonusesPanel.Show(false);
            _bonusDescription.Setup(bonusNode.BonusId);
            _bonusDescription.Show(true);
            SoundsPlayer.Play(SoundId.BonusSelection);
            _bonusNodeHasBeenSelected.Fire(bonusNode.BonusId);
        }

        /// <summary>
        /// Reverses SelectBonusNode: it clears the selection, hides the description, shows the
        /// panel and fires the unselected signal. No sound is played.
        /// </summary>
        private void UnselectBonusNode()
        {
            SelectedBonusNode = null;
            _bonusDescription.Show(false);
            _bonusesPanel.Show(true);
            _bonusNodeHasBeenUnselected.Fire();
        }

        /// <summary>
        /// The use button carries no bonus id. It only forwards UseSelectedBonus, and listeners to
        /// that signal decide which bonus to use.
        /// </summary>
        private void OnBonusDescriptionUseButtonHasBeenClicked()
        {
            _useSelectedBonus.Fire();
        }

        /// <summary>
        /// True only for a normal Classic-world level whose ThroughLevelNumber equals the bonus's
        /// unlocking level. For example, with an unlocking level of 12, level 12 is free while
        /// levels 11 and 13 are not. Paywall levels and every other world return false. An unknown
        /// Classic level type throws.
        /// </summary>
        protected static bool IsFree(BonusId bonusId, [NotNull] ILevelInfo levelInfo)
        {
            switch (levelInfo.LevelWorld)
            {
                case LevelWorld.Classic:
                    // A Classic-world level info that is not a ClassicWorldLevelInfo makes this
                    // cast throw InvalidCastException.
                    var classicLevelInfo = (Worlds.LevelInfo.ClassicWorld.ClassicWorldLevelInfo) levelInfo;
                    int unlockingLevelInfo = BonusesConstants.UnlockingLevels[bonusId];
                    switch (classicLevelInfo.LevelType)
                    {
                        case Worlds.ClassicWorldLevelType.Classic:
                            Worlds.LevelInfo.ClassicWorld.Normal.ClassicLevelInfo normalClassicLevelInfo =
                                (Worlds.LevelInfo.ClassicWorld.Normal.ClassicLevelInfo) classicLevelInfo;
                            return normalClassicLevelInfo.ThroughLevelNumber == unlockingLevelInfo;
                        case Worlds.ClassicWorldLevelType.Paywall:
                            return false;
                        default:
                            throw new Exception("cant find implementation for {0}".FormatString(classicLevelInfo.LevelType));
                    }

                default:
                    return false;
            }
        }
    }
}
