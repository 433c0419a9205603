/*
 * Implements a totem blocker that starts at level 3 and loses one level per direct or neighbouring
 * hit, replacing the static sprite with a Break0N skeleton animation. The callback is always
 * invoked with false and zero, even at level 0, and bonuses stop targeting the totem once its
 * level reaches zero. After the scene-animated signal, only the totem whose coordinates equal the
 * model's GroupParentCoords shows the full totem object.
 */
using System;
using System.Collections;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Match3Animation;
using Scenes.Match3.Tasks;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Zenject;
using SkeletonAnimationWrapper = Utils.SkeletonAnimationWrapper;

namespace Match3.Items.Blockers.Totems
{
    public class Totem : Item
    {
        public const int MAX_LEVEL = 3;
        [Inject] private SceneHasBeenAnimated _sceneHasBeenAnimated;
        [SerializeField] private GameObject _fullTotemGameObject;
        [SerializeField] private SkeletonAnimationWrapper _animationWrapper;
        [SerializeField] private tk2dSprite _sprite;
        private Coroutine _resetLocalPositionCoroutine;

        public int Level { get; private set; }

        public override ItemId ItemId => ItemId.Totem;
        public override TaskId TaskId => TaskId.Totem;
        public override bool CanBeTargetForBonus => Level > 0;

        public override void DirectDamage(Action<IItem, bool, float> callback)
        {
            Damage(callback);
        }

        public override void NearDamage(Action<IItem, bool, float> callback)
        {
            Damage(callback);
        }

        protected override void Setup(CreatingMoment creatingMoment)
        {
            base.Setup(creatingMoment);
            // Restarts at 3 without reading the model, and hides the animation and the full totem
            // object.
            Level = 3;
            _sprite.gameObject.SetActive(true);
            _animationWrapper.gameObject.SetActive(false);
            _fullTotemGameObject.gameObject.SetActive(false);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Added here and removed in Dispose, so each Initialize and Dispose pair leaves no
            // extra subscription.
            _sceneHasBeenAnimated += OnSceneHasBeenAnimated;
        }

        protected override void Dispose()
        {
            base.Dispose();
            _sceneHasBeenAnimated -= OnSceneHasBeenAnimated;
        }

        private void Damage(Action<IItem, bool, float> callback)
        {
            callback(this, false, 0f);
            // Further hits at level 0 change nothing beyond the callback.
            if (Level == 0)
            {
                return;
            }
            Level--;
            _sprite.gameObject.SetActive(false);
            _animationWrapper.gameObject.SetActive(true);
            // Pushed to world z -360 while animating and set back to local z -1 when the animation
            // ends.
            _animationWrapper.transform.SetZ(-360f);
            _animationWrapper.Play(GetAnimationName());
            // A new hit cancels the pending reset, so the reset waits for the full length of the
            // newest animation.
            if (_resetLocalPositionCoroutine != null)
            {
                _resetLocalPositionCoroutine.StopExecuting(this);
            }
            _resetLocalPositionCoroutine = CoResetLocalPosition().Execute(this);
        }

        private IEnumerator CoResetLocalPosition()
        {
            // Duration is read for the animation of the level current when the coroutine starts.
            yield return new WaitForSeconds(_animationWrapper.GetDuration(GetAnimationName()));
            _animationWrapper.transform.SetLocalZ(-1f);
        }

        private string GetAnimationName()
        {
            // Level 2 gives Break01, level 1 gives Break02 and level 0 gives Break03.
            return $"Break0{3 - Level}";
        }

        private void OnSceneHasBeenAnimated()
        {
            if (Coords == _itemModel["GroupParentCoords"].ToCoords())
            {
                _fullTotemGameObject.SetActive(true);
            }
        }
    }
}
