/*
 * Builds a bonus from the BonusId in its params by instantiating, through the Zenject container,
 * the prefab resource whose path comes from that id.
 */
using System;
using Match3.Bonuses;
using Scenes.Match3.Bonuses;
using Utils.Extensions;
using Utils.Factories;
using Zenject;
using BonusesFactoryParams = Match3.Bonuses.BonusesFactoryParams;

namespace Match3.Bonuses
{
    public class BonusesFactory : Factory<Bonus, BonusesFactoryParams>
    {
        public BonusesFactory(DiContainer container) : base(container) { }

        public override Bonus Create(BonusesFactoryParams factoryParams = null)
        {
            if (factoryParams == null)
            {
                // Params are required because the id alone picks the prefab, and there is no
                // default bonus.
                throw new Exception("null params in bonuses factory params");
            }

            // Example: BonusId.Line gives the resource path
            // Scenes/Match3/Bonuses/Bonuses/LineBonus.
            var prefabPath = "{0}{1}Bonus".FormatString("Scenes/Match3/Bonuses/Bonuses/", factoryParams.BonusId);
            return _container.InstantiatePrefabResourceForComponent<Bonus>(prefabPath);
        }
    }
}
