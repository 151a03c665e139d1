// Stand-in for the Unity engine's object model (not Unity): objects, components and behaviours,
// with only the members the game calls. Host.cs runs their lifecycle.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's objects, game objects, components, behaviours and coroutines, handing
    /// creation, destruction, waking, activation and coroutine running to Host; lookups skip
    /// destroyed objects through IsAlive.
    /// </summary>
    public class Object
    {
        private string ObjectName;
        internal bool Destroyed;

        public virtual string name
        {
            get { return ObjectName; }
            set { ObjectName = value; }
        }

        // A destroyed object is gone for good
        internal virtual bool IsAlive
        {
            get { return !Destroyed; }
        }

        // A destroyed object compares equal to null, as in Unity
        public static bool operator ==(Object a, Object b)
        {
            bool ANull = (object)a == null || !a.IsAlive;
            bool BNull = (object)b == null || !b.IsAlive;
            return ANull || BNull ? ANull && BNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object Other)
        {
            return ReferenceEquals(this, Other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Returns the bare name here, while Unity's ToString adds the type in brackets, as in
            // "Cube (UnityEngine.GameObject)".
            return name;
        }

        // Takes effect at the end of the frame
        public static void Destroy(Object o)
        {
            Host.Destroy(o);
        }

        public static Object Instantiate(Object Original, Vector3 Position, Quaternion Rotation)
        {
            return Host.Instantiate(Original, Position, Rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T Found in Host.Live<T>())
            {
                return Found;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> Components = new List<Component>();
        internal bool Active = true;
        internal bool IsAsset;
        private Transform OwnTransform;

        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            OwnTransform = new Transform();
            OwnTransform.Owner = this;
            Components.Add(OwnTransform);
            Host.Register(this);
        }

        public Transform transform
        {
            get { return OwnTransform; }
        }

        public bool activeSelf
        {
            get { return Active; }
        }

        internal bool ActiveInHierarchy
        {
            get { return Active && (OwnTransform.Parent == null || OwnTransform.Parent.gameObject.ActiveInHierarchy); }
        }

        public void SetActive(bool Value)
        {
            if (Active != Value)
            {
                Active = Value;
                Host.Activate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T NewComponent = (T)System.Activator.CreateInstance(typeof(T), true);
            NewComponent.Owner = this;
            Components.Add(NewComponent);
            Host.Wake(NewComponent);
            return NewComponent;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component Each in Components)
            {
                if (Each is T && Each.IsAlive)
                {
                    return (T)Each;
                }
            }
            return null;
        }

        // Depth first, the object itself first, active objects only
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> Found = new List<T>();
            Collect(this, Found);
            return Found.ToArray();
        }

        private static void Collect<T>(GameObject Obj, List<T> Found) where T : Component
        {
            if (!Obj.Active)
            {
                return;
            }
            foreach (Component Each in Obj.Components)
            {
                if (Each is T && Each.IsAlive)
                {
                    Found.Add((T)Each);
                }
            }
            foreach (Transform Child in Obj.transform.Children)
            {
                Collect(Child.gameObject, Found);
            }
        }

        public static GameObject Find(string Name)
        {
            foreach (GameObject Each in Host.Live<GameObject>())
            {
                if (Each.name == Name)
                {
                    return Each;
                }
            }
            return null;
        }

        // Calls the method of that name on every behaviour of the object, private ones too
        public void SendMessage(string MethodName)
        {
            // A method name that no behaviour has is skipped silently here, while Unity's
            // SendMessage by default logs an error when there is no receiver.
            foreach (Component Each in Components.ToArray())
            {
                MethodInfo Method = Host.FindMethod(Each.GetType(), MethodName);
                if (Each is MonoBehaviour && Method != null)
                {
                    Method.Invoke(Each, null);
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject Owner;

        public GameObject gameObject
        {
            get { return Owner; }
        }

        public Transform transform
        {
            get { return Owner.transform; }
        }

        public override string name
        {
            get { return Owner.name; }
            set { Owner.name = value; }
        }

        internal override bool IsAlive
        {
            get { return !Destroyed && !Owner.Destroyed; }
        }

        public T GetComponent<T>() where T : Component
        {
            return Owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] Found = Owner.GetComponentsInChildren<T>();
            return Found.Length > 0 ? Found[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return Owner.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool IsEnabled = true;
        internal bool Awoken;
        internal bool Started;

        public bool enabled
        {
            get { return IsEnabled; }
            set
            {
                bool Was = IsEnabled;
                IsEnabled = value;
                // Turning a behaviour off calls nothing here, unlike Unity, which calls OnDisable.
                if (value && !Was && Awoken && Owner.ActiveInHierarchy)
                {
                    Host.Call(this, "OnEnable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator Routine)
        {
            return Host.StartCoroutine(this, Routine);
        }

        // Starts the IEnumerator method of that name, private ones too
        public Coroutine StartCoroutine(string MethodName)
        {
            return StartCoroutine((IEnumerator)Host.FindMethod(GetType(), MethodName).Invoke(this, null));
        }

        public void StopCoroutine(IEnumerator Routine)
        {
            Host.StopCoroutine(Routine);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal float ResumeAt;
        internal int StartFrame;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float Seconds;

        public WaitForSeconds(float Seconds)
        {
            this.Seconds = Seconds;
        }
    }
}
