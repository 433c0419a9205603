/*
 * Exposes a ScriptableObject's error groups through the static Data property. Initialize must run
 * first, since it stores the instance that Data reads; until then the static reference is null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Appmetrica
{
    public class AppmetricaErrorsDatabase : ScriptableObject
    {
        [System.Serializable]
        public class AppmetricaErrorsData
        {
            public List<GroupErrorData> Errors = new List<GroupErrorData>();
        }

        public AppmetricaErrorsData data;

        private static AppmetricaErrorsDatabase instance;

        public static AppmetricaErrorsData Data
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

        public void Initialize()
        {
            instance = this;
        }
    }
}
