// Stands in for UnityEngine.Events: UnityAction and UnityEvent (0-2 arguments). Runtime listeners are real; the
// persistent calls a scene or prefab would wire (a target object and a method name) are kept and invoked too.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		// A class, so that a copy of the event (Instantiate) points its calls at the copied objects.
		[Serializable]
		class PersistentCall
		{
			public Object Target;
			public string MethodName;
		}

		readonly List<PersistentCall> _persistent = new List<PersistentCall>();

		public int GetPersistentEventCount() => _persistent.Count;
		public Object GetPersistentTarget(int index) => _persistent[index].Target;
		public string GetPersistentMethodName(int index) => _persistent[index].MethodName;

		/// <summary>Wires a call as a scene would: the named method on the target, called on Invoke.</summary>
		public void AddPersistentListener(Object target, string methodName)
		{
			_persistent.Add(new PersistentCall { Target = target, MethodName = methodName });
		}

		public void RemoveAllPersistentListeners() { _persistent.Clear(); }

		protected void InvokePersistent(object[] args)
		{
			foreach (PersistentCall call in _persistent.ToArray())
			{
				if (call.Target == null) continue;
				// A method whose parameter count matches the event's arguments wins, else a
				// parameterless one. Unity instead binds each persistent call to one stored
				// signature, and that call may pass a fixed value set in the inspector; this stub
				// stores no arguments.
				MethodInfo method = FindMethod(call.Target.GetType(), call.MethodName, args.Length)
					?? FindMethod(call.Target.GetType(), call.MethodName, 0);
				if (method == null) continue;
				try
				{
					method.Invoke(call.Target, method.GetParameters().Length == 0 ? null : args);
				}
				catch (TargetInvocationException e) when (e.InnerException != null)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
		}

		static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			for (Type t = type; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount) return m;
			return null;
		}

		protected static void Run(Delegate[] calls, Action<Delegate> call)
		{
			foreach (Delegate d in calls) call(d);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] readonly List<UnityAction> _calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { _calls.Add(call); }
		/// <summary>
		/// List.Remove drops only the first equal listener; Unity removes every runtime call with
		/// the same target and method.
		/// </summary>
		public void RemoveListener(UnityAction call) { _calls.Remove(call); }
		public void RemoveAllListeners() { _calls.Clear(); }

		public void Invoke()
		{
			InvokePersistent(new object[0]);
			Run(_calls.ToArray(), d => ((UnityAction)d)());
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] readonly List<UnityAction<T0>> _calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { _calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { _calls.Remove(call); }
		public void RemoveAllListeners() { _calls.Clear(); }

		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			Run(_calls.ToArray(), d => ((UnityAction<T0>)d)(arg0));
		}
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		[NonSerialized] readonly List<UnityAction<T0, T1>> _calls = new List<UnityAction<T0, T1>>();

		public void AddListener(UnityAction<T0, T1> call) { _calls.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { _calls.Remove(call); }
		public void RemoveAllListeners() { _calls.Clear(); }

		public void Invoke(T0 arg0, T1 arg1)
		{
			InvokePersistent(new object[] { arg0, arg1 });
			Run(_calls.ToArray(), d => ((UnityAction<T0, T1>)d)(arg0, arg1));
		}
	}
}
