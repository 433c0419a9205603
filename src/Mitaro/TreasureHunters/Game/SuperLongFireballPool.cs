/*
 * Pool that creates 81 fireballs up front in Start through the base pool's CreateInstance.
 */
using Mitaro.TreasureHunters.Game.Field.Item;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class SuperLongFireballPool : BasePool<SuperLongFireball>
    {
        private const int CAPACITY = 81;

        private void Start()
        {
            for (int i = 0; i < CAPACITY; i++)
            {
                CreateInstance();
            }
        }
    }
}
