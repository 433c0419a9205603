/*
 * Classic description that, after the base Setup, also shows the description text for the selected
 * bonus from BonusesConstants.
 */
using JetBrains.Annotations;
using Scenes.Match3.Bonuses;
using TMPro;
using UnityEngine;
using Utils.Extensions;

namespace Match3.Bonuses.Panels.Descriptions
{
    public class ClassicBonusDescription : BonusDescription
    {
        [SerializeField] [NotNull] private TextMeshPro _descriptionTextMesh;

        public override void Setup(BonusId bonusId)
        {
            base.Setup(bonusId);
            _descriptionTextMesh.text = BonusesConstants.GetDescriptionString(bonusId);
        }
    }
}
