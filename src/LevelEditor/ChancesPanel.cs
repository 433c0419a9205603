/*
 * Keeps one integer field per subtype, edited as a percentage from 0 to 100, and reports the
 * fields as fractional chances. SetValues is where each field gets its range and change callback,
 * and where the given values are loaded. After loading, and after every edit, all fields are
 * checked against _correctSum. If the total is wrong, every field is switched to error mode and
 * the sum label is recoloured. Each edit is then forwarded to the listener stored by
 * OnValueChanged. Start registers the fields with the injected TabJumper under the GameObject's
 * name, and OnDestroy unregisters that same name.
 */
using Match3.Models.Seasons.Levels.Drops;
using System;
using System.Collections.Generic;
using System.Linq;
using LevelEditor.UIElements;
using UnityEngine;
using Zenject;

namespace LevelEditor
{
    public class ChancesPanel : MonoBehaviour
    {
        [Inject] private readonly TabJumper _tabJumper;

        [SerializeField] private TextMeshController _sum;
        [SerializeField] private int _correctSum;
        [SerializeField] private List<SubTypeIntField> _fields = new List<SubTypeIntField>();
        private Action<string, int> _onValueChanged;

        /// <summary>
        /// Builds a new list on each read and divides every field value by 100, so a field holding
        /// 25 gives a chance of 0.25.
        /// </summary>
        public List<ChanceData> Chances
        {
            get
            {
                var chances = new List<ChanceData>();
                foreach (var field in _fields)
                    chances.Add(new ChanceData(field.SubType, field.GetValue() / 100.0f));
                return chances;
            }
        }

        public ChancesPanel SetValues(Dictionary<string, int> values)
        {
            _fields.ForEach(f => (f.SetMinValue(0).SetMaxValue(100) as SubTypeIntField).OnValueChanged(OnValueChanged));

            // First throws if a key has no field with that subtype. Fields whose subtype is absent
            // from the dictionary keep their current value.
            foreach (var value in values)
                _fields.First(f => f.SubType == value.Key).SetValueWithoutCallback(value.Value);

            UpdateFieldsMode();

            return this;
        }

        public ChancesPanel OnValueChanged(Action<string, int> onValueChanged)
        {
            _onValueChanged = onValueChanged;
            return this;
        }

        public bool IsSumCorrect()
        {
            var sum = 0;
            _fields.ForEach(f => sum += f.GetValue());
            // Requires exact equality, so with _correctSum at 100 the values 40, 30 and 30 pass,
            // while 40, 30 and 29 fail.
            return sum == _correctSum;
        }

        /// <summary>
        /// The field callback passes (value, subType), but the outer listener receives (subType,
        /// value).
        /// </summary>
        private void OnValueChanged(int value, string subType)
        {
            UpdateFieldsMode();
            _onValueChanged?.Invoke(subType, value);
        }

        private void UpdateFieldsMode()
        {
            var isSumCorrect = IsSumCorrect();
            _fields.ForEach(f => f.SetMode(isSumCorrect ? InputField.Mode.Normal : InputField.Mode.Error));
            UpdateSum();
        }

        private void UpdateSum()
        {
            var sum = 0;
            _fields.ForEach(f => sum += f.GetValue());
            _sum.SetText("= " + sum);
            // The label gets one colour when the total matches _correctSum and another when it
            // does not, matching the field error mode.
            _sum.TextMesh.color = sum == _correctSum
                ? new Color32(53, 64, 82, 255)
                : new Color32(223, 52, 52, 255);
        }

        private void Start()
        {
            var fields = new List<IntField>();
            _fields.ForEach(f => fields.Add(f));

            _tabJumper.RegisterGroup(new TabJumper.FieldsGroup(gameObject.name, fields));
        }

        private void OnDestroy()
        {
            _tabJumper.UnregisterGroup(gameObject.name);
        }
    }
}
