/*
 * Base for items that may carry a Mark drawn under them. Whether an item is marked comes from the
 * item model's "Mark" parameter when it is initialized. A marked item pulls a Mark from the pool,
 * parents it to the serialized _parent, and keeps the mark's coordinates equal to its own until
 * ClearMark hands the mark back.
 */
namespace Game_Legacy
{
	public abstract class MarkedItem : BaseItem
	{
		[Zenject.Inject]
		private readonly IItemsPool _itemsPool;
		[UnityEngine.SerializeField]
		private UnityEngine.Transform _parent;

        
		protected MarkedItem() { }

		public bool IsMark { get; private set; }

		/// <summary>
		/// Moving a marked item moves its mark's field coordinates too, so the two stay on the same
		/// cell; once ClearMark has run, IsMark is false and the mark is no longer updated.
		/// </summary>
		public override Scenes.Match3.Fields.Coords Coords
		{
			get { return base.Coords; }
			set
			{
				base.Coords = value;
				if (IsMark && Mark != null)
				{
					Mark.Coords = value;
				}
			}
		}

		private Mark Mark { get; set; }

		public void SetMark(Mark mark)
		{
			Mark = mark;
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

		/// <summary>
		/// Calling this twice is harmless: the second call returns early. IsMark is cleared before
		/// the mark completes its task and is released through the ReleaseItem event.
		/// </summary>
		public void ClearMark()
		{
			if (!IsMark)
			{
				return;
			}

			IsMark = false;
			Mark.TryToCompleteTask();
			EventPublisher.Publish(new Game_Legacy.GameField.Events.ReleaseItem(Mark, 0f));
		}

		/// <summary>
		/// This reads the Coords property rather than a parameter, so both public initializers call
		/// it after their base call. The mark sits at the parent's origin with z set to -5.
		/// </summary>
		private void Initialize(Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel itemModel)
		{
			IsMark = itemModel.ContainsParam("Mark") && Utils.Extensions.StringExtensions.ToBool(itemModel["Mark"]);
			if (IsMark)
			{
				Mark = _itemsPool.GetItem(Scenes.Match3.Items.ItemId.Mark, new Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel(Scenes.Match3.Items.ItemId.Mark), Coords, ItemInitializationType.AtStart) as Mark;
				Mark.transform.SetParent(_parent);
				Mark.transform.localPosition = Utils.Extensions.Vector3Extensions.SetZ(UnityEngine.Vector3.zero, -5f);
			}
		}
    }
}
