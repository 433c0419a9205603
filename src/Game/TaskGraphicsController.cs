/*
 * Builds the sprite name for a level target. Unknown-mode targets get a fixed sprite first.
 * Colored types append a color name looked up in TaskGraphicsView's serialized table. Cats and
 * Medallion switch on their subtype, and Treasure picks a singular or plural name by quantity. A
 * type or subtype with no case returns an empty string, and an unknown type also logs an error.
 */
using ColoredLevelTarget = LevelTarget;
using System.Collections.Generic;
using System.Linq;
using Game.Generation;
using UnityEngine;

namespace Game
{
    public class TaskGraphicsController : ITaskGraphicsController
    {
        private readonly TaskGraphicsView _view;

        public TaskGraphicsController(TaskGraphicsView view) => _view = view;

        public string GetSpriteName(LevelTarget levelTarget)
        {
            // Checked before the type, so an unknown-mode target always shows this sprite whatever
            // its type.
            if (levelTarget.IsUnknownMode)
                return "task_unknown";

            switch (levelTarget.Type)
            {
                case global::Game.Task.TaskType.Bomb:
                    // The suffix is the Name stored for the target's color. Example: if the
                    // color's entry has Name "blue", this returns "task_bomb_blue".
                    return "task_bomb_" + _view.GetColorName((levelTarget as ColoredLevelTarget).Color);
                
                case global::Game.Task.TaskType.Cats:
                    switch ((levelTarget as CatLevelTarget).CatType)
                    {
                        case CatType.Any:
                            return "task_cat_any";
                        
                        case CatType.Silver:
                            return "task_cat_silver";
                        
                        case CatType.Gold:
                            return "task_cat_gold";
                    }
                    // A cat subtype without a case falls through to an empty string, with no error
                    // logged.
                    return string.Empty;
                
                case global::Game.Task.TaskType.Bug:
                    return "task_bug";
                
                case global::Game.Task.TaskType.DownItem:
                    return "task_down_item";
                
                case global::Game.Task.TaskType.Owl:
                    return "task_owl_" + _view.GetColorName((levelTarget as ColoredLevelTarget).Color);
                
                case global::Game.Task.TaskType.Plate:
                    return "task_plate";
                
                case global::Game.Task.TaskType.Rune:
                    return "task_rune";
                
                case global::Game.Task.TaskType.Spirit:
                    return "task_spirit_" + _view.GetColorName((levelTarget as ColoredLevelTarget).Color);
                
                case global::Game.Task.TaskType.Tile:
                    return "task_tile_" + _view.GetColorName((levelTarget as ColoredLevelTarget).Color);
                
                case global::Game.Task.TaskType.Totem:
                    return "task_totem";
                
                case global::Game.Task.TaskType.Medallion:
                    // Circle, Triangle and Square map to suffixes 1, 2 and 3. Any other subtype
                    // falls through to an empty string.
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
                    return string.Empty;
                
                case global::Game.Task.TaskType.Sand:
                    return "task_sand";

                case global::Game.Task.TaskType.Clover:
                    return "task_clover";
                
                case global::Game.Task.TaskType.Parrot:
                    return "task_parrot_" + _view.GetColorName((levelTarget as ColoredLevelTarget).Color);
                
                case global::Game.Task.TaskType.Sphere:
                    return "task_sphere";
                
                case global::Game.Task.TaskType.Dragon:
                    return "task_dragon";
                
                case global::Game.Task.TaskType.Stars:
                    return "task_stars";
                
                case global::Game.Task.TaskType.Score:
                    return "task_score";
                
                case global::Game.Task.TaskType.Treasure:
                    // Only a quantity of exactly 1 picks the singular sprite. A quantity of 0 or 2
                    // or more picks the plural one.
                    return levelTarget.Quantity == 1 ? "task_treasure" : "task_treasures";
                
                default:
                    Debug.LogError($"No implementation for {levelTarget.Type}");
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// Editable table pairing each ItemColor with the name used in sprite names.
    /// </summary>
    public class TaskGraphicsView : MonoBehaviour
    {
        [System.Serializable]
        public class TaskColorData
        {
            public ItemColor Color;
            public string Name;
        }

        public List<TaskColorData> TaskColorsData = new List<TaskColorData>();

        public string GetColorName(ItemColor color)
        {
            // Returns the first entry for the color. A color with no entry makes FirstOrDefault
            // return null, and reading Name then throws, so every color used by a colored target
            // needs an entry.
            return TaskColorsData.FirstOrDefault(c => c.Color == color).Name;
        }
    }
}
