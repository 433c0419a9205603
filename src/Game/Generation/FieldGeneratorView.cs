/*
 * Scene references used by FieldGenerator: the field parent it shifts, the background cell rows,
 * the bag slots and their parent.
 */
using System;
using UnityEngine;

namespace Game.Generation
{
    /// <summary>
    /// Serializable, so its Item array can be filled in the Unity inspector.
    /// </summary>
    [Serializable]
    public class BackgroundCellLine
    {
        public GameObject[] Item;
    }

    public class FieldGeneratorView : MonoBehaviour
    {
        public Transform FieldParent;
        public BackgroundCellLine[] BackgroundLines;
        public BackgroundCellLine BagsLine;
        public GameObject BagsParent;
    }
}
