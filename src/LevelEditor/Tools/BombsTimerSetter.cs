/*
 * Sets the Timer parameter of every bomb on the field to the value in an integer input, after
 * asking for confirmation. OnClick opens a confirm window whose prompt shows the current value.
 * OnResult runs its loop only when the user confirms: it walks all cells and re-initializes each
 * bomb whose timer differs. If at least one bomb changed, it fires UserChangedFieldSignal with
 * true.
 */
using LevelEditor.FieldArea;
using LevelEditor.UIElements;
using LevelEditor.Windows;
using LevelEditor.Windows.Confirm;
using Scenes.Match3.Items;
using Utils.Extensions;
using Zenject;
using UnityEngine;

namespace LevelEditor.Tools
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class BombsTimerSetter : MonoBehaviour
    {
        [Inject] private readonly IField _field;

        [Inject] private readonly LevelEditor.Signals.UserChangedFieldSignal _userChangedFieldTrigger;

        [Inject] private readonly WindowsManager _windowsManager;

        [SerializeField] private IntField _intField;

        private void Start()
        {
            // The input accepts 1 to 99 and starts at 10, set without invoking the field's value
            // callback.
            _intField.SetMinValue(1).SetMaxValue(99).SetValueWithoutCallback(10);
        }

        private void OnClick()
        {
            void OnResult(bool isConfirmed)
            {
                if (!isConfirmed) return;
                bool atLeastOneBombTimerChanged = false;
                var cells = _field.Cells;
                int width = cells.GetLength(0);
                int height = cells.GetLength(1);
                for (int i = 0; i < width; i++)
                {
                    for (int j = 0; j < height; j++)
                    {
                        var cell = cells[i, j];
                        var bombItem = cell.GetItem(ItemId.Bomb);
                        if (bombItem == null) continue;
                        var bombColor = bombItem.ItemModel["ItemColor"].ToEnum<ItemColor>();
                        int timer = bombItem.ItemModel["Timer"].ToInt();
                        // Bombs already at the target value are skipped, so they do not set the
                        // change flag.
                        if (timer == _intField.GetValue()) continue;
                        // The bomb is rebuilt at its current coordinates from a new model that
                        // holds only its previous color and the new timer.
                        bombItem.Initialize(
                            new Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel(ItemId.Bomb,
                                new Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel.Param(bombColor),
                                new Match3.Models.Seasons.Levels.Rows.Cells.Items.ItemModel.Param("Timer", _intField.GetValue())),
                            bombItem.Coords);
                        atLeastOneBombTimerChanged = true;
                    }
                }

                // The signal fires once after the loop, so there is one change event per
                // confirmation, and none when no timer differed.
                if (atLeastOneBombTimerChanged) _userChangedFieldTrigger.Fire(true);
            }
            _windowsManager.OpenWindow(WindowType.Confirm,
                new ConfirmWindowParams($"Выставить значение таймера {_intField.GetValue()} всем бомбам?", OnResult));
        }
    }
}
