/*
 * Tracks the totems registered through AddTotem. When a hit leaves every one of them at level 0,
 * it plays a bell sound, publishes one task check using the first totem, and publishes a release
 * event for each totem.
 */
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Sound;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class TotemController
    {
        private List<Totem> _totems = new List<Totem>();
        
        public void AddTotem(Totem totem)
        {
            _totems.Add(totem);
        }

        public void TotemDamaged()
        {
            if (!IsAllTotemsDestroyed())
            {
                return;
            }

            SoundController.Play(SoundType.GarlandBell);
            // A single task check covers the whole group, so it is published once with _totems[0].
            EventPublisher.Publish(new CheckTaskEvent(_totems[0], true));

            foreach (var totem in _totems)
            {
                EventPublisher.Publish(new ReleaseItem(totem, 0f));
            }
        }

        private bool IsAllTotemsDestroyed()
        {
            // True once no registered totem has a level above 0.
            return _totems.FirstOrDefault(c => c.Level > 0) == null;
        }
    }
}
