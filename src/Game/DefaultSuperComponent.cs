/*
 * Controls how an item looks and sounds for its super type. SetSuperType stores the new type and
 * redraws; any reason other than Initialize also plays the change animation and a ready sound, and
 * an upgrade from Simple fires the check-task signal. RefreshGraphics hides every visual, then
 * shows the plain graphics for Simple or the matching AnimationData entry, as an animator clip or
 * a sprite chosen by the item's color. Initialize must run first to cache the item, its color
 * component and the change-animation callback.
 */
namespace Game
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Field.Signals;
	using Sound;
	using tk2dRuntime.TileMap;
	using UnityEngine;
	using Zenject;
	using DG.Tweening;

	public class DefaultSuperComponent : MonoBehaviour, ISuperComponent
	{
		#region Private Fields

		[Inject]
		private readonly CheckTaskSignal.Trigger _checkTaskSignal;

		private IColorComponent _colorComponent;
		private BaseItem _item;

		[SerializeField]
		private GameObject _itemGraphics;
		[SerializeField]
		private tk2dSpriteAnimator _animator;
		[SerializeField]
		private tk2dSprite _sprite;
		[SerializeField]
		private tk2dSpriteAnimator _changingSuperTypeAnimator;

		private SuperType _superType;

		/// <summary>
		/// Filled in the inspector; lookups take the first entry whose SuperType matches.
		/// </summary>
		[SerializeField]
		private List<AnimationData> _animationsData = new List<AnimationData>();

		[SerializeField]
		private List<GraphicsData> _graphicsData = new List<GraphicsData>();

		#endregion

		#region Public Methods

		public SuperType SuperType => this._superType;

		public void SetSuperType(SuperType superType, SuperTypeSetReason setReason)
		{
			// The Initialize reason skips animation, sound and signal, so items set up that way
			// switch look silently.
			if (setReason != SuperTypeSetReason.Initialize)
			{
				this.PlayChangingSuperTypeAnimation();

				if (superType == SuperType.SuperLong)
				{
					SoundPlayer.Play(SoundType.BombSnowflakeReady);
				}
				else
				{
					SoundPlayer.Play(SoundType.BombReady);
				}

				// Compares the old type against the new one before the assignment below, so the
				// signal fires only when leaving Simple, not between two super types.
				if (this._superType == SuperType.Simple && superType != SuperType.Simple)
				{
					this._checkTaskSignal.Fire(this._item, true);
				}
			}

			this._superType = superType;
			this.RefreshGraphics();
		}

		public void Initialize()
		{
			this._item = this.GetComponent<BaseItem>();
			this._colorComponent = this.gameObject.GetInterface<IColorComponent>();
			// Hides the change animator again once its clip finishes.
			this._changingSuperTypeAnimator.AnimationCompleted = this.OnChangingSuperTypeAnimationComplete;
		}

		public void RefreshGraphics()
		{
			// All visuals are switched off first, so only the ones chosen below stay visible.
			this._animator.gameObject.SetActive(false);
			this._itemGraphics.gameObject.SetActive(false);
			this._sprite.gameObject.SetActive(false);

			foreach (var animationData in this._animationsData)
			{
				if (animationData.EffectObject != null)
				{
					animationData.EffectObject.SetActive(false);
				}
			}

			if (this.SuperType == SuperType.Simple)
			{
				this._itemGraphics.gameObject.SetActive(true);
				return;
			}

			// The first entry for the current super type decides the effect object and whether an
			// animator or a sprite is shown.
			var animationInfo = this._animationsData.FirstOrDefault(c => c.SuperType == this.SuperType);

			if (animationInfo.EffectObject != null)
			{
				animationInfo.EffectObject.SetActive(true);
			}

			this._sprite.gameObject.SetActive(!animationInfo.IsAnimator);
			this._animator.gameObject.SetActive(animationInfo.IsAnimator);

			if (animationInfo.IsAnimator)
			{
				// When no clip is listed for the item's color, no clip is started.
				var animationColorData = animationInfo.GetAnimation(this._colorComponent.Color);

				if (animationColorData != null)
				{
					this._animator.Play(animationColorData.AnimationName);
				}
			}
			else
			{
				var spriteName = this.GetSpriteName(this._colorComponent.Color);
				this._sprite.SetSprite(spriteName);
			}
		}

		public void AnimateSuperLongExplosion()
		{
			SoundPlayer.Play(SoundType.BombSnowflakeExplosion);

			// Z is set to -80 for the explosion and put back to -1 in OnSuperLongRotateFinished.
			this._animator.transform.localPosition = this._animator.transform.localPosition.SetZ(-80f);

			this._animator.Play("ColorBombDestroy");

			// One full turn over 0.5 s alongside a 0.4 s scale to 1.1; the rotation's completion
			// resets rotation, scale and depth.
			this._animator.transform
				.DORotate(new Vector3(0f, 0f, 360f), 0.5f, RotateMode.FastBeyond360)
				.SetEase(Ease.InOutCubic)
				.OnComplete(this.OnSuperLongRotateFinished);

			this._animator.transform
				.DOScale(1.1f, 0.4f)
				.SetEase(Ease.InOutCubic);
		}

		public void AnimateTwoSuperLongCombination(BaseItem secondItem)
		{
			// World-space midpoint of the two items: items at x 0 and x 2 meet at x 1, and the
			// explosion starts on arrival.
			Vector3 center = this._item.transform.position + (secondItem.transform.position - this._item.transform.position) / 2f;

			this._item.transform.DOMove(center, 0.4f).SetEase(Ease.InOutCirc).OnComplete(this.AnimateSuperLongExplosion);
		}

		private void OnSuperLongRotateFinished()
		{
			this._animator.transform.localRotation = Quaternion.identity;
			this._animator.transform.localScale = Vector3.one;
			this._animator.transform.localPosition = this._animator.transform.localPosition.SetZ(-1f);
		}

		private void PlayChangingSuperTypeAnimation()
		{
			this._changingSuperTypeAnimator.gameObject.SetActive(true);
			this._changingSuperTypeAnimator.Play("ChangeSuperTile");
		}

		private void OnChangingSuperTypeAnimationComplete(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
		{
			this._changingSuperTypeAnimator.gameObject.SetActive(false);
		}

		#endregion

		[Serializable]
		public class AnimationData
		{
			#region Public fields

			public SuperType SuperType;
			public GameObject EffectObject;
			public bool IsAnimator;
			public List<ColorData> Animation = new List<ColorData>();

			#endregion

			#region Public methods

			public ColorData GetAnimation(ItemColor color)
			{
				// Returns the first entry for the color, or null when none is listed.
				return this.Animation.FirstOrDefault(c => c.Color == color);
			}

			#endregion

			#region Data class

			[Serializable]
			public class ColorData
			{
				#region Public fields

				public ItemColor Color;
				public string AnimationName;

				#endregion
			}

			#endregion
		}

		[Serializable]
		private class GraphicsData
		{
			#region Public fields

			public ItemColor Color;
			public string SpriteName;

			#endregion
		}

		#region Private Methods

		private string GetSpriteName(ItemColor color)
		{
			// Uses the first GraphicsData entry for the color.
			return this._graphicsData.FirstOrDefault(c => c.Color == color).SpriteName;
		}

		#endregion
	}
}
