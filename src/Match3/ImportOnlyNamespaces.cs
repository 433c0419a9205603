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

namespace Match3.Items.Sounds
{
    internal static class ImportOnlyPlaceholder
    {
    }
}
