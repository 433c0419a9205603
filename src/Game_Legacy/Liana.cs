/*
 * A liana obstacle that plays its Spawn animation when set up and breaks on the first hit of
 * either damage kind. Breaking plays the Break animation, lets the item count toward its task,
 * then fires the damaged signal with true and 0.3. Its property map holds a single entry, key 4
 * for ITargetable.
 */
namespace Game_Legacy
{
	public class Liana : BaseItem, ITargetable, IItemProperty
	{
		[UnityEngine.SerializeField]
		private Spine.Unity.SkeletonAnimation _animator;
		private ITargetComponent _targetComponent;


		public Liana() { }

		public override void Damage()
		{
			Destroy();
		}

		public override void DamageAsNear()
		{
			Destroy();
		}

		public override void Initialize(Scenes.Match3.Fields.Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, UnityEngine.Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);
			_animator.state.SetAnimation(0, "Spawn", false);
			// The spawn sound plays for lianas created during play, not for those placed when the
			// level starts.
			if (initializationType == ItemInitializationType.AtRuntime)
			{
				Sounds.SoundsPlayer.Play(Sounds.SoundId.Liana);
			}
		}

		protected override void InitializeComponents()
		{
			base.InitializeComponents();
			_targetComponent = GetComponent<DefaultTargetComponent>();
			_targetComponent.Initialize();
			_properties = new System.Collections.Generic.Dictionary<int, IItemProperty>
			{
				{ 4, Utils.Extensions.GameObjectExtenstions.GetInterface<ITargetable>(gameObject) }
			};
		}

		private void Destroy()
		{
			_animator.state.SetAnimation(0, "Break", false);
			TryToCompleteTask();
			_itemDamagedSignal.Fire(this, true, 0.3f);
		}
	}
}
