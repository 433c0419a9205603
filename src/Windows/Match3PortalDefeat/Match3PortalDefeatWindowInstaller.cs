/*
 * Registers the portal defeat window under its window id, with no bindings beyond the base
 * installer's.
 */
using JetBrains.Annotations;
using Zenject;

namespace Windows.Match3PortalDefeat
{
    [UsedImplicitly]
    public class Match3PortalDefeatWindowInstaller : WindowInstaller<Match3PortalDefeatWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.Match3PortalDefeat;
    }
}
