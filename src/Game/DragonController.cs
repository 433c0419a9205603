/*
 * Holds the ordered parts of one dragon and removes them one at a time. InitializeParts follows
 * Next links from the head through the field model, then reverses the list so the head is last,
 * and points each part at this controller. DamageDragon destroys the first part at most once until
 * ResetDamageToggle runs, unless forced; the final part fires check-task, earlier ones publish a
 * score event. DestroyDragon forces damage until no parts remain.
 */
using Game.Field;
namespace Game
{
	using System.Collections.Generic;
	using Field;
	using Field.Events;
	using DragonPartDestroyedSignal = Mechanics.Signals.DragonPartDestroyedSignal;
	using ItemLevelDecreasedSignal = Damage.Signals.ItemLevelDecreasedSignal;
	using Field.Signals;

	public class DragonController
	{
		#region Private Fields

		private readonly IFieldModel _fieldModel;
		private readonly DragonPartDestroyedSignal.Trigger _dragonPartDestroyedSignal;
		private readonly CheckTaskSignal.Trigger _checkTaskSignal;
		private readonly ItemLevelDecreasedSignal.Trigger _itemLevelDecreasedSignal;

		private bool _alreadyDamagedInThisIteration;
		/// <summary>
		/// Set on every damage and cleared only through the public setter.
		/// </summary>
		private bool _damagedInThisMove;

		/// <summary>
		/// Ordered from the part farthest from the head to the head, which is always last.
		/// </summary>
		private readonly List<Dragon> _parts = new List<Dragon>();

		#endregion

		#region Public Methods

		public DragonController(
			IFieldModel fieldModel,
			DragonPartDestroyedSignal.Trigger dragonPartDestroyedSignal,
			CheckTaskSignal.Trigger checkTaskSignal,
			ItemLevelDecreasedSignal.Trigger itemLevelDecreasedSignal)
		{
			this._fieldModel = fieldModel;
			this._dragonPartDestroyedSignal = dragonPartDestroyedSignal;
			this._checkTaskSignal = checkTaskSignal;
			this._itemLevelDecreasedSignal = itemLevelDecreasedSignal;
		}

		public bool DamagedInThisMove
		{
			get { return this._damagedInThisMove; }
			set { this._damagedInThisMove = value; }
		}

		public void AddPartsRecursively(Dragon head)
		{
			this._parts.Add(head);

			if (head.Data.Next != null)
			{
				// The cell at each Next link must hold a Dragon blocker; recursion depth equals
				// the dragon's length.
				this.AddPartsRecursively(this._fieldModel.GetCell(head.Data.Next.Coords).Blockers[ItemType.Dragon] as Dragon);
			}
		}

		public void InsertPartAfterHead(Dragon part)
		{
			var head = this.GetHead();

			// Keeps the head last and puts the new part just before it: [tail, mid, head] becomes
			// [tail, mid, part, head].
			this._parts.RemoveAt(this._parts.Count - 1);
			this._parts.Add(part);
			this._parts.Add(head);
		}

		public void InitializeParts(Dragon head)
		{
			this._parts.Clear();
			this.AddPartsRecursively(head);
			this._parts.Reverse();
			this._parts.ForEach(c => c.DragonController = this);
		}

		public void DamageDragon(bool forceDamage = false)
		{
			if (!forceDamage)
			{
				if (this._alreadyDamagedInThisIteration)
				{
					return;
				}
			}

			// Requires at least one part; DestroyDragon checks IsAlive before each call.
			var partToDestroy = this._parts[0];
			this._parts[0].Destroy();
			this._parts.RemoveAt(0);

			if (this._parts.Count == 0)
			{
				this._checkTaskSignal.Fire(partToDestroy, true);
			}
			else
			{
				EventPublisher.Publish(
					new AddPointToScoreEvent(
						partToDestroy));
			}

			// The toggle is set even on forced damage, so one normal hit after a DestroyDragon is
			// ignored until reset.
			this._alreadyDamagedInThisIteration = true;
			this.DamagedInThisMove = true;
			this._dragonPartDestroyedSignal.Fire();
			this._itemLevelDecreasedSignal.Fire();
		}

		public void DestroyDragon()
		{
			// Forced damage bypasses the toggle, so every part goes in one call.
			while (this.IsAlive())
			{
				this.DamageDragon(true);
			}
		}

		public Dragon GetHead()
		{
			return this._parts[this._parts.Count - 1];
		}

		public void ResetDamageToggle()
		{
			this._alreadyDamagedInThisIteration = false;
		}

		public bool IsAlive()
		{
			return this._parts.Count > 0;
		}

		#endregion
	}
}
