/*
 * Shows a coin reward's count and resizes the count text's rect to the width of the text.
 */
using TMPro;
using UnityEngine;
using Utils.Extensions;

namespace Rewards.Panel.Sections.Coins
{
    public class CoinsSection : Section
    {
        [SerializeField] private TextMeshPro _countTextMesh;
        
        public override void Initialize(IReward reward)
        {
            base.Initialize(reward);
            int count = ((CountableReward) reward).Count;

            _countTextMesh.text = count.ToString();
            // ForceMeshUpdate rebuilds the mesh so that bounds reflect the new text before the
            // width is read.
            _countTextMesh.ForceMeshUpdate();
            _countTextMesh.rectTransform.sizeDelta = _countTextMesh.rectTransform.sizeDelta.SetX(_countTextMesh.bounds.size.x);
        }
    }
}
