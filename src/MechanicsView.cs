/*
 * Configuration lists for MechanicsController: the fixed order in which mechanics are tried, and
 * the types reset after field changes. NonSerialized keeps the Unity inspector from replacing
 * these code defaults.
 */
using System.Collections.Generic;
using UnityEngine;

public class MechanicsView : MonoBehaviour
{
    /// <summary>
    /// Order matters: ExecuteMechanics runs the first pending entry, so Sand goes before any
    /// generation step.
    /// </summary>
    [System.NonSerialized]
    public List<MechanicType> ExecuteOrders = new List<MechanicType>
    {
        MechanicType.Sand,
        MechanicType.DownItem,
        MechanicType.Bomb,
        MechanicType.Cat,
        MechanicType.GoldCat,
        MechanicType.CatGeneration,
        MechanicType.Owl,
        MechanicType.Bug,
        MechanicType.Parrot,
        MechanicType.OwlGeneration,
        MechanicType.BugGeneration,
        MechanicType.ParrotGeneration,
        MechanicType.Spirit
    };

    [System.NonSerialized]
    public List<MechanicType> MechanicsDependingOnFieldChanges = new List<MechanicType>
    {
        MechanicType.DownItem,
        MechanicType.Bug,
        MechanicType.Spirit,
        MechanicType.Parrot
    };
}
