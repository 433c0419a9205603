/*
 * Shows the level's tile drop chances per color and reports edits as user changes. The level
 * stores chances as fractions keyed by color, while the chances panel uses color names and whole
 * percents. Loading turns 0.25 into 25 under that color's name, and the Chances property maps the
 * subtype names back to ItemColor.
 */
using System.Linq;
using Scenes.Match3.Items;
using LevelEditor.Signals;
using Match3.Models.Seasons.Levels;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace LevelEditor
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class TilesDropChancesPanel : MonoBehaviour
    {
        [Inject] private LevelChangedSignal _levelChangedSignal;
        [Inject] private readonly UserChangedFieldSignal _userChangedFieldTrigger;
        
        [SerializeField] private ChancesPanel _chancesPanel;


        public System.Collections.Generic.Dictionary<ItemColor, float> Chances
        {
            get
            {
                return _chancesPanel.Chances.ToDictionary(
                    f => f.SubType.ToEnum<ItemColor>(),
                    f => f.Chance);
            }
        }

        private void Awake()
        {
            _levelChangedSignal += UpdateFieldsWhenLevelChanged;
            _chancesPanel.OnValueChanged(OnValueChanged);
        }

        private void OnDestroy()
        {
            _levelChangedSignal -= UpdateFieldsWhenLevelChanged;
        }

        private void UpdateFieldsWhenLevelChanged()
        {
            _chancesPanel.SetValues(LevelManager.Level.TilesDropChances.Chances.ToDictionary(
                f => f.Color.ToString(),
                f => (f.Value * 100f).RoundToInt()));
        }

        private void OnValueChanged(string subType, int value)
        {
            // Only signals the edit; the level's chance values are not written here.
            _userChangedFieldTrigger.Fire(false);
        }
    }
}
