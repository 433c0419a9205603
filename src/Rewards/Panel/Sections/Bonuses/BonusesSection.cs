/*
 * Shows a bonus reward. The sprite name comes from the BonusId in the reward's first parameter,
 * and the count goes into the text mesh.
 */
using Scenes.Match3.Bonuses;
using TMPro;
using UnityEngine;
using Utils.Extensions;

namespace Rewards.Panel.Sections.Bonuses
{
    public class BonusesSection : Section
    {
        [SerializeField] private TextMeshPro _countTextMesh;
        [SerializeField] private tk2dSprite _sprite;
        
        public override void Initialize(IReward reward)
        {
            base.Initialize(reward);
            BonusId bonusId = (BonusId) ((CountableReward) reward).Params[0];
            // For example, a BonusId whose string form is Hammer loads the sprite
            // booster_hammer_small.
            _sprite.SetSprite(string.Format("booster_{0}_small", bonusId.FastToString().ToLower()));
            
            int count = ((CountableReward) reward).Count;
            _countTextMesh.text = count.ToString();
        }
    }
}
