using System.Collections.Generic;
using System.Linq;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.External;
using Match3.Models.Tasks;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Main.Medallions;
using Scenes.Match3.Tasks;

namespace DrareRen
{
    using CatType = global::DrareRen.Match3.CatType;
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    /// <summary>
    /// What the match-3 rules know of the item kinds and the level goals: which items fill a
    /// cell's main place, which stay where they are, which sit on cell edges, which blockers leave
    /// the cell's content in sight, and every goal with the key the level files name it by (the
    /// keys of the level files' "targets" object).
    /// </summary>
    public static class Database
    {
        public static class Match3
        {
            public static class Mechanics
            {
                public static readonly List<ItemId> MainItems = new List<ItemId>
                {
                    ItemId.Tile, ItemId.DownItem, ItemId.Rune, ItemId.Bomb, ItemId.Owl, ItemId.Spirit,
                    ItemId.Medallion, ItemId.Clover, ItemId.Parrot, ItemId.Sphere, ItemId.CatBox, ItemId.Bug,
                    ItemId.StoneEater, ItemId.ThroughHole, ItemId.NotThroughHole, ItemId.Empty
                };

                /// <summary>
                /// Main items that never fall or slide.
                /// </summary>
                public static readonly List<ItemId> StaticItems = new List<ItemId>
                {
                    ItemId.CatBox, ItemId.Sphere, ItemId.Clover, ItemId.Parrot, ItemId.Bug, ItemId.StoneEater
                };

                public static readonly List<ItemId> EdgesItems = new List<ItemId> {ItemId.Beam, ItemId.Portal};

                public static readonly List<ItemId> NotHidingBlockers = new List<ItemId> {ItemId.Chain, ItemId.Cat};

                /// <summary>
                /// Items that can't share a cell: one main item a cell.
                /// </summary>
                public static readonly List<List<ItemId>> ConflictingItems = new List<List<ItemId>> {MainItems};
            }

            public static class AllTasks
            {
                public static readonly List<BaseTask> Tasks = CreateTasks();

                private static List<BaseTask> CreateTasks()
                {
                    var tasks = new List<BaseTask>();

                    AddColored(tasks, TaskId.Tile, null);
                    tasks.Add(new BaseTask(TaskId.Cat, CatType.Silver.ToString(), "yeti_1"));
                    tasks.Add(new BaseTask(TaskId.Cat, CatType.Gold.ToString(), "yeti_2"));
                    tasks.Add(new BaseTask(TaskId.Cat, CatType.Any.ToString(), "yeti"));
                    AddColored(tasks, TaskId.Owl, "bird");
                    AddColored(tasks, TaskId.Bomb, "petard");
                    AddColored(tasks, TaskId.Spirit, "spirit");
                    AddColored(tasks, TaskId.Parrot, "elf_girl");
                    tasks.Add(new BaseTask(TaskId.Medallion, MedallionId.Any.ToString(), "cookie"));
                    tasks.Add(new BaseTask(TaskId.Medallion, MedallionId.Circle.ToString(), "cookie_1"));
                    tasks.Add(new BaseTask(TaskId.Medallion, MedallionId.Triangle.ToString(), "cookie_2"));
                    tasks.Add(new BaseTask(TaskId.Medallion, MedallionId.Square.ToString(), "cookie_3"));

                    var plain = new Dictionary<TaskId, string>
                    {
                        {TaskId.Bug, "elf"}, {TaskId.Totem, "wreath"}, {TaskId.Rune, "diamond"}, {TaskId.Plate, "ice"},
                        {TaskId.DownItem, "bag"}, {TaskId.Sand, "snowball"}, {TaskId.Clover, "sweet"},
                        {TaskId.Sphere, "garland"}, {TaskId.Dragon, "snake"}, {TaskId.Score, "score"},
                        {TaskId.Treasure, "treasure"}, {TaskId.Mark, "mark"}, {TaskId.Liana, "liana"}
                    };
                    tasks.AddRange(plain.Select(p => new BaseTask(p.Key, string.Empty, p.Value)));

                    return tasks;
                }

                /// <summary>
                /// The goal of any colour under the bare key (Any), and one a colour under the key
                /// joined by "_" to the colour's level-file name; tiles use the bare colour name.
                /// </summary>
                private static void AddColored(List<BaseTask> tasks, TaskId taskId, string key)
                {
                    if (key != null)
                        tasks.Add(new BaseTask(taskId, ItemColor.Any.ToString(), key));

                    foreach (var color in new[] {ExternalColor.Blue, ExternalColor.Green, ExternalColor.Orange,
                                 ExternalColor.Purple, ExternalColor.Red, ExternalColor.Yellow})
                    {
                        var name = color.ToLowerString();
                        tasks.Add(new BaseTask(taskId, color.ToInternal().ToString(), key == null ? name : key + "_" + name));
                    }
                }
            }
        }
    }
}
