// Stand-in for StrangeIoC's dispatcher extension: IDispatcher, the EventDispatcher with its two callback shapes
// (EventCallback taking the IEvent, EmptyCallback taking nothing) and the trigger hook that lets the context's
// dispatcher run the command binder.
using System;
using System.Collections.Generic;

namespace strange.extensions.dispatcher.api
{
    public interface IDispatcher
    {
        void Dispatch(object eventType);
        void Dispatch(object eventType, object data);
    }

    /// <summary>Something a dispatcher triggers with every dispatched event (the command binder).</summary>
    public interface ITriggerable
    {
        bool Trigger(object key, object data);
    }

    public interface ITriggerProvider
    {
        void AddTriggerable(ITriggerable target);
        void RemoveTriggerable(ITriggerable target);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.api
{
    using strange.extensions.dispatcher.api;

    public delegate void EventCallback(IEvent payload);

    public delegate void EmptyCallback();

    public interface IEvent
    {
        object type { get; set; }
        object target { get; set; }
        object data { get; set; }
    }

    public interface IEventDispatcher : IDispatcher
    {
        void AddListener(object evt, EventCallback callback);
        void AddListener(object evt, EmptyCallback callback);
        void RemoveListener(object evt, EventCallback callback);
        void RemoveListener(object evt, EmptyCallback callback);
        bool HasListener(object evt, EventCallback callback);
        bool HasListener(object evt, EmptyCallback callback);
        void UpdateListener(bool toAdd, object evt, EventCallback callback);
        void UpdateListener(bool toAdd, object evt, EmptyCallback callback);
    }
}

namespace strange.extensions.dispatcher.eventdispatcher.impl
{
    using strange.extensions.dispatcher.api;
    using strange.extensions.dispatcher.eventdispatcher.api;

    public class TmEvent : IEvent
    {
        public object type { get; set; }
        public object target { get; set; }
        public object data { get; set; }

        public TmEvent() { }

        public TmEvent(object type, object target, object data)
        {
            this.type = type;
            this.target = target;
            this.data = data;
        }
    }

    public class EventDispatcher : IEventDispatcher, ITriggerProvider
    {
        private readonly Dictionary<object, List<Delegate>> _listeners = new Dictionary<object, List<Delegate>>();
        private readonly List<ITriggerable> _triggerClients = new List<ITriggerable>();

        public void Dispatch(object eventType) { Dispatch(eventType, null); }

        /// <summary>
        /// Triggers the triggerables (the command binder) first, then the listeners bound to the event type.
        /// Listeners added or removed while dispatching take effect from the next dispatch, except that a
        /// listener removed meanwhile is not called.
        /// </summary>
        public void Dispatch(object eventType, object data)
        {
            // This stub makes a new TmEvent for every dispatch, whereas StrangeIoC's
            // EventDispatcher takes its TmEvents from a pool and returns them after the dispatch
            // unless they are retained.
            IEvent evt = eventType as IEvent ?? new TmEvent(eventType, this, data);
            foreach (var client in _triggerClients.ToArray()) client.Trigger(evt.type, evt);

            List<Delegate> list;
            if (!_listeners.TryGetValue(evt.type, out list)) return;
            foreach (var callback in list.ToArray())
            {
                if (!list.Contains(callback)) continue;
                var withEvent = callback as EventCallback;
                if (withEvent != null) withEvent(evt);
                else ((EmptyCallback)callback)();
            }
        }

        public void AddListener(object evt, EventCallback callback) { Add(evt, callback); }

        public void AddListener(object evt, EmptyCallback callback) { Add(evt, callback); }

        public void RemoveListener(object evt, EventCallback callback) { Remove(evt, callback); }

        public void RemoveListener(object evt, EmptyCallback callback) { Remove(evt, callback); }

        public bool HasListener(object evt, EventCallback callback) { return Has(evt, callback); }

        public bool HasListener(object evt, EmptyCallback callback) { return Has(evt, callback); }

        public void UpdateListener(bool toAdd, object evt, EventCallback callback)
        {
            if (toAdd) Add(evt, callback);
            else Remove(evt, callback);
        }

        public void UpdateListener(bool toAdd, object evt, EmptyCallback callback)
        {
            if (toAdd) Add(evt, callback);
            else Remove(evt, callback);
        }

        public void AddTriggerable(ITriggerable target)
        {
            if (!_triggerClients.Contains(target)) _triggerClients.Add(target);
        }

        public void RemoveTriggerable(ITriggerable target) { _triggerClients.Remove(target); }

        private void Add(object evt, Delegate callback)
        {
            List<Delegate> list;
            if (!_listeners.TryGetValue(evt, out list)) _listeners[evt] = list = new List<Delegate>();
            // A callback is held once per event, however often it is added.
            if (!list.Contains(callback)) list.Add(callback);
        }

        private void Remove(object evt, Delegate callback)
        {
            List<Delegate> list;
            if (_listeners.TryGetValue(evt, out list)) list.Remove(callback);
        }

        private bool Has(object evt, Delegate callback)
        {
            List<Delegate> list;
            return _listeners.TryGetValue(evt, out list) && list.Contains(callback);
        }
    }
}
