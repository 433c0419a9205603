/*
 * When Zenject initializes it, keeps the injected view's object alive across scene loads and
 * spawns a copy of the view's Android prefab.
 */
using Zenject;
using UnityEngine;

namespace Appmetrica
{
    public class AppmetricaController : IInitializable
    {
        private readonly AppmetricaView _view;

        public AppmetricaController(AppmetricaView view)
        {
            _view = view;
        }

        public void Initialize()
        {
            Object.DontDestroyOnLoad(_view);
            Object.Instantiate(_view.AppmetricaAndroidPrefab);
        }
    }
}
