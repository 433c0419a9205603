/*
 * Booster effect pool that pre-creates five instances in Start.
 */
using UnityEngine;

namespace Digger
{
    public class ExplosionsPool : BasePool<BoosterFX>
    {
        void Start()
        {
            for (int i = 0; i < 5; i++)
            {
                CreateInstance();
            }
        }
    }
}
