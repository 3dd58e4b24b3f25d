// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (engine not available here):
// the link to the GameObject, enabled with OnEnable/OnDisable, and the scripts' coroutines and
// Invoke calls, which the Engine runs.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        // Lifecycle: Awake done, OnEnable state last sent, Start done. Not copied by Instantiate.
        internal bool awoken, on, started;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }

        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Engine.Sync(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);

        /// <summary>
        /// A name that matches no parameterless method gives null here and starts nothing without
        /// logging, unlike Unity, which logs an error that the coroutine couldn't be started.
        /// </summary>
        public Coroutine StartCoroutine(string methodName) =>
            Engine.StartRoutine(this, Engine.Method(GetType(), methodName, 0)?.Invoke(this, null) as IEnumerator, methodName);

        public void StopCoroutine(string methodName) => Engine.StopRoutines(c => ReferenceEquals(c.owner, this) && c.name == methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopRoutines(c => ReferenceEquals(c.owner, this) && c.root == routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopRoutines(c => c == routine);
        public void StopAllCoroutines() => Engine.StopRoutines(c => ReferenceEquals(c.owner, this));

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke(string methodName = null) => Engine.CancelInvokes(this, methodName);
    }
}
