/*
 * A wall item with an optional colored slot that can receive one matching tile and can be hidden
 * by sliding out of view. Initialize resets every visual part, chooses the slot and tile sprites
 * from WallData.WallSlot, and rotates the root and dust effect by WallData.WallType. Hide slides
 * the root 70 units toward the wall's side over 0.5 seconds and publishes a release delayed by the
 * same length. CanInsertTile and InsertTile let a tile of the slot's color fly into the slot,
 * marking the slot filled before the animation starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Game.Field.Events;
using Game_Legacy;
using Sound;
using UnityEngine;

namespace Game
{
    public class Wall : BaseItem, ITargetable
    {
        [SerializeField] private Transform _root;
        [SerializeField] private tk2dSprite _slotSprite;
        [SerializeField] private tk2dSprite _tileSprite;
        [SerializeField] private tk2dSpriteAnimator _tileAnimator;
        [SerializeField] private tk2dSpriteAnimator _dustAnimator;
        [SerializeField] private tk2dUIMask _mask;

        /// <summary>
        /// Cast from the data passed to Initialize; its WallSlot and WallType drive every switch in
        /// this class.
        /// </summary>
        public WallData WallData { get; private set; }
        public bool SlotFilled { get; private set; }

        public override void Initialize(ItemCoords coords, BaseItemData data, Transform parent, ItemInitializationType initializationType)
        {
            base.Initialize(coords, data, parent, initializationType);
            WallData = (WallData)data;
            _mask.gameObject.SetActive(false);
            _dustAnimator.gameObject.SetActive(false);
            // Vector3.forward is (0, 0, 1), the same start point Hide uses, which undoes a slide
            // left over from an earlier Hide.
            _root.localPosition = Vector3.forward;
            _slotSprite.gameObject.SetActive(true);
            // SlotFilled is cleared here, so a pooled wall reused after a tile insert starts
            // empty.
            SlotFilled = false;
            // Always hides the tile sprite here, since SlotFilled was just cleared; the InsertTile
            // animation shows it later.
            _tileSprite.gameObject.SetActive(SlotFilled);

            // None hides both slot and tile, giving a wall with no slot. Any value outside the
            // listed colors throws ArgumentOutOfRangeException.
            switch (WallData.WallSlot)
            {
                case ItemColor.None:
                    _slotSprite.gameObject.SetActive(false);
                    _tileSprite.gameObject.SetActive(false);
                    break;
                case ItemColor.Red:
                    _slotSprite.SetSprite("WallSlotRed");
                    _tileSprite.SetSprite("WallTileRed");
                    break;
                case ItemColor.Blue:
                    _slotSprite.SetSprite("WallSlotBlue");
                    _tileSprite.SetSprite("WallTileBlue");
                    break;
                case ItemColor.Green:
                    _slotSprite.SetSprite("WallSlotGreen");
                    _tileSprite.SetSprite("WallTileGreen");
                    break;
                case ItemColor.White:
                    _slotSprite.SetSprite("WallSlotWhite");
                    _tileSprite.SetSprite("WallTileWhite");
                    break;
                case ItemColor.Orange:
                    _slotSprite.SetSprite("WallSlotOrange");
                    _tileSprite.SetSprite("WallTileOrange");
                    break;
                case ItemColor.Purple:
                    _slotSprite.SetSprite("WallSlotPurple");
                    _tileSprite.SetSprite("WallTilePurple");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The dust effect receives the same rotation as the root; an unknown type throws.
            switch (WallData.WallType)
            {

                // Bottom clears any rotation left on the root and dust.
                case WallType.Bottom:
                    _root.localRotation = Quaternion.identity;
                    _dustAnimator.transform.localRotation = Quaternion.identity;
                    break;
                // Top, Right and Left rotate by 180, 90 and -90 degrees about z, applied to both
                // root and dust.
                case WallType.Top:
                    _root.localRotation = Quaternion.Euler(0, 0, 180);
                    _dustAnimator.transform.localRotation = Quaternion.Euler(0, 0, 180);
                    break;
                case WallType.Right:
                    _root.localRotation = Quaternion.Euler(0, 0, 90);
                    _dustAnimator.transform.localRotation = Quaternion.Euler(0, 0, 90);
                    break;
                case WallType.Left:
                    _root.localRotation = Quaternion.Euler(0, 0, -90);
                    _dustAnimator.transform.localRotation = Quaternion.Euler(0, 0, -90);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override void Damage()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }

        public override void DamageAsNear()
        {
            _itemDamagedSignal.Fire(this, false, 0);
        }

        public void Hide()
        {
            _mask.gameObject.SetActive(true);
            Vector3 localPosition;
            // Each side maps to a 70-unit offset on one axis at z 1; for example, Right gives (70,
            // 0, 1). The mask is placed at that same point.
            switch (WallData.WallType)
            {
                case WallType.Bottom:
                    localPosition = new Vector3(0, -70, 1);
                    break;
                case WallType.Top:
                    localPosition = new Vector3(0, 70, 1);
                    break;
                case WallType.Right:
                    localPosition = new Vector3(70, 0, 1);
                    break;
                case WallType.Left:
                    localPosition = new Vector3(-70, 0, 1);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            _mask.transform.localPosition = localPosition;
            // The root is snapped back to (0, 0, 1) before sliding, so every hide tweens over the
            // same path.
            _root.transform.localPosition = Vector3.forward;
            SoundPlayer.Play(SoundType.WallStone);
            // Uses InBack easing over 0.5 seconds; the dust effect is shown and played only once
            // the slide completes.
            _root.transform.DOLocalMove(localPosition, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
            {
                _dustAnimator.gameObject.SetActive(true);
                _dustAnimator.Play("Dust");
            });
            // The release is published right away with a 0.5 second delay, matching the slide's
            // length.
            EventPublisher.Publish(new ReleaseItem(this, 0.5f));
        }

        public bool CanInsertTile(Tile tile)
        {
            // False once a tile has been inserted; otherwise true only when the tile color equals
            // the slot color.
            return !SlotFilled && WallData.WallSlot == tile.Color;
        }

        public void InsertTile(Tile tile, Action onCompleted)
        {
            // Set before the coroutine starts, so CanInsertTile refuses a second tile during the
            // 2.1 seconds of animation.
            SlotFilled = true;
            StartCoroutine(CoFly(tile, onCompleted));
        }

        private IEnumerator CoFly(Tile tile, Action onCompleted)
        {
            var tileAnimation = _tileAnimator.transform;
            tileAnimation.gameObject.SetActive(true);
            // The animator is moved to the tile's world position, then its local z is forced to
            // -0.2 while it keeps the resulting local x and y.
            tileAnimation.position = tile.transform.position;
            tileAnimation.localPosition = new Vector3(tileAnimation.localPosition.x, tileAnimation.localPosition.y, -0.2f);
            var color = tile.Color;
            _tileAnimator.Play(GetSpawnAnimationName(color));
            SoundPlayer.Play(SoundType.WallAppSlot);
            // Sequence: a 0.8 s spawn animation, a 0.5 s move to the slot center (0, 0, -0.2) and
            // a 0.8 s glow. Then the animator is hidden and the static tile sprite takes its
            // place.
            yield return new WaitForSeconds(0.8f);
            tileAnimation.DOLocalMove(new Vector3(0, 0, -0.2f), 0.5f);
            yield return new WaitForSeconds(0.5f);
            _tileAnimator.Play(GetGlowAnimationName(color));
            yield return new WaitForSeconds(0.8f);
            _tileAnimator.gameObject.SetActive(false);
            _tileSprite.gameObject.SetActive(true);
            // onCompleted runs only after the full 2.1 seconds and may be null.
            if (onCompleted != null)
                onCompleted();
        }

        /// <summary>
        /// Maps a tile color to its spawn clip name; for example, Green gives WallTileGreenSpawn.
        /// ItemColor.None and any unlisted color throw.
        /// </summary>
        private string GetSpawnAnimationName(ItemColor color)
        {
            switch (color)
            {
                case ItemColor.Red:
                    return "WallTileRedSpawn";
                case ItemColor.Blue:
                    return "WallTileBlueSpawn";
                case ItemColor.Green:
                    return "WallTileGreenSpawn";
                case ItemColor.White:
                    return "WallTileWhiteSpawn";
                case ItemColor.Orange:
                    return "WallTileOrangeSpawn";
                case ItemColor.Purple:
                    return "WallTilePurpleSpawn";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Uses the same mapping as the spawn names with a Glow suffix, and throws the same
        /// exception for None.
        /// </summary>
        private string GetGlowAnimationName(ItemColor color)
        {
            switch (color)
            {
                case ItemColor.Red:
                    return "WallTileRedGlow";
                case ItemColor.Blue:
                    return "WallTileBlueGlow";
                case ItemColor.Green:
                    return "WallTileGreenGlow";
                case ItemColor.White:
                    return "WallTileWhiteGlow";
                case ItemColor.Orange:
                    return "WallTileOrangeGlow";
                case ItemColor.Purple:
                    return "WallTilePurpleGlow";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
