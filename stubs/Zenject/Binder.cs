// Stands in for Zenject: the binding and its fluent binder.
// Old API: ToSingle/ToSingle<T> (one object per concrete type and container), ToSingleInstance/ToInstance, ToTransient,
// ToSinglePrefab/ToSinglePrefabResource (a component of an injected prefab copy), ToResource (a loaded asset).
// New API: To<T>/To(type)/ToSelf, FromInstance, FromMethod, FromComponentInNewPrefabResource (+ UnderTransform),
// FromScriptableObjectResource, FromSubContainerResolve().ByMethod, AsSingle/AsTransient/AsCached, WithId,
// WhenInjectedInto and NonLazy (resolved when the context starts).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    /// <summary>
    /// Records, on one or more Binding objects, how the container makes the value for a contract
    /// type; every fluent Binder call applies the same change to all the bindings it holds and
    /// returns itself, so calls chain and a later call overwrites what an earlier one set.
    /// Binding.GetInstance returns a bound instance as is, sends single-scope constructor and
    /// prefab bindings through the container's table of one object per concrete type, keeps any
    /// other non-transient result in the binding itself, and otherwise creates a new object on each
    /// call. Create chooses by kind: a user method given a copied context, a prefab copy from a
    /// given prefab or a resource path (the GameObject itself or its component), a loaded resource
    /// asset that is then injected, a new child container filled by the installer method and then
    /// resolved, or construction through the container. A singleton passes a register callback
    /// down, so a constructed object is recorded before its members are injected.
    /// </summary>
    internal enum ProviderKind
    {
        Constructor,
        Instance,
        Method,
        Prefab,
        Resource,
        SubContainer
    }

    internal enum BindScope
    {
        Transient,
        Single,
        Cached
    }

    internal sealed class Binding
    {
        internal readonly DiContainer Container;
        internal readonly Type ContractType;
        internal object Identifier;
        internal Type ConcreteType;
        internal Type WhenInjectedInto;
        internal bool NonLazy;
        internal ProviderKind Kind = ProviderKind.Constructor;
        internal BindScope Scope = BindScope.Transient;
        internal object Instance;
        internal Func<InjectContext, object> Method;
        internal GameObject Prefab;
        internal string ResourcePath;
        internal Action<DiContainer> SubContainerMethod;
        internal Transform Parent;
        internal bool WorldPositionStays;
        private object _cached;
        private bool _hasCached;

        internal Binding(DiContainer container, Type contractType)
        {
            Container = container;
            ContractType = contractType;
        }

        internal Type Concrete
        {
            get { return ConcreteType ?? ContractType; }
        }

        // Two bindings that hand out the same singleton (e.g. an installer bound twice) are not ambiguous.
        internal bool IsSameSingletonAs(Binding other)
        {
            return Scope == BindScope.Single && other.Scope == BindScope.Single && Kind == other.Kind && Concrete == other.Concrete
                && (Kind == ProviderKind.Constructor || Kind == ProviderKind.Prefab);
        }

        internal object GetInstance(InjectContext context)
        {
            if (Kind == ProviderKind.Instance)
            {
                return Instance;
            }
            if (Scope == BindScope.Single && (Kind == ProviderKind.Constructor || Kind == ProviderKind.Prefab))
            {
                return Container.GetSingleton(Concrete, register => Create(context, register));
            }
            if (Scope != BindScope.Transient)
            {
                if (!_hasCached)
                {
                    _cached = Create(context, null);
                    _hasCached = true;
                }
                return _cached;
            }
            return Create(context, null);
        }

        private object Create(InjectContext context, Action<object> register)
        {
            switch (Kind)
            {
                case ProviderKind.Method:
                    return Method(new InjectContext
                    {
                        Container = Container,
                        MemberType = context.MemberType,
                        Identifier = context.Identifier,
                        ObjectType = context.ObjectType,
                        Optional = context.Optional,
                        SourceType = context.SourceType
                    });
                case ProviderKind.Prefab:
                {
                    GameObject prefab = Prefab != null ? Prefab : DiContainer.LoadPrefab(ResourcePath);
                    GameObject copy = Container.CreatePrefabCopy(prefab, Parent != null ? Parent : Container.DefaultParent, WorldPositionStays, true);
                    object result = Concrete == typeof(GameObject) ? (object) copy : DiContainer.GetComponentOf(copy, Concrete);
                    if (register != null)
                    {
                        register(result);
                    }
                    return result;
                }
                case ProviderKind.Resource:
                {
                    UnityEngine.Object asset = Resources.Load(ResourcePath, Concrete);
                    if (asset == null)
                    {
                        throw new ZenjectException("Could not find resource of type '" + Concrete.FullName + "' at path '" + ResourcePath + "'.");
                    }
                    Container.Inject(asset);
                    return asset;
                }
                case ProviderKind.SubContainer:
                {
                    DiContainer subContainer = Container.CreateSubContainer();
                    SubContainerMethod(subContainer);
                    return subContainer.ResolveCore(new InjectContext { Container = subContainer, MemberType = ContractType, ObjectType = context.ObjectType });
                }
                default:
                    return Container.InstantiateCore(Concrete, null, register);
            }
        }
    }

    /// <summary>
    /// Returned by Bind/BindInterfacesTo...: every call changes all the bindings it was made for.
    /// </summary>
    public class Binder
    {
        private readonly DiContainer _container;
        private readonly List<Binding> _bindings;

        internal Binder(DiContainer container, List<Binding> bindings)
        {
            _container = container;
            _bindings = bindings;
        }

        private Binder Set(Action<Binding> change)
        {
            foreach (Binding b in _bindings)
            {
                change(b);
            }
            return this;
        }

        // ---- old API ----

        public Binder ToSingle()
        {
            return Set(b => b.Scope = BindScope.Single);
        }

        public Binder ToSingle<TConcrete>()
        {
            return To(typeof(TConcrete)).ToSingle();
        }

        /// <summary>
        /// The instance is also the container's singleton of its concrete type (unless one exists already).
        /// </summary>
        public Binder ToSingleInstance(object instance)
        {
            _container.RegisterSingleton(instance);
            return FromInstance(instance);
        }

        public Binder ToSingleInstance<TConcrete>(TConcrete instance)
        {
            return ToSingleInstance((object) instance);
        }

        public Binder ToInstance(object instance)
        {
            return FromInstance(instance);
        }

        public Binder ToTransient()
        {
            return AsTransient();
        }

        public Binder ToTransient<TConcrete>()
        {
            return To(typeof(TConcrete)).AsTransient();
        }

        public Binder ToSinglePrefab(GameObject prefab)
        {
            return Set(b =>
            {
                b.Kind = ProviderKind.Prefab;
                b.Prefab = prefab;
                b.Scope = BindScope.Single;
            });
        }

        public Binder ToSinglePrefabResource(string resourcePath)
        {
            return FromComponentInNewPrefabResource(resourcePath).AsSingle();
        }

        public Binder ToResource(string resourcePath)
        {
            return Set(b =>
            {
                b.Kind = ProviderKind.Resource;
                b.ResourcePath = resourcePath;
                b.Scope = BindScope.Cached;
            });
        }

        // ---- new API ----

        public Binder To<TConcrete>()
        {
            return To(typeof(TConcrete));
        }

        public Binder To(Type concreteType)
        {
            return Set(b => b.ConcreteType = concreteType);
        }

        public Binder ToSelf()
        {
            return Set(b => b.ConcreteType = b.ContractType);
        }

        public Binder WithId(object identifier)
        {
            return Set(b => b.Identifier = identifier);
        }

        public Binder FromInstance(object instance)
        {
            return Set(b =>
            {
                b.Kind = ProviderKind.Instance;
                b.Instance = instance;
            });
        }

        public Binder FromMethod(Func<InjectContext, object> method)
        {
            return Set(b =>
            {
                b.Kind = ProviderKind.Method;
                b.Method = method;
            });
        }

        public Binder FromComponentInNewPrefabResource(string resourcePath)
        {
            return Set(b =>
            {
                b.Kind = ProviderKind.Prefab;
                b.ResourcePath = resourcePath;
            });
        }

        public Binder FromScriptableObjectResource(string resourcePath)
        {
            return Set(b =>
            {
                b.Kind = ProviderKind.Resource;
                b.ResourcePath = resourcePath;
            });
        }

        public SubContainerBinder FromSubContainerResolve()
        {
            return new SubContainerBinder(this);
        }

        internal Binder BySubContainerMethod(Action<DiContainer> method)
        {
            return Set(b =>
            {
                b.Kind = ProviderKind.SubContainer;
                b.SubContainerMethod = method;
            });
        }

        /// <summary>
        /// New prefab copies are put under this parent.
        /// </summary>
        public Binder UnderTransform(Transform parent, bool worldPositionStays = false)
        {
            return Set(b =>
            {
                b.Parent = parent;
                b.WorldPositionStays = worldPositionStays;
            });
        }

        public Binder AsSingle()
        {
            return Set(b => b.Scope = BindScope.Single);
        }

        public Binder AsTransient()
        {
            return Set(b => b.Scope = BindScope.Transient);
        }

        public Binder AsCached()
        {
            return Set(b => b.Scope = BindScope.Cached);
        }

        public Binder WhenInjectedInto<T>()
        {
            return Set(b => b.WhenInjectedInto = typeof(T));
        }

        public Binder NonLazy()
        {
            return Set(b => b.NonLazy = true);
        }
    }

    public class SubContainerBinder
    {
        private readonly Binder _binder;

        internal SubContainerBinder(Binder binder)
        {
            _binder = binder;
        }

        /// <summary>
        /// Each new object comes from a fresh child container that the method fills.
        /// </summary>
        public Binder ByMethod(Action<DiContainer> installerMethod)
        {
            return _binder.BySubContainerMethod(installerMethod);
        }
    }
}
