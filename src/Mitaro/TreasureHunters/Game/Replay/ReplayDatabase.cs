/*
 * ScriptableObject holding the compressed replay string. Initialize registers this asset as the
 * static instance that Data reads through, so Data fails on a null instance until Initialize has
 * run.
 */
using System;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Replay
{
    public class ReplayDatabase : ScriptableObject
    {
        [Serializable]
        public class ReplayData
        {
            public string Replay;
        }
        
        private static ReplayDatabase instance;

        public ReplayData data;

        public ReplayDatabase()
        {
        }

        public void Initialize()
        {
            instance = this;
        }

        public static ReplayData Data
        {
            get { return instance.data; }
            private set { instance.data = value; }
        }
    }
}
