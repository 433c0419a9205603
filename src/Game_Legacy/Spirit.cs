/*
 * Coloured spirit that walks the board with a limited move count shown on its counter. Setup reads
 * Moves and ItemColor from the model, then refreshes skin, tail and looping Glow for that colour.
 * Move spends a move before tweening to the new cell and updates the counter once it arrives.
 * Collect plays Destroy, tries to complete a task and publishes ReleaseItem before its callback.
 * Hits do nothing but report, and Dissapear shrinks the spirit before hiding its tail.
 */
using DG.Tweening;
using Game_Legacy.Moving;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Sounds;
using Spine;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;

namespace Game_Legacy
{
    public class Spirit : BaseItem, IColorable, IMixerable, IMovable, IItemProperty
    {
        #region Inspector variables

        [SerializeField]
        private SkeletonAnimation _animator = null;
        [SerializeField]
        private TextMeshController _counter = null;
        /// <summary>
        /// Needs an entry for every colour a spirit can take: Appear and Dissapear read the Tail of
        /// the entry found for the current colour, so a colour with no entry throws
        /// NullReferenceException.
        /// </summary>
        [SerializeField]
        private List<GraphicsData> _graphicsData = new List<GraphicsData>();

        #endregion

        #region Private variables

        #region Components

        private IColorComponent _colorComponent = null;
        private IMoveComponent _moveComponent = null;

        #endregion

        private int _currentMoves = 0;
        /// <summary>
        /// The model's move count, kept unchanged while Move counts _currentMoves down.
        /// </summary>
        private int _originalMoves = 0;

        #endregion

        #region Public properties

        public int CurrentMoves { get { return _currentMoves; } }
        public int OriginalMoves { get { return _originalMoves; } }

        #endregion

        #region Overriden methods

        public override void Initialize(Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, itemModel, parent, initializationType);

            Initialize(itemModel);
        }

        public override void InitializeWithPosition(Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, Transform parent, Vector3 position)
        {
            base.InitializeWithPosition(coords, itemModel, parent, position);

            Initialize(itemModel);
        }

        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }

        public override void Appear(float delay)
        {
            base.Appear(delay);

            _graphicsData.FirstOrDefault(d => d.Color == Color).Tail.SetActive(true);
        }

        public override void Dissapear(float delay)
        {
            // Base Dissapear is not called; this override sets IsAppeared itself and runs its own
            // scale-down.
            IsAppeared = false;

            Action hideGlow = new Action(() =>
            {
                _graphicsData.FirstOrDefault(d => d.Color == Color).Tail.SetActive(false);
            });

            // The shrink to zero takes 0.2 s after 0.15 s plus the caller's delay, and the tail is
            // hidden only on completion, e.g. delay 0.1 hides it at 0.45 s.
            _transform.DOScale(0f, 0.200f)
                      .SetDelay(0.150f + delay)
                      .SetEase(Ease.OutSine)
                      .OnComplete(() =>
                      {
                          hideGlow();
                      });
        }

        #endregion

        #region Public methods
        #region Move

        public void Move(Coords coords, Action<Spirit, Coords> callback)
        {
            // Decremented before the tween, so CurrentMoves already counts the spent move while
            // the counter still shows the old number: with Moves 3, CurrentMoves is 2 at once and
            // the text reads "2" after 0.27 s.
            _currentMoves--;
            CoMove(coords, callback).Execute(this);
        }

        #endregion

        #region Collect

        public void Collect(Action callback)
        {
            CoCollect(callback).Execute(this);
        }

        #endregion

        #endregion

        #region IMovable implementation

        /// <summary>
        /// Both this public method and the explicit IMovable one forward to the move component;
        /// calls through an IMovable reference reach the explicit one.
        /// </summary>
        public void Move(MoveSequence moveSequence)
        {
            _moveComponent.Move(moveSequence);
        }

        void IMovable.Move(MoveSequence moveSequence)
        {
            _moveComponent.Move(moveSequence);
        }

        #endregion

        #region IColorable implementation

        public bool CanMakeCombination { get { return _colorComponent.CanMakeCombination; } }
        public bool CanBeDestroyedInCombination { get { return _colorComponent.CanBeDestroyedInCombination; } }
        public ItemColor Color { get { return _colorComponent.Color; } }
        public void SetColor(ItemColor color)
        {
            // Graphics are refreshed after every colour change, so skin and tail follow the
            // component's colour.
            _colorComponent.SetColor(color);
            RefreshGraphics();
        }

        #endregion

        #region IMixerable implementation

        public bool CanMoveInCenterOfCombination { get { return _colorComponent.CanMoveInCenterOfCombination; } }
        public bool IsMoving { get { return _moveComponent.IsMoving; } }

        #endregion

        #region Private methods


        private void Initialize(Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel)
        {
            _originalMoves = itemModel["Moves"].ToInt();
            _currentMoves = _originalMoves;

            // Shown on setup because CoCollect hides it.
            _counter.gameObject.SetActive(true);

            SetColor(itemModel["ItemColor"].ToEnum<ItemColor>());
        }

        #region CoCollect

        private IEnumerator CoCollect(Action callback)
        {
            _counter.gameObject.SetActive(false);

            _animator.state.SetAnimation(0, "Destroy", false);
            SoundsPlayer.Play(SoundId.SpiritDestroy);

            TryToCompleteTask();

            // The spirit is released 0.733 s after Destroy starts, and only then is the callback
            // invoked; a null callback is skipped.
            yield return new WaitForSeconds(0.733f);
            EventPublisher.Publish(new GameField.Events.ReleaseItem(this, 0f));

            callback?.Invoke();
        }

        #endregion


        #region CoMove

        private IEnumerator CoMove(Coords coords, Action<Spirit, Coords> callback)
        {
            // The target comes from the position helper for the Spirit item type, and the wait
            // below matches the 0.27 s tween, so the callback fires on arrival.
            Vector3 targetPosition = _positionHelper.GetLocalPosition(coords, ItemId.Spirit);

            _transform.DOLocalMove(targetPosition, 0.270f).SetEase(Ease.Linear);

            yield return new WaitForSeconds(0.270f);
            _counter.SetText(_currentMoves.ToString());

            // Invoked without a null check, so Move needs a non-null callback.
            callback(this, coords);
        }

        #endregion

        #region RefreshGraphics

        private void RefreshGraphics()
        {
            _counter.SetText(_currentMoves.ToString());

            _graphicsData.ForEach(c =>
            {
                c.Tail.SetActive(c.Color == Color);
            });
            // The skin name is the colour's enum name, so each ItemColor in use needs a skin of
            // that name on the skeleton.
            _animator.skeleton.SetSkin(Color.ToString());

            // Glow loops, unlike the one-shot Destroy that Collect plays over it.
            _animator.state.SetAnimation(0, "Glow", true);
        }

        #endregion

        #region InitializeComponents

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            _colorComponent = GetComponent<DefaultColorComponent>();

            _moveComponent = GetComponent<DefaultMoveComponent>();
            _moveComponent.Initialize();

            _properties = new System.Collections.Generic.Dictionary<int, IItemProperty>()
            {
                { ItemPropertyIds.Colorable, gameObject.GetInterface<IColorable>() },
                { ItemPropertyIds.Mixerable, gameObject.GetInterface<IMixerable>() },
                { ItemPropertyIds.Movable, gameObject.GetInterface<IMovable>() }
            };
        }

        #endregion

        #endregion

        #region Private classes

        #region GraphicsData
        //Класс содержит объект, который показывает шлейф для определенного цвета перемещающегося спирита

        [Serializable]
        private class GraphicsData
        {
            /// <summary>
            /// Compared with the spirit's Color; an entry left at None matches only a spirit whose
            /// colour is None.
            /// </summary>
            public ItemColor Color = ItemColor.None;
            public GameObject Tail = null;
        }
        #endregion
        #endregion
    }
}
