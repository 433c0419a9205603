/*
 * Declares the Zenject signal types used by the level editor. Each generic argument after the
 * signal's own type is the payload passed when the signal fires. The paired Added/Removed and
 * Focused/Unfocused signals report opposite events for the same subject.
 */
using LevelEditor.FieldArea;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Zenject;
using DrareRen.Match3;
using LevelEditor.UIElements;
using LevelEditor.Windows;
using UnityEngine;

namespace LevelEditor.Signals
{
    public class LevelChangedSignal : Signal<LevelChangedSignal> { }
    /// <summary>
    /// Carries a bool. The bomb-timer and field-cleaning tools fire it with true after they change
    /// items on the field.
    /// </summary>
    public class UserChangedFieldSignal : Signal<UserChangedFieldSignal, bool> { }
    public class TasksChangedSignal : Signal<TasksChangedSignal> { }
    public class HistoryStepRequiredSignal : Signal<HistoryStepRequiredSignal> { }
    public class InputFieldFocusedSignal : Signal<InputFieldFocusedSignal, InputField> { }
    public class InputFieldUnfocusedSignal : Signal<InputFieldUnfocusedSignal, InputField> { }
    /// <summary>
    /// The payload order is mouse button, mouse action, cell coordinates, then edge type.
    /// </summary>
    public class CellClickedSignal : Signal<CellClickedSignal, MouseButtonType, MouseActionType, Coords, EdgeType> { }
    public class DownItemAddedSignal : Signal<DownItemAddedSignal> { }
    public class DownItemRemovedSignal : Signal<DownItemRemovedSignal> { }
    public class StoneEaterAddedSignal : Signal<StoneEaterAddedSignal> { }
    public class StoneEaterRemovedSignal : Signal<StoneEaterRemovedSignal> { }
    public class FieldUpdatedSignal : Signal<FieldUpdatedSignal> { }
    public class MouseUpSignal : Signal<MouseUpSignal> { }
    
    public class DropLeftClickedSignal : Signal<DropLeftClickedSignal, Drop>{ }
    public class DropRightClickedSignal : Signal<DropRightClickedSignal, Drop>{ }
    
    public class DownItemDropAddedSignal : Signal<DownItemDropAddedSignal> { }
    public class DownItemDropRemovedSignal : Signal<DownItemDropRemovedSignal> { }

    public class ParamEditorSelectedSignal : Signal<ParamEditorSelectedSignal, IntField>{ }
    public class ParamEditorDeselectedSignal : Signal<ParamEditorDeselectedSignal>{ }

    /// <summary>
    /// Carries the removed generator's item id and its cell coordinates.
    /// </summary>
    public class GeneratorRemovedSignal : Signal<GeneratorRemovedSignal, ItemId, Coords>{ }
}
