/*
 * A timed bomb item that hands each interface member to one of its move, color, select, target,
 * hint, super and wave components. Initialization reads the color and the timer from the item
 * model, forces the Simple super type, and redraws the sprite, outline and spark animation for
 * that color. The timer drops one step per DecreaseTimer call, except the first call after a
 * positioned spawn. A hit from the Default source spawns an explosion before the bomb reports
 * final damage.
 */
using Game_Legacy.Damage;
using Game_Legacy.Moving;
using Game_Legacy.Shake;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace Game_Legacy
{
	public class Bomb : BaseItem, IMovable, IColorable, ISelectable, ISuperable, ITargetable, IHintable, IMixerable, IItemProperty
	{
		[Inject]
		private IExplosionsPool _explosionsFactory;

		[Serializable]
		private class GraphicsData
		{
			public ItemColor Color;
			public string SpriteName;
			public Color OutlineColor;
		}

		[SerializeField]
		private tk2dSprite _sprite;
		[SerializeField]
		private TextMeshController _timerText;
		[SerializeField]
		private Animation _timerAnimation;
		[SerializeField]
		tk2dSpriteAnimator _fireAnimator;

		[SerializeField]
		private List<GraphicsData> _graphicsData = new List<GraphicsData>();

		public int Timer
		{
			get { return _timer; }
		}

		private IMoveComponent _moveComponent;
		private IColorComponent _colorComponent;
		private ISelectComponent _selectComponent;
		private ITargetComponent _targetComponent;
		private IHintComponent _hintComponent;
		private ISuperComponent _superComponent;
		private IWaveComponent _waveComponent;

		private int _timer;
		/// <summary>
		/// Set only by InitializeWithPosition, so the first DecreaseTimer after that spawn is
		/// swallowed.
		/// </summary>
		private bool _justDropped;

		public override void Initialize(Coords coords, ItemModel itemModel, Transform parent, ItemInitializationType initializationType)
		{
			base.Initialize(coords, itemModel, parent, initializationType);

			Initialize(itemModel);
		}

		public override void InitializeWithPosition(Coords coords, ItemModel itemModel, Transform parent, Vector3 position)
		{
			base.InitializeWithPosition(coords, itemModel, parent, position);

			Initialize(itemModel);
			_justDropped = true;
		}

		public override void Damage()
		{
			// Only the Default source spawns an explosion. The source is then reset, so the next
			// hit starts from Default again.
			switch (_damageSource)
			{
				case DamageSource.Default:
					_explosionsFactory.CreateExplosion(this);
					break;
			}

			_damageSource = DamageSource.Default;
			// The second argument is true here, as other items pass on their last hit, and there
			// is no delay.
			_itemDamagedSignal.Fire(this, true, 0f);

			// Task progress counts only while the bomb keeps the Simple super type that Initialize
			// gives it.
			if (SuperId == SuperId.Simple)
			{
				TryToCompleteTask();
			}
		}
		public override void DamageAsNear()
		{
			_itemDamagedSignal.Fire(this, false, 0f);
		}

		public void DecreaseTimer()
		{
			// Example: a dropped bomb with Timer 5 still shows 5 after its first tick and 4 after
			// its second.
			if (_justDropped)
			{
				_justDropped = false;
				return;
			}

			_timer--;
			_timerText.SetText(_timer.ToString());

			_timerAnimation.Play("TileBombTickAnimation");
		}
		public void IncreaseTimer(int value)
		{
			// Adds with no bound, so a negative value lowers the timer. The label is redrawn from
			// the new total.
			_timer += value;
			_timerText.SetText(Timer.ToString());
		}

		public bool IsMoving
		{
			get { return _moveComponent.IsMoving; }
		}
		public void Move(MoveSequence moveSequence)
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
		public ItemColor Color
		{
			get { return _colorComponent.Color; }
		}
		public void SetColor(ItemColor color)
		{
			_colorComponent.SetColor(color);
			// Keeps the sprite, outline and spark in step with the color just stored.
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

		public SuperId SuperId
		{
			get { return _superComponent.SuperId; }
		}
		public void SetSuperType(SuperId superId, SuperTypeSetReason setReason)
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

		public void StartHint()
		{
			_hintComponent.StartHint();
		}
		public void StopHint()
		{
			_hintComponent.StopHint();
		}

		/// <summary>
		/// Explicit IMixerable member that moves through the same move component as the public
		/// Move.
		/// </summary>
		void IMixerable.Move(MoveSequence moveSequence)
		{
			_moveComponent.Move(moveSequence);
		}

		public bool IsWaving
		{
			get { return _waveComponent.IsWaving; }
		}
		public void Wave(WaveInfo waveInfo)
		{
			_waveComponent.Wave(waveInfo);
		}
		public void StopWave()
		{
			_waveComponent.StopWave();
		}

		private void Initialize(ItemModel itemModel)
		{
			// SetColor already runs RefreshGraphics before the super type is set. The final
			// RefreshGraphics below redraws once color, timer and super type are all in place.
			SetColor(itemModel["ItemColor"].ToEnum<ItemColor>());
			_timer = itemModel["Timer"].ToInt();
			_timerText.SetText(Timer.ToString());

			SetSuperType(SuperId.Simple, SuperTypeSetReason.Initialize);

			RefreshGraphics();
		}

		private void RefreshGraphics()
		{
			_sprite.SetSprite(GetSpriteName(Color));
			_superComponent.RefreshGraphics();
			_timerText.SetEffectColor(GetOutlineColor(Color));
			// The clip name is the prefix joined with the color's enum name, so the sprite library
			// needs one spark clip per color.
			_fireAnimator.Play("BombSpark" + Color);
		}

		/// <summary>
		/// Each component is taken from this GameObject, so the prefab must carry all seven. Only
		/// the move, select, target and super components get an Initialize call here.
		/// </summary>
		protected override void InitializeComponents()
		{
			base.InitializeComponents();

			_moveComponent = GetComponent<DefaultMoveComponent>();
			_moveComponent.Initialize();
			_colorComponent = GetComponent<DefaultColorComponent>();
			_selectComponent = GetComponent<DefaultSelectComponent>();
			_selectComponent.Initialize();
			_targetComponent = GetComponent<DefaultTargetComponent>();
			_targetComponent.Initialize();
			_hintComponent = GetComponent<DefaultHintComponent>();
			_superComponent = GetComponent<DefaultSuperComponent>();
			_superComponent.Initialize();
			_waveComponent = GetComponent<WaveComponent>();

			// Maps each property id to this same object through the matching interface, so a
			// lookup by id reaches the members above.
			_properties = new Dictionary<int, IItemProperty>
			{
				{ (int)ItemPropertyId.Moving, gameObject.GetInterface<IMovable>() },
				{ (int)ItemPropertyId.Color, gameObject.GetInterface<IColorable>() },
				{ (int)ItemPropertyId.Selection, gameObject.GetInterface<ISelectable>() },
				{ (int)ItemPropertyId.Super, gameObject.GetInterface<ISuperable>() },
				{ (int)ItemPropertyId.Target, gameObject.GetInterface<ITargetable>() },
				{ (int)ItemPropertyId.Hintable, gameObject.GetInterface<IHintable>() },
				{ (int)ItemPropertyId.Mixerable, gameObject.GetInterface<IMixerable>() },
				{ (int)ItemPropertyId.Waving, gameObject.GetInterface<IWaveable>() },
			};
		}

		private string GetSpriteName(ItemColor color)
		{
			return _graphicsData.FirstOrDefault((c) => c.Color == color).SpriteName;
		}

		private Color GetOutlineColor(ItemColor color)
		{
			return _graphicsData.FirstOrDefault((c) => c.Color == color).OutlineColor;
		}
	}
}
