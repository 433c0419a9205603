/*
 * Tracks every registered totem. When a damage report finds all of them at level 0, it plays the
 * bell sound, fires the task check once with the first totem and publishes an immediate release
 * for each totem.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Field.Signals;
using Game.Game.Signals;

namespace Game
{
    public class TotemController
    {
        private readonly CheckTaskSignal.Trigger _checkTaskSignal;
        private List<Totem> _totems = new List<Totem>();

        public TotemController(CheckTaskSignal.Trigger checkTaskSignal)
        {
            _checkTaskSignal = checkTaskSignal;
        }
        public void AddTotem(Totem totem)
        {
            _totems.Add(totem);
        }

        public void TotemDamaged()
        {
            if (!IsAllTotemsDestroyed())
                return;
            Sound.SoundPlayer.Play(Sound.SoundType.GarlandBell);
            _checkTaskSignal.Fire(_totems[0], true);
            foreach (var totem in _totems)
            {
                EventPublisher.Publish(new Field.Events.ReleaseItem(totem, 0));
            }
        }

        private bool IsAllTotemsDestroyed()
        {
            // True when no registered totem has a level above 0; totems stay in the list after
            // release.
            return _totems.FirstOrDefault(c => c.Level > 0) == null;
        }
    }
}
