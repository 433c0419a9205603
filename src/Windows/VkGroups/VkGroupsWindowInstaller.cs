namespace Windows.VkGroups
{
    public class VkGroupsWindowInstaller : WindowInstaller<VkGroupsWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.VkGroups;
    }
}
