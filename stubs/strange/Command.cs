// Stand-in for StrangeIoC's command extension: Command / EventCommand (Execute, Retain, Release, Cancel) and the
// event command binder (Bind(event).To<C>(), InSequence, Once, Unbind, ReactTo), which the context dispatcher
// triggers on every dispatch.
using System;
using System.Collections.Generic;
using strange.framework.api;

namespace strange.extensions.command.api
{
    public interface ICommand
    {
        bool retain { get; }
        bool cancelled { get; }
        void Execute();
        void Retain();
        void Release();
        void Cancel();
    }

    public interface ICommandBinding
    {
        object key { get; }
        bool isSequence { get; }
        bool isOneOff { get; }
        ICommandBinding To<T>();
        ICommandBinding To(Type commandType);
        ICommandBinding InSequence();
        ICommandBinding InParallel();
        ICommandBinding Once();
    }

    public interface ICommandBinder : IBinder
    {
        ICommandBinding Bind(object trigger);
        ICommandBinding GetBinding(object trigger);
        void ReactTo(object trigger);
        void ReactTo(object trigger, object data);
        void ReleaseCommand(ICommand command);
    }
}

namespace strange.extensions.command.impl
{
    using strange.extensions.command.api;
    using strange.extensions.context.api;
    using strange.extensions.dispatcher.api;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.dispatcher.eventdispatcher.impl;
    using strange.extensions.injector.api;

    public class Command : ICommand
    {
        [Inject]
        public ICommandBinder commandBinder { get; set; }

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        public bool retain { get; private set; }

        public bool cancelled { get; private set; }

        /// <summary>The sequence run this command is a step of (null when it runs on its own).</summary>
        internal EventCommandBinder.SequenceRun sequence;

        public virtual void Execute()
        {
            throw new InvalidOperationException("Command " + GetType().FullName + " must override Execute");
        }

        /// <summary>Keeps the command alive past Execute (and holds its sequence) until Release or Cancel.</summary>
        public virtual void Retain()
        {
            retain = true;
        }

        /// <summary>Ends the command; the next step of its sequence runs. Harmless once the command has ended.</summary>
        public virtual void Release()
        {
            retain = false;
            if (commandBinder != null) commandBinder.ReleaseCommand(this);
        }

        /// <summary>Ends the command and stops its sequence.</summary>
        public virtual void Cancel()
        {
            cancelled = true;
            if (commandBinder != null) commandBinder.ReleaseCommand(this);
        }
    }

    public class EventCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        /// <summary>The event that triggered this command (type, data, target).</summary>
        [Inject]
        public IEvent evt { get; set; }
    }

    public class CommandBinding : ICommandBinding
    {
        internal readonly List<Type> commands = new List<Type>();

        public CommandBinding(object key)
        {
            this.key = key;
        }

        public object key { get; private set; }
        public bool isSequence { get; private set; }
        public bool isOneOff { get; private set; }

        public ICommandBinding To<T>() { return To(typeof(T)); }

        public ICommandBinding To(Type commandType)
        {
            if (!commands.Contains(commandType)) commands.Add(commandType);
            return this;
        }

        public ICommandBinding InSequence()
        {
            isSequence = true;
            return this;
        }

        public ICommandBinding InParallel()
        {
            isSequence = false;
            return this;
        }

        public ICommandBinding Once()
        {
            isOneOff = true;
            return this;
        }
    }

    /// <summary>
    /// Runs the commands bound to an event: a new injected instance per run (with the triggering IEvent as evt).
    /// Parallel bindings run every command at once; a sequence runs the next command when the previous one ends
    /// (Execute returned without Retain, or Release later) and stops when one cancels. Bind on an event that is
    /// already bound adds to its binding.
    /// </summary>
    public class EventCommandBinder : ICommandBinder, ITriggerable
    {
        internal class SequenceRun
        {
            public Type[] Commands;
            public int Next;
            public IEvent Evt;
        }

        private readonly Dictionary<object, CommandBinding> _bindings = new Dictionary<object, CommandBinding>();
        // Commands that have not ended yet (retained ones are held here).
        private readonly HashSet<ICommand> _active = new HashSet<ICommand>();

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        public ICommandBinding Bind(object trigger)
        {
            CommandBinding binding;
            if (!_bindings.TryGetValue(trigger, out binding)) _bindings[trigger] = binding = new CommandBinding(trigger);
            return binding;
        }

        public ICommandBinding GetBinding(object trigger)
        {
            CommandBinding binding;
            return _bindings.TryGetValue(trigger, out binding) ? binding : null;
        }

        public void Unbind(object key)
        {
            _bindings.Remove(key);
        }

        public bool Trigger(object key, object data)
        {
            ReactTo(key, data);
            return true;
        }

        public void ReactTo(object trigger) { ReactTo(trigger, null); }

        public void ReactTo(object trigger, object data)
        {
            CommandBinding binding;
            if (!_bindings.TryGetValue(trigger, out binding)) return;
            if (binding.isOneOff) Unbind(trigger);
            IEvent evt = data as IEvent ?? new TmEvent(trigger, null, data);
            var commands = binding.commands.ToArray();
            if (binding.isSequence)
            {
                RunNext(new SequenceRun { Commands = commands, Evt = evt });
                return;
            }
            foreach (var type in commands) Run(type, evt, null);
        }

        public void ReleaseCommand(ICommand command)
        {
            if (command.retain && !command.cancelled) return;
            if (!_active.Remove(command)) return;
            var run = ((Command)command).sequence;
            if (run != null && !command.cancelled) RunNext(run);
        }

        private void RunNext(SequenceRun run)
        {
            if (run.Next >= run.Commands.Length) return;
            Run(run.Commands[run.Next++], run.Evt, run);
        }

        private void Run(Type type, IEvent evt, SequenceRun run)
        {
            var command = (Command)Activator.CreateInstance(type);
            var evtBinding = injectionBinder.Bind<IEvent>().ToValue(evt).ToInject(false);
            try
            {
                injectionBinder.injector.Inject(command);
            }
            finally
            {
                injectionBinder.Unbind(evtBinding);
            }
            command.sequence = run;
            _active.Add(command);
            command.Execute();
            if (!command.retain) ReleaseCommand(command);
        }
    }
}
