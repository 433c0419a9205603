/*
 * Holds two shared lists of mechanic ids. The second is read by the mechanics executor to decide
 * which mechanics get reset whenever items start moving or damage starts processing.
 */
using System.Collections.Generic;

namespace Match3.Mechanics
{
    public static class MechanicsConstants
    {
        /// <summary>
        /// Lists mechanic ids in a fixed sequence. The executor shown here orders its mechanics by
        /// the MechanicId values themselves, not by this list.
        /// </summary>
        public static readonly List<MechanicId> MechanicsExecutionOrder = new List<MechanicId>
        {
            MechanicId.Treasure,
            MechanicId.Totem,
            MechanicId.StoneEater,
            MechanicId.Wall,
            MechanicId.Sand,
            MechanicId.Liana,
            MechanicId.Dragon,
            MechanicId.DownItem,
            MechanicId.Bomb,
            MechanicId.Cat,
            MechanicId.GoldCat,
            MechanicId.CatsGeneration,
            MechanicId.Owl,
            MechanicId.Bug,
            MechanicId.Parrot, 
            MechanicId.OwlsGenerationV1,
            MechanicId.OwlsGenerationV3,
            MechanicId.BugsGeneration,
            MechanicId.ParrotGeneration,
            MechanicId.Spirit,
            MechanicId.Spinner
        };


        /// <summary>
        /// Membership is tested with Contains, so the order of entries here does not matter.
        /// </summary>
        public static readonly List<MechanicId> FieldChangingDependentMechanics = new List<MechanicId>
        {
            MechanicId.DownItem,
            MechanicId.Bug,
            MechanicId.Spirit,
            MechanicId.Parrot,
            MechanicId.StoneEater,
            MechanicId.Wall,
            MechanicId.Treasure,
            MechanicId.Totem,
        };
    }
}
