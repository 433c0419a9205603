/*
 * A medallion item that can be moved, selected, targeted, hinted, mixed and waved, with each
 * ability handed to a component found on the same game object. Its MedallionId comes from the
 * model's "MedallionType" parameter and picks the sprite name and Spine skeleton from the
 * serialized _graphicsData list. While whole, only the sprite is shown. When damaged it swaps to
 * the Spine animator and plays Break. After 0.767 seconds it counts toward its task and fires the
 * damaged signal with true.
 */
namespace Game_Legacy
{
	public class Medallion : BaseItem, IMovable, ISelectable, ITargetable, IHintable, IMixerable, IWaveable, IItemProperty
	{
		[UnityEngine.SerializeField]
		private tk2dSprite _sprite;
		[UnityEngine.SerializeField]
		private Spine.Unity.SkeletonAnimation _animator;
		private IMoveComponent _moveComponent;
		private ISelectComponent _selectComponent;
		private ITargetComponent _targetComponent;
		private IHintComponent _hintComponent;
		private IWaveComponent _waveComponent;
		private Scenes.Match3.Items.Main.Medallions.MedallionId _medallionId;
		/// <summary>
		/// Filled in the inspector, one entry per medallion kind; lookups take the first entry
		/// whose MedallionId matches.
		/// </summary>
		[UnityEngine.SerializeField]
		private System.Collections.Generic.List<Medallion.GraphicsData> _graphicsData = new System.Collections.Generic.List<Medallion.GraphicsData>();

		
		public Medallion() { }

		public Scenes.Match3.Items.Main.Medallions.MedallionId MedallionId
		{
			get { return _medallionId; }
		}

		public override void Damage()
		{
			StartCoroutine(Destroy());
		}

		public override void DamageAsNear()
		{
			StartCoroutine(Destroy());
		}

        
		public override void Initialize(Scenes.Match3.Fields.Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, UnityEngine.Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);
			Initialize(itemModel);
		}
		
		public override void InitializeWithPosition(Scenes.Match3.Fields.Coords coords, Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel, UnityEngine.Transform parent, UnityEngine.Vector3 position)
		{
			base.InitializeWithPosition(coords, itemModel, parent, position);
			Initialize(itemModel);
		}

		public bool IsMoving
		{
			get { return _moveComponent.IsMoving; }
		}
		/// <summary>
		/// IMovable.Move and IMixerable.Move are both routed to the same move component, so a mixer
		/// shuffle and a normal move animate the same way.
		/// </summary>
		void IMovable.Move(Game_Legacy.Moving.MoveSequence moveSequence)
		{
			_moveComponent.Move(moveSequence);
		}

		public void Select(bool value)
		{
			_selectComponent.Select(value);
		}
		
		public void StartHint()
		{
			_hintComponent.StartHint();
		}

		public void StopHint()
		{
			_hintComponent.StopHint();
		}

		void IMixerable.Move(Game_Legacy.Moving.MoveSequence moveSequence)
		{
			_moveComponent.Move(moveSequence);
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
		/// The select and target components need Initialize calls, while the hint and wave
		/// components are only fetched. The property map lists this item under keys 0, 3, 4, 8, 9
		/// and 11, one per interface it exposes.
		/// </summary>
		protected override void InitializeComponents()
		{
			base.InitializeComponents();
			_moveComponent = GetComponent<DefaultMoveComponent>();
			_moveComponent.Initialize();
			_selectComponent = GetComponent<DefaultSelectComponent>();
			_selectComponent.Initialize();
			_targetComponent = GetComponent<DefaultTargetComponent>();
			_targetComponent.Initialize();
			_hintComponent = GetComponent<DefaultHintComponent>();
			_waveComponent = GetComponent<WaveComponent>();
			_properties = new System.Collections.Generic.Dictionary<int, IItemProperty>
			{
				{ 0, Utils.Extensions.GameObjectExtenstions.GetInterface<IMovable>(gameObject) },
				{ 3, Utils.Extensions.GameObjectExtenstions.GetInterface<ISelectable>(gameObject) },
				{ 4, Utils.Extensions.GameObjectExtenstions.GetInterface<ITargetable>(gameObject) },
				{ 8, Utils.Extensions.GameObjectExtenstions.GetInterface<IHintable>(gameObject) },
				{ 9, Utils.Extensions.GameObjectExtenstions.GetInterface<IMixerable>(gameObject) },
				{ 11, Utils.Extensions.GameObjectExtenstions.GetInterface<IWaveable>(gameObject) }
			};
		}

		/// <summary>
		/// The sprite is hidden and the animator shown before Break starts, so the break animation
		/// replaces the static image. The task is completed and the signal fired only after the
		/// 0.767 second wait.
		/// </summary>
		private System.Collections.IEnumerator Destroy()
		{
			_sprite.gameObject.SetActive(false);
			_animator.gameObject.SetActive(true);
			_animator.state.SetAnimation(0, "Break", false);
			Sounds.SoundsPlayer.Play(Sounds.SoundId.MedallionDestroy);
			yield return new UnityEngine.WaitForSeconds(0.767f);
			TryToCompleteTask();
			_itemDamagedSignal.Fire(this, true, 0f);
		}

		/// <summary>
		/// The sprite is re-enabled and the animator hidden here, so a medallion set up again after
		/// breaking shows its sprite. A _graphicsData entry must exist for every MedallionId a
		/// level uses, because the result is used without a null check.
		/// </summary>
		private void Initialize(Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel)
		{
			_medallionId = Utils.Extensions.StringExtensions.ToEnum<Scenes.Match3.Items.Main.Medallions.MedallionId>(itemModel["MedallionType"]);
			_sprite.gameObject.SetActive(true);
			_animator.gameObject.SetActive(false);
			Medallion.GraphicsData graphicsData = GetGraphicsData(_medallionId);
			_sprite.SetSprite(graphicsData.SpriteName);
			_animator.skeletonDataAsset = graphicsData.SkeletonData;
		}

		private Medallion.GraphicsData GetGraphicsData(Scenes.Match3.Items.Main.Medallions.MedallionId medallionId)
		{
			return System.Linq.Enumerable.FirstOrDefault(_graphicsData, data => data.MedallionId == medallionId);
		}
        
		/// <summary>
		/// Serializable so Unity can edit the list entries in the inspector.
		/// </summary>
		[System.Serializable]
		private class GraphicsData
		{
			public Scenes.Match3.Items.Main.Medallions.MedallionId MedallionId;
			public string SpriteName;
			public Spine.Unity.SkeletonDataAsset SkeletonData;
		}
	}
}
