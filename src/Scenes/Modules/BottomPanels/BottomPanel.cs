/*
 * Empty component on the bottom panel prefab, used as the type the container binds.
 */
using JetBrains.Annotations;
using Utils;

namespace Scenes.Modules.BottomPanels
{
    [UsedImplicitly]
    public class BottomPanel : MonoBeh
    {
    }
}
