/*
 * Counts down the timers of simple bombs each turn and, when one reaches zero, asks the player to
 * buy time or lose. Execute gathers the bombs, decrements them, pauses 0.3s, and finishes at once
 * if no timer hit zero. Otherwise it opens the clear-field window with two callbacks: buying adds
 * BUYING_TIMER to every gathered bomb and sets IsCompleted, while declining calls the finalizer's
 * bombs defeat. The coroutine then polls each frame until IsCompleted is true.
 */
using System.Collections;
using System.Collections.Generic;
using Match3.Finalizing;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Items.Main.Bombs;
using Match3.Items.Properties;
using Scenes.Match3.Tasks;
using Windows;
using Windows.ClearField;
using Windows.ClearField.Sections;
using UnityEngine;

namespace Match3.Mechanics.Bombs
{
    using ISuperable = global::Match3.Items.Properties.ISuperable;

    public class BombsMechanic : Mechanic
    {
        private readonly Field _field;
        private readonly Finalizer _finalizer;

        public BombsMechanic(Field field, Finalizer finalizer)
        {
            _field = field;
            _finalizer = finalizer;
        }

        public override MechanicId MechanicId => Mechanics.MechanicId.Bomb;

        public override IEnumerator Execute(System.Action onFieldChanged)
        {
            List<Bomb> bombs = GetAllValidBombs();
            
            if (bombs.Count > 0)
            {
                // The decrement comes before the zero check, so a bomb showing 1 expires on this
                // turn.
                bombs.ForEach(b => b.Timer--);
                
                yield return new WaitForSeconds(0.3f);
            }
            
            List<Bomb> zeroTimerBombs = bombs.FindAll(c => c.Timer == 0);

            if (zeroTimerBombs.Count == 0)
            {
                IsCompleted = true;
                
                yield break;
            }

            WindowsManager.OpenWindow(WindowId.ClearField,
                new ClearFieldWindowParams(SectionId.Bomb,
                    () =>
                    {
                        // Time goes to every gathered bomb, not just expired ones: timers of 0 and
                        // 2 become 3 and 5.
                        bombs.ForEach(b => b.Timer += BombsMechanicConstants.BUYING_TIMER);
                        
                        IsCompleted = true;
                    },
                    () => _finalizer.Defeat(LevelDefeatReason.Bombs)));
            
            // On this path IsCompleted is set only by the buy callback, so the loop ends once the
            // player pays.
            while(IsCompleted == false)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        private List<Bomb> GetAllValidBombs()
        {
            List<Bomb> bombs = new List<Bomb>();
            Cell[,] cells = _field.Cells;

            int rows = cells.GetLength(0);
            int columns = cells.GetLength(1);
            
            for (int row = 0; row < rows; row++)
                for (int column = 0; column < columns; column++)
                {
                    Cell cell = cells[row, column];

                    if (cell.Item == null || cell.Item.ItemId != Scenes.Match3.Items.ItemId.Bomb || cell.IsUnderHidingBlocker())
                        continue;

                    // The cast expects every bomb item to be ISuperable; super bombs are skipped,
                    // so only simple bombs count down.
                    ISuperable superItem = (ISuperable) cell.Item;

                    if (superItem.SuperId != Scenes.Match3.Items.Components.Supers.SuperId.Simple)
                        continue;
                    
                    bombs.Add(cell.Item as Bomb);
                }

            return bombs;
        }
    }
}
