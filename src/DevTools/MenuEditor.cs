/*
 * Reuses the sliding developer panel unchanged under a menu-specific type.
 */
namespace DevTools {
    public class MenuEditor : DevToolsEditor {}
}
