/*
 * Holds two fixed lists of mechanic types on a scene component. One is the order in which
 * mechanics run; the other is the subset that reacts to field changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Mechanics
{
    public class MechanicsView : MonoBehaviour
    {
        /// <summary>
        /// Position in this list sets execution order, so moving an entry changes which mechanic
        /// sees the field first. NonSerialized keeps Unity from storing this public list with the
        /// scene, so the initializer below is the runtime value.
        /// </summary>
        [field: System.NonSerialized]
        public List<MechanicType> ExecutionOrder = new List<MechanicType>
        {
            MechanicType.Wall,
            MechanicType.Sand,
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
            MechanicType.StoneEater,
            MechanicType.Treasure,
            MechanicType.Spinner,
        };
        
        /// <summary>
        /// Every entry here also appears in ExecutionOrder. This list only flags a subset and does
        /// not set an order of its own.
        /// </summary>
        [field: System.NonSerialized]
        public List<MechanicType> MechanicsDependingOnFieldChanges = new List<MechanicType>()
        {
            MechanicType.DownItem,
            MechanicType.Bug,
            MechanicType.Spirit,
            MechanicType.Parrot,
            MechanicType.StoneEater,
            MechanicType.Wall,
            MechanicType.Treasure
        };
    }
}
