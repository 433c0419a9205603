/*
 * Bonus panel that adds nothing to BaseBonusPanel.
 */
using Mitaro.TreasureHunters.Game.Bonuses.Events;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class PackageBonusPanel : BaseBonusPanel
    {
    }
}
