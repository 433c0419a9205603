/*
 * Moves cats, which sit on the field as blockers, each into a random neighbouring cell whose item
 * is a bomb or a tile. GetCats picks cats of the requested types whose cell holds no blocker that
 * outranks the cat in ItemsPriority. MoveCats relocates each cat in the field model, starts its
 * jump, and waits on _movingCats until every jump callback has fired. GoldCatMechanic reuses both
 * helpers with a narrower set of types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Field;
using UnityEngine;

namespace Game.Mechanics
{
    public class CatMechanic : BaseMechanic, ICatMechanic
    {
        /// <summary>
        /// Static, so it is shared by every instance and subclass. GetAvailableMainItemsForMove
        /// returns this same list instance to callers such as CatGenerationMechanic.
        /// </summary>
        private static List<ItemType> _availableMainItemsForMove = new List<ItemType>
        {
            ItemType.Bomb,
            ItemType.Tile
        };

        private readonly IFieldModel _fieldModel;
        private readonly ItemsPriority _itemsPriority;

        private int _movingCats;

        public CatMechanic(IFieldModel fieldModel, ItemsPriority itemsPriority)
        {
            _fieldModel = fieldModel;
            _itemsPriority = itemsPriority;
        }

        public override MechanicType MechanicType
        {
            get { return MechanicType.Cat; }
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            List<Cat> cats = GetCats(new List<CatType> {CatType.Silver, CatType.Gold});

            yield return MoveCats(cats, onFieldChanged).Execute();
        }

        public List<ItemType> GetAvailableMainItemsForMove()
        {
            return _availableMainItemsForMove;
        }

        protected IEnumerator MoveCats(List<Cat> cats, Action onFieldChanged)
        {
            foreach (Cat cat in cats)
            {
                List<ItemCoords> availableCoords = GetAvailableMoves(cat);
                if (availableCoords.Count == 0)
                {
                    continue;
                }

                _movingCats++;
                ItemCoords targetCoords = availableCoords[GameRandom.Range(0, availableCoords.Count)];

                // The model is updated before the next cat is considered, so later cats see this
                // cat at its new coordinates.
                _fieldModel.MoveBlocker(cat, targetCoords);

                cat.Jump(targetCoords, OnCatMoveFinished);
                
                // Called once for each cat that moves, not once per run.
                onFieldChanged();
            }

            // Completion waits for every jump callback. With no movable cats, this wait ends at
            // once.
            while (_movingCats > 0)
            {
                yield return new WaitForEndOfFrame();
            }

            IsCompleted = true;
        }

        protected List<Cat> GetCats(List<CatType> catTypes)
        {
            List<Cat> cats = new List<Cat>();

            int catDamageOrder = _itemsPriority.GetPriority(ItemType.Cat);
            // Item types whose priority is above the cat's. The Select is deferred, so it is
            // re-evaluated on each Contains call below.
            var antiCatImmunityItems = _itemsPriority.Priorities
                .FindAll(c => c.Priority > catDamageOrder).Select(c => c.ItemType);

            Cell[,] cells = _fieldModel.Cells;
            int width = cells.GetLength(0);
            int height = cells.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    Cell cell = cells[i, j];
                    if (!cell.Blockers.ContainsKey(ItemType.Cat))
                    {
                        continue;
                    }

                    bool isCatShield = false;
                    // A cat is shielded if any blocker in its cell has a higher priority. For
                    // example, with the cat at priority 3 and another blocker at priority 5, the
                    // cat stays put.
                    foreach (var blockerItem in cell.Blockers)
                    {
                        if (antiCatImmunityItems.Contains(blockerItem.Key))
                        {
                            isCatShield = true;
                        }
                    }

                    if (isCatShield)
                    {
                        continue;
                    }

                    Cat cat = cell.Blockers[ItemType.Cat] as Cat;
                    if (!catTypes.Contains(cat.CatData.CatType))
                    {
                        continue;
                    }
                    
                    cats.Add(cat);
                }
            }

            return cats;
        }

        private void OnCatMoveFinished()
        {
            _movingCats--;
        }

        private List<ItemCoords> GetAvailableMoves(Cat cat)
        {
            List<ItemCoords> availableCoords = new List<ItemCoords>();
            // Scans the 3x3 block around the cat, bounding both axes with IsCorrectCoord. The
            // cat's own cell is not excluded by position.
            for (int i = cat.Coords.I - 1; i <= cat.Coords.I + 1; i++)
            {
                if (!_fieldModel.IsCorrectCoord(i))
                {
                    continue;
                }

                for (int j = cat.Coords.J - 1; j <= cat.Coords.J + 1; j++)
                {
                    if (!_fieldModel.IsCorrectCoord(j))
                    {
                        continue;
                    }

                    Cell cell = _fieldModel.Cells[i, j];
                    // Only cells holding an unblocked, non-hole bomb or tile item become targets.
                    if (cell.Item == null || cell.IsAnyHole() || cell.IsUnderBlockers())
                    {
                        continue;
                    }

                    if (!_availableMainItemsForMove.Contains(cell.Item.ItemType))
                    {
                        continue;
                    }

                    availableCoords.Add(cell.Item.Coords);
                }
            }

            return availableCoords;
        }
    }
}
