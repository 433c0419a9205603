/*
 * Adds border sprites around a non-hole cell on each side that faces a hole. SetupBorders gets one
 * flag per side and, for each flag set, creates a border from the injected factory. The border is
 * parented under this object with that side's fixed local offset and rotation, and its sprite
 * depends on the level world.
 */
using Match3.Worlds;
using UnityEngine;
using Utils;
using Zenject;

namespace Match3.Fields.Cells
{
    public class CellBorders : MonoBeh
    {
        /// <summary>
        /// Each side's offset is paired with the rotation of the same side below, and both are
        /// applied as local values under the cell.
        /// </summary>
        private static readonly Vector3 _leftPosition = new Vector3(-0.368995f, 0f, 0f);
        private static readonly Vector3 _rightPosition = new Vector3(0.368995f, 0f, 0f);
        private static readonly Vector3 _topPosition = new Vector3(0f, 0.3686008f, 0f);
        private static readonly Vector3 _bottomPosition = new Vector3(0f, -0.368f, 0f);

        private static readonly Vector3 _leftRotation = new Vector3(0f, 0f, -90f);
        private static readonly Vector3 _rightRotation = new Vector3(0f, 0f, 90f);
        private static readonly Vector3 _topRotation = new Vector3(0f, 0f, 180f);
        private static readonly Vector3 _bottomRotation = new Vector3(0f, 0f, 0f);

        [Inject] private readonly CellBordersFactory _cellBordersFactory;

        public void SetupBorders(LevelWorld levelWorld, bool isHole, bool isLeftHole, bool isTopHole, bool isRightHole,
            bool isBottomHole)
        {
            // Hole cells get no borders at all, whatever their neighbours are.
            if (isHole)
            {
                return;
            }

            // The sides are independent, so a cell surrounded by holes gets four separate border
            // objects; each call creates new ones.
            if (isLeftHole)
            {
                CreateBorder(levelWorld, _leftPosition, _leftRotation);
            }

            if (isTopHole)
            {
                CreateBorder(levelWorld, _topPosition, _topRotation);
            }

            if (isRightHole)
            {
                CreateBorder(levelWorld, _rightPosition, _rightRotation);
            }

            if (isBottomHole)
            {
                CreateBorder(levelWorld, _bottomPosition, _bottomRotation);
            }
        }

        private void CreateBorder(LevelWorld levelWorld, Vector3 localPosition, Vector3 localRotation)
        {
            var border = _cellBordersFactory.Create();
            // The rotation values are Euler angles around Z, turned into a Quaternion for the
            // local rotation.
            border.transform.UnderTransform(transform).ToLocalPosition(localPosition).ToLocalRotation(Quaternion.Euler(localRotation));

            var borderSprite = border.GetComponent<tk2dSprite>();

            // Portal (meta) levels use a separate border sprite from all other worlds.
            borderSprite.SetSprite(levelWorld == LevelWorld.Portal ? "cell_border_meta" : "cell_border_meta_NEW");
        }
    }
}
