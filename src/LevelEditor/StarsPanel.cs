/*
 * Edits the three star score thresholds and keeps them strictly increasing. A level change loads
 * all three values from the level. A task change recomputes the first star from the tasks panel's
 * current tasks while keeping the second and third values already entered. The first star input is
 * disabled and each lower bound comes from the star below it, so a user edit fires the
 * user-changed signal and at most moves the third star's lower bound.
 */
using System.Collections.Generic;
using LevelEditor.Signals;
using LevelEditor.UIElements;
using Match3.Models.Seasons.Levels.Tasks;
using UnityEngine;
using Zenject;

namespace LevelEditor
{
    public class StarsPanel : MonoBehaviour
    {
        /// <summary>
        /// The caps sit one apart (9999997, 9999998, 9999999), so each star always has room to be
        /// at least one above the previous star.
        /// </summary>
        private const int FIRST_STAR_MAX_VALUE = 9999997;

        [Inject] private LevelChangedSignal _levelChangedSignal;
        [Inject] private readonly UserChangedFieldSignal _userChangedFieldTrigger;
        [Inject] private TasksChangedSignal _tasksChangedSignal;
        [Inject] private readonly TasksPanel _tasksPanel;
        
        [SerializeField] private IntField _firstStar;
        [SerializeField] private IntField _secondStar;
        [SerializeField] private IntField _thirdStar;

        public int FirstStarScore => _firstStar.GetValue();
        public int SecondStarScore => _secondStar.GetValue();
        public int ThirdStarScore => _thirdStar.GetValue();

        private void Awake()
        {
            _levelChangedSignal += OnLevelChanged;
            _tasksChangedSignal += OnTasksChanged;
        }

        private void OnDestroy()
        {
            _levelChangedSignal -= OnLevelChanged;
            _tasksChangedSignal -= OnTasksChanged;
        }

        /// <summary>
        /// Each star's minimum is the previous star's value plus one. For example, a first star of
        /// 500 makes the second at least 501, and a second star of 800 makes the third at least
        /// 801.
        /// </summary>
        private void UpdateFields(int firstStarScore, int secondStarScore, int thirdStarScore)
        {
            _firstStar.SetMinValue(0)
                .SetMaxValue(FIRST_STAR_MAX_VALUE)
                .SetValueWithoutCallback(firstStarScore)
                .SetMode(InputField.Mode.Disabled);

            _secondStar.SetMinValue(_firstStar.GetValue() + 1)
                .SetMaxValue(9999998)
                .SetValueWithoutCallback(secondStarScore)
                .OnValueChanged(OnSecondStarValueChanged);

            _thirdStar.SetMinValue(_secondStar.GetValue() + 1)
                .SetMaxValue(9999999)
                .SetValueWithoutCallback(thirdStarScore)
                .OnValueChanged(OnThirdStarValueChanged);
        }

        private void OnLevelChanged()
        {
            UpdateFields(
                LevelManager.Level.Stars.FirstStarScore,
                LevelManager.Level.Stars.SecondStarScore,
                LevelManager.Level.Stars.ThirdStarScore);
        }

        private void OnTasksChanged()
        {
            List<LevelTask> tasks = _tasksPanel.Tasks;
            int firstStar = FirstStarCalculator.CalculateFirstStarForTasks(tasks);
            UpdateFields(firstStar, _secondStar.GetValue(), _thirdStar.GetValue());
            _userChangedFieldTrigger.Fire(false);
        }

        private void OnSecondStarValueChanged(int value)
        {
            // Only the third star's bound needs moving here, because the second star's bound
            // depends on the first star, and the first star's input is disabled.
            _thirdStar.SetMinValue(_secondStar.GetValue() + 1);
            _userChangedFieldTrigger.Fire(false);
        }

        private void OnThirdStarValueChanged(int value)
        {
            _userChangedFieldTrigger.Fire(false);
        }
    }
}
