/*
 * Creates the settings help panel for a platform by instantiating a Resources prefab through the
 * Zenject container, so the new Help's injected fields are filled.
 */
using Configs;
using Utils.Factories;
using Utils.Extensions;
using Zenject;

namespace Windows.Settings.Helps
{
    public class HelpsFactory : Factory<Help, HelpsFactoryParams>
    {
        public HelpsFactory(DiContainer container) : base(container)
        {
        }
        
        /// <summary>
        /// Android and Ios share the mobile prefab and Gameroom has its own; null params or any
        /// other platform throw.
        /// </summary>
        public override Help Create(HelpsFactoryParams factoryParams = null)
        {
            if (factoryParams == null)
            {
                throw new System.Exception("null factoru params in helps factory");
            }
            switch (factoryParams.Platform)
            {
                case Platform.Android:
                case Platform.Ios:
                    return _container.InstantiatePrefabResourceForComponent<Help>("Modules/Windows/Windows/Settings/Components/Help/MobileHelp");
                case Platform.Gameroom:
                    return _container.InstantiatePrefabResourceForComponent<Help>("Modules/Windows/Windows/Settings/Components/Help/GameroomHelp");
            }
            throw new System.Exception("cant find implementation for {0}".FormatString(factoryParams.Platform));
        }
    }
}
