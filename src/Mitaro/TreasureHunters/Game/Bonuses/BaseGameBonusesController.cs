/*
 * Drives in-game boosters: it shows bonus counts and availability, swaps the bonus row for the
 * bonus panel on selection, and plays each booster's effect before handing the hit cells to the
 * damage controller. Initialize must run first, because it loads the GameParams that the
 * availability checks read and subscribes the handlers that call SelectBonus and UnselectBonus
 * through IGameBonusesController. UseBonusCoroutine reads the chosen bonus, clears the selection
 * and dispatches to one effect. Each effect except the mixer ends by starting a damage-controller
 * Destroy with a wrapper callback that clears _isBonusUsing.
 */
using System;
using System.Collections;
using DG.Tweening;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Bonuses;
using Mitaro.TreasureHunters.Game.Bonuses.EventHandlers;
using Mitaro.TreasureHunters.Game.Bonuses.Events;
using Mitaro.TreasureHunters.Game.Combinations;
using Mitaro.TreasureHunters.Game.Damage;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Game;
using Mitaro.TreasureHunters.Game.Mixing;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Sound;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Windows.BuyBonus;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Bonuses
{
  public abstract class BaseGameBonusesController : IGameBonusesController, IInitializable, IDisposable
  {
    public abstract BonusesControllerType ControllerType { get; }
    /// <summary>
    /// True from SelectBonus until UnselectBonus sets the field back to None.
    /// </summary>
    public bool IsBonusSelected => _selectedBonus != BonusType.None;
    public bool IsBonusUsing => _isBonusUsing;

    protected readonly GameBonusesView _view;
    protected readonly IDamageController _damageController;
    protected readonly GameController _gameController;
    protected readonly IFieldModel _fieldModel;
    protected readonly ItemsPriority _itemsPriority;
    protected readonly IMixFieldController _mixFieldController;
    protected readonly SceneParamsRepository _sceneParamsRepository;
    protected readonly IWindowsController _windowsController;
    protected readonly IMainAnalyticsController _mainAnalyticsController;
    protected readonly IBonusPanel _bonusPanel;
    protected readonly IBonusesController _bonusesController;

    protected BonusType _selectedBonus = BonusType.None;

    /// <summary>
    /// Cleared by the wrapper callback in UseBonusCoroutine once a bonus effect reports completion.
    /// </summary>
    protected bool _isBonusUsing;

    protected GameParams _gameParams;
    protected BaseItem _selectedItem;

    /// <summary>
    /// Both flags apply only outside metaworld levels in season 0. Levels 0 and 1 lock bonuses,
    /// level 2 makes them free, and season 1 level 1 gives false for both. They read _gameParams,
    /// so Initialize must have run first.
    /// </summary>
    bool IsBonusesUnavailable
    {
      get { return !_gameParams.LevelType.IsAnyMetaworld() && _gameParams.Season == 0 && _gameParams.Level < 2; }
    }

    protected bool IsBonusesFree
    {
      get { return !_gameParams.LevelType.IsAnyMetaworld() && _gameParams.Season == 0 && _gameParams.Level == 2; }
    }

    public BaseGameBonusesController(
      GameBonusesView view,
      IDamageController damageController,
      GameController gameController,
      IFieldModel fieldModel,
      ItemsPriority itemsPriority,
      IMixFieldController mixFieldController,
      SceneParamsRepository sceneParamsRepository,
      IWindowsController windowsController,
      IMainAnalyticsController mainAnalyticsController,
      IBonusPanel bonusPanel,
      IBonusesController bonusesController
    ) {
      _view = view;
      _damageController = damageController;
      _gameController = gameController;
      _fieldModel = fieldModel;
      _itemsPriority = itemsPriority;
      _mixFieldController = mixFieldController;
      _sceneParamsRepository = sceneParamsRepository;
      _windowsController = windowsController;
      _mainAnalyticsController = mainAnalyticsController;
      _bonusPanel = bonusPanel;
      _bonusesController = bonusesController;
    }

    public virtual void Initialize() {
      // Loaded before the loop below because IsBonusesUnavailable reads it.
      _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);

      // Each Add here has a matching Remove in Dispose.
      EventSubscriptions.Add<SelectBonusWhenBonusClicked>();
      EventSubscriptions.Add<BonusPanelCancelButtonClickEventHandler>();
      EventSubscriptions.Add<HandleFocusBonus>();
      EventSubscriptions.Add<UseSingleBonusOnItemHandler>();
      EventSubscriptions.Add<SendUseBonusAnalytics>();

      // Assigned with =, not +=, so each animator keeps only this handler, which hides the
      // animator when its clip completes.
      _view.SingleBonusAnimator.AnimationCompleted = OnBonusAnimationFinished;
      _view.LineBonusAnimator.AnimationCompleted = OnBonusAnimationFinished;
      _view.HorizontalLineBonusAnimator.AnimationCompleted = OnBonusAnimationFinished;

      foreach(var bonusData in _view.BonusesData) {
        bonusData.Group.SetActive(true);
        // The available and unavailable groups are always shown as opposites. UnavailableGroup and
        // UnavailableText are optional per bonus, hence the null checks.
        bonusData.AvailableGroup.SetActive(!IsBonusesUnavailable);
        if(bonusData.UnavailableGroup != null) {
          bonusData.UnavailableGroup.SetActive(IsBonusesUnavailable);
        }

        if(bonusData.UnavailableText != null) {
          // The localized label is a format string whose placeholder receives the number 3.
          bonusData.UnavailableText.SetText(string.Format(LanguageController.GetText(LangElement.GameFieldBonusDisabledLabel), 3));
        }

        UpdateBonusCount(bonusData.BonusType);
      }
    }

    public virtual void Dispose() {
      EventSubscriptions.Remove<SelectBonusWhenBonusClicked>();
      EventSubscriptions.Remove<BonusPanelCancelButtonClickEventHandler>();
      EventSubscriptions.Remove<HandleFocusBonus>();
      EventSubscriptions.Remove<UseSingleBonusOnItemHandler>();
      EventSubscriptions.Remove<SendUseBonusAnalytics>();
    }

    protected void OnBuyBonusWindowClosed(bool isPurchased) {
      // Closing the window without a purchase leaves the counts unchanged. After a purchase, every
      // bonus type is refreshed because the bought type is not passed in.
      if(!isPurchased) {
        return;
      }

      _view.BonusesData.ForEach(c => {
        UpdateBonusCount(c.BonusType);
      });
    }

    public void FocusBonus(BonusType bonusType) {
      _view.BonusesData.ForEach(c => {
        // The focused bonus moves to local Z -100 and every other bonus to 0, and only the focused
        // one keeps its glow.
        c.AvailableGroup.transform.localPosition = c.AvailableGroup.transform.localPosition.SetZ(c.BonusType == bonusType ? -100f : 0f);
      });
      _view.BonusesData.ForEach(c => {
        c.Glow.SetActive(c.BonusType == bonusType);
      });
    }

    public virtual void SelectBonus(BonusType bonusType) {
      SoundController.Play(SoundType.BoosterSelection);
      // Selection hides the bonus row and menu buttons and shows the panel set up for this type.
      // UnselectBonus undoes each of these steps but plays no sound and publishes nothing.
      _selectedBonus = bonusType;
      _view.BonusesGroup.SetActive(false);

      _bonusPanel.Initialize(bonusType);
      _bonusPanel.Show(true);

      _gameController.ShowMenuButtons(false);

      EventPublisher.Publish(new PlayerSelectedBonus());
    }

    public virtual void UnselectBonus() {
      _view.BonusesGroup.SetActive(true);

      _bonusPanel.Show(false);

      _selectedBonus = BonusType.None;

      _gameController.ShowMenuButtons(true);
    }

    public virtual void UseBonusOnItem(BaseItem item, Action callback, UseBonusCallReason callReason) {
      // The base version only announces the start; it neither checks the selection nor runs
      // UseBonusCoroutine.
      EventPublisher.Publish(new PlayerStartedUsingBonus());
    }

    protected IEnumerator UseBonusCoroutine(BaseItem item, Action callback) {
      // Captured before UnselectBonus because that call resets _selectedBonus to None, after which
      // the switch would match no case.
      var usedBonus = _selectedBonus;
      UnselectBonus();

      // Wraps the caller's callback so _isBonusUsing is cleared first; the caller's callback may
      // be null.
      Action bonusUsingCallback = delegate {
        _isBonusUsing = false;

        if(callback != null) {
          callback();
        }
      };

      // Single, Mixer and Rhombus are awaited here, while Line and CrossLines start their work and
      // return at once. None or any unlisted type does nothing, so the callback never runs.
      // Completion is signalled through the callback, not by this coroutine ending.
      switch(usedBonus) {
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

    protected void UpdateBonusCount(BonusType type) {
      // A count of 0 shows the plus icon and hides the count group. A count of 3 shows "3" in the
      // count group and hides the plus.
      var bonusCount = _bonusesController.GetBonusCount(type);
      var bonusData = _view.GetBonusData(type);

      bonusData.CountText.SetText(bonusCount.ToString());
      bonusData.Plus.SetActive(bonusCount == 0);
      bonusData.CountGroup.SetActive(bonusCount != 0);
    }

    IEnumerator UseMixerBonus(Action callback) {
      _view.MixerSkeletonAnimation.gameObject.SetActive(true);
      _view.MixerSkeletonAnimation.state.SetAnimation(0, "Action", false);

      // The callback goes to the mix itself; the fixed wait below only decides when the skeleton
      // is hidden.
      _mixFieldController.MixField(callback);

      yield return new WaitForSeconds(1.167f);

      _view.MixerSkeletonAnimation.gameObject.SetActive(false);
    }

    void UseLineBonus(BaseItem item, Action callback) {
      SoundController.Play(SoundType.BoosterLighting);
      var container = new CombinationsContainer();
      var combinationInfo = new CombinationInfo();

      // Destroys the item's vertical line as one LineBonus combination, then moves the lightning
      // animator onto the item's X while keeping its Y and Z.
      combinationInfo.Items = _fieldModel.GetVerticalLine(item);
      container.AddCombinationInfo(CombinationType.LineBonus, combinationInfo);

      _view.StartCoroutine(_damageController.Destroy(container, callback));

      _view.LineBonusAnimator.transform.position = _view.LineBonusAnimator.transform.position.
                                                         SetX(item.transform.position.x);
      _view.LineBonusAnimator.gameObject.SetActive(true);
      _view.LineBonusAnimator.Play("Lighting");
    }

    void UseCrossLinesBonus(BaseItem item, Action callback) {
      SoundController.Play(SoundType.BoosterStorm);
      var container = new CombinationsContainer();
      var combinationInfo = new CombinationInfo();

      // VERTICAL LINE
      combinationInfo.Items = _fieldModel.GetVerticalLine(item);
      container.AddCombinationInfo(CombinationType.LineBonus, combinationInfo);

      // HORIZONTAL LINE
      combinationInfo = new CombinationInfo();
      combinationInfo.Items = _fieldModel.GetHorizontalLine(item);
      container.AddCombinationInfo(CombinationType.LineBonus, combinationInfo);

      _view.StartCoroutine(_damageController.Destroy(container, callback));

      _view.LineBonusAnimator.transform.position = _view.LineBonusAnimator.transform.position.SetX(item.transform.position.x);
      _view.LineBonusAnimator.gameObject.SetActive(true);
      _view.LineBonusAnimator.Play("Lighting");

      // The horizontal animator takes the item's Y and the vertical one its X, so the two strikes
      // cross on the tapped item.
      _view.HorizontalLineBonusAnimator.transform.position = _view.HorizontalLineBonusAnimator.transform.position.SetY(item.transform.position.y);
      _view.HorizontalLineBonusAnimator.gameObject.SetActive(true);
      _view.HorizontalLineBonusAnimator.Play("Lighting");
    }

    IEnumerator UseRhombusBonus(BaseItem item, Action callback) {
      SoundController.Play(SoundType.BoosterCannonShoot);
      // Z is fixed at -9 for both the flight target and the explosion.
      var targetPosition = item.transform.position.SetZ(-9f);

      _view.CannonBall.gameObject.SetActive(true);
      _view.CannonBall.transform.localScale = Vector3.one;
      // Reset on each use because the previous shot left the ball scaled to 0 and hidden.
      _view.CannonBall.transform.localPosition = Vector3.zero;

      // Two-point CatmullRom path through a raised midpoint. With the ball at (0,0) and the target
      // at (200,-400), the midpoint (100,-200) is lifted to (100,-100), and the path then ends at
      // the target.
      var path = new[] {
        (_view.CannonBall.transform.position +
        (targetPosition - _view.CannonBall.transform.position) / 2f)
        .AddY(100f),
        targetPosition
      };

      _view.CannonBall.transform.DOPath(path, 0.5f, PathType.CatmullRom).SetEase(Ease.Linear).OnComplete(
        () => {
          _view.CannonBall.transform.DOScale(0, 0.1f).OnComplete(() => { _view.CannonBall.gameObject.SetActive(false); });
        }
      );

      // The 0.3 s and 0.25 s waits put the explosion and damage at 0.55 s, just after the 0.5 s
      // flight ends and while the 0.1 s shrink runs.
      yield return new WaitForSeconds(0.3f);

      SoundController.Play(SoundType.BoosterCannonHit);
      yield return new WaitForSeconds(0.25f);
      UnityEngine.Object.Instantiate(_view.CannonExplosionPrefab, targetPosition, Quaternion.identity);

      var container = new CombinationsContainer();
      var combinationInfo = new CombinationInfo();

      // Rhombus cells are passed as an Other combination, not LineBonus.
      combinationInfo.Items = _fieldModel.GetRhombus(item);
      container.AddCombinationInfo(CombinationType.Other, combinationInfo);

      _view.StartCoroutine(_damageController.Destroy(container, callback));
    }

    IEnumerator UseSingleBonus(BaseItem item, Action callback) {
      var container = new CombinationsContainer();
      var combinationInfo = new CombinationInfo();
      // Only the tapped item is damaged.
      combinationInfo.Items.Add(item);
      container.AddCombinationInfo(CombinationType.Other, combinationInfo);

      // World position is set first, then a local offset is added, then local Z is forced to -100,
      // so the offset's Z never survives.
      _view.SingleBonusAnimator.transform.position = item.transform.position;
      _view.SingleBonusAnimator.transform.localPosition += _view.SingleBonusOffset;
      _view.SingleBonusAnimator.transform.localPosition = _view.SingleBonusAnimator.transform.localPosition.SetZ(-100);
      _view.SingleBonusAnimator.gameObject.SetActive(true);
      _view.SingleBonusAnimator.Play("Pickaxe");

      // Delay before the hit sound and damage. The event below is published right after Destroy
      // starts, not after it ends.
      yield return new WaitForSeconds(0.45f);

      SoundController.Play(SoundType.BoosterPick);
      _view.StartCoroutine(_damageController.Destroy(container, callback));

      EventPublisher.Publish(new SingleBonusUsedEvent());
    }

    /// <summary>
    /// Shared by all three tk2d animators wired in Initialize; hides whichever one finished.
    /// </summary>
    void OnBonusAnimationFinished(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip) {
      animator.gameObject.SetActive(false);
    }
  }
}
