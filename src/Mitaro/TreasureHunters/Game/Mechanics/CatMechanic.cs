/*
 * Moves silver and gold cats each turn. Every cat not covered by a higher-priority blocker jumps
 * onto a random neighbouring bomb or tile that is free of holes and blockers. The field model is
 * updated through MoveBlocker before each jump animation starts. _movingCats counts the running
 * jumps until their callbacks bring it back to zero. The same static list of landing item types is
 * handed to the cat generation step through GetAvailableMainItemsForMove.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using Mitaro.TreasureHunters.Game.Field;

    public class CatMechanic : BaseMechanic, ICatMechanic
    {
        private readonly IFieldModel _fieldModel;
        private readonly ItemsPriority _itemsPriority;
        /// <summary>
        /// Static and returned by reference, so every instance and every caller shares this one
        /// list.
        /// </summary>
        private static List<ItemType> _availableMainItemsForMove = new List<ItemType>() { ItemType.Bomb, ItemType.Tile};

        /// <summary>
        /// Not reset per run; it returns to zero only because each started jump calls
        /// OnCatMoveFinished.
        /// </summary>
        private int _movingCats;

        public CatMechanic(IFieldModel fieldModel, ItemsPriority itemsPriority)
        {
            _fieldModel = fieldModel;
            _itemsPriority = itemsPriority;
        }

        public override MechanicType MechanicType => MechanicType.Cat;

        public override IEnumerator Execute()
        {
            List<Cat> cats = GetCats(new List<CatType>() { CatType.Silver, CatType.Gold });
            yield return MoveCats(cats).Execute();
        }

        public List<ItemType> GetAvailableMainItemsForMove()
        {
            return _availableMainItemsForMove;
        }

        protected IEnumerator MoveCats(List<Cat> cats)
        {
            foreach (Cat cat in cats)
            {
                List<ItemCoords> availableMoves = GetAvailableMoves(cat);
                if (availableMoves.Count == 0)
                    continue;

                _movingCats++;
                ItemCoords nextCoords = availableMoves[GameRandom.Range(0, availableMoves.Count)];
                // The model move happens before the next cat is examined, so later cats see this
                // cat in its new cell.
                _fieldModel.MoveBlocker(cat, nextCoords);
                cat.Jump(nextCoords, OnCatMoveFinished);
            }

            while (_movingCats > 0)
                yield return new WaitForEndOfFrame();

            IsCompleted = true;
        }

        protected List<Cat> GetCats(List<CatType> catTypes)
        {
            List<Cat> cats = new List<Cat>();

            // Blockers with a larger priority value than the cat's count as covering it; a cell
            // holding any of them is skipped.
            int catDamageOrder = _itemsPriority.GetPriority(ItemType.Cat);
            IEnumerable<ItemType> correctItemTypes = _itemsPriority.Priorities
                .FindAll(c => c.Priority > catDamageOrder)
                .Select(c => c.ItemType);
            Cell[,] cells = _fieldModel.Cells;
            int numXDimension = cells.GetLength(0);
            int numYDimension = cells.GetLength(1);
            for (int i = 0; i < numXDimension; i++)
            {
                for (int j = 0; j < numYDimension; j++)
                {
                    Cell cell = cells[i, j];
                    // A cell qualifies only if a Cat is among its blockers; the cat is then read
                    // from that dictionary entry.
                    if (!cell.Blockers.ContainsKey(ItemType.Cat))
                        continue;

                    bool isAnyCorrectItemType = false;
                    foreach (KeyValuePair<ItemType, BaseItem> blocker in cell.Blockers)
                    {
                        if (correctItemTypes.Contains(blocker.Key))
                            isAnyCorrectItemType = true;
                    }

                    if (isAnyCorrectItemType)
                        continue;

                    Cat cat = cell.Blockers[ItemType.Cat] as Cat;

                    // Only cats of the requested types are returned; Execute asks for silver and
                    // gold.
                    if (!catTypes.Contains(cat.CatData.CatType))
                        continue;

                    cats.Add(cat);
                }
            }

            return cats;
        }

        private void OnCatMoveFinished()
        {
            _movingCats--;
        }

        /// <summary>
        /// Checks the 3x3 block around the cat. Unlike the generator's scan, the centre cell is not
        /// excluded here and is left to the hole, blocker and type checks.
        /// </summary>
        private List<ItemCoords> GetAvailableMoves(Cat cat)
        {
            List<ItemCoords> itemsCoords = new List<ItemCoords>();
            for (int i = cat.Coords.I - 1; i <= cat.Coords.I + 1; i++)
            {
                if (!_fieldModel.IsCorrectCoord(i))
                    continue;

                for (int j = cat.Coords.J - 1; j <= cat.Coords.J + 1; j++)
                {
                    if (!_fieldModel.IsCorrectCoord(j))
                        continue;

                    Cell cell = _fieldModel.Cells[i, j];
                    if (cell.Item == null || cell.IsAnyHole() || cell.IsUnderBlockers())
                        continue;

                    if (!_availableMainItemsForMove.Contains(cell.Item.ItemType))
                        continue;

                    itemsCoords.Add((cell.Item).Coords);
                }
            }

            return itemsCoords;
        }
    }
}
