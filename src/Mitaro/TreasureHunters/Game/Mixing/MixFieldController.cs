/*
 * Shuffles the positions of every mixable item on the board. MixField sets IsMixing, plays the
 * tornado sound and starts a coroutine on the view. The coroutine permutes the coordinates of
 * eligible items and plays staggered disappear animations. It then writes each item into its new
 * cell and position and plays staggered appear animations. Only after that does it clear IsMixing
 * and call back. The sets of items and coordinates stay the same, so each chosen cell ends up
 * holding exactly one of those items.
 */
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Sound;
using System;
using System.Collections;
using System.Linq;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Mixing
{
    public class MixFieldController : IMixFieldController
    {
        #region Fields

        private readonly IFieldModel _fieldModel;
        private readonly PositionHelper _positionHelper;

        private readonly MixFieldView _view;

        private bool _isMixing;

        #endregion Fields

        #region Constructors

        public MixFieldController(MixFieldView view, IFieldModel fieldModel, PositionHelper positionHelper)
        {
            _view = view;
            _fieldModel = fieldModel;
            _positionHelper = positionHelper;
        }

        #endregion Constructors

        #region Public methods

        public bool IsMixing
        {
            get { return _isMixing; }
            private set { _isMixing = value; }
        }

        public void MixField(Action callback)
        {
            IsMixing = true;
            SoundController.Play(SoundType.BoosterTornado);
            _view.StartCoroutine(MixFieldCoroutine(callback));
        }

        #endregion Public methods

        #region Private methods

        private IEnumerator MixFieldCoroutine(Action callback)
        {
            var items = GetAllMixableItems();

            var coords = items.Select(c => c.Coords);
            // Select is lazy; ToList captures the old coordinates before any item's Coords changes
            // below.
            var shuffledCoords = coords.ToList();
            shuffledCoords.ShuffleViaGameRandom();

            // Items keep their list order while coordinates are permuted among the same cells.
            // Example: items at (0,0), (0,1) and (0,2) may receive (0,2), (0,0) and (0,1).
            for (int i = 0; i < items.Count; i++)
                items[i].Coords = shuffledCoords[i];

            // The cells still reference their old items here, so the disappear animation plays on
            // each item where it currently stands.
            AppearItems(AppearType.Dissappear, shuffledCoords);

            // The wait outlasts the stagger, which starts the last of at most 81 cells after 80 ×
            // 0.006 = 0.48 s.
            yield return new UnityEngine.WaitForSeconds(0.7f);

            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                // Cells are rewritten only here. Because the coordinate set is unchanged, every
                // affected cell is overwritten and none keeps pointing at a moved item.
                _fieldModel.GetCell(item.Coords).Item = item;
                item.transform.localPosition = _positionHelper.GetLocalPosition(item.Coords, item.ItemType);
            }

            AppearItems(AppearType.Appear, shuffledCoords);

            yield return new UnityEngine.WaitForSeconds(0.6f);
            IsMixing = false;

            if (callback != null)
                callback();
        }

        private enum AppearType
        {
            Appear,
            Dissappear
        }

        /// <summary>
        /// Scans a fixed 9 × 9 grid in row-major order. It keeps items that exist, are not under
        /// blockers and have the Mixerable property; that order decides which item receives which
        /// shuffled coordinate.
        /// </summary>
        private System.Collections.Generic.List<BaseItem> GetAllMixableItems()
        {
            System.Collections.Generic.List<BaseItem> items = new System.Collections.Generic.List<BaseItem>();

            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    var cell = _fieldModel.Cells[i, j];

                    if (cell.Item == null)
                        continue;

                    if (cell.IsUnderBlockers())
                        continue;

                    if (!cell.Item.HasProperty(ItemProperty.Mixerable))
                        continue;

                    items.Add(cell.Item);
                }
            }


            return items;
        }


        /// <summary>
        /// Animates the items in the given cells in a random order, each delayed by its position in
        /// that order times 0.006 s. Non-hole cells are gathered column by column and narrowed to
        /// the given coordinates before the shuffle.
        /// </summary>
        private void AppearItems(AppearType appearType, System.Collections.Generic.List<ItemCoords> coords)
        {
            var cells = _fieldModel.Cells;

            float time = 0.006f;
            int count = 0;

            System.Collections.Generic.List<ItemCoords> allCoords = new System.Collections.Generic.List<ItemCoords>();

            for (int j = 0; j < 9; j++)
            {
                for (int i = 0; i < 9; i++)
                {
                    if (cells[i, j].IsAnyHole())
                        continue;

                    allCoords.Add(new ItemCoords(i, j));
                }
            }

            allCoords.RemoveAll(c => !coords.Contains(c));

            allCoords.ShuffleViaGameRandom();

            foreach (ItemCoords itemCoords in allCoords)
            {
                var cell = _fieldModel.Cells[itemCoords.I, itemCoords.J];
                if (cell.Item != null)
                {
                    switch (appearType)
                    {
                        case AppearType.Appear:
                            cell.Item.Appear((float)(count * time));
                            break;
                        case AppearType.Dissappear:
                            cell.Item.Dissapear((float)(count * time));
                            break;
                    }
                }

                // count advances even for empty cells, so such a cell still uses up a delay slot.
                // Example: the fourth cell in the shuffled order starts after 3 × 0.006 = 0.018 s.
                count++;
            }
        }

        #endregion Private methods
    }
}
