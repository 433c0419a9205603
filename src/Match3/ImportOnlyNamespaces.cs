// Namespaces of the match-3 rewrite that its files import (`using X;`) and take no type from; no file
// of the tree declares anything in them. A namespace exists only through a type it holds, so each
// holds an internal placeholder that nothing uses.
namespace Match3.Level.LevelWorlds
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Match3.Tools.ModeMode
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Scenes.Match3.Fields.Main.Cells
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Match3.Fields.Cells.Main
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Scenes.Match3.Configs.Domain
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Match3.Items.Coloreds
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Match3.Line
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Scenes.Match3.Items.Substrates.Stones
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace SkeletonScripts
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Match3.Items.DropGenerators.Base
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Match3.Items.Signals
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Match3.ItemsMoving.HelperMethods
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Match3.Timer.Base
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Match3.Models.Seasons.Levels.Items.Types
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Match3.Tasks.Panel
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Match3.Items.Components.Containers
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Match3.Mechanics.Lianas.Apple
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace Match3.Mechanics.Lianas.Legends
{
    internal static class ImportOnlyPlaceholder
    {
    }
}

namespace UiController
{
    internal static class ImportOnlyPlaceholder
    {
    }
}
