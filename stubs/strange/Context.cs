// Stand-in for StrangeIoC's context extension: ContextKeys, ContextEvent, the ContextView MonoBehaviour that
// holds a context, Context (start-up order, the static first context) and MVCSContext (the injection, command
// and mediation binders and the context dispatcher, mapBindings, and ContextEvent.START on launch).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace strange.extensions.context.api
{
    public enum ContextKeys
    {
        /// <summary>The IContext itself.</summary>
        CONTEXT,
        /// <summary>The GameObject carrying the ContextView.</summary>
        CONTEXT_VIEW,
        /// <summary>The context-wide IEventDispatcher.</summary>
        CONTEXT_DISPATCHER
    }

    public enum ContextEvent
    {
        /// <summary>Dispatched on the context dispatcher when the context launches.</summary>
        START
    }

    [Flags]
    public enum ContextStartupFlags
    {
        /// <summary>The constructor maps the bindings and launches.</summary>
        AUTOMATIC = 0,
        /// <summary>Nothing happens until Start() is called.</summary>
        MANUAL_MAPPING = 1,
        /// <summary>Start() maps the bindings but does not launch; Launch() is called separately.</summary>
        MANUAL_LAUNCH = 2
    }

    public interface IContext
    {
        IContext Start();
        void Launch();
        object GetContextView();
        void AddView(object view);
        void RemoveView(object view);
        void OnRemove();
    }
}

namespace strange.extensions.context.impl
{
    using strange.extensions.command.api;
    using strange.extensions.command.impl;
    using strange.extensions.context.api;
    using strange.extensions.dispatcher.api;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.dispatcher.eventdispatcher.impl;
    using strange.extensions.injector.api;
    using strange.extensions.injector.impl;
    using strange.extensions.mediation.api;
    using strange.extensions.mediation.impl;

    /// <summary>The MonoBehaviour at the root of the context; it also runs coroutines for commands.</summary>
    public class ContextView : MonoBehaviour
    {
        public IContext context { get; set; }

        protected virtual void OnDestroy()
        {
            if (context != null) context.OnRemove();
        }
    }

    public class Context : IContext
    {
        /// <summary>The first live context; views that find no ContextView above them register with it.</summary>
        public static IContext firstContext;

        private readonly bool _autoLaunch = true;

        public object contextView { get; set; }

        public Context()
        {
        }

        public Context(object view) : this(view, ContextStartupFlags.AUTOMATIC)
        {
        }

        /// <summary>autoStartup false leaves mapping and launch to a later Start().</summary>
        public Context(object view, bool autoStartup)
            : this(view, autoStartup ? ContextStartupFlags.AUTOMATIC : ContextStartupFlags.MANUAL_MAPPING)
        {
        }

        public Context(object view, ContextStartupFlags flags)
        {
            if (firstContext == null || IsGone(firstContext.GetContextView())) firstContext = this;
            SetContextView(view);
            addCoreComponents();
            _autoLaunch = (flags & ContextStartupFlags.MANUAL_LAUNCH) == 0;
            if ((flags & ContextStartupFlags.MANUAL_MAPPING) == 0) Start();
        }

        private static bool IsGone(object view)
        {
            var unityObject = view as UnityEngine.Object;
            return view == null || (unityObject is object && unityObject == null);
        }

        public virtual Context SetContextView(object view)
        {
            contextView = view;
            return this;
        }

        public object GetContextView()
        {
            return contextView;
        }

        protected virtual void addCoreComponents()
        {
        }

        protected virtual void instantiateCoreComponents()
        {
        }

        /// <summary>Where a context subclass binds its models, services, commands and mediators.</summary>
        protected virtual void mapBindings()
        {
        }

        protected virtual void postBindings()
        {
        }

        public virtual IContext Start()
        {
            instantiateCoreComponents();
            mapBindings();
            postBindings();
            if (_autoLaunch) Launch();
            return this;
        }

        public virtual void Launch()
        {
        }

        public virtual void AddView(object view)
        {
        }

        public virtual void RemoveView(object view)
        {
        }

        public virtual void OnRemove()
        {
            if (firstContext == this) firstContext = null;
        }
    }

    public class MVCSContext : Context
    {
        /// <summary>Views that woke before the binders existed; mediated right after mapBindings.</summary>
        private readonly List<IView> _viewCache = new List<IView>();

        public IInjectionBinder injectionBinder { get; set; }
        public ICommandBinder commandBinder { get; set; }
        public IEventDispatcher dispatcher { get; set; }
        public IMediationBinder mediationBinder { get; set; }

        public MVCSContext()
        {
        }

        public MVCSContext(MonoBehaviour view) : base(view)
        {
        }

        public MVCSContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
        {
        }

        public MVCSContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        /// <summary>Keeps the view's GameObject (bound as CONTEXT_VIEW) and gives a ContextView this context.</summary>
        public override Context SetContextView(object view)
        {
            var mono = (MonoBehaviour)view;
            contextView = mono.gameObject;
            var holder = mono as ContextView;
            if (holder != null && holder.context == null) holder.context = this;
            return this;
        }

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            injectionBinder = new InjectionBinder();
            injectionBinder.Bind<IInjectionBinder>().ToValue(injectionBinder);
            injectionBinder.Bind<IContext>().ToValue(this).ToName(ContextKeys.CONTEXT).ToInject(false);
            injectionBinder.Bind<ICommandBinder>().To<EventCommandBinder>().ToSingleton();
            // Unnamed: a new local dispatcher wherever injected (each EventView's own).
            injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>();
            injectionBinder.Bind<IEventDispatcher>().To<EventDispatcher>().ToSingleton().ToName(ContextKeys.CONTEXT_DISPATCHER);
            injectionBinder.Bind<IMediationBinder>().To<MediationBinder>().ToSingleton();
        }

        protected override void instantiateCoreComponents()
        {
            base.instantiateCoreComponents();
            injectionBinder.Bind<GameObject>().ToValue(contextView).ToName(ContextKeys.CONTEXT_VIEW).ToInject(false);
            commandBinder = injectionBinder.GetInstance<ICommandBinder>();
            dispatcher = injectionBinder.GetInstance<IEventDispatcher>(ContextKeys.CONTEXT_DISPATCHER);
            mediationBinder = injectionBinder.GetInstance<IMediationBinder>();
            ((ITriggerProvider)dispatcher).AddTriggerable((ITriggerable)commandBinder);
        }

        protected override void postBindings()
        {
            base.postBindings();
            var cached = _viewCache.ToArray();
            _viewCache.Clear();
            foreach (var view in cached)
            {
                if (IsLive(view)) mediationBinder.Trigger(MediationEvent.AWAKE, view);
            }
        }

        /// <summary>Dispatches ContextEvent.START on the context dispatcher (the start-up commands bind to it).</summary>
        public override void Launch()
        {
            dispatcher.Dispatch(ContextEvent.START);
        }

        public override void AddView(object view)
        {
            if (mediationBinder != null) mediationBinder.Trigger(MediationEvent.AWAKE, (IView)view);
            else _viewCache.Add((IView)view);
        }

        public override void RemoveView(object view)
        {
            if (_viewCache.Remove((IView)view)) return;
            if (mediationBinder != null) mediationBinder.Trigger(MediationEvent.DESTROYED, (IView)view);
        }

        /// <summary>Runs [Deconstruct] on the singletons created so far and drops the bindings.</summary>
        public override void OnRemove()
        {
            base.OnRemove();
            var binder = injectionBinder as InjectionBinder;
            if (binder != null) binder.UnbindAll();
        }

        private static bool IsLive(IView view)
        {
            return (UnityEngine.Object)(object)view != null;
        }
    }
}
