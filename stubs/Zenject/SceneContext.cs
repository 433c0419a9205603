// Stands in for Zenject's ProjectContext/SceneContext: what the host calls to start a container for the whole
// program or for one scene, since no scene file says which installers run.
//
// API for the host:
//   SceneContext project = SceneContext.RunProject(monoInstallers, installerTypes[, initializeWithFirstScene]);
//       The project-wide container (no parent). Its object and the installers' objects survive scene loads. With
//       initializeWithFirstScene its Initialize/PostInitialize wait for the next scene run and go in one execution
//       order with that scene's (a scene controller may be ordered between project ones).
//   SceneContext scene = SceneContext.Run(project.Container, monoInstallers, installerTypes[, sceneRoots]);
//       A scene's container, child of the project one. Run it after the scene's objects exist; it is disposed when
//       its object is destroyed with the scene. sceneRoots: scene objects the host built inactive (so that Awake
//       waits for injection); they are injected, inactive parts too, then set active before Initialize.
// Each run: new container (bound to itself as DiContainer and IInstantiator) -> inject each MonoInstaller and run its
// InstallBindings -> run the installer types (created by the container) -> inject MonoBehaviours not injected yet
// (scene: every live scene object and the hierarchies of sceneRoots, inactive parts too; project: the installers'
// hierarchies) -> resolve the NonLazy bindings and the initializables, tickables and disposables ->
// PlayerLoop.ReleaseActivation (the Awake of objects built while the host held it) -> Initialize every IInitializable,
// then PostInitialize every IPostInitializable bound in this container. The context object then calls ITickable.Tick each frame (Update) and IDisposable.Dispose when destroyed.
// Each list runs in execution order: BindExecutionOrder/BindPriority value (lower first, 0 when unset), then bind
// order. The project container is the default parent of the objects it makes, so they survive scene loads with it.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        private DiContainer _container;
        private List<ITickable> _tickables = new List<ITickable>();
        private List<IDisposable> _disposables = new List<IDisposable>();
        private bool _disposed;
        private static SceneContext s_waitingProject;
        private List<KeyValuePair<int, IInitializable>> _waitingInitializables;
        private List<KeyValuePair<int, IPostInitializable>> _waitingPostInitializables;

        public DiContainer Container
        {
            get { return _container; }
        }

        public static SceneContext RunProject(IEnumerable<MonoInstaller> monoInstallers, IEnumerable<Type> installerTypes,
            bool initializeWithFirstScene = false)
        {
            var gameObject = new GameObject("ProjectContext");
            Object.DontDestroyOnLoad(gameObject);
            var context = gameObject.AddComponent<SceneContext>();
            var roots = new List<GameObject>();
            foreach (MonoInstaller installer in monoInstallers ?? new MonoInstaller[0])
            {
                Object.DontDestroyOnLoad(installer.gameObject);
                roots.Add(installer.gameObject);
            }
            s_waitingProject = initializeWithFirstScene ? context : null;
            context.Install(null, monoInstallers, installerTypes, roots, false);
            return context;
        }

        public static SceneContext Run(DiContainer parentContainer, IEnumerable<MonoInstaller> monoInstallers, IEnumerable<Type> installerTypes,
            IEnumerable<GameObject> sceneRoots = null)
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.Install(parentContainer, monoInstallers, installerTypes, sceneRoots, true);
            return context;
        }

        private void Install(DiContainer parentContainer, IEnumerable<MonoInstaller> monoInstallers, IEnumerable<Type> installerTypes,
            IEnumerable<GameObject> roots, bool injectLiveObjects)
        {
            _container = new DiContainer(parentContainer);
            if (parentContainer == null)
            {
                _container.DefaultParent = transform;
            }
            foreach (MonoInstaller installer in monoInstallers ?? new MonoInstaller[0])
            {
                _container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (Type installerType in installerTypes ?? new Type[0])
            {
                _container.Install(installerType);
            }

            foreach (GameObject root in roots ?? new GameObject[0])
            {
                foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    InjectOnce(behaviour);
                }
            }
            if (injectLiveObjects)
            {
                foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                {
                    InjectOnce(behaviour);
                }
            }

            foreach (Binding binding in _container.LocalBindings.ToArray())
            {
                if (binding.NonLazy)
                {
                    binding.GetInstance(new InjectContext { Container = _container, MemberType = binding.ContractType, Identifier = binding.Identifier });
                }
            }

            List<KeyValuePair<int, IInitializable>> initializables = CollectUnsorted<IInitializable>();
            List<KeyValuePair<int, IPostInitializable>> postInitializables = CollectUnsorted<IPostInitializable>();
            _tickables = Collect<ITickable>();
            _disposables = Collect<IDisposable>();
            // As in Zenject, the bound initializables exist (their constructors ran) before the scene objects wake.
            if (injectLiveObjects)
            {
                foreach (GameObject root in roots ?? new GameObject[0])
                {
                    root.SetActive(true);
                }
            }
            PlayerLoop.ReleaseActivation();
            if (s_waitingProject == this)
            {
                _waitingInitializables = initializables;
                _waitingPostInitializables = postInitializables;
                return;
            }
            if (s_waitingProject != null && parentContainer == s_waitingProject._container)
            {
                initializables.InsertRange(0, s_waitingProject._waitingInitializables);
                postInitializables.InsertRange(0, s_waitingProject._waitingPostInitializables);
                s_waitingProject = null;
            }
            foreach (IInitializable initializable in Sorted(initializables))
            {
                initializable.Initialize();
            }
            foreach (IPostInitializable postInitializable in Sorted(postInitializables))
            {
                postInitializable.PostInitialize();
            }
        }

        private void InjectOnce(MonoBehaviour behaviour)
        {
            if (behaviour != null && !(behaviour is SceneContext) && !DiContainer.IsInjected(behaviour))
            {
                _container.Inject(behaviour);
            }
        }

        // The objects bound to T in this container (not its parents), each once, in execution order then bind order.
        private List<T> Collect<T>()
        {
            return Sorted(CollectUnsorted<T>());
        }

        private List<KeyValuePair<int, T>> CollectUnsorted<T>()
        {
            var items = new List<KeyValuePair<int, T>>();
            foreach (object o in _container.ResolveAll(typeof(T), true))
            {
                if (o != null && !items.Exists(p => ReferenceEquals(p.Value, o)))
                {
                    items.Add(new KeyValuePair<int, T>(_container.GetExecutionOrder(o.GetType()), (T) o));
                }
            }
            return items;
        }

        private static List<T> Sorted<T>(List<KeyValuePair<int, T>> items)
        {
            var sorted = new List<T>();
            foreach (int index in StableOrder(items))
            {
                sorted.Add(items[index].Value);
            }
            return sorted;
        }

        private static List<int> StableOrder<T>(List<KeyValuePair<int, T>> items)
        {
            var indices = new List<int>();
            for (int i = 0; i < items.Count; i++)
            {
                indices.Add(i);
            }
            indices.Sort((a, b) => items[a].Key != items[b].Key ? items[a].Key.CompareTo(items[b].Key) : a.CompareTo(b));
            return indices;
        }

        private void Update()
        {
            foreach (ITickable tickable in _tickables.ToArray())
            {
                tickable.Tick();
            }
        }

        private void OnDestroy()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            foreach (IDisposable disposable in _disposables)
            {
                disposable.Dispose();
            }
        }
    }
}
