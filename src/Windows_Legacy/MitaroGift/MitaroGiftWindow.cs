/*
 * Shows a gift made of several reward types. Every reward group starts hidden. Each group whose
 * type appears in the params is then shown, with its count set when it has a count label, and the
 * "Default" animation plays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rewards;
using Windows;
using UnityEngine;

namespace Windows_Legacy.MitaroGift
{
    public class MitaroGiftWindow : BaseWindow
    {
        private MitaroGiftWindowParams _params;
        [Serializable]
        private class RewardGroup
        {
            public RewardType RewardType;
            public GameObject Object;
            public TextMeshController Count;
        }
        /// <summary>
        /// Configured per reward type; a group's Count label is optional.
        /// </summary>
        [SerializeField] private List<RewardGroup> _groups = new List<RewardGroup>();
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _params = @params as MitaroGiftWindowParams;
            
            // Hiding every group first means only the types present in the gift end up visible.
            _groups.ForEach(g => g.Object.SetActive(false));
            foreach (var reward in _params.Rewards)
            {
                // Reward types with no configured group are skipped; if two groups share a type,
                // only the first is used.
                var group = _groups.FirstOrDefault(g => g.RewardType == reward.Key);
                if (group == null)
                {
                    continue;
                }
                
                group.Object.SetActive(true);
                if (group.Count != null)
                {
                    group.Count.SetText(reward.Value.ToString());
                }
            }
            
            GetAnimator().Play("Default");
        }
    }
}
