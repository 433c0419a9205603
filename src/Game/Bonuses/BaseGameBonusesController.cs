/*
 * Base for in-level booster controllers: it tracks which booster is selected, swaps the bonus bar
 * for the bonus panel, plays each booster's effect and hands the hit items to the damage
 * controller. Event handlers drive it: a click calls SelectBonus, which stores the type in
 * _selectedBonus, and derived UseBonusOnItem overrides can run UseBonusCoroutine, which snapshots
 * that type, unselects and dispatches to one effect method. Each effect builds a
 * CombinationsContainer and passes it to IDamageController.Destroy along with a wrapped callback
 * that clears _isBonusUsing. Initialize must run before IsBonusesFree or IsBonusesUnavailable is
 * read, because both read _gameParams, which Initialize loads.
 */
using Analytics;
using Analytics.Main;
using Assets.Sources.EventBusSystem;
using DG.Tweening;
using Game.Combinations;
using Game.Damage;
using Game.Field;
using Game.Game;
using Game.LastTarget.Events;
using Game.Mixing;
using Game.Tutorials.Events;
using System;
using System.Collections;
using UnityEngine;
using Zenject;
using Scenes;
using Windows;
using Language;
using Windows.BuyBonus;
using Sound;

namespace Game.Bonuses
{
    public abstract class BaseGameBonusesController : IGameBonusesController, IInitializable, IDisposable
    {
        public abstract BonusesControllerType ControllerType { get; }
        protected readonly GameBonusesView _view;
        protected readonly IDamageController _damageController;
        protected readonly GameController _gameController;
        protected readonly IFieldModel _fieldModel;
        protected readonly ItemsPriority _itemsPriority;
        protected readonly IMixFieldController _mixFieldController;
        protected readonly SceneParamsHolder _sceneParamsHolder;
        protected readonly IWindowsController _windowsController;
        protected readonly IMainAnalyticsController _mainAnalyticsController;
        protected readonly IBonusPanel _bonusPanel;
        protected readonly global::Bonuses.IBonusesController _bonusesController;
        /// <summary>
        /// None means no booster is selected; SelectBonus sets it and UnselectBonus resets it.
        /// </summary>
        protected BonusType _selectedBonus = BonusType.None;
        /// <summary>
        /// Cleared by the wrapped callback built in UseBonusCoroutine when the effect invokes its
        /// completion callback.
        /// </summary>
        protected bool _isBonusUsing;
        protected GameParams _gameParams;
        protected BaseItem _selectedItem;

        public BaseGameBonusesController(GameBonusesView view, IDamageController damageController, GameController gameController,
            IFieldModel fieldModel, ItemsPriority itemsPriority, IMixFieldController mixFieldController, SceneParamsHolder sceneParamsHolder,
            IWindowsController windowsController, IMainAnalyticsController mainAnalyticsController, IBonusPanel bonusPanel, global::Bonuses.IBonusesController bonusesController)
        {
            _view = view;
            _damageController = damageController;
            _gameController = gameController;
            _fieldModel = fieldModel;
            _itemsPriority = itemsPriority;
            _mixFieldController = mixFieldController;
            _sceneParamsHolder = sceneParamsHolder;
            _windowsController = windowsController;
            _mainAnalyticsController = mainAnalyticsController;
            _bonusPanel = bonusPanel;
            _bonusesController = bonusesController;
        }

        public virtual void Initialize()
        {
            // Loaded first because IsBonusesUnavailable, read in the loop below, depends on it.
            _gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
            // Dispose removes these same handler types, so the two lists have to stay in step.
            EventSubscriptions.Add<EventHandlers.SelectBonusWhenBonusClicked>();
            EventSubscriptions.Add<EventHandlers.BonusPanelCancelButtonClickEventHandler>();
            EventSubscriptions.Add<EventHandlers.HandleFocusBonus>();
            EventSubscriptions.Add<EventHandlers.UseSingleBonusOnItemHandler>();
            EventSubscriptions.Add<EventHandlers.SendUseBonusAnalytics>();
            // All three effect animators share one completion handler that only deactivates the
            // finished animator, so each effect can re-enable and replay it on its next use.
            _view.SingleBonusAnimator.AnimationCompleted = OnBonusAnimationFinished;
            _view.LineBonusAnimator.AnimationCompleted = OnBonusAnimationFinished;
            _view.HorizontalLineBonusAnimator.AnimationCompleted = OnBonusAnimationFinished;
            // Every bonus row is shown; outside metaworlds, levels below 2 of season 0 show the
            // unavailable group and hide the available one, and all other levels do the reverse.
            foreach (GameBonusesView.BonusData bonusData in _view.BonusesData)
            {
                bonusData.Group.SetActive(true);
                bonusData.AvailableGroup.SetActive(IsBonusesUnavailable == false);
                if (bonusData.UnavailableGroup != null)
                    bonusData.UnavailableGroup.SetActive(IsBonusesUnavailable);
                if (bonusData.UnavailableText != null)
                    bonusData.UnavailableText.SetText(string.Format(LanguageController.GetText(LangElement.GameFieldBonusDisabledLabel), 3));
                UpdateBonusCount(bonusData.BonusType);
            }
        }

        public virtual void Dispose()
        {
            EventSubscriptions.Remove<EventHandlers.SelectBonusWhenBonusClicked>();
            EventSubscriptions.Remove<EventHandlers.BonusPanelCancelButtonClickEventHandler>();
            EventSubscriptions.Remove<EventHandlers.HandleFocusBonus>();
            EventSubscriptions.Remove<EventHandlers.UseSingleBonusOnItemHandler>();
            EventSubscriptions.Remove<EventHandlers.SendUseBonusAnalytics>();
        }

        public bool IsBonusSelected => _selectedBonus != BonusType.None;
        public bool IsBonusUsing => _isBonusUsing;

        /// <summary>
        /// True only outside metaworlds on season 0, level 2, the first level of that season where
        /// bonuses are not unavailable; for example, Season 0 Level 2 gives true and Level 3 gives
        /// false.
        /// </summary>
        protected bool IsBonusesFree => _gameParams.LevelType.IsAnyMetaworld() == false 
                                        && _gameParams.Season == 0 && _gameParams.Level == 2;

        private bool IsBonusesUnavailable => _gameParams.LevelType.IsAnyMetaworld() == false && _gameParams.Season == 0 && _gameParams.Level < 2;

        /// <summary>
        /// Moves the matching row's available group forward to z -100 and lights only its glow;
        /// every other row goes back to z 0 with its glow off, and a type with no row just clears
        /// every highlight.
        /// </summary>
        public void FocusBonus(BonusType bonusType)
        {
            _view.BonusesData.ForEach(c => c.AvailableGroup.transform.localPosition =
                c.AvailableGroup.transform.localPosition.SetZ(c.BonusType == bonusType ? -100 : 0));
            _view.BonusesData.ForEach(c => c.Glow.SetActive(c.BonusType == bonusType));
        }

        /// <summary>
        /// Counts are refreshed only after a purchase; closing the window without buying changes
        /// nothing.
        /// </summary>
        protected void OnBuyBonusWindowClosed(bool isPurchased)
        {
            if (isPurchased == false)
                return;
            _view.BonusesData.ForEach(c => UpdateBonusCount(c.BonusType));
        }

        /// <summary>
        /// Hides the bonus bar and the menu buttons and shows the panel set up for this type;
        /// UnselectBonus reverses these visibility changes but publishes no event.
        /// </summary>
        public virtual void SelectBonus(BonusType bonusType)
        {
            SoundPlayer.Play(SoundType.BoosterSelection);
            _selectedBonus = bonusType;
            _view.BonusesGroup.SetActive(false);
            _bonusPanel.Initialize(bonusType);
            _bonusPanel.Show(true);
            _gameController.ShowMenuButtons(false);
            EventPublisher.Publish(new Bonuses.Events.PlayerSelectedBonus());
        }

        public virtual void UnselectBonus()
        {
            _view.BonusesGroup.SetActive(true);
            _bonusPanel.Show(false);
            _selectedBonus = BonusType.None;
            _gameController.ShowMenuButtons(true);
        }

        /// <summary>
        /// The base version only publishes PlayerStartedUsingBonus; it neither reads the item nor
        /// calls the callback, so any effect comes from an override.
        /// </summary>
        public virtual void UseBonusOnItem(BaseItem item, Action callback, UseBonusCallReason callReason)
        {
            EventPublisher.Publish(new Events.PlayerStartedUsingBonus());
        }

        protected IEnumerator UseBonusCoroutine(BaseItem item, Action callback)
        {
            // Read before UnselectBonus, which resets _selectedBonus to None; switching on the
            // field afterwards would match no case.
            BonusType usedBonus = _selectedBonus;
            UnselectBonus();
            // Wraps the caller's callback so _isBonusUsing is cleared first; a null callback is
            // allowed.
            Action bonusUsingCallback = () =>
            {
                _isBonusUsing = false;
                callback?.Invoke();
            };
            // Single, Mixer and Rhombus are awaited as nested coroutines, while Line and
            // CrossLines return at once and finish through their animators and the damage
            // coroutine. Any other value, None included, does nothing and never invokes the
            // callback.
            switch (usedBonus)
            {
                case BonusType.Single:
                    yield return _view.StartCoroutine(UseSingleBonus(item, bonusUsingCallback));
                    break;
                case BonusType.Line:
                    UseLineBonus(item, bonusUsingCallback);
                    break;
                case BonusType.Mixer:
                    yield return _view.StartCoroutine(UseMixerBonus(bonusUsingCallback));
                    break;
                case BonusType.CrossLines:
                    UseCrossLinesBonus(item, bonusUsingCallback);
                    break;
                case BonusType.Rhombus:
                    yield return _view.StartCoroutine(UseRhombusBonus(item, bonusUsingCallback));
                    break;
            }
        }

        /// <summary>
        /// The field mix starts together with the Spine animation on track 0, not looping; the
        /// 1.167 s wait only decides when the skeleton is hidden, and MixField reports completion
        /// through the callback.
        /// </summary>
        private IEnumerator UseMixerBonus(Action callback)
        {
            _view.MixerSkeletonAnimation.gameObject.SetActive(true);
            _view.MixerSkeletonAnimation.state.SetAnimation(0, "Action", false);
            _mixFieldController.MixField(callback);
            yield return new WaitForSeconds(1.167f);
            _view.MixerSkeletonAnimation.gameObject.SetActive(false);
        }
        
        private void UseLineBonus(BaseItem item, Action callback)
        {
            SoundPlayer.Play(SoundType.BoosterLighting);
            // The whole vertical line through the tapped item is destroyed as one LineBonus
            // combination; the damage coroutine is not awaited, so this method returns before
            // destruction ends.
            CombinationsContainer cc = new CombinationsContainer();
            CombinationInfo combinationInfo = new CombinationInfo();
            combinationInfo.Items = _fieldModel.GetVerticalLine(item);
            cc.AddCombinationInfo(CombinationType.LineBonus, combinationInfo);
            _view.StartCoroutine(_damageController.Destroy(cc, callback));
            // Only X moves to the item's column; the animator keeps its own Y and Z, and
            // OnBonusAnimationFinished hides it again.
            _view.LineBonusAnimator.transform.position = _view.LineBonusAnimator.transform.position.SetX(item.transform.position.x);
            _view.LineBonusAnimator.gameObject.SetActive(true);
            _view.LineBonusAnimator.Play("Lighting");
        }

        private void UseCrossLinesBonus(BaseItem item, Action callback)
        {
            SoundPlayer.Play(SoundType.BoosterStorm);
            CombinationsContainer cc = new CombinationsContainer();
            CombinationInfo combinationInfo = new CombinationInfo();
            combinationInfo.Items = _fieldModel.GetVerticalLine(item);
            cc.AddCombinationInfo(CombinationType.LineBonus, combinationInfo);
            combinationInfo = new CombinationInfo();
            combinationInfo.Items = _fieldModel.GetHorizontalLine(item);
            cc.AddCombinationInfo(CombinationType.LineBonus, combinationInfo);
            _view.StartCoroutine(_damageController.Destroy(cc, callback));
            _view.LineBonusAnimator.transform.position = _view.LineBonusAnimator.transform.position.SetX(item.transform.position.x);
            _view.LineBonusAnimator.gameObject.SetActive(true);
            _view.LineBonusAnimator.Play("Lighting");
            // The horizontal animator follows the item's row by Y only, matching the vertical
            // one's placement by X.
            _view.HorizontalLineBonusAnimator.transform.position = _view.HorizontalLineBonusAnimator.transform.position.SetY(item.transform.position.y);
            _view.HorizontalLineBonusAnimator.gameObject.SetActive(true);
            _view.HorizontalLineBonusAnimator.Play("Lighting");
        }

        private IEnumerator UseRhombusBonus(BaseItem item, Action callback)
        {
            SoundPlayer.Play(SoundType.BoosterCannonShoot);
            Vector3 targetPosition = item.transform.position.SetZ(-9f);
            _view.CannonBall.gameObject.SetActive(true);
            // Scale and local position are reset because the previous shot ended scaled to 0 at
            // its old target.
            _view.CannonBall.transform.localScale = Vector3.one;
            _view.CannonBall.transform.localPosition = Vector3.zero;
            // Two-point path: a control point halfway to the target raised by 100 on Y, then the
            // target. Example: a ball at (0,0,0) with target (4,2,-9) gives (2,101,-4.5) then
            // (4,2,-9), flown in 0.5 s with linear easing.
            Vector3[] path = new Vector3[2] { (_view.CannonBall.transform.position + (targetPosition - _view.CannonBall.transform.position) / 2f).AddY(100), targetPosition };
            _view.CannonBall.transform.DOPath(path, 0.5f, PathType.CatmullRom, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(() =>
            {
                _view.CannonBall.transform.DOScale(0, 0.1f).OnComplete(() => _view.CannonBall.gameObject.SetActive(false));
            });
            // Timing: the hit sound plays at 0.3 s, then at 0.55 s, just after the 0.5 s flight,
            // the explosion spawns and the items from GetRhombus are destroyed.
            yield return new WaitForSeconds(0.3f);
            SoundPlayer.Play(SoundType.BoosterCannonHit);
            yield return new WaitForSeconds(0.25f);
            UnityEngine.Object.Instantiate(_view.CannonExplosionPrefab, targetPosition, Quaternion.identity);
            CombinationsContainer container = new CombinationsContainer();
            CombinationInfo combinationInfo = new CombinationInfo();
            combinationInfo.Items = _fieldModel.GetRhombus(item);
            container.AddCombinationInfo(CombinationType.Other, combinationInfo);
            _view.StartCoroutine(_damageController.Destroy(container, callback));
        }

        private IEnumerator UseSingleBonus(BaseItem item, Action callback)
        {
            CombinationsContainer container = new CombinationsContainer();
            CombinationInfo combinationInfo = new CombinationInfo();
            // The container holds only the tapped item, so just that cell is damaged.
            combinationInfo.Items.Add(item);
            container.AddCombinationInfo(CombinationType.Other, combinationInfo);
            // World position goes to the item first, then SingleBonusOffset is added in local
            // space and Z is forced to -100, in that order, so the offset never changes the depth.
            _view.SingleBonusAnimator.transform.position = item.transform.position;
            _view.SingleBonusAnimator.transform.localPosition += _view.SingleBonusOffset;
            _view.SingleBonusAnimator.transform.localPosition = _view.SingleBonusAnimator.transform.localPosition.SetZ(-100f);
            _view.SingleBonusAnimator.gameObject.SetActive(true);
            _view.SingleBonusAnimator.Play("Pickaxe");
            // Destruction and SingleBonusUsedEvent wait 0.45 s into the pickaxe animation; the
            // damage coroutine itself is not awaited.
            yield return new WaitForSeconds(0.45f);
            SoundPlayer.Play(SoundType.BoosterPick);
            _view.StartCoroutine(_damageController.Destroy(container, callback));
            EventPublisher.Publish(new Events.SingleBonusUsedEvent());
        }

        private void OnBonusAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
        {
            animator.gameObject.SetActive(false);
        }

        /// <summary>
        /// Reads the stored count and toggles the row: 0 shows the plus and hides the count group,
        /// while 3, for example, sets the text to 3 and shows the count group instead.
        /// </summary>
        protected void UpdateBonusCount(BonusType type)
        {
            int count = _bonusesController.GetBonusCount(type);
            GameBonusesView.BonusData data = _view.GetBonusData(type);
            data.CountText.SetText(count.ToString());
            data.Plus.SetActive(count == 0);
            data.CountGroup.SetActive(count != 0);
        }
    }
}
