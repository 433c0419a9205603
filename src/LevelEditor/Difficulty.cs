/*
 * Holds a level's difficulty as Normal or Hard and shows it on a button, yellow with a Russian
 * "hard" title for Hard and green with a "normal" title otherwise. Initialize stores the starting
 * value and a callback. Each click flips the value, redraws the button and then calls the
 * callback.
 */
using LevelEditor.UIElements;
using UnityEngine;
using UnityEngine.Events;

namespace LevelEditor
{
    public class Difficulty : MonoBehaviour
    {
        [SerializeField] private Button _difficultLevelButton;
        [SerializeField] private TextMeshController _buttonTitle;
        private DifficultyType _difficultyType;
        private System.Action _onDifficultyTypeUpdated;

        public DifficultyType DifficultyType => _difficultyType;

        public void Initialize(DifficultyType difficultyType, System.Action onDifficultyTypeUpdated)
        {
            _difficultyType = difficultyType;
            _onDifficultyTypeUpdated = onDifficultyTypeUpdated;

            UpdateDifficultButton();
        }

        private void OnDifficultButtonClick()
        {
            // Any value other than Normal becomes Normal, so only Normal moves to Hard.
            _difficultyType = _difficultyType == DifficultyType.Normal
                ? DifficultyType.Hard
                : DifficultyType.Normal;

            UpdateDifficultButton();

            // Invoked without a null check, so Initialize must have stored a callback before the
            // first click.
            _onDifficultyTypeUpdated();
        }

        private void UpdateDifficultButton()
        {
            var isHardDifficult = _difficultyType == DifficultyType.Hard;
            _difficultLevelButton.Color = isHardDifficult
                    ? Button.ButtonColor.Yellow
                    : Button.ButtonColor.Green;
            _buttonTitle.SetText(isHardDifficult ? "Сложный" : "Обычный");
            _difficultLevelButton.SetDirty();
        }
    }
}
