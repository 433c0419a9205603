/*
 * Implements a wall piece with a colored slot and a side given by WallType. CanInsertTile accepts
 * a tile only into an empty slot of the same color. InsertTile marks the slot filled at once and
 * then plays the flight, spawn and glow animations before calling back. Hide masks the wall,
 * slides it 70 units toward its side, plays dust at the end and publishes ReleaseItem with the
 * same 0.5 s duration.
 */
namespace Game_Legacy
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using DG.Tweening;
	using Match3.Models.Seasons.Levels.Rows.Cells.Items;
	using Scenes.Match3.Fields;
	using Scenes.Match3.Items;
	using Sounds;
	using UnityEngine;
	using Utils;
	using Utils.Extensions;

	public class Wall : BaseItem, ITargetable, IItemProperty
	{
		[SerializeField]
		Transform _root;
		[SerializeField]
		tk2dSprite _slotSprite;
		[SerializeField]
		tk2dSprite _tileSprite;
		[SerializeField]
		tk2dSpriteAnimator _tileAnimator;
		[SerializeField]
		tk2dSpriteAnimator _dustAnimator;
		[SerializeField]
		tk2dUIMask _mask;

		WallType _wallType;
		ItemColor _wallSlot;

		public bool SlotFilled
		{
			get;
			private set;
		}

		public override void Initialize(Coords coords, ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);
			_wallType = itemModel["WallType"].ToEnum<WallType>();
			_wallSlot = itemModel["WallSlot"].ToEnum<ItemColor>();
			_mask.gameObject.SetActive(false);
			_dustAnimator.gameObject.SetActive(false);
			// Vector3.forward is (0, 0, 1), the same resting position Hide slides from.
			_root.localPosition = Vector3.forward;
			_slotSprite.gameObject.SetActive(true);
			// SlotFilled is cleared here, so a pooled wall reused after a tile insert starts empty.
			SlotFilled = false;
			_tileSprite.gameObject.SetActive(SlotFilled);
		}

		public override void Damage()
		{
			_itemDamagedSignal.Fire(this, false);
		}

		public override void DamageAsNear()
		{
			_itemDamagedSignal.Fire(this, false);
		}

		public void Hide()
		{
			_mask.gameObject.SetActive(true);
			// Each side moves 70 units along its axis at z 1; a WallType outside the four sides
			// throws.
			Vector3 localPos;

			switch (_wallType)
			{
				case WallType.Bottom:
					localPos = new Vector3(0, -70F, 1F);
					break;
				case WallType.Top:
					localPos = new Vector3(0, 70F, 1F);
					break;
				case WallType.Right:
					localPos = new Vector3(70F, 0, 1F);
					break;
				case WallType.Left:
					localPos = new Vector3(-70F, 0, 1F);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}

			_mask.transform.localPosition = localPos;
			_root.transform.localPosition = Vector3.forward;
			SoundsPlayer.Play(SoundId.WallStone);

			// 500F / 1000F is 0.5 s, and the same value goes into ReleaseItem below so both use
			// the same duration.
			_root.transform.DOLocalMove(localPos, 500F / 1000F)
				.SetEase(Ease.InBack)
				.OnComplete(() =>
				{
					_dustAnimator.gameObject.SetActive(true);
					_dustAnimator.Play("Dust");
				});

			EventPublisher.Publish(new Game_Legacy.GameField.Events.ReleaseItem(this, 500F / 1000F));
		}

		public bool CanInsertTile(Tile tile)
		{
			// Requires an empty slot and a tile color equal to the slot color.
			return !SlotFilled && _wallSlot == tile.Color;
		}

		public void InsertTile(Tile tile, Action onCompleted)
		{
			// Marked filled before the animation starts, so CanInsertTile returns false during the
			// flight.
			SlotFilled = true;
			StartCoroutine(CoFly(tile, onCompleted));
		}

		IEnumerator CoFly(Tile tile, Action onCompleted)
		{
			// Timeline: 0.8 s spawn at the tile's position, 0.5 s move to the local origin, 0.8 s
			// glow, then the static sprite replaces the animator, 2.1 s in all. The color is read
			// once at the start.
			var tileAnimation = _tileAnimator.transform;
			tileAnimation.gameObject.SetActive(true);
			tileAnimation.position = tile.transform.position;
			// Keeps the flying tile at z -0.2 during the flight.
			tileAnimation.localPosition = new Vector3(tileAnimation.localPosition.x, tileAnimation.localPosition.y, -0.2F);
			var color = tile.Color;
			_tileAnimator.Play(GetSpawnAnimationName(color));
			SoundsPlayer.Play(SoundId.WallAppSlot);
			yield return new WaitForSeconds(0.8F);
			tileAnimation.DOLocalMove(new Vector3(0, 0, -0.2F), 0.5F);
			yield return new WaitForSeconds(0.5F);
			_tileAnimator.Play(GetGlowAnimationName(color));
			yield return new WaitForSeconds(0.8F);
			_tileAnimator.gameObject.SetActive(false);
			_tileSprite.gameObject.SetActive(true);

			if (onCompleted != null) { onCompleted(); }
		}

		string GetSpawnAnimationName(ItemColor color)
		{
			// Only the six listed colors have spawn animations; any other color throws.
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
			}

			throw new ArgumentOutOfRangeException();
		}

		string GetGlowAnimationName(ItemColor color)
		{
			// The same six colors map to glow animations; any other color throws.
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
			}

			throw new ArgumentOutOfRangeException();
		}
	}
}
