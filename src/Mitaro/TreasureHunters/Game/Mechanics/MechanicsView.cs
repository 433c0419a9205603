/*
 * Holds the fixed mechanic order and the set of mechanic types that are reset after field changes,
 * and acts as the MonoBehaviour that runs the controller's coroutines.
 */
using System;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;
using DG.Tweening;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
    public class MechanicsView : MonoBehaviour
    {
        /// <summary>
        /// NonSerialized keeps the Inspector from overriding this list. Pending mechanics run
        /// strictly in this order, so Sand and Dragon go before the generation and treasure types.
        /// </summary>
        [NonSerialized] public List<MechanicType> ExecutionOrder = new List<MechanicType>() { MechanicType.Sand, MechanicType.Dragon, 
            MechanicType.DownItem, MechanicType.Bomb, 
            MechanicType.Cat, MechanicType.GoldCat, MechanicType.CatGeneration, 
            MechanicType.Owl, MechanicType.Bug, MechanicType.Parrot, MechanicType.OwlGeneration, MechanicType.OwlNewGeneration, MechanicType.BugGeneration, MechanicType.ParrotGeneration, 
            MechanicType.Spirit, MechanicType.StoneEater, MechanicType.Treasure, MechanicType.TreasureGeneration };

        /// <summary>
        /// These types are the only ones ResetMechanicsDependingOnFieldChanges resets.
        /// </summary>
        [NonSerialized] public List<MechanicType> MechanicsDependingOnFieldChanges = new List<MechanicType>()
        {
            MechanicType.DownItem, MechanicType.Bug, MechanicType.Spirit, MechanicType.Parrot, MechanicType.StoneEater
        };
    }
}
