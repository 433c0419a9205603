using Models.Roots.Players.Scenes.Match3;

namespace Models.Roots.Players.Scenes
{
    public partial class ScenesModelInstaller
    {
        partial void InstallMatch3Model()
        {
            Match3ModelInstaller.Install(Container);
        }
    }
}
