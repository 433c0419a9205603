/*
 * Lifts bugs that took damage up their column, one row per damage point, and collects those that
 * reach the top. GetTargetCoords swaps each bug upward in the field model at once and queues the
 * displaced items on the moving controller. Execute then starts the flights and the queued moves,
 * and waits until OnBugFlown has lowered _flyingBugsCount to zero.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Field;
using Game.Level.Data;
using Game.Moving;
using UnityEngine;

namespace Game.Mechanics
{
    public class BugMechanic : BaseMechanic
    {
        private readonly IFieldModel _fieldModel;
        private readonly IMovingController _movingController;

        private int _flyingBugsCount;
        
        /// <summary>
        /// Item types a rising bug steps over without swapping places with them.
        /// </summary>
        private readonly List<ItemType> _throughItems = new List<ItemType>
        {
            ItemType.Sphere
        };

        public BugMechanic(
            IFieldModel fieldModel,
            IMovingController movingController)
        {
            _fieldModel = fieldModel;
            _movingController = movingController;
        }

        public override MechanicType MechanicType
        {
            get { return MechanicType.Bug; }
        }

        public override IEnumerator Execute(System.Action onFieldChanged)
        {
            // Set before any waiting, so the flag is already true while the flights run.
            IsCompleted = true;
            _flyingBugsCount = 0;

            bool isMechanicPerforming = false;
            
            List<Bug> bugs = GetBugs();
            foreach (Bug bug in bugs)
            {
                if (bug.ReceivedDamageCount == 0)
                {
                    continue;
                }

                // Copied before GetTargetCoords rewrites bug.Coords. An unchanged row means the
                // bug did not move.
                ItemCoords bugCoords = bug.Coords;
                ItemCoords targetCoords = GetTargetCoords(bug);
                if (targetCoords.J == bugCoords.J)
                {
                    continue;
                }

                isMechanicPerforming = true;
                
                _flyingBugsCount++;
                bug.Fly(targetCoords, OnBugFlown);
            }
            
            _movingController.StartMove();
            while (_flyingBugsCount > 0)
            {
                yield return new WaitForEndOfFrame();
            }
            
            // Bugs that are not collected have their damage cleared, including bugs that could not
            // move.
            foreach (Bug bug in bugs)
            {
                if (bug.IsCollectable)
                {
                    bug.Collect();
                    continue;
                }
                bug.ReceivedDamageCount = 0;
            }

            if (isMechanicPerforming)
            {
                onFieldChanged();
                yield return new WaitForSeconds(0.3f);
            }
        }

        private void OnBugFlown()
        {
            _flyingBugsCount--;
        }

        private ItemCoords GetTargetCoords(Bug bug)
        {
            // coords follows the bug's current row and is returned as the flight target.
            int damageCount = bug.ReceivedDamageCount;
            ItemCoords coords = bug.Coords;
            
            bool isTopItem = _fieldModel.IsOnTop(bug);
            // A bug already on top is marked collectable and returned unmoved, so Execute skips
            // its flight but still collects it.
            if (isTopItem)
            {
                bug.IsCollectable = true;
                return bug.Coords;
            }

            for (int j = bug.Coords.J - 1; j >= 0; j--)
            {
                if (damageCount == 0)
                {
                    break;
                }

                Cell cell = _fieldModel.GetCell(bug.Coords.I, j);

                // Holes and pass-through items cost no damage, and the climb continues past them.
                if (cell.IsAnyHole() || cell.Item != null && _throughItems.Contains(cell.Item.ItemType))
                {
                    continue;
                }


                // An empty cell, a blocked cell or an unmovable item ends the climb.
                if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable))
                {
                    break;
                }

                BaseItem buffer = cell.Item;
                ItemCoords buffer2 = buffer.Coords;

                // For example, a bug at row 5 with damage 2, below movable items at rows 4 and 3,
                // ends at row 3, and those items shift to rows 5 and 4.
                _fieldModel.GetCell(buffer.Coords).Item = bug;
                _fieldModel.GetCell(bug.Coords).Item = buffer;

                buffer.Coords = bug.Coords;
                bug.Coords = buffer2;

                // The displaced item is queued to move into the row the bug just left.
                MoveInfo fuzy = new MoveInfo(buffer, coords);
                _movingController.AddItemToQueue(fuzy);

                coords = buffer2;

                damageCount--;
                
                bool isNowOnTop = _fieldModel.IsOnTop(bug);
                // The bug becomes collectable only if it still has damage left when it arrives at
                // the top.
                if (isNowOnTop && damageCount > 0)
                {
                    bug.IsCollectable = true;
                }
            }

            return coords;
        }

        private List<Bug> GetBugs()
        {
            List<Bug> bugs = new List<Bug>();
            Cell[,] cells = _fieldModel.Cells;
            int width = cells.GetLength(0);
            int height = cells.GetLength(1);
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    Cell cell = cells[i, j];
                    if (cell.Item == null || cell.Item.ItemType != ItemType.Bug || cell.IsUnderBlockers())
                    {
                        continue;
                    }

                    bugs.Add(cell.Item as Bug);
                }
            }
            

            return bugs;
        }
    }
}
