/*
 * Drives a colored, movable piece with a move counter and a particle tail; damage never removes it
 * and bonuses never target it. Setup reads the move count and color from the item model, shows the
 * counter, builds the tail for that color, and starts the glow clip. Move(Action) spends one move
 * and slides back to the default position with the tail playing. Collect hides the counter, fires
 * the task and score checks, plays the destroy clip, and then releases the item and calls back.
 */
using DG.Tweening;
using Match3.ItemsMoving;
using Scenes.Match3.Configs.Domain;
using Scenes.Match3.Items;
using Scenes.Match3.Tasks;
using Sounds;
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using SkeletonAnimationWrapper = Utils.SkeletonAnimationWrapper;

namespace Match3.Items.Main.Spirits
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class Spirit : MainItem, Properties.IColorable, Properties.IMovable
    {
        [SerializeField]
        private SkeletonAnimationWrapper _animationWrapper;

        [SerializeField]
        private TextMeshPro _movesTextMesh;

        [SerializeField]
        private Transform _tailParentTransform;

        [SerializeField]
        private Items.Components.ItemMovers.Mover _mover;

        private GameObject _tailGameObject;

        private ParticleSystem _tailParticleSystem;

        public override ItemId ItemId { get { return ItemId.Spirit; } }

        public override Scenes.Match3.Tasks.TaskId TaskId { get { return Scenes.Match3.Tasks.TaskId.Spirit; } }

        public override bool CanBeTargetForBonus { get { return false; } }

        public override bool IsColorable { get { return true; } }

        public override bool IsSelectable { get { return false; } }

        public override bool IsMovable { get { return true; } }

        public override bool IsSuperable { get { return false; } }

        public override bool DoesLockSubstrates { get { return false; } }

        public override bool IsMixerable { get { return true; } }

        public ItemColor Color { get; private set; }

        public bool CanComposeMatch { get { return false; } }

        public bool WillBeDestroyedInMatch { get { return false; } }

        public bool CanMoveToCenterOfMatch { get { return false; } }

        /// <summary>
        /// Lowered at the start of each Move(Action), while the label catches up only when the
        /// slide ends.
        /// </summary>
        public int CurrentMoves { get; private set; }

        public int OriginalMoves { get; private set; }

        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            callback.Invoke(this, false, 0f);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            callback.Invoke(this, false, 0f);
        }

        /// <summary>
        /// Mover-driven board movement; it does not touch the move count.
        /// </summary>
        public void Move(MoveDataSequence moveDataSequence, Action onMoveFinished)
        {
            _mover.Move(moveDataSequence, onMoveFinished);
        }

        public void Move(Action callback)
        {
            // With OriginalMoves 3, for example, the first call sets CurrentMoves to 2 at once,
            // and the label shows 2 after 0.27 s.
            CurrentMoves--;
            CoMove(callback).Execute(this);
        }

        public void Collect(Action callback)
        {
            CoCollect(callback).Execute(this);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);

            OriginalMoves = _itemModel["Moves"].ToInt();
            CurrentMoves = OriginalMoves;
            _movesTextMesh.gameObject.SetActive(true);
            // Color must be set before UpdateTail, which builds the tail path from it.
            Color = _itemModel["ItemColor"].ToEnum<ItemColor>();
            _movesTextMesh.text = CurrentMoves.ToString();
            UpdateTail();
            _animationWrapper.SetSkin(Color.FastToString());
            _animationWrapper.Play("Glow", true);
        }

        private IEnumerator CoCollect(Action callback)
        {
            _movesTextMesh.gameObject.SetActive(false);
            _animationWrapper.Play("Destroy", false);
            SoundsPlayer.Play(SoundId.SpiritDestroy);
            // Task and score fire before the 0.733 s wait, and callback may be null.
            _checkTaskForItem.Fire(this);
            _checkScoreForItem.Fire(this);
            yield return new WaitForSeconds(0.733f);
            Release();
            callback?.Invoke();
        }

        private IEnumerator CoMove(Action callback)
        {
            _tailParticleSystem.Play();
            // The tween and the wait both last 0.27 s, so the label update and the tail stop
            // happen as the slide ends.
            transform.DOLocalMove(GetDefaultPosition(), 0.27f).SetEase(Ease.Linear);
            yield return new WaitForSeconds(0.27f);
            _movesTextMesh.text = CurrentMoves.ToString();
            _tailParticleSystem.Stop();
            callback.Invoke();
        }

        private void UpdateTail()
        {
            // A tail from an earlier Setup is destroyed so tails do not pile up under the parent.
            if (_tailGameObject != null)
            {
                Destroy(_tailGameObject);
            }

            // The path ends with the color's FastToString text followed by Tail; Resources.Load
            // returns null when no prefab exists at that path.
            var path = "Scenes/Match3/Items/Components/Spirits/Glow/{0}Tail"
                .FormatString(Color.FastToString());

            var gameObject = Resources.Load<GameObject>(path);
            _tailGameObject = Instantiate(gameObject);
            _tailGameObject.transform.UnderTransform(_tailParentTransform).ToLocalZero().ToOneScale();
            _tailParticleSystem = _tailGameObject.GetComponent<ParticleSystem>();
            // The tail stays stopped until CoMove plays it.
            _tailParticleSystem.Stop();
        }
    }
}
