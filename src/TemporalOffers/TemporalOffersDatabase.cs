/*
 * A ScriptableObject asset that exposes its offer configuration through the static Data property.
 * Initialize must run first to set the static instance; until then, reading Data throws a null
 * reference exception. If Initialize runs on several assets, the last call wins.
 */
using UnityEngine;
using TemporalOffers.Prefs;

namespace TemporalOffers
{
    public class TemporalOffersDatabase : ScriptableObject
    {
        private static TemporalOffersDatabase instance;

        public static TemporalOffersData Data
        {
            get
            {
                return instance.data;
            }

            private set
            {
                instance.data = value;
            }
        }

        public TemporalOffersData data;

        public void Initialize()
        {
            instance = this;
        }
    }
}
