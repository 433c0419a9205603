/*
 * Bonus panel for packages; BaseBonusPanel provides all its behaviour.
 */
using Game.Bonuses;
using Zenject;
using UnityEngine;

namespace Game
{
    public class PackageBonusPanel : BaseBonusPanel
    {
    }
}
