/*
 * Tracks which IntField has input focus through the injected focused and unfocused signals, and on
 * a Tab press moves selection to the next field of the registered group that holds it. After the
 * group's last field, selection goes back to the first. Groups are kept in a list keyed by a
 * string id. Registering an id first drops any group already stored under it. The settings windows
 * register their group in Initialize and remove it in OnClose.
 */
using LevelEditor.Signals;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace LevelEditor.UIElements
{
    public class TabJumper : MonoBehaviour
    {
        [Inject]
        private InputFieldFocusedSignal _inputFieldFocusedSignal;
        [Inject]
        private InputFieldUnfocusedSignal _inputFieldUnfocusedSignal;

        [Serializable]
        public class FieldsGroup
        {
            public string Id;
            public List<IntField> Fields;
            public FieldsGroup(string id, List<IntField> fields)
            {
                Id = id;
                Fields = fields;
            }
        }
        [SerializeField]
        private List<FieldsGroup> _inputFields = new List<FieldsGroup>();

        private IntField _focusedField;

        public void RegisterGroup(FieldsGroup group)
        {
            // Removing the old entry first keeps ids unique, so a window opened again replaces its
            // earlier group instead of adding a second one.
            UnregisterGroup(group.Id);
            _inputFields.Add(group);
        }
        public void UnregisterGroup(string id)
        {
            var listGroup = _inputFields.FirstOrDefault(g => g.Id == id);
            if (listGroup != null)
            {
                _inputFields.Remove(listGroup);
            }
        }

        private void Awake()
        {
            _inputFieldFocusedSignal += OnFocused;
            _inputFieldUnfocusedSignal += OnUnfocused;
        }
        private void OnDestroy()
        {
            _inputFieldFocusedSignal -= OnFocused;
            _inputFieldUnfocusedSignal -= OnUnfocused;
        }
        private void OnFocused(InputField field)
        {
            // Any focused input that is not an IntField leaves this null, so Tab does nothing for
            // it.
            _focusedField = field as IntField;
        }
        private void OnUnfocused(InputField field)
        {
            // Any unfocus event clears the field, whichever field sent it.
            _focusedField = null;
        }


        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Tab))
                return;
            if (_focusedField == null)
                return;

            // If a field sits in several groups, the first registered group that holds it decides
            // where Tab goes.
            var group = _inputFields.FirstOrDefault(iffs => iffs.Fields.Contains(_focusedField));
            if (group == null)
                return;

            var currentIndex = group.Fields.IndexOf(_focusedField);
            // The index wraps at the end: with 4 fields, index 3 goes to 0 and index 1 goes to 2.
            var nextIndex = currentIndex == group.Fields.Count - 1? 0 : currentIndex + 1;

            _focusedField.Select(false);
            var field = group.Fields[nextIndex];
            field.Select(true);
        }
    }
}
