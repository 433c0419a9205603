/*
 * Sets up the look of one cell at a column and row. The background follows a light and dark
 * checkerboard and is hidden for hole cells. A border is shown on each side that faces the field
 * edge or a neighboring hole. MetaworldV2 levels use a different border sprite, and the cell
 * starts with zero x and y scale.
 */
using Scenes.Match3.Items.Components.Steps;
using UnityEngine;
using Legacy;
using DrareRen;

namespace Game_Legacy.GameField
{
    public class CellView : MonoBehaviour
    {

        [SerializeField] private tk2dSprite _background;

        [SerializeField] private tk2dSprite _leftBorder;
        [SerializeField] private tk2dSprite _topBorder;
        [SerializeField] private tk2dSprite _rightBorder;
        [SerializeField] private tk2dSprite _bottomBorder;


        public void Initialize(int columm, int row, IField field,LevelType levelType)
        {
            // Example: (0,0) and (1,1) are light, while (1,0) is dark.
            var isLightCell = (row + columm) % 2 == 0;

            _background.SetSprite(isLightCell ? "field_back_light" : "field_back_dark");

            var cell = field.GetCell(columm, row);
            var isAnyHole = cell.IsAnyHole();
            _background.gameObject.SetActive(!isAnyHole);
            // Index 0 and index 8 are treated as the field's edges (a 9×9 field). Because the edge
            // test comes first, a neighbor outside that range is never requested.
            _leftBorder.gameObject.SetActive(!isAnyHole && (columm == 0 || field.GetCell(columm - 1, row).IsAnyHole()));
            _rightBorder.gameObject.SetActive(!isAnyHole && (columm == 8 || field.GetCell(columm + 1, row).IsAnyHole()));
            _topBorder.gameObject.SetActive(!isAnyHole && (row == 0 || field.GetCell(columm, row - 1).IsAnyHole()));
            _bottomBorder.gameObject.SetActive(!isAnyHole && (row == 8 || field.GetCell(columm, row + 1).IsAnyHole()));

            if (levelType == LevelType.MetaworldV2)
            {
                _leftBorder.SetSprite("cell_border_meta");
                _rightBorder.SetSprite("cell_border_meta");
                _topBorder.SetSprite("cell_border_meta");
                _bottomBorder.SetSprite("cell_border_meta");
            }

            // The cell starts collapsed on x and y, while z stays 1.
            transform.localScale = new Vector3(0,0,1);
        }
    }
}
