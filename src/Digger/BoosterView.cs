/*
 * Shows a booster cell and runs its effects as coroutines. CoDrill and CoPepper take an effect
 * object from a pool, move it cell by cell along a given path while calling back for each cell,
 * and return it to its pool. Explosion fires a one-shot particle effect and returns at once
 * without telling the caller when it ends. CoHighlight pulses the sprite's scale and brightness
 * and resumes once the tween chain completes. The booster's own sprite is hidden once an effect
 * starts and is enabled again by SetModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Zenject;
using Sound;

namespace Digger
{
    public class BoosterView : ObjectView
    {
        // SERVICES

        [Inject]
        private readonly DrillsPool _drillsPool;
        
        [Inject]
        private readonly FireballsPool _fireballsPool;
        
        [Inject]
        private readonly ExplosionsPool _explosionsPool;

        // PROPERTIES

        [SerializeField]
        private tk2dSprite _sprite;

        public override ObjectType ObjectType
        {
            get { return ObjectType.Booster; }
        }

        private BoosterModel _model;

        // METHODS

        public override void SetModel(ObjectModel model)
        {
            base.SetModel(model);

            _model = model as BoosterModel;

            UpdateGraphics();
            // Hide and the effect coroutines leave the sprite inactive, so giving the view a model
            // makes it visible again.
            _sprite.gameObject.SetActive(true);
        }

        public void Hide()
        {
            _sprite.gameObject.SetActive(false);
        }

        public IEnumerator CoDrill(
            List<CellModel> path, 
            Action<CellModel> onCellVisited,
            Action onFinished
            )
        {
            _sprite.gameObject.SetActive(false);

            BoosterFX fxInstance = _drillsPool.GetInstance();
            // The effect is parented to this view's parent and placed at this view's local
            // position, so it shares the grid's coordinate space instead of following this object.
            fxInstance.transform.parent = transform.parent;
            fxInstance.transform.localPosition = transform.localPosition;

            SkeletonAnimation animator = fxInstance.GetComponentInChildren<SkeletonAnimation>();
            animator.Initialize(true);
            // The 0.367 and 0.533 second waits are fixed values, not read from the Spawn and End
            // clips, so changing those clips needs these waits changed too.
            animator.state.SetAnimation(0, "DrillOnly_Spawn", false);

            yield return new WaitForSeconds(0.367f);

            // An empty path skips the sound and the loop but still plays the End clip, waits, and
            // releases the effect.
            if (path.Count > 0)
            {
                SoundPlayer.Play(SoundType.DiggerDrill);
                animator.state.SetAnimation(0, "DrillOnly_Process", true);

                foreach (var cell in path)
                {
                    // The callback runs before the move tween for that cell starts. Each step
                    // takes FALL_DURATION (0.2 s), so a three-cell path takes 0.6 s plus the spawn
                    // and end waits.
                    if (onCellVisited != null)
                        onCellVisited(cell);

                    // Only Y is tweened, so the drill travels vertically; CoPepper does the same
                    // on X.
                    fxInstance.transform.DOLocalMoveY(
                        cell.Coords.GetLocalPosition(ObjectType).y, 
                        FALL_DURATION
                        ).SetEase(Ease.Linear);
                    
                    yield return new WaitForSeconds(FALL_DURATION);
                }
            }

            animator.state.SetAnimation(0, "DrillOnly_End", false);

            yield return new WaitForSeconds(0.533f);
            _drillsPool.ReleaseInstance(fxInstance);

            if (onFinished != null)
                onFinished();
        }

        public IEnumerator CoPepper(
            List<CellModel> path,
            Action<CellModel> onCellVisited,
            Action onFinished)
        {
            _sprite.gameObject.SetActive(false);

            // Unlike CoDrill, an empty path creates no effect at all and goes straight to
            // onFinished.
            if (path.Count > 0)
            {
                SoundPlayer.Play(SoundType.DiggerFireball);

                BoosterFX fxInstance = _fireballsPool.GetInstance();
                fxInstance.transform.parent = transform.parent;
                fxInstance.transform.localPosition = transform.localPosition.SetZ(-30);

                ParticleSystem ps = fxInstance.GetComponent<ParticleSystem>();
                ps.Play();

                foreach (var cell in path)
                {
                    if (onCellVisited != null)
                        onCellVisited(cell);

                    fxInstance.transform.DOLocalMoveX(
                        cell.Coords.GetLocalPosition(ObjectType).x,
                        FALL_DURATION
                        ).SetEase(Ease.Linear);

                    yield return new WaitForSeconds(FALL_DURATION);
                }

                ps.Stop();

                _fireballsPool.ReleaseInstance(fxInstance, 1f);
            }

            if (onFinished != null)
                onFinished();
        }

        public void Explosion()
        {
            SoundPlayer.Play(SoundType.DiggerBombExplosion);

            BoosterFX fxInstance = _explosionsPool.GetInstance();
            fxInstance.transform.parent = transform.parent;
            fxInstance.transform.localPosition = transform.localPosition.SetZ(-50);

            ParticleSystem ps = fxInstance.GetComponent<ParticleSystem>();
            ps.Play();

            _explosionsPool.ReleaseInstance(fxInstance, 1f);
        }

        /// <summary>
        /// When booster appears for collecting.
        /// </summary>
        public IEnumerator CoHighlight(Action onFinished)
        {
            SoundPlayer.Play(SoundType.DiggerBoosterActivating);

            // isDone is set only in the last tween's OnComplete. The loop below polls it once per
            // frame, so the two 0.3 s phases take about 0.6 s.
            bool isDone = false;

            _sprite.transform.DOScale(1.2f, 0.3f).SetEase(Ease.OutBack);

            // The grey value is read from the red channel and written to r, g and b, keeping
            // alpha. The first phase goes to 1 while scaling to 1.2, and the second goes back to 0
            // and scale 1.
            DOTween.To(() => _sprite.color.r, x =>
            {
                _sprite.color = new Color(x, x, x, _sprite.color.a);
            }, 1f, 0.3f).OnComplete(() =>
            {
                _sprite.transform.DOScale(1f, 0.3f).SetEase(Ease.OutBack);

                DOTween.To(() => _sprite.color.r, x =>
                {
                    _sprite.color = new Color(x, x, x, _sprite.color.a);
                }, 0f, 0.3f).OnComplete(() => { isDone = true; });
            });

            while (isDone == false)
                yield return new WaitForEndOfFrame();

            if (onFinished != null)
                onFinished();
        }

        private void UpdateGraphics()
        {
            // The sprite name is the booster type's enum name, for example Bomb gives "Bomb".
            _sprite.SetSprite(_model.BoosterType.ToString());
        }
    }
}
