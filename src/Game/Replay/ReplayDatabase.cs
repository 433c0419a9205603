/*
 * Scriptable asset that exposes its ReplayData through a static property. Initialize must run on
 * an instance first, or Data dereferences a null reference.
 */
using UnityEngine;

namespace Game.Replay {
    public class ReplayDatabase : ScriptableObject {
        private static ReplayDatabase instance;

        public ReplayData data;

        public static ReplayData Data {
            get { return instance.data; }
            private set { instance.data = value; }
        }

        public void Initialize() {
            instance = this;
        }

        [System.Serializable]
        public class ReplayData {
            public string Replay;
        }
    }
}
