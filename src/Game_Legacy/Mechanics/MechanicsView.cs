/*
 * Scene component holding two fixed lists of mechanic types. Both are NonSerialized, so the
 * inspector cannot change them and their values always come from these initializers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game_Legacy.Mechanics
{
    public class MechanicsView : MonoBehaviour
    {
        /// <summary>
        /// Ordered sequence of mechanic types, from Treasure first to Spinner last; list position
        /// is the only ordering data given here.
        /// </summary>
        [NonSerialized]
        public List<MechanicType> ExecutionOrder = new List<MechanicType>
        {
            MechanicType.Treasure,
            MechanicType.Totem,
            MechanicType.StoneEater,
            MechanicType.Wall,
            MechanicType.Sand,
            MechanicType.Liana,
            MechanicType.Dragon,
            MechanicType.DownItem,
            MechanicType.Bomb,
            MechanicType.Cat,
            MechanicType.GoldCat,
            MechanicType.CatGeneration,
            MechanicType.Owl,
            MechanicType.Bug,
            MechanicType.Parrot,
            MechanicType.OwlGeneration,
            MechanicType.OwlNewGeneration,
            MechanicType.OwlNewSplitGeneration,
            MechanicType.BugGeneration,
            MechanicType.ParrotGeneration,
            MechanicType.Spirit,
            MechanicType.Spinner
        };

        /// <summary>
        /// Subset of eight types, each of which also appears in ExecutionOrder above.
        /// </summary>
        [NonSerialized]
        public List<MechanicType> MechanicsDependingOnFieldChanges = new List<MechanicType>
        {
            MechanicType.DownItem,
            MechanicType.Bug,
            MechanicType.Spirit,
            MechanicType.Parrot,
            MechanicType.StoneEater,
            MechanicType.Wall,
            MechanicType.Treasure,
            MechanicType.Totem,
        };
    }
}
