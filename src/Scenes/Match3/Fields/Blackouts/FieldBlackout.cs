/*
 * Dims the match-3 field with one blackout cell per field cell and reports its visibility through
 * signals. CreateCells must run after the field is built and before anything reads Cells, which
 * stays null until then. OnEnable and OnDisable fire the shown and hidden signals each time the
 * object is switched on or off.
 */
using Scenes.Match3.Fields.Blackouts.Cells;
using Scenes.Match3.Fields.Blackouts.Signals;
using UnityEngine;
using Zenject;

namespace Scenes.Match3.Fields.Blackouts
{
    /// <summary>
    /// The dimming over the field during a tutorial step, with one blackout cell over each field
    /// cell; the selectors hear when it shows and hides.
    /// </summary>
    public class FieldBlackout : MonoBehaviour
    {
        [SerializeField] private BlackoutCell _cellPrefab;

        [Inject] private readonly global::Match3.Fields.Field _field = null;
        [Inject] private readonly FieldBlackoutHasBeenShown _fieldBlackoutHasBeenShown = null;
        [Inject] private readonly FieldBlackoutHasBeenHided _fieldBlackoutHasBeenHided = null;

        public BlackoutCell[,] Cells { get; private set; }

        public void CreateCells()
        {
            // The array is indexed [column, row], the same order as _field.GetCell, so an 8 by 9
            // field gives 72 cells.
            Cells = new BlackoutCell[_field.ColumnsCount, _field.RowsCount];

            for (var column = 0; column < _field.ColumnsCount; column++)
            {
                for (var row = 0; row < _field.RowsCount; row++)
                {
                    var cell = Instantiate(_cellPrefab, transform);
                    var position = _field.GetCell(column, row).transform.position;
                    // Keeps the blackout's own z so each cell lines up with its field cell in x
                    // and y but sits at the overlay's depth.
                    cell.transform.position = new Vector3(position.x, position.y, transform.position.z);
                    Cells[column, row] = cell;
                }
            }
        }

        private void OnEnable()
        {
            // The null check skips the signal when OnEnable runs while the signal is still unset,
            // as before injection.
            if (_fieldBlackoutHasBeenShown != null)
                _fieldBlackoutHasBeenShown.Fire();
        }

        private void OnDisable()
        {
            if (_fieldBlackoutHasBeenHided != null)
                _fieldBlackoutHasBeenHided.Fire();
        }
    }
}
