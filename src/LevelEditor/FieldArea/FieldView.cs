/*
 * Scene references that Field uses: the parent for created cells and the transform it moves to
 * centre the grid.
 */
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using UnityEngine;

namespace LevelEditor.FieldArea
{
    public class FieldView : MonoBehaviour
    {
        public Transform CellsParent;
        public Transform FieldTransform;
    }
}
