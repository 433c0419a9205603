// Stands in for Zenject: DiContainer, a real reflection container.
// Bindings (old ToSingle/ToSingleInstance/ToTransient/ToSinglePrefab... and new To/AsSingle/FromInstance/FromMethod...,
// see Binder.cs) map a contract type (+ optional identifier and WhenInjectedInto condition) to a way of making the
// object. A child container (CreateSubContainer) looks in its parents when it has no binding of its own.
// Injection: the constructor marked [Inject] (else the one with most parameters), then fields and properties marked
// [Inject]/[InjectOptional] (any visibility, base classes too, honouring Identifier, IsOptional and SourceType), then
// methods marked [Inject]/[PostInject], base class first. Extra arguments are matched by type first.
// Singletons: one object per concrete type and container, registered before its fields are injected, so cycles
// through fields work; a cycle through constructors throws, but a field that needs an object still in its constructor
// up the chain is set as soon as the outermost constructor is done. Prefab copies are made inside a hidden inactive parent,
// every MonoBehaviour of the copy is injected, then the copy is moved to its parent and set active (Awake runs then).
// Execution order (BindExecutionOrder/BindPriority) is kept here and read by the contexts (SceneContext.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    /// <summary>
    /// What is being resolved and for whom; FromMethod callbacks get it.
    /// </summary>
    public class InjectContext
    {
        public DiContainer Container { get; internal set; }

        public Type MemberType { get; internal set; }

        public object Identifier { get; internal set; }

        /// <summary>
        /// The type of the object whose constructor, field or method receives the value (null for a direct Resolve).
        /// </summary>
        public Type ObjectType { get; internal set; }

        public bool Optional { get; internal set; }

        public InjectSources SourceType { get; internal set; }
    }

    public class DiContainer : IInstantiator
    {
        private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly ConditionalWeakTable<object, object> s_injected = new ConditionalWeakTable<object, object>();
        private static GameObject s_staging;

        private readonly DiContainer _parent;
        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        private readonly HashSet<Type> _constructing = new HashSet<Type>();
        private readonly List<Action> _deferredFields = new List<Action>();
        private readonly List<KeyValuePair<Type, int>> _executionOrders = new List<KeyValuePair<Type, int>>();

        public DiContainer() : this(null)
        {
        }

        /// <summary>
        /// Where new components and bound prefab copies go when no parent is given: the project context's object for the
        /// project container (so they survive scene loads with it), the scene root otherwise.
        /// </summary>
        internal Transform DefaultParent { get; set; }

        public DiContainer(DiContainer parentContainer)
        {
            _parent = parentContainer;
            Bind<DiContainer>().ToInstance(this);
            Bind<IInstantiator>().ToInstance(this);
        }

        public DiContainer CreateSubContainer()
        {
            return new DiContainer(this);
        }

        // ---- binding ----

        public Binder Bind<TContract>()
        {
            return Bind(typeof(TContract));
        }

        public Binder Bind(Type contractType)
        {
            var binding = new Binding(this, contractType);
            _bindings.Add(binding);
            return new Binder(this, new List<Binding> { binding });
        }

        public Binder Rebind<TContract>()
        {
            Unbind(typeof(TContract));
            return Bind<TContract>();
        }

        private void Unbind(Type contractType)
        {
            _bindings.RemoveAll(b => b.ContractType == contractType);
        }

        /// <summary>
        /// Binds every interface of T to the one T singleton of this container.
        /// </summary>
        public void BindAllInterfacesToSingle<T>()
        {
            BindInterfacesTo<T>().AsSingle();
        }

        public Binder BindInterfacesTo<T>()
        {
            return BindTypes(typeof(T), false);
        }

        public Binder BindInterfacesAndSelfTo<T>()
        {
            return BindTypes(typeof(T), true);
        }

        private Binder BindTypes(Type concreteType, bool includeSelf)
        {
            var bindings = new List<Binding>();
            if (includeSelf)
            {
                bindings.Add(new Binding(this, concreteType));
            }
            foreach (Type contract in concreteType.GetInterfaces())
            {
                bindings.Add(new Binding(this, contract));
            }
            _bindings.AddRange(bindings);
            return new Binder(this, bindings).To(concreteType);
        }

        public void Install<TInstaller>() where TInstaller : InstallerBase
        {
            Install(typeof(TInstaller));
        }

        /// <summary>
        /// Creates the installer through this container (so it gets injected) and runs its InstallBindings.
        /// </summary>
        public void Install(Type installerType)
        {
            var installer = (InstallerBase) Instantiate(installerType);
            installer.InstallBindings();
        }

        // ---- execution order ----

        /// <summary>
        /// Initialize/PostInitialize/Tick/Dispose of T (and classes derived from it) run in ascending order; 0 when unset,
        /// then in bind order.
        /// </summary>
        public void BindExecutionOrder<T>(int order)
        {
            _executionOrders.Add(new KeyValuePair<Type, int>(typeof(T), order));
        }

        public void BindInitializableExecutionOrder<T>(int order)
        {
            BindExecutionOrder<T>(order);
        }

        internal int GetExecutionOrder(Type concreteType)
        {
            for (DiContainer c = this; c != null; c = c._parent)
            {
                for (int i = c._executionOrders.Count - 1; i >= 0; i--)
                {
                    if (c._executionOrders[i].Key == concreteType)
                    {
                        return c._executionOrders[i].Value;
                    }
                }
            }
            for (DiContainer c = this; c != null; c = c._parent)
            {
                for (int i = c._executionOrders.Count - 1; i >= 0; i--)
                {
                    if (c._executionOrders[i].Key.IsAssignableFrom(concreteType))
                    {
                        return c._executionOrders[i].Value;
                    }
                }
            }
            return 0;
        }

        // ---- signals ----

        /// <summary>
        /// Old-style signal (Zenject.Commands): one signal object per container.
        /// </summary>
        public void BindSignal<TSignal>()
        {
            Bind<TSignal>().ToSingle();
        }

        /// <summary>
        /// The nested Trigger of an old-style signal: one per container, fires the signal it is declared in.
        /// </summary>
        public void BindTrigger<TTrigger>()
        {
            Bind<TTrigger>().ToSingle();
        }

        /// <summary>
        /// New-style signal (class X : Signal&lt;X, ...&gt;): one signal object per container.
        /// </summary>
        public void DeclareSignal<TSignal>()
        {
            Bind<TSignal>().AsSingle();
        }

        // ---- resolving ----

        public T Resolve<T>()
        {
            return (T) Resolve(typeof(T));
        }

        public object Resolve(Type contractType)
        {
            return ResolveCore(NewContext(contractType, null, false));
        }

        public T ResolveId<T>(object identifier)
        {
            return (T) ResolveCore(NewContext(typeof(T), identifier, false));
        }

        /// <summary>
        /// The object, or null (default) when nothing is bound.
        /// </summary>
        public T TryResolve<T>()
        {
            object value = ResolveCore(NewContext(typeof(T), null, true));
            return value == null ? default(T) : (T) value;
        }

        private InjectContext NewContext(Type contractType, object identifier, bool optional)
        {
            return new InjectContext { Container = this, MemberType = contractType, Identifier = identifier, Optional = optional };
        }

        /// <summary>
        /// Every object bound to the contract, here and (unless localOnly) in the parents, in bind order.
        /// </summary>
        internal List<object> ResolveAll(Type contractType, bool localOnly)
        {
            var result = new List<object>();
            for (DiContainer c = this; c != null; c = localOnly ? null : c._parent)
            {
                foreach (Binding b in c._bindings.ToArray())
                {
                    if (b.ContractType == contractType && b.Identifier == null)
                    {
                        result.Add(b.GetInstance(NewContext(contractType, null, false)));
                    }
                }
            }
            return result;
        }

        internal List<Binding> LocalBindings
        {
            get { return _bindings; }
        }

        /// <summary>
        /// The types bound in this container (not its parents) that Resolve can ask for: no identifier, no
        /// WhenInjectedInto condition.
        /// </summary>
        public IEnumerable<Type> AllContracts
        {
            get { return _bindings.FindAll(b => b.Identifier == null && b.WhenInjectedInto == null).ConvertAll(b => b.ContractType).Distinct(); }
        }

        internal object ResolveCore(InjectContext context)
        {
            List<Binding> matches = FindBindings(context);
            if (matches.Count == 0)
            {
                Type type = context.MemberType;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var list = (System.Collections.IList) Activator.CreateInstance(type);
                    foreach (object o in ResolveAll(type.GetGenericArguments()[0], false))
                    {
                        list.Add(o);
                    }
                    return list;
                }
                if (context.Optional)
                {
                    return null;
                }
                throw new ZenjectException("Unable to resolve type '" + type.FullName + "'"
                    + (context.Identifier != null ? " with identifier '" + context.Identifier + "'" : string.Empty)
                    + (context.ObjectType != null ? " while building object with type '" + context.ObjectType.FullName + "'" : string.Empty)
                    + ". No binding for it was found in the container or its parents.");
            }
            if (matches.Count > 1)
            {
                List<Binding> conditional = matches.FindAll(b => b.WhenInjectedInto != null);
                if (conditional.Count == 1)
                {
                    matches = conditional;
                }
                else if (!matches.TrueForAll(b => b.IsSameSingletonAs(matches[0])))
                {
                    throw new ZenjectException("Found multiple matches when only one was expected for type '" + context.MemberType.FullName + "'"
                        + (context.ObjectType != null ? " while building object with type '" + context.ObjectType.FullName + "'" : string.Empty) + ".");
                }
            }
            return matches[0].GetInstance(context);
        }

        // The matching bindings of the first container (in the order SourceType gives) that has any.
        private List<Binding> FindBindings(InjectContext context)
        {
            var result = new List<Binding>();
            DiContainer start = context.SourceType == InjectSources.Parent || context.SourceType == InjectSources.AnyParent ? _parent : this;
            bool walkUp = context.SourceType == InjectSources.Any || context.SourceType == InjectSources.AnyParent;
            for (DiContainer c = start; c != null && result.Count == 0; c = walkUp ? c._parent : null)
            {
                foreach (Binding b in c._bindings)
                {
                    if (b.ContractType == context.MemberType && Equals(b.Identifier, context.Identifier)
                        && (b.WhenInjectedInto == null || (context.ObjectType != null && b.WhenInjectedInto.IsAssignableFrom(context.ObjectType))))
                    {
                        result.Add(b);
                    }
                }
            }
            return result;
        }

        // ---- singletons ----

        internal object GetSingleton(Type concreteType, Func<Action<object>, object> create)
        {
            object instance;
            if (_singletons.TryGetValue(concreteType, out instance))
            {
                return instance;
            }
            return create(o => _singletons[concreteType] = o);
        }

        internal void RegisterSingleton(object instance)
        {
            if (instance != null && !_singletons.ContainsKey(instance.GetType()))
            {
                _singletons[instance.GetType()] = instance;
            }
        }

        // ---- instantiating ----

        public T Instantiate<T>(params object[] extraArgs)
        {
            return (T) Instantiate(typeof(T), extraArgs);
        }

        public object Instantiate(Type concreteType, params object[] extraArgs)
        {
            return InstantiateCore(concreteType, extraArgs, null);
        }

        /// <summary>
        /// Builds the object through its constructor (a component: on a new GameObject), calls onCreated, then injects
        /// its members.
        /// </summary>
        internal object InstantiateCore(Type concreteType, object[] extraArgs, Action<object> onCreated)
        {
            if (concreteType.IsAbstract || concreteType.IsInterface)
            {
                throw new ZenjectException("Cannot instantiate abstract type '" + concreteType.FullName + "'. Bind it to a concrete type.");
            }
            var extras = new List<object>(extraArgs ?? new object[0]);
            if (typeof(Component).IsAssignableFrom(concreteType))
            {
                var go = new GameObject(concreteType.Name);
                go.transform.SetParent(Staging.transform, false);
                Component component = go.AddComponent(concreteType);
                if (onCreated != null)
                {
                    onCreated(component);
                }
                InjectMembers(component, extras);
                go.transform.SetParent(DefaultParent, false);
                return component;
            }
            if (!_constructing.Add(concreteType))
            {
                throw new CircularDependencyException("Circular dependency: constructing '" + concreteType.FullName + "' needs itself through constructor parameters.");
            }
            object instance;
            try
            {
                ConstructorInfo ctor = SelectConstructor(concreteType);
                if (ctor == null)
                {
                    instance = Activator.CreateInstance(concreteType);
                }
                else
                {
                    ParameterInfo[] parameters = ctor.GetParameters();
                    var args = new object[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        args[i] = ResolveParameter(parameters[i], concreteType, extras);
                    }
                    try
                    {
                        instance = ctor.Invoke(args);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw new ZenjectException("Error while constructing '" + concreteType.FullName + "': " + e.InnerException.Message, e.InnerException);
                    }
                }
            }
            finally
            {
                _constructing.Remove(concreteType);
            }
            if (onCreated != null)
            {
                onCreated(instance);
            }
            InjectMembers(instance, extras);
            if (_constructing.Count == 0 && _deferredFields.Count > 0)
            {
                Action[] deferred = _deferredFields.ToArray();
                _deferredFields.Clear();
                foreach (Action setField in deferred)
                {
                    setField();
                }
            }
            return instance;
        }

        private static ConstructorInfo SelectConstructor(Type type)
        {
            ConstructorInfo[] all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            foreach (ConstructorInfo c in all)
            {
                if (c.IsDefined(typeof(InjectAttribute), true))
                {
                    return c;
                }
            }
            ConstructorInfo best = null;
            foreach (ConstructorInfo c in all)
            {
                if (best == null || (c.IsPublic && !best.IsPublic)
                    || (c.IsPublic == best.IsPublic && c.GetParameters().Length > best.GetParameters().Length))
                {
                    best = c;
                }
            }
            return best;
        }

        private object ResolveParameter(ParameterInfo parameter, Type objectType, List<object> extras)
        {
            var attr = (InjectAttributeBase) Attribute.GetCustomAttribute(parameter, typeof(InjectAttributeBase), true);
            object value = ResolveMember(parameter.ParameterType, attr, parameter.IsOptional, objectType, extras);
            if (value == null && parameter.IsOptional && parameter.HasDefaultValue)
            {
                return parameter.DefaultValue;
            }
            return value;
        }

        private object ResolveMember(Type memberType, InjectAttributeBase attr, bool optional, Type objectType, List<object> extras)
        {
            for (int i = 0; i < extras.Count; i++)
            {
                if (extras[i] != null && memberType.IsInstanceOfType(extras[i]))
                {
                    object extra = extras[i];
                    extras.RemoveAt(i);
                    return extra;
                }
            }
            var context = new InjectContext
            {
                Container = this,
                MemberType = memberType,
                ObjectType = objectType,
                Identifier = attr != null ? attr.Identifier : null,
                Optional = optional || (attr != null && attr.IsOptional),
                SourceType = attr != null ? attr.SourceType : InjectSources.Any
            };
            object value = ResolveCore(context);
            if (value == null && memberType.IsValueType)
            {
                return Activator.CreateInstance(memberType);
            }
            return value;
        }

        // ---- injecting ----

        /// <summary>
        /// Fills the [Inject]/[InjectOptional] fields and properties of an existing object and calls its [Inject]/[PostInject]
        /// methods.
        /// </summary>
        public void Inject(object injectable)
        {
            InjectMembers(injectable, new List<object>());
        }

        private void InjectMembers(object instance, List<object> extras)
        {
            if (instance is Object)
            {
                s_injected.AddOrUpdate(instance, null);
            }
            Type type = instance.GetType();
            var hierarchy = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                hierarchy.Insert(0, t);
            }
            foreach (Type t in hierarchy)
            {
                foreach (FieldInfo field in t.GetFields(MemberFlags))
                {
                    var attr = (InjectAttributeBase) Attribute.GetCustomAttribute(field, typeof(InjectAttributeBase), true);
                    if (attr != null)
                    {
                        try
                        {
                            field.SetValue(instance, ResolveMember(field.FieldType, attr, false, type, extras));
                        }
                        catch (CircularDependencyException) when (_constructing.Count > 0)
                        {
                            // The field's object is still in its constructor up the chain: set the field once it exists.
                            FieldInfo deferredField = field;
                            InjectAttributeBase deferredAttr = attr;
                            _deferredFields.Add(() => deferredField.SetValue(instance, ResolveMember(deferredField.FieldType, deferredAttr, false, type, new List<object>())));
                        }
                    }
                }
                foreach (PropertyInfo property in t.GetProperties(MemberFlags))
                {
                    var attr = (InjectAttributeBase) Attribute.GetCustomAttribute(property, typeof(InjectAttributeBase), true);
                    if (attr != null)
                    {
                        object value = ResolveMember(property.PropertyType, attr, false, type, extras);
                        MethodInfo setter = property.GetSetMethod(true);
                        if (setter != null)
                        {
                            setter.Invoke(instance, new[] { value });
                        }
                        else
                        {
                            FieldInfo backing = t.GetField("<" + property.Name + ">k__BackingField", MemberFlags);
                            if (backing != null)
                            {
                                backing.SetValue(instance, value);
                            }
                        }
                    }
                }
            }
            var called = new HashSet<MethodInfo>();
            foreach (Type t in hierarchy)
            {
                foreach (MethodInfo method in t.GetMethods(MemberFlags))
                {
                    if (!method.IsDefined(typeof(PostInjectAttribute), true) && !method.IsDefined(typeof(InjectAttribute), true))
                    {
                        continue;
                    }
                    if (!called.Add(method.GetBaseDefinition()))
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    var args = new object[parameters.Length];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        args[i] = ResolveParameter(parameters[i], type, extras);
                    }
                    try
                    {
                        method.Invoke(instance, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw new ZenjectException("Error in " + type.FullName + "." + method.Name + " after injection: " + e.InnerException.Message, e.InnerException);
                    }
                }
            }
        }

        internal static bool IsInjected(object instance)
        {
            object unused;
            return s_injected.TryGetValue(instance, out unused);
        }

        /// <summary>
        /// Injects every MonoBehaviour of the object and of its children (children that are inactive in the prefab only
        /// when includeInactive).
        /// </summary>
        internal void InjectGameObject(GameObject gameObject, bool includeInactive)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                if (behaviour != null)
                {
                    Inject(behaviour);
                }
            }
            Transform transform = gameObject.transform;
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                if (includeInactive || child.activeSelf)
                {
                    InjectGameObject(child, includeInactive);
                }
            }
        }

        // ---- prefabs ----

        // A hidden, inactive object that holds new copies while they are injected, so that Awake waits for injection.
        private static GameObject Staging
        {
            get
            {
                if (s_staging == null)
                {
                    s_staging = new GameObject("Zenject staging");
                    s_staging.SetActive(false);
                    Object.DontDestroyOnLoad(s_staging);
                }
                return s_staging;
            }
        }

        public GameObject InstantiatePrefab(GameObject prefab)
        {
            return InstantiatePrefab(true, prefab);
        }

        public GameObject InstantiatePrefab(bool includeInactive, GameObject prefab)
        {
            return CreatePrefabCopy(prefab, null, false, includeInactive);
        }

        public GameObject InstantiatePrefabResource(string resourcePath)
        {
            return InstantiatePrefab(LoadPrefab(resourcePath));
        }

        public T InstantiatePrefabForComponent<T>(GameObject prefab)
        {
            return (T) (object) GetComponentOf(InstantiatePrefab(prefab), typeof(T));
        }

        public T InstantiatePrefabResourceForComponent<T>(string resourcePath)
        {
            return InstantiatePrefabForComponent<T>(LoadPrefab(resourcePath));
        }

        internal static GameObject LoadPrefab(string resourcePath)
        {
            var prefab = Resources.Load(resourcePath, typeof(GameObject)) as GameObject;
            if (prefab == null)
            {
                throw new ZenjectException("Could not find prefab resource at path '" + resourcePath + "'.");
            }
            return prefab;
        }

        /// <summary>
        /// Copies the prefab inside the hidden staging object, injects the copy's MonoBehaviours, then moves it under parent
        /// and activates it.
        /// </summary>
        internal GameObject CreatePrefabCopy(GameObject prefab, Transform parent, bool worldPositionStays, bool includeInactive)
        {
            if (prefab == null)
            {
                throw new ZenjectException("Cannot instantiate a null prefab.");
            }
            GameObject copy = Object.Instantiate(prefab, Staging.transform);
            InjectGameObject(copy, includeInactive);
            copy.transform.SetParent(parent, worldPositionStays);
            if (!copy.activeSelf)
            {
                copy.SetActive(true);
            }
            return copy;
        }

        internal static Component GetComponentOf(GameObject gameObject, Type componentType)
        {
            Component component = gameObject.GetComponent(componentType);
            if (component == null)
            {
                component = gameObject.GetComponentInChildren(componentType, true);
            }
            if (component == null)
            {
                throw new ZenjectException("Prefab '" + gameObject.name + "' has no component of type '" + componentType.FullName + "'.");
            }
            return component;
        }
    }

    internal class CircularDependencyException : ZenjectException
    {
        public CircularDependencyException(string message) : base(message)
        {
        }
    }
}
