// Stand-in for StrangeIoC's mediation extension: View / EventView (MonoBehaviours that register with their
// context on Awake or Start and unregister on OnDestroy), Mediator / EventMediator, and the mediation binder
// that injects a view and creates, injects and registers its mediators (Bind<V>().To<M>(), ToAbstraction<I>()).
using System;
using System.Collections.Generic;
using strange.framework.api;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    public enum MediationEvent
    {
        AWAKE,
        DESTROYED
    }

    public interface IView
    {
        bool registeredWithContext { get; set; }
        bool autoRegisterWithContext { get; }
    }

    public interface IMediationBinding
    {
        IMediationBinding To<T>();
        IMediationBinding To(Type mediatorType);
        IMediationBinding ToAbstraction<T>();
        IMediationBinding ToAbstraction(Type abstraction);
    }

    public interface IMediationBinder : IBinder
    {
        IMediationBinding Bind<T>();
        IMediationBinding Bind(Type viewType);
        void Trigger(MediationEvent evt, IView view);
    }
}

namespace strange.extensions.mediation.impl
{
    using strange.extensions.context.api;
    using strange.extensions.context.impl;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.injector.api;
    using strange.extensions.mediation.api;

    public class View : MonoBehaviour, IView
    {
        /// <summary>The context this view registered with, and the mediators made for it.</summary>
        internal IContext context;
        internal readonly List<Mediator> mediators = new List<Mediator>();

        public bool registeredWithContext { get; set; }

        public virtual bool autoRegisterWithContext { get { return true; } }

        protected virtual void Awake()
        {
            if (autoRegisterWithContext && !registeredWithContext) bubbleToContext(this, false);
        }

        /// <summary>Second try, for views that woke before their context existed or outside any ContextView.</summary>
        protected virtual void Start()
        {
            if (autoRegisterWithContext && !registeredWithContext) bubbleToContext(this, true);
        }

        protected virtual void OnDestroy()
        {
            if (context != null) context.RemoveView(this);
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        /// <summary>
        /// Finds the context of the nearest ContextView among this object and its parents, else, on the last try
        /// (Start), the first context created (views in additively loaded scenes), and registers with it.
        /// </summary>
        private static void bubbleToContext(View view, bool finalTry)
        {
            IContext found = null;
            for (var t = view.transform; t != null; t = t.parent)
            {
                var contextView = t.GetComponent<ContextView>();
                if (contextView != null && contextView.context != null)
                {
                    found = contextView.context;
                    break;
                }
            }
            if (found == null && finalTry) found = Context.firstContext;
            if (found == null) return;
            found.AddView(view);
            view.registeredWithContext = true;
            view.context = found;
        }
    }

    public class EventView : View
    {
        /// <summary>The view's own dispatcher (a new one per view), which its mediator listens on.</summary>
        [Inject]
        public IEventDispatcher dispatcher { get; set; }
    }

    public class Mediator : MonoBehaviour
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        /// <summary>Called once the mediator and its view are injected.</summary>
        public virtual void OnRegister()
        {
        }

        /// <summary>Called when the view is destroyed, before the mediator is.</summary>
        public virtual void OnRemove()
        {
        }
    }

    public class EventMediator : Mediator
    {
        /// <summary>The context-wide dispatcher.</summary>
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }
    }

    public class MediationBinding : IMediationBinding
    {
        internal readonly List<Type> mediators = new List<Type>();
        internal Type abstraction;

        public IMediationBinding To<T>() { return To(typeof(T)); }

        public IMediationBinding To(Type mediatorType)
        {
            if (!mediators.Contains(mediatorType)) mediators.Add(mediatorType);
            return this;
        }

        public IMediationBinding ToAbstraction<T>() { return ToAbstraction(typeof(T)); }

        public IMediationBinding ToAbstraction(Type type)
        {
            abstraction = type;
            return this;
        }
    }

    /// <summary>
    /// Keys on the view's concrete type. A view that wakes is injected along with the views below it that have
    /// not registered yet (inactive ones too); each gets its mediators added to its GameObject, injected with the
    /// view (as its concrete type, or as the binding's abstraction), then OnRegister. On the view's destruction
    /// each mediator gets OnRemove and is destroyed.
    /// </summary>
    public class MediationBinder : IMediationBinder
    {
        private readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        [Inject(ContextKeys.CONTEXT)]
        public IContext context { get; set; }

        public IMediationBinding Bind<T>() { return Bind(typeof(T)); }

        public IMediationBinding Bind(Type viewType)
        {
            MediationBinding binding;
            if (!_bindings.TryGetValue(viewType, out binding)) _bindings[viewType] = binding = new MediationBinding();
            return binding;
        }

        public void Unbind(object key)
        {
            _bindings.Remove((Type)key);
        }

        public void Trigger(MediationEvent evt, IView view)
        {
            var v = (View)view;
            if (evt == MediationEvent.AWAKE)
            {
                var children = v.GetComponentsInChildren<View>(true);
                for (int i = children.Length - 1; i >= 0; i--)
                {
                    var child = children[i];
                    if (child == v || child.registeredWithContext) continue;
                    child.registeredWithContext = true;
                    child.context = context;
                    Register(child);
                }
                v.registeredWithContext = true;
                v.context = context;
                Register(v);
            }
            else
            {
                var mediators = v.mediators.ToArray();
                v.mediators.Clear();
                foreach (var mediator in mediators)
                {
                    mediator.OnRemove();
                    UnityEngine.Object.Destroy(mediator);
                }
            }
        }

        private void Register(View view)
        {
            injectionBinder.injector.Inject(view);
            MediationBinding binding;
            if (!_bindings.TryGetValue(view.GetType(), out binding)) return;
            var viewKey = binding.abstraction ?? view.GetType();
            foreach (var type in binding.mediators)
            {
                var mediator = (Mediator)view.gameObject.AddComponent(type);
                view.mediators.Add(mediator);
                var viewBinding = injectionBinder.Bind(viewKey).ToValue(view).ToInject(false);
                try
                {
                    injectionBinder.injector.Inject(mediator);
                }
                finally
                {
                    injectionBinder.Unbind(viewBinding);
                }
                mediator.OnRegister();
            }
        }
    }
}
