/*
 * Scene references the field generator uses: the field parent, background cell lines, bag markers
 * and their parent.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Generation
{
    public class FieldGeneratorView : MonoBehaviour
    {
        public Transform FieldParent;
        public BackgroundCellLine[] BackgroundLines;
        public BackgroundCellLine BagsLine;
        public GameObject BagsParent;
    }
}
