/*
 * Serializable wrapper that lets Unity show nested arrays of background cells.
 */
using System;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Generation
{
    [Serializable]
    public class BackgroundCellLine
    {
        public GameObject[] Item;
    }
}
