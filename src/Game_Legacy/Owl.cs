/*
 * An owl item that is colored, can become a super, and can jump from cell to cell, all animated
 * through a Spine skeleton. Each ability goes to a component on the same game object. The color,
 * read from the model's "ItemColor" parameter, picks a skin from _graphicsData. A plain (Simple)
 * owl hit directly plays Explode and is removed with a delay. A super owl is removed at once, with
 * an explosion only for default-source damage. Every animation change goes through PlayAnimation,
 * which also stops the flare, so Flare must be called after switching back to Idle.
 */
namespace Game_Legacy
{
	public class Owl : BaseItem, IMovable, IColorable, ISelectable, ISuperable, ITargetable, IHintable, IFlareable, IWaveable, IItemProperty
	{
		/// <summary>
		/// Public so other code can time against the jump-in. CoJumpIn waits exactly this long
		/// before returning to Idle.
		/// </summary>
		public const float JUMP_IN_ANIMATION_DURATION = 0.8f;
		private const string IDLE_ANIMATION = "Idle";
		private const string DEATH_ANIMATION = "Explode";
		private const string JUMP_IN_ANIMATION = "Spawn";
		private const string JUMP_OUT_ANIMATION = "JumpUp";
		[Zenject.Inject]
		private readonly IExplosionsPool _explosionsPool;
		[UnityEngine.SerializeField]
		private Spine.Unity.SkeletonAnimation _skeletonAnimator;
		private IMoveComponent _moveComponent;
		private IColorComponent _colorComponent;
		private ISelectComponent _selectComponent;
		private IFlareComponent _flareComponent;
		private ITargetComponent _targetComponent;
		private IHintComponent _hintComponent;
		private ISuperComponent _superComponent;
		private IWaveComponent _waveComponent;
		[UnityEngine.SerializeField]
		private System.Collections.Generic.List<Owl.GraphicsData> _graphicsData = new System.Collections.Generic.List<Owl.GraphicsData>();
        
		public Owl() { }

		public override void Initialize(Scenes.Match3.Fields.Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, UnityEngine.Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);
			Initialize(itemModel, initializationType);
		}

		/// <summary>
		/// Direct damage always destroys the owl; see CoDamage for how simple and super owls
		/// differ.
		/// </summary>
		public override void Damage()
		{
			Utils.Extensions.Coroutines.CoroutineExtensions.Execute(CoDamage(), this);
		}

		/// <summary>
		/// Nearby damage leaves the owl in place and reports it with false.
		/// </summary>
		public override void DamageAsNear()
		{
			_itemDamagedSignal.Fire(this, false, 0f);
		}

		/// <summary>
		/// Jumps out, calls onHid, then reappears at coords and calls callback. onHid may be null,
		/// but callback is invoked without a check and must be supplied.
		/// </summary>
		public void Jump(Scenes.Match3.Fields.Coords coords, System.Action callback, System.Action onHid)
		{
			Utils.Extensions.Coroutines.CoroutineExtensions.Execute(CoJump(coords, callback, onHid), this);
		}

		public bool IsMoving
		{
			get { return _moveComponent.IsMoving; }
		}
		public void Move(Game_Legacy.Moving.MoveSequence moveSequence)
		{
			_moveComponent.Move(moveSequence);
		}

		public bool CanMakeCombination
		{
			get { return _colorComponent.CanMakeCombination; }
		}

		public bool CanBeDestroyedInCombination
		{
			get { return _colorComponent.CanBeDestroyedInCombination; }
		}
		
		public Scenes.Match3.Items.ItemColor Color
		{
			get { return _colorComponent.Color; }
		}
		/// <summary>
		/// Changing color also redraws the skin and super graphics, and resets the animation to
		/// Idle, which stops any flare.
		/// </summary>
		public void SetColor(Scenes.Match3.Items.ItemColor color)
		{
			_colorComponent.SetColor(color);
			RefreshGraphics();
		}

		public bool CanMoveInCenterOfCombination
		{
			get { return _colorComponent.CanMoveInCenterOfCombination; }
		}

		public void Select(bool value)
		{
			_selectComponent.Select(value);
		}

		public Scenes.Match3.Items.Components.Supers.SuperId SuperId
		{
			get { return _superComponent.SuperId; }
		}
		public void SetSuperType(Scenes.Match3.Items.Components.Supers.SuperId superId, SuperTypeSetReason setReason)
		{
			_superComponent.SetSuperType(superId, setReason);
		}

		public void AnimateSuperLongExplosion()
		{
			_superComponent.AnimateSuperLongExplosion();
		}

		public void AnimateTwoSuperLongCombination(BaseItem secondItem)
		{
			_superComponent.AnimateTwoSuperLongCombination(secondItem);
		}

		/// <summary>
		/// The glow sound plays together with the flare component's effect.
		/// </summary>
		public void Flare()
		{
			Sounds.SoundsPlayer.Play(Sounds.SoundId.OwlGlow);
			_flareComponent.Flare();
		}

		public void StartHint()
		{
			_hintComponent.StartHint();
		}

		public void StopHint()
		{
			_hintComponent.StopHint();
		}

		public bool IsWaving
		{
			get { return _waveComponent.IsWaving; }
		}
		public void Wave(Game_Legacy.Shake.WaveInfo waveInfo)
		{
			_waveComponent.Wave(waveInfo);
		}

		public void StopWave()
		{
			_waveComponent.StopWave();
		}

		/// <summary>
		/// Example: a Simple owl hit with default damage waits 0.99 s after starting Explode,
		/// completes its task, then fires with true and 0.877. A non-Simple owl fires with true and
		/// 0 straight away, in the same frame.
		/// </summary>
		private System.Collections.IEnumerator CoDamage()
		{
			if (SuperId == Scenes.Match3.Items.Components.Supers.SuperId.Simple)
			{
				_flareComponent.StopFlare();
				PlayAnimation(DEATH_ANIMATION);
				Sounds.SoundsPlayer.Play(Sounds.SoundId.OwlFly);
				yield return new UnityEngine.WaitForSeconds(0.99f);
				TryToCompleteTask();
				float remainingTime = 0.877f;
				_itemDamagedSignal.Fire(this, true, remainingTime);
			}
			else
			{
				// An explosion is created only when the damage source is Default; other sources
				// skip it.
				if (_damageSource == Game_Legacy.Damage.DamageSource.Default)
				{
					_explosionsPool.CreateExplosion(this);
				}

				_itemDamagedSignal.Fire(this, true, 0f);
			}

			// The source is reset after either branch, so the next hit starts from Default unless
			// something sets it again.
			_damageSource = Game_Legacy.Damage.DamageSource.Default;
		}

		/// <summary>
		/// Every call stops the flare first. Idle places the skeleton at local z -1, and every
		/// other animation moves it to -100. Animations play once on track 0 without looping.
		/// </summary>
		private void PlayAnimation(string animationName)
		{
			var idlePosition = new UnityEngine.Vector3(0f, 0f, -1f);
			var animationPosition = new UnityEngine.Vector3(0f, 0f, -100f);
			_flareComponent.StopFlare();
			_skeletonAnimator.transform.localPosition = animationName == IDLE_ANIMATION ? idlePosition : animationPosition;
			_skeletonAnimator.state.SetAnimation(0, animationName, false);
		}

		/// <summary>
		/// The jump-out runs through StartCoroutine and finishes before onHid runs. The owl is then
		/// moved to the position for the new coords while out of view, and callback runs only after
		/// the jump-in has finished.
		/// </summary>
		private System.Collections.IEnumerator CoJump(Scenes.Match3.Fields.Coords coords, System.Action callback, System.Action onHid)
		{
			yield return StartCoroutine(CoJumpOut());
			if (onHid != null)
			{
				onHid();
			}

			_transform.localPosition = _positionHelper.GetLocalPosition(coords, ItemId);
			yield return Utils.Extensions.Coroutines.CoroutineExtensions.Execute(CoJumpIn(), this);
			callback();
		}

		private System.Collections.IEnumerator CoJumpOut()
		{
			Sounds.SoundsPlayer.Play(Sounds.SoundId.OwlMove);
			PlayAnimation(JUMP_OUT_ANIMATION);
			yield return new UnityEngine.WaitForSeconds(0.833f);
			PlayAnimation(IDLE_ANIMATION);
		}

		private System.Collections.IEnumerator CoJumpIn()
		{
			Sounds.SoundsPlayer.Play(Sounds.SoundId.OwlApp);
			PlayAnimation(JUMP_IN_ANIMATION);
			yield return new UnityEngine.WaitForSeconds(JUMP_IN_ANIMATION_DURATION);
			PlayAnimation(IDLE_ANIMATION);
			Flare();
		}

		/// <summary>
		/// SetSuperType does not redraw by itself, so RefreshGraphics runs after it to sync the
		/// super component's graphics. Owls created during play jump in and flare; owls placed at
		/// the level start just idle.
		/// </summary>
		private void Initialize(Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, ItemInitializationType initializationType)
		{
			SetColor(Utils.Extensions.StringExtensions.ToEnum<Scenes.Match3.Items.ItemColor>(itemModel["ItemColor"]));
			SetSuperType(Scenes.Match3.Items.Components.Supers.SuperId.Simple, SuperTypeSetReason.Initialize);
			RefreshGraphics();
			if (initializationType == ItemInitializationType.AtRuntime)
			{
				Utils.Extensions.Coroutines.CoroutineExtensions.Execute(CoJumpIn(), this);
			}
			else
			{
				PlayAnimation(IDLE_ANIMATION);
			}
		}

		/// <summary>
		/// The skin name is the color's SpriteName with every "Owl" removed, e.g. "OwlBlue" becomes
		/// skin "Blue". A _graphicsData entry must exist for the current color, as the lookup
		/// result is dereferenced directly.
		/// </summary>
		private void RefreshGraphics()
		{
			string spriteName = GetSpriteName(Color);
			PlayAnimation(IDLE_ANIMATION);
			_superComponent.RefreshGraphics();
			_skeletonAnimator.Skeleton.SetSkin(spriteName.Replace("Owl", string.Empty));
		}

		protected override void InitializeComponents()
		{
			base.InitializeComponents();
			_moveComponent = GetComponent<DefaultMoveComponent>();
			_moveComponent.Initialize();
			_colorComponent = GetComponent<DefaultColorComponent>();
			_selectComponent = GetComponent<DefaultSelectComponent>();
			_selectComponent.Initialize();
			_flareComponent = GetComponent<SpineFlareComponent>();
			_flareComponent.Initialize();
			_targetComponent = GetComponent<DefaultTargetComponent>();
			_targetComponent.Initialize();
			_hintComponent = GetComponent<DefaultHintComponent>();
			_superComponent = GetComponent<DefaultSuperComponent>();
			_superComponent.Initialize();
			_waveComponent = GetComponent<WaveComponent>();
			// Keys match those used by the other items for the same interfaces, e.g. 4 for
			// ITargetable and 11 for IWaveable.
			_properties = new System.Collections.Generic.Dictionary<int, IItemProperty>
			{
				{ 0, Utils.Extensions.GameObjectExtenstions.GetInterface<IMovable>(gameObject) },
				{ 1, Utils.Extensions.GameObjectExtenstions.GetInterface<IColorable>(gameObject) },
				{ 3, Utils.Extensions.GameObjectExtenstions.GetInterface<ISelectable>(gameObject) },
				{ 5, Utils.Extensions.GameObjectExtenstions.GetInterface<ISuperable>(gameObject) },
				{ 4, Utils.Extensions.GameObjectExtenstions.GetInterface<ITargetable>(gameObject) },
				{ 8, Utils.Extensions.GameObjectExtenstions.GetInterface<IHintable>(gameObject) },
				{ 11, Utils.Extensions.GameObjectExtenstions.GetInterface<IWaveable>(gameObject) }
			};
		}

		private string GetSpriteName(Scenes.Match3.Items.ItemColor color)
		{
			return System.Linq.Enumerable.FirstOrDefault(_graphicsData, data => data.Color == color).SpriteName;
		}
        
		[System.Serializable]
		private class GraphicsData
		{
			public Scenes.Match3.Items.ItemColor Color;
			public string SpriteName;
		}
	}
}
