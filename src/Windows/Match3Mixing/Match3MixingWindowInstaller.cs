/*
 * Registers the mixing window under WindowId.Match3Mixing with the default window bindings.
 */
namespace Windows.Match3Mixing
{
    public class Match3MixingWindowInstaller : WindowInstaller<Match3MixingWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.Match3Mixing;
    }
}
