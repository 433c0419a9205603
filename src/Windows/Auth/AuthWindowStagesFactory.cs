/*
 * Turns a requested dialog state into a stage instance by loading a prefab resource named after
 * that state through the DI container, which also fills the stage's injected fields.
 */
using System;
using Utils.Factories;
using Zenject;

namespace Windows.Auth
{
    public class AuthWindowStagesFactory : Factory<AuthWindowStage, AuthWindowViewStagesFactoryParams>
    {
        public AuthWindowStagesFactory(DiContainer container) : base(container)
        {
        }

        public override AuthWindowStage Create(AuthWindowViewStagesFactoryParams factoryParams = null)
        {
            if (factoryParams == null)
            {
                throw new Exception("null params in auth window view stages factory");
            }
            // For example, AuthWindowState.Fail loads
            // Modules/Windows/Windows/Auth/Stages/FailStage, so each state needs a prefab at its
            // matching path.
            var path = $"Modules/Windows/Windows/Auth/Stages/{factoryParams.AuthWindowState}Stage";
            return _container.InstantiatePrefabResourceForComponent<AuthWindowStage>(path);
        }
    }
}
