/*
 * Booster effect pool that also pre-creates five instances in Start.
 */
using UnityEngine;

namespace Digger
{
    public class FireballsPool : BasePool<BoosterFX>
    {
        void Start()
        {
            for(int i = 0; i < 5; i++)
            {
                CreateInstance();
            }
        }
    }
}
