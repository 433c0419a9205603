/*
 * Base for reward panel sections. Initialize sets the localized title and fits the title rect to
 * the width of the text. Subclasses call it before filling in their own fields.
 */
using Localizations;
using TMPro;
using UnityEngine;
using Utils;
using Utils.Extensions;

namespace Rewards.Panel.Sections
{
    public abstract class Section : MonoBeh
    {
        [SerializeField] private TextMeshPro _titleTextMesh;

        public virtual void Initialize(IReward reward)
        {
            _titleTextMesh.text = Localization.GetString(LocalizationStringId.RewardPanelMessage);
            _titleTextMesh.ForceMeshUpdate();
            _titleTextMesh.rectTransform.sizeDelta = _titleTextMesh.rectTransform.sizeDelta.SetX(_titleTextMesh.bounds.size.x);
        }
    }
}
