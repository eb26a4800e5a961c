// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: components forward lookups to their
// GameObject; MonoBehaviour runs coroutines and Invoke timers on the frame loop (EngineLoop).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;
        [NonSerialized] internal bool m_Awoken;

        public GameObject gameObject { get { return m_GameObject; } }

        public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }

        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return gameObject.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return gameObject.GetComponents(type); }
        public void GetComponents<T>(List<T> results) { gameObject.GetComponents(results); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { gameObject.GetComponentsInChildren(includeInactive, result); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return gameObject.GetComponentInParent(type); }
        public T[] GetComponentsInParent<T>() { return gameObject.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return gameObject.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
        public void BroadcastMessage(string methodName, object parameter = null) { gameObject.BroadcastMessage(methodName, parameter); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool m_Enabled = true;
        [NonSerialized] internal bool m_EnableCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                EngineLoop.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy && !m_GameObject.m_IsAsset; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_Destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy || m_GameObject.m_IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = EngineLoop.CallMessage(this, methodName, value) as IEnumerator;
            // A method that is not found, or that gives no IEnumerator, returns null with nothing
            // logged, whereas Unity logs an error saying the coroutine couldn't be started.
            if (routine == null) return null;
            var co = StartCoroutine(routine);
            if (co != null) co.m_MethodName = methodName;
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in m_Coroutines.ToArray())
                if (co.m_Root == routine) co.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var co in m_Coroutines.ToArray())
                if (co.m_MethodName == methodName) co.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var co in m_Coroutines.ToArray())
                if (co.m_InvokeName == null) co.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.StartCoroutine(this, InvokeRoutine(methodName, time, -1f), methodName);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.StartCoroutine(this, InvokeRoutine(methodName, time, repeatRate), methodName);
        }

        private IEnumerator InvokeRoutine(string methodName, float time, float repeatRate)
        {
            float at = Time.time + time;
            while (true)
            {
                while (Time.time < at) yield return null;
                if (isActiveAndEnabled || repeatRate < 0f) EngineLoop.CallMessage(this, methodName, null);
                if (repeatRate < 0f) yield break;
                at += repeatRate;
                yield return null;
            }
        }

        public void CancelInvoke()
        {
            foreach (var co in m_Coroutines.ToArray())
                if (co.m_InvokeName != null) co.Stop();
        }

        public void CancelInvoke(string methodName)
        {
            foreach (var co in m_Coroutines.ToArray())
                if (co.m_InvokeName == methodName) co.Stop();
        }

        public bool IsInvoking()
        {
            foreach (var co in m_Coroutines) if (co.m_InvokeName != null && !co.m_Done) return true;
            return false;
        }

        public bool IsInvoking(string methodName)
        {
            foreach (var co in m_Coroutines) if (co.m_InvokeName == methodName && !co.m_Done) return true;
            return false;
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
