/*
 * Picks the fall calculator from the Gravity of the level model in the Match3 scene params and
 * binds that one class as a single shared instance. A Gravity value without a case binds nothing.
 */
using Scenes;
using Scenes.Match3;
using Zenject;

namespace Match3.FallCalculating
{
    public class FallCalculatorInstaller : Installer<FallCalculatorInstaller>
    {
        public override void InstallBindings()
        {
            var matchParams = ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);
            switch (matchParams.LevelModel.Gravity)
            {
                case Fields.Gravity.TopDown:
                    // BindInterfacesAndSelfTo exposes the instance under its own type and under
                    // IFallCalculator, which it gets from FallCalculator.
                    Container.BindInterfacesAndSelfTo<TopDownFallCalculator>().AsSingle();
                    break;
                case Fields.Gravity.BottomUp:
                    Container.BindInterfacesAndSelfTo<BottomUpFallCalculator>().AsSingle();
                    break;
                case Fields.Gravity.LeftToRight:
                    Container.BindInterfacesAndSelfTo<LeftToRightFallCalculator>().AsSingle();
                    break;
                case Fields.Gravity.RightToLeft:
                    Container.BindInterfacesAndSelfTo<RightToLeftFallCalculator>().AsSingle();
                    break;
            }
        }
    }
}
