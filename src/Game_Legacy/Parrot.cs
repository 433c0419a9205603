/*
 * A colored parrot that is hit but not destroyed by damage. It counts direct hits and is removed
 * through Collect, which plays Explode, completes its task and publishes ReleaseItem. It can jump
 * to other coordinates with a jump-out and jump-in pair, raising callbacks between and after them.
 * Its color sets both the color component and the Spine skin of the same name.
 */
namespace Game_Legacy
{
	public class Parrot : BaseItem, ITargetable, IColorable, IItemProperty
	{
		[UnityEngine.SerializeField]
		private Spine.Unity.SkeletonAnimation _animator;
		private IColorComponent _colorComponent;
		private ITargetComponent _targetComponent;


		public Parrot() { }

		/// <summary>
		/// Counts only direct Damage calls, not DamageAsNear; Initialize resets it to 0.
		/// </summary>
		public int ReceivedDamageCount { get; set; }

		public override void Initialize(Scenes.Match3.Fields.Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, UnityEngine.Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);
			SetColor(Utils.Extensions.StringExtensions.ToEnum<Scenes.Match3.Items.ItemColor>(itemModel["ItemColor"]));
			ReceivedDamageCount = 0;
			if (initializationType == ItemInitializationType.AtRuntime)
			{
				Utils.Extensions.Coroutines.CoroutineExtensions.Execute(CoJumpIn(), this);
			}
		}

		/// <summary>
		/// The hit is recorded but the parrot stays on the field, and the signal reports false.
		/// </summary>
		public override void Damage()
		{
			ReceivedDamageCount++;
			_itemDamagedSignal.Fire(this, false, 0f);
		}

		public override void DamageAsNear()
		{
			_itemDamagedSignal.Fire(this, false, 0f);
		}

		/// <summary>
		/// Timeline: Explode starts, the task completes at 1 s, and ReleaseItem is published at
		/// 1.333 s. onCollected is then called without a null check.
		/// </summary>
		public void Collect(System.Action onCollected)
		{
			Sounds.SoundsPlayer.Play(Sounds.SoundId.ParrotFly);
			Utils.Extensions.Coroutines.CoroutineExtensions.Execute(CoCollect(onCollected), this);
		}

		public void Jump(Scenes.Match3.Fields.Coords coords, System.Action onJumpOutFinished, System.Action onJumpFinished)
		{
			Utils.Extensions.Coroutines.CoroutineExtensions.Execute(CoJump(coords, onJumpOutFinished, onJumpFinished), this);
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
		
		public bool CanMoveInCenterOfCombination
		{
			get { return _colorComponent.CanMoveInCenterOfCombination; }
		}
		
		public void SetColor(Scenes.Match3.Items.ItemColor color)
		{
			_colorComponent.SetColor(color);
			// The skin name is the enum value's name, so the skeleton needs a skin named after
			// each ItemColor.
			_animator.skeleton.SetSkin(color.ToString());
		}

		private System.Collections.IEnumerator CoCollect(System.Action onCollected)
		{
			_animator.state.SetAnimation(0, "Explode", false);
			yield return new UnityEngine.WaitForSeconds(1f);
			TryToCompleteTask();
			yield return new UnityEngine.WaitForSeconds(0.333f);
			EventPublisher.Publish(new Game_Legacy.GameField.Events.ReleaseItem(this, 0f));
			onCollected();
		}

		private string GetSpriteNameForColor(Scenes.Match3.Items.ItemColor color)
		{
			return "parrot_" + color.ToString().ToLower();
		}

		/// <summary>
		/// The skeleton is lifted to local z -30 for the whole jump and set back to 0 at the end.
		/// The position changes between jump-out and jump-in, right before onJumpOutFinished. Both
		/// callbacks are invoked without null checks.
		/// </summary>
		private System.Collections.IEnumerator CoJump(Scenes.Match3.Fields.Coords coords, System.Action onJumpOutFinished, System.Action onJumpFinished)
		{
			TransformExtensions.SetLocalZ(_animator.transform, -30f);
			yield return Utils.Extensions.Coroutines.CoroutineExtensions.Execute(CoJumpOut(), this);
			_transform.localPosition = _positionHelper.GetLocalPosition(coords, ItemId);
			onJumpOutFinished();
			yield return Utils.Extensions.Coroutines.CoroutineExtensions.Execute(CoJumpIn(), this);
			TransformExtensions.SetLocalZ(_animator.transform, 0f);
			onJumpFinished();
		}

		private System.Collections.IEnumerator CoJumpOut()
		{
			Sounds.SoundsPlayer.Play(Sounds.SoundId.ParrotMove);
			_animator.state.SetAnimation(0, "Jump", false);
			yield return new UnityEngine.WaitForSeconds(0.833f);
		}

		private System.Collections.IEnumerator CoJumpIn()
		{
			Sounds.SoundsPlayer.Play(Sounds.SoundId.ParrotApp);
			_animator.state.SetAnimation(0, "Spawn", false);
			yield return new UnityEngine.WaitForSeconds(0.8f);
		}

		/// <summary>
		/// The color component needs no Initialize call here, unlike the target component.
		/// </summary>
		protected override void InitializeComponents()
		{
			base.InitializeComponents();
			_colorComponent = GetComponent<DefaultColorComponent>();
			_targetComponent = GetComponent<DefaultTargetComponent>();
			_targetComponent.Initialize();
			_properties = new System.Collections.Generic.Dictionary<int, IItemProperty>
			{
				{ 1, Utils.Extensions.GameObjectExtenstions.GetInterface<IColorable>(gameObject) },
				{ 4, Utils.Extensions.GameObjectExtenstions.GetInterface<ITargetable>(gameObject) }
			};
		}
	}
}
