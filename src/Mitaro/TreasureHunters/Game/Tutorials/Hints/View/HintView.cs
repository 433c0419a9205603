/*
 * Empty MonoBehaviour; HintController uses it only to host its hint coroutines.
 */
using Mitaro.TreasureHunters.Bonuses;
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Levels;
using I2.Loc;
using UnityEngine;
using Mitaro.TreasureHunters.Scenes.Level;

namespace Mitaro.TreasureHunters.Game.Tutorials.Hints.View
{
    public class HintView : MonoBehaviour
    {
       
    }
}
