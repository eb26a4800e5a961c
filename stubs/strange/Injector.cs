// Stand-in for StrangeIoC's injector extension: the injection binder (Bind/To/ToSingleton/ToValue/ToName,
// GetInstance, GetBinding, Unbind) and the reflection injector (property injection by [Inject] / [Inject(name)],
// then [PostConstruct]; [Deconstruct] on Uninject).
using System;
using System.Collections.Generic;
using System.Reflection;
using strange.framework.api;

namespace strange.extensions.injector.api
{
    public enum InjectionBindingType
    {
        DEFAULT,
        VALUE,
        SINGLETON
    }

    public interface IInjectionBinding
    {
        Type key { get; }
        object name { get; }
        Type concrete { get; }
        object value { get; }
        InjectionBindingType type { get; }

        IInjectionBinding To<T>();
        IInjectionBinding To(Type concreteType);
        IInjectionBinding ToSingleton();
        IInjectionBinding ToValue(object o);
        IInjectionBinding ToName(object bindingName);
        IInjectionBinding ToInject(bool value);
    }

    public interface IInjector
    {
        object Inject(object target);
        void Uninject(object target);
    }

    public interface IInjectionBinder : IBinder
    {
        IInjector injector { get; }

        IInjectionBinding Bind<T>();
        IInjectionBinding Bind(Type key);
        IInjectionBinding GetBinding<T>();
        IInjectionBinding GetBinding<T>(object name);
        IInjectionBinding GetBinding(Type key, object name);
        T GetInstance<T>();
        T GetInstance<T>(object name);
        object GetInstance(Type key);
        object GetInstance(Type key, object name);
        void Unbind<T>();
        void Unbind<T>(object name);
        void Unbind(Type key, object name);
    }
}

namespace strange.extensions.injector.impl
{
    using strange.extensions.injector.api;

    public class InjectionException : Exception
    {
        public InjectionException(string message) : base(message) { }
    }

    public class InjectionBinding : IInjectionBinding
    {
        public Type key { get; private set; }
        public object name { get; private set; }
        public Type concrete { get; private set; }
        public object value { get; internal set; }
        public InjectionBindingType type { get; private set; }
        public bool toInject { get; private set; } = true;
        internal bool injected;

        public InjectionBinding(Type key)
        {
            this.key = key;
            concrete = key;
        }

        public IInjectionBinding To<T>() { return To(typeof(T)); }

        public IInjectionBinding To(Type concreteType)
        {
            concrete = concreteType;
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            type = InjectionBindingType.SINGLETON;
            return this;
        }

        public IInjectionBinding ToValue(object o)
        {
            type = InjectionBindingType.VALUE;
            value = o;
            injected = false;
            return this;
        }

        public IInjectionBinding ToName(object bindingName)
        {
            name = bindingName;
            return this;
        }

        public IInjectionBinding ToInject(bool value)
        {
            toInject = value;
            return this;
        }
    }

    public class InjectionBinder : IInjectionBinder
    {
        // Latest binding for a (type, name) key wins; ToName may rename a binding after Bind, so lookups scan.
        private readonly List<InjectionBinding> _bindings = new List<InjectionBinding>();
        private readonly Injector _injector;

        public InjectionBinder()
        {
            _injector = new Injector(this);
        }

        public IInjector injector { get { return _injector; } }

        public IInjectionBinding Bind<T>() { return Bind(typeof(T)); }

        public IInjectionBinding Bind(Type key)
        {
            var binding = new InjectionBinding(key);
            _bindings.Add(binding);
            return binding;
        }

        public IInjectionBinding GetBinding<T>() { return GetBinding(typeof(T), null); }

        public IInjectionBinding GetBinding<T>(object name) { return GetBinding(typeof(T), name); }

        public IInjectionBinding GetBinding(Type key, object name)
        {
            for (int i = _bindings.Count - 1; i >= 0; i--)
            {
                var b = _bindings[i];
                if (b.key == key && Equals(b.name, name)) return b;
            }
            return null;
        }

        public T GetInstance<T>() { return (T)GetInstance(typeof(T), null); }

        public T GetInstance<T>(object name) { return (T)GetInstance(typeof(T), name); }

        public object GetInstance(Type key) { return GetInstance(key, null); }

        public object GetInstance(Type key, object name)
        {
            var binding = (InjectionBinding)GetBinding(key, name);
            if (binding == null)
                throw new InjectionException("No binding for " + key.FullName + (name != null ? " named " + name : ""));
            switch (binding.type)
            {
                case InjectionBindingType.VALUE:
                    if (binding.toInject && !binding.injected)
                    {
                        binding.injected = true;
                        _injector.Inject(binding.value);
                    }
                    return binding.value;
                case InjectionBindingType.SINGLETON:
                    if (binding.value == null)
                    {
                        // Registered before its own injection, so singletons that refer to each other resolve.
                        binding.value = Create(binding);
                        binding.injected = true;
                        _injector.Inject(binding.value);
                    }
                    return binding.value;
                default:
                    return _injector.Inject(Create(binding));
            }
        }

        private static object Create(InjectionBinding binding)
        {
            var t = binding.concrete;
            if (t.IsAbstract || t.IsInterface)
                throw new InjectionException("Cannot instantiate " + t.FullName + " bound to " + binding.key.FullName
                                             + "; bind it To<concrete type>()");
            // This stub only ever calls a parameterless constructor, public or not, so nothing is
            // injected through constructor arguments. StrangeIoC can also choose a constructor,
            // such as one marked [Construct], and inject its parameters.
            return Activator.CreateInstance(t, true);
        }

        public void Unbind<T>() { Unbind(typeof(T), null); }

        public void Unbind<T>(object name) { Unbind(typeof(T), name); }

        /// <summary>Takes a Type (its unnamed binding) or a binding returned by Bind.</summary>
        public void Unbind(object key)
        {
            var binding = key as InjectionBinding;
            if (binding != null)
            {
                if (_bindings.Remove(binding)) Uninject(binding);
                return;
            }
            Unbind((Type)key, null);
        }

        public void Unbind(Type key, object name)
        {
            for (int i = _bindings.Count - 1; i >= 0; i--)
            {
                var b = _bindings[i];
                if (b.key != key || !Equals(b.name, name)) continue;
                _bindings.RemoveAt(i);
                Uninject(b);
            }
        }

        /// <summary>Drops every binding, running [Deconstruct] on the singletons that were created (context removal).</summary>
        public void UnbindAll()
        {
            var all = _bindings.ToArray();
            _bindings.Clear();
            foreach (var b in all) Uninject(b);
        }

        private void Uninject(InjectionBinding b)
        {
            if (b.type == InjectionBindingType.SINGLETON && b.value != null) _injector.Uninject(b.value);
        }
    }

    public class Injector : IInjector
    {
        private class Info
        {
            public readonly List<KeyValuePair<PropertyInfo, object>> Properties = new List<KeyValuePair<PropertyInfo, object>>();
            public readonly List<MethodInfo> PostConstructors = new List<MethodInfo>();
            public readonly List<MethodInfo> Deconstructors = new List<MethodInfo>();
        }

        private static readonly Dictionary<Type, Info> Reflected = new Dictionary<Type, Info>();
        private readonly InjectionBinder _binder;

        public Injector(InjectionBinder binder)
        {
            _binder = binder;
        }

        public object Inject(object target)
        {
            if (target == null) return null;
            var info = Reflect(target.GetType());
            foreach (var p in info.Properties)
            {
                object value;
                try
                {
                    value = _binder.GetInstance(p.Key.PropertyType, p.Value);
                }
                catch (InjectionException e)
                {
                    throw new InjectionException(e.Message + " (injecting " + target.GetType().FullName + "." + p.Key.Name + ")");
                }
                p.Key.SetValue(target, value, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            foreach (var m in info.PostConstructors)
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            return target;
        }

        public void Uninject(object target)
        {
            if (target == null) return;
            foreach (var m in Reflect(target.GetType()).Deconstructors)
                m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        private static Info Reflect(Type type)
        {
            Info info;
            lock (Reflected)
            {
                if (Reflected.TryGetValue(type, out info)) return info;
            }
            info = new Info();
            // Base classes first, so a base's [PostConstruct] runs before a subclass's.
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            var seenSetters = new HashSet<MethodInfo>();
            var seenMethods = new HashSet<MethodInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var t in chain)
            {
                foreach (var p in t.GetProperties(flags))
                {
                    var attr = (global::Inject)Attribute.GetCustomAttribute(p, typeof(global::Inject), true);
                    var setter = p.GetSetMethod(true);
                    if (attr == null || setter == null) continue;
                    // An override of an injected property is injected once.
                    if (!seenSetters.Add(setter.GetBaseDefinition())) continue;
                    info.Properties.Add(new KeyValuePair<PropertyInfo, object>(p, attr.name));
                }
                foreach (var m in t.GetMethods(flags))
                {
                    bool post = m.IsDefined(typeof(global::PostConstruct), true);
                    bool decon = m.IsDefined(typeof(global::Deconstruct), true);
                    // Invoking through any MethodInfo of a virtual method calls the override, so each runs once.
                    if ((!post && !decon) || !seenMethods.Add(m.GetBaseDefinition())) continue;
                    if (post) info.PostConstructors.Add(m);
                    if (decon) info.Deconstructors.Add(m);
                }
            }
            lock (Reflected)
            {
                Reflected[type] = info;
            }
            return info;
        }
    }
}
