/*
 * Binds ScoreController as one instance, also under its interfaces so that Zenject runs Initialize
 * and Dispose. It also supplies the scene's serialized ScoreView.
 */
using UnityEngine;
using Zenject;

namespace Digger.Score
{
    public class ScoreInstaller : MonoInstaller
    {
        [SerializeField]
        private ScoreView _view;

        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<ScoreController>();
            Container.Bind<ScoreController>().ToSingle();
            Container.Bind<ScoreView>().ToSingleInstance<ScoreView>(_view);
        }
    }
}
