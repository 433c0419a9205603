/*
 * Maps a level target to the name of its task-panel sprite. The name is made from the target type
 * plus, where needed, a subtype or color suffix. Colored types (Bomb, Owl, Spirit, Tile, Parrot)
 * get their suffix from TaskGraphicsView, which looks up the color in a serialized list set up in
 * the scene. Cats and Medallion pick a fixed name for each subtype.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public class TaskGraphicsController : ITaskGraphicsController
    {
        private TaskGraphicsView _view;

        public TaskGraphicsController(TaskGraphicsView view)
        {
            _view = view;
        }

        public string GetSpriteName(LevelTarget levelTarget)
        {
            // Unknown mode overrides the type, so any target in that mode shows the same sprite.
            if (levelTarget.IsUnknownMode)
                return "task_unknown";

            switch (levelTarget.Type)
            {
                case Task.TaskType.Bomb:
                    return "task_bomb_" + _view.GetColorName((levelTarget as ColoredLevelTarget).Color);
                case Task.TaskType.Cats:
                    switch ((levelTarget as CatLevelTarget).CatType)
                    {
                        case CatType.Any:
                            return "task_cat_any";
                        case CatType.Silver:
                            return "task_cat_silver";
                        case CatType.Gold:
                            return "task_cat_gold";
                    }
                    // A Cats subtype not listed above falls out of the switch and gets an empty
                    // name, and the same holds for Medallion further down.
                    break;
                case Task.TaskType.Bug:
                    return "task_bug";
                case Task.TaskType.DownItem:
                    return "task_down_item";
                case Task.TaskType.Owl:
                    return "task_owl_" + _view.GetColorName((levelTarget as ColoredLevelTarget).Color);
                case Task.TaskType.Plate:
                    return "task_plate";
                case Task.TaskType.Rune:
                    return "task_rune";
                case Task.TaskType.Spirit:
                    return "task_spirit_" + _view.GetColorName((levelTarget as ColoredLevelTarget).Color);
                case Task.TaskType.Tile:
                    return "task_tile_" + _view.GetColorName((levelTarget as ColoredLevelTarget).Color);
                case Task.TaskType.Totem:
                    return "task_totem";
                case Task.TaskType.Medallion:
                    switch ((levelTarget as MedallionLevelTarget).MedallionType)
                    {
                        case MedallionType.Circle:
                            return "task_medallion_1";
                        case MedallionType.Triangle:
                            return "task_medallion_2";
                        case MedallionType.Square:
                            return "task_medallion_3";
                        case MedallionType.Any:
                            return "task_medallion_any";
                    }
                    break;
                case Task.TaskType.Sand:
                    return "task_sand";
                case Task.TaskType.Clover:
                    return "task_clover";
                case Task.TaskType.Parrot:
                    return "task_parrot_" + _view.GetColorName((levelTarget as ColoredLevelTarget).Color);
                case Task.TaskType.Sphere:
                    return "task_sphere";
                case Task.TaskType.Dragon:
                    return "task_dragon";
                case Task.TaskType.Stars:
                    return "task_stars";
                case Task.TaskType.Score:
                    return "task_score";
                case Task.TaskType.Treasure:
                    // A quantity of exactly 1 gives the singular name; any other count, including
                    // 0, gives the plural.
                    return levelTarget.Quantity == 1 ? "task_treasure" : "task_treasures";
                default:
                    // Unhandled types log an error and return an empty string rather than
                    // throwing.
                    Debug.LogError("No implementation for " + levelTarget.Type);
                    break;
            }

            return string.Empty;
        }
    }

    public class TaskGraphicsView : MonoBehaviour
    {
        public List<TaskColorData> TaskColorsData = new List<TaskColorData>();

        public string GetColorName(ItemColor color)
        {
            // The first entry with this color wins. Every color a target uses needs an entry,
            // because a missing one gives null and reading Name on it throws.
            return TaskColorsData.FirstOrDefault(c => c.Color == color).Name;
        }

        [System.Serializable]
        public class TaskColorData
        {
            public ItemColor Color;
            public string Name;
        }
    }
}
