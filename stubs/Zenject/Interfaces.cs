// Stands in for Zenject: the small types around the container.
// InjectSources (where [Inject] looks), the lifecycle interfaces the contexts call (IInitializable, ITickable),
// IInstantiator (what our classes use to create objects and prefab copies) and the container's exception.
using System;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Where a dependency is looked up: Any = this container, then its parents; Local = this container only;
    /// Parent = the direct parent only; AnyParent = the parents, not this container.
    /// </summary>
    public enum InjectSources
    {
        Any,
        Local,
        Parent,
        AnyParent
    }

    /// <summary>
    /// Called once by the context after every binding is installed, in execution order.
    /// </summary>
    public interface IInitializable
    {
        void Initialize();
    }

    /// <summary>
    /// Called every frame by the context's kernel, in execution order.
    /// </summary>
    public interface ITickable
    {
        void Tick();
    }

    /// <summary>
    /// Creates objects with their dependencies filled from the container.
    /// </summary>
    public interface IInstantiator
    {
        T Instantiate<T>(params object[] extraArgs);

        object Instantiate(Type concreteType, params object[] extraArgs);

        GameObject InstantiatePrefab(GameObject prefab);

        GameObject InstantiatePrefab(bool includeInactive, GameObject prefab);

        GameObject InstantiatePrefabResource(string resourcePath);

        T InstantiatePrefabForComponent<T>(GameObject prefab);

        T InstantiatePrefabResourceForComponent<T>(string resourcePath);
    }

    /// <summary>
    /// Thrown for a missing or ambiguous binding, a constructor cycle or a resource that cannot be loaded.
    /// </summary>
    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }

        public ZenjectException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
