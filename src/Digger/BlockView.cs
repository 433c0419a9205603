/*
 * Draws a block cell and plays its damage sequence. SetModel stores the BlockModel and picks the
 * sprite from the block's type and level. CoDamage runs once per hit: it plays a sound, optionally
 * plays an animation clip, then either refreshes the sprite or publishes ObjectViewDestroyed, and
 * finally invokes the callback. A second sprite shows a treasure inside the block until the block
 * reaches level zero or HideTreasureSprite is called.
 */
using System;
using System.Collections;
using Digger.Events;
using Sound;
using UnityEngine;

namespace Digger
{
    public class BlockView : ObjectView
    {
        // PROPERTIES

        [SerializeField]
        private tk2dSprite _sprite;

        [SerializeField]
        private tk2dSprite _treasureSprite;

        [SerializeField]
        private tk2dSpriteAnimator _animator;

        public override ObjectType ObjectType
        {
            get { return ObjectType.Block; }
        }

        protected BlockModel _model;

        // METHODS

        public override void SetModel(ObjectModel model)
        {
            base.SetModel(model);

            // Precondition: model must be a BlockModel, otherwise the cast gives null and
            // SetSprite throws on _model.BlockType.
            _model = model as BlockModel;

            SetSprite();
        }

        public IEnumerator CoDamage(int level, bool isVisible, Action callback)
        {
            // Level 0 is the destroying hit, so the embedded treasure sprite is hidden before any
            // sound or animation.
            if (level == 0)
                _treasureSprite.gameObject.SetActive(false);

            PlaySound(level);

            if (isVisible)
            {
                // Clip names join type and level, for example type X2 at level 1 gives "X2Block1".
                // The wait equals the clip's frame count divided by its fps.
                string animationName = _model.BlockType.ToString() + "Block" + level;
                tk2dSpriteAnimationClip clip = _animator.GetClipByName(animationName);
                float length = clip.frames.Length / clip.fps;

                // Shifts the animator by -20 on Z while the clip plays. After the wait its
                // localPosition is set to zero, which assumes its resting position is the origin.
                _animator.transform.AddZ(-20);
                _animator.Stop();
                _animator.Play(animationName);
                yield return new WaitForSeconds(length);
                _animator.transform.localPosition = Vector3.zero;
            }

            // SetSprite reads _model.Level, not the level argument, so the model must already hold
            // the new level when this runs.
            if (level > 0)
            {
                SetSprite();
            }
            else
            {
                EventPublisher.Publish(new ObjectViewDestroyed(this));
            }

            callback();
        }

        public void ShowTreasureSprite(TreasureModel.Type treasureType)
        {
            _treasureSprite.gameObject.SetActive(true);

            string spriteName = "Treasure" + treasureType + "InBlock";
            _treasureSprite.SetSprite(spriteName);
        }

        public void HideTreasureSprite()
        {
            _treasureSprite.gameObject.SetActive(false);
        }

        private void SetSprite()
        {
            // Sprite names follow type + "BlockLevel" + level, for example X3 at level 2 gives
            // "X3BlockLevel2".
            _sprite.SetSprite(_model.BlockType + "BlockLevel" + _model.Level);
        }

        private void PlaySound(int level)
        {
            // X1 plays one sound for any level. X2 and X3 have one sound per remaining level, and
            // a level without a case plays nothing.
            switch (_model.BlockType)
            {
                case BlockModel.Type.X1:
                    SoundPlayer.Play(SoundType.DiggerBlockX1);
                    break;

                case BlockModel.Type.X2:
                    switch (level)
                    {
                        case 1:
                            SoundPlayer.Play(SoundType.DiggerBlockX2Level1);
                            break;
                        case 0:
                            SoundPlayer.Play(SoundType.DiggerBlockX2Level0);
                            break;
                    }

                    break;

                case BlockModel.Type.X3:

                    switch (level)
                    {
                        case 2:
                            SoundPlayer.Play(SoundType.DiggerBlockX3Level2);
                            break;
                        case 1:
                            SoundPlayer.Play(SoundType.DiggerBlockX3Level1);
                            break;
                        case 0:
                            SoundPlayer.Play(SoundType.DiggerBlockX3Level0);
                            break;
                    }
                    break;
            }
        }
    }
}
