/// <summary>
/// Maps a level target to the sprite name shown on its panel node. The name is built from a fixed
/// prefix for the task type. Colored types append the color name looked up in TaskGraphicsView, and
/// cat and medallion targets add their subtype.
/// </summary>
public class TaskGraphicsController : ITaskGraphicsController
{
    private readonly TaskGraphicsView _view;

    public TaskGraphicsController(TaskGraphicsView view)
    {
        _view = view;
    }

    public string GetSpriteName(LevelTarget levelTarget)
    {
        var type = levelTarget.Type;

        switch (type)
        {
            case TaskType.Bomb:
                // Colored names are the prefix plus the view's color name, for example
                // "task_bomb_" followed by the Name entry for the target's color.
                return "task_bomb_" + _view.GetColorName(levelTarget.Color);
            case TaskType.Cats:
                {
                    // Assumes Cats targets are CatLevelTarget. Any, Silver and Gold each have a
                    // fixed sprite, and any other cat type yields an empty name.
                    var catSilverData = levelTarget as CatLevelTarget;
                    switch (catSilverData.CatType)
                    {
                        case CatType.Any:
                            return "task_cat_any";
                        case CatType.Silver:
                            return "task_cat_silver";
                        case CatType.Gold:
                            return "task_cat_gold";
                        default:
                            return string.Empty;
                    }
                }
                
            case TaskType.Bug:
                return "task_bug";
            case TaskType.DownItem:
                return "task_down_item";
            case TaskType.Owl:
                return "task_owl_" + _view.GetColorName(levelTarget.Color);
            case TaskType.Plate:
                return "task_plate";
            case TaskType.Rune:
                return "task_rune";
            case TaskType.Spirit:
                return "task_spirit_" + _view.GetColorName(levelTarget.Color);
            case TaskType.Tile:
                return "task_tile_" + _view.GetColorName(levelTarget.Color);
            case TaskType.Totem:
                return "task_totem";
            case TaskType.Medallion:
                var data = levelTarget as MedallionLevelTarget;
                // Medallion shapes map to numbered sprites: Circle 1, Square 2, Triangle 3. Any
                // has its own sprite, and other values yield an empty name.
                switch (data.MedallionType)
                {
                    case MedallionType.Circle:
                        return "task_medallion_1";
                    case MedallionType.Square:
                        return "task_medallion_2";
                    case MedallionType.Triangle:
                        return "task_medallion_3";
                    case MedallionType.Any:
                        return "task_medallion_any";
                    default:
                        return string.Empty;
                }
            case TaskType.Sand:
                return "task_sand";
            case TaskType.Clover:
                return "task_clover";
            case TaskType.Parrot:
                return "task_parrot_" + _view.GetColorName(levelTarget.Color);
            // Unhandled task types log an error and return an empty sprite name.
            default:
                UnityEngine.Debug.LogError("No implementation for " + type);
                return string.Empty;
        }
    }
}
