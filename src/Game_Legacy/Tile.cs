/*
 * Implements the ordinary colored match-3 tile by handing each capability to a separate component
 * fetched in InitializeComponents. Each interface member forwards to its component, and the tile
 * itself handles only sprite selection and damage. Both public initializers run the base setup and
 * then read the random-color flag, color and super type from the item model. The sprite name comes
 * from the serialized color table, and the super component then refreshes its own graphics. Damage
 * creates an explosion for the default source, fires the damaged signal, tries to complete the
 * task and clears the mark.
 */
namespace Game_Legacy
{
	using System.Collections.Generic;
	using System.Linq;
	using DG.Tweening;
	using Match3.Models.Seasons.Levels.Rows.Cells.Items;
	using Scenes.Match3.Fields;
	using Scenes.Match3.Items;
	using Scenes.Match3.Items.Components.Supers;
	using Shake;
	using UnityEngine;
	using Utils.Extensions;
	using Zenject;

	public class Tile : MarkedItem, IMovable, IColorable, ISelectable, ISuperable, IFlareable,
		ITargetable, IHintable, IMixerable, IWaveable, IItemProperty
	{
		/// <summary>
		/// Used only when Damage runs with the default damage source.
		/// </summary>
		[Inject] IExplosionsPool _explosionsFactory;

		[SerializeField]
		tk2dSprite _sprite;
		[SerializeField]
		List<GraphicsData> _graphicsData = new List<GraphicsData>();

		/// <summary>
		/// True only when the model has an IsRandomColor parameter and it converts to true.
		/// </summary>
		public bool WasRandomColorWhenInitialized
		{
			get;
			private set;
		}

		IMoveComponent _moveComponent;
		IColorComponent _colorComponent;
		ISelectComponent _selectComponent;
		ISuperComponent _superComponent;
		IFlareComponent _flareComponent;
		ITargetComponent _targetComponent;
		IHintComponent _hintComponent;
		IWaveComponent _waveComponent;

		public override void Initialize(Coords coords, ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);
			Initialize(itemModel);
		}

		public override void InitializeWithPosition(Coords coords, ItemModel itemModel, Transform parent, Vector3 position)
		{
			base.InitializeWithPosition(coords, itemModel, parent, position);
			Initialize(itemModel);
			// Starts fully transparent and fades alpha to 1 over 0.1 s, so a tile placed at an
			// explicit position fades in.
			_sprite.color = new Color(1F, 1F, 1F, 0F);
			DOTween.ToAlpha(() => _sprite.color, x => _sprite.color = x, 1F, 0.1F);
		}

		public override void Damage()
		{
			// Only the default source creates an explosion; other sources go on without one.
			switch (_damageSource)
			{
				case Game_Legacy.Damage.DamageSource.Default:
					_explosionsFactory.CreateExplosion(this);
					break;
			}

			// Resets the source so the next Damage falls back to the default unless something sets
			// it again.
			_damageSource = Game_Legacy.Damage.DamageSource.Default;
			// Fires with true, while DamageAsNear fires with false and does nothing else.
			_itemDamagedSignal.Fire(this, true);
			TryToCompleteTask();
			ClearMark();
		}

		public override void DamageAsNear()
		{
			_itemDamagedSignal.Fire(this, false);
		}

		public bool IsMoving
		{
			get
			{
				return _moveComponent.IsMoving;
			}
		}

		/// <summary>
		/// The IMovable and IMixerable Move implementations both forward to the same move
		/// component.
		/// </summary>
		void IMovable.Move(Moving.MoveSequence moveSequence)
		{
			_moveComponent.Move(moveSequence);
		}

		public bool CanMakeCombination
		{
			get
			{
				return _colorComponent.CanMakeCombination;
			}
		}

		public bool CanBeDestroyedInCombination
		{
			get
			{
				return _colorComponent.CanBeDestroyedInCombination;
			}
		}

		public ItemColor Color
		{
			get
			{
				return _colorComponent.Color;
			}
		}

		public void SetColor(ItemColor color)
		{
			_colorComponent.SetColor(color);
			// Re-picks the sprite right away so the picture follows the new color.
			RefreshGraphics();
		}

		public bool CanMoveInCenterOfCombination
		{
			get
			{
				return _colorComponent.CanMoveInCenterOfCombination;
			}
		}

		public void Select(bool value)
		{
			_selectComponent.Select(value);
		}

		public SuperId SuperId
		{
			get
			{
				return _superComponent.SuperId;
			}
		}

		public void SetSuperType(SuperId superId, SuperTypeSetReason setReason)
		{
			_superComponent.SetSuperType(superId, setReason);

			// Any super type other than None clears the mark.
			if (superId != SuperId.None)
			{
				ClearMark();
			}
		}

		public void AnimateSuperLongExplosion()
		{
			_superComponent.AnimateSuperLongExplosion();
		}

		public void AnimateTwoSuperLongCombination(BaseItem secondItem)
		{
			_superComponent.AnimateTwoSuperLongCombination(secondItem);
		}

		public void Flare()
		{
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

		void IMixerable.Move(Moving.MoveSequence moveSequence)
		{
			_moveComponent.Move(moveSequence);
		}

		public bool IsWaving
		{
			get
			{
				return _waveComponent.IsWaving;
			}
		}

		public void Wave(WaveInfo waveInfo)
		{
			_waveComponent.Wave(waveInfo);
		}

		public void StopWave()
		{
			_waveComponent.StopWave();
		}

		/// <summary>
		/// Sets the color before the super type; SetColor refreshes graphics while the old super
		/// type is still set, so the final RefreshGraphics brings the super graphics in line with
		/// the new one.
		/// </summary>
		void Initialize(ItemModel itemModel)
		{
			WasRandomColorWhenInitialized = itemModel.ContainsParam("IsRandomColor") && itemModel["IsRandomColor"].ToBool();
			SetColor(itemModel["ItemColor"].ToEnum<ItemColor>());
			SetSuperType(itemModel["SuperType"].ToEnum<SuperId>(), SuperTypeSetReason.Initialize);
			RefreshGraphics();
		}

		void RefreshGraphics()
		{
			_sprite.SetSprite(GetSpriteName(Color));
			_superComponent.RefreshGraphics();
		}

		protected override void InitializeComponents()
		{
			base.InitializeComponents();

			// Move, select, super, flare and target components are initialized here; the color,
			// hint and wave components are only fetched.
			_moveComponent = GetComponent<DefaultMoveComponent>();
			_moveComponent.Initialize();

			_colorComponent = GetComponent<DefaultColorComponent>();

			_selectComponent = GetComponent<DefaultSelectComponent>();
			_selectComponent.Initialize();

			_superComponent = GetComponent<DefaultSuperComponent>();
			_superComponent.Initialize();

			_flareComponent = GetComponent<ColoredFlareComponent>();
			_flareComponent.Initialize();

			_targetComponent = GetComponent<DefaultTargetComponent>();
			_targetComponent.Initialize();

			_hintComponent = GetComponent<DefaultHintComponent>();

			_waveComponent = GetComponent<WaveComponent>();

			// Keys are ItemPropertyId values cast to int, each paired with the matching interface
			// found on this game object.
			_properties = new Dictionary<int, IItemProperty>
			{
				{(int)ItemPropertyId.Move, gameObject.GetInterface<IMovable>()},
				{(int)ItemPropertyId.Color, gameObject.GetInterface<IColorable>()},
				{(int)ItemPropertyId.Select, gameObject.GetInterface<ISelectable>()},
				{(int)ItemPropertyId.Super, gameObject.GetInterface<ISuperable>()},
				{(int)ItemPropertyId.Flare, gameObject.GetInterface<IFlareable>()},
				{(int)ItemPropertyId.Target, gameObject.GetInterface<ITargetable>()},
				{(int)ItemPropertyId.Hint, gameObject.GetInterface<IHintable>()},
				{(int)ItemPropertyId.Mixer, gameObject.GetInterface<IMixerable>()},
				{(int)ItemPropertyId.Wave, gameObject.GetInterface<IWaveable>()},
			};
		}

		string GetSpriteName(ItemColor color)
		{
			// Returns the SpriteName of the first table entry whose Color equals the argument.
			return _graphicsData.FirstOrDefault(c => c.Color == color).SpriteName;
		}

		[System.Serializable]
		class GraphicsData
		{
			public ItemColor Color;
			public string SpriteName;
		}
	}
}
