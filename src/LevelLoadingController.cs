/*
 * Serves level data to the game from a SeasonsDatabase resource that is loaded in Initialize:
 * seasons with paywall levels, plus two metaworld seasons. GetLevel picks a level by type and
 * indices. The two public readers wrap that level into field data or task data, and for Metaworld
 * levels they append a target of one star. ChangeSource keeps the text stored in PlayerPrefs under
 * "LocalLevels" when it parses as JSON, and ParseSingleLevel reads single levels from that text.
 */
using Game;
using JsonObject;
using LevelLoading;
using UnityEngine;
using Zenject;
using Task = Game.Task;

public class LevelLoadingController : IInitializable, ILevelLoadingController
{
    public string LevelsHash => _levelsHash;

    /// <summary>
    /// Список сезонов.
    /// </summary>
    SeasonWithPaywall[] _seasons;

    Season _metaworld;
    Season _metaworldV2;

    /// <summary>
    /// хэш уровней
    /// </summary>
    private string _levelsHash;

    /// <summary>
    /// Текст json для парсинга уровней
    /// </summary>
    private string _levelsText;

    /// <summary>
    /// The same "LocalLevels" key is written by RemoteLevelLoadingController after a download.
    /// Parsing here only validates the text: if it throws, _levelsText keeps its previous value.
    /// </summary>
    public void ChangeSource()
    {
        try
        {
            string config = PlayerPrefs.GetString("LocalLevels");
            JSON json = new JSON(config);
            _levelsText = config;
        }
        catch
        {
            Log.Info("json not valid!");
        }
    }

    public void Initialize()
    {
        LoadLevels();
    }

    /// <summary>
    /// Возвращает данные об ячейках уровня, требуемого для игры.
    /// </summary>
    public LevelFieldData GetLevelFieldData(int seasonIndex, int levelIndex, LevelType levelType)
    {
        LevelFieldData levelFieldData = new LevelFieldData();

        var level = GetLevel(seasonIndex, levelIndex, levelType);

        levelFieldData.Read(level);
        // The star target has quantity 1, an empty key and nearly -1. GetTaskForLevel adds the
        // same target on its own path.
        if (levelType == LevelType.Metaworld)
        {
            levelFieldData.Task.Targets.Add(new LevelTarget(Task.TaskType.Stars, null, 1, string.Empty, -1, false));
        }
        return levelFieldData;
    }

    public TaskData GetTaskForLevel(int seasonIndex, int levelIndex, LevelType levelType)
    {
        TaskData task = ReadLevelTask(GetLevel(seasonIndex, levelIndex, levelType)); 
        if (levelType == LevelType.Metaworld)
        {
            task.Targets.Add(new LevelTarget(Task.TaskType.Stars, null, 1, string.Empty, -1, false));
        }
        return task;
    }

    /// <summary>
    /// Загружает данные для уровней (сезоны, уровни).
    /// </summary>
    private void LoadLevels()
    {
        SeasonsDatabase database = (SeasonsDatabase)Resources.Load("SeasonsDatabase", typeof(SeasonsDatabase));
        // The database must be initialized before its data arrays are read.
        database.Initialize();
        

        _seasons = database.data.Seasons;
        _metaworld = database.data.Metaworld;
        _metaworldV2 = database.data.MetaworldV2;
    }

    /// <summary>
    /// Indices are not range-checked, so an out-of-range index throws. PayWall ignores levelIndex,
    /// the metaworld types ignore seasonIndex, and any other type is logged and gives null.
    /// </summary>
    private LevelLoading.Level GetLevel(int seasonIndex, int levelIndex, LevelType levelType)
    {
        switch (levelType)
        {
            case LevelType.Normal:
                return _seasons[seasonIndex].levels[levelIndex];

            case LevelType.PayWall:
                return _seasons[seasonIndex].paywall;

            case LevelType.Metaworld:
                return _metaworld.levels[levelIndex];

            case LevelType.MetaworldV2:
                return _metaworldV2.levels[levelIndex];

            default:
                Log.Info("No impletemenation for " + levelType);
                return null;
        }
    }

    /// <summary>
    /// Загружает задание для уровня.
    /// Targets.
    /// </summary>
    private TaskData ReadLevelTask(LevelLoading.Level level)
    {
        TaskData task = new TaskData();
        task.Read(level);
        return task;
    }

    /// <summary>
    /// Читает данные уровня.
    /// </summary>
    private LevelLoading.Level ParseSingleLevel(int seasonIndex, int levelIndex, LevelType type)
    {
        LevelLoading.Level level = null;

        // Re-parses the whole stored text on each call and expects it to hold data.seasons.
        JSON json = new JSON(_levelsText);
        JSON jsonObject = json.ToJSON("data");
        JSON[] seasonsJSON = jsonObject.ToArray<JSON>("seasons");

        // A season index out of range gives null. Types other than Normal and PayWall are read by
        // index like Normal levels, and an error is logged.
        if (seasonIndex >= 0 && seasonIndex < seasonsJSON.Length)
        {
            SeasonWithPaywall season = new SeasonWithPaywall();
            if (type == LevelType.Normal)
            {
                level = season.ReadCurrentLevel(seasonsJSON[seasonIndex], levelIndex);
            }
            else if (type == LevelType.PayWall)
            {
                level = season.ReadPaywallLevel(seasonsJSON[seasonIndex]);
            }
            else
            {
                level = season.ReadCurrentLevel(seasonsJSON[seasonIndex], levelIndex);
                Debug.LogError("cannot read level type: " + type);
            }
        }

        return level;
    }
}
