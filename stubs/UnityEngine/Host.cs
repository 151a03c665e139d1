// Stand-in for the Unity engine's player loop (not Unity): the small host-facing entry that player/
// and the tests use to load scenes, feed input and step frames. Lifecycle methods are called by
// reflection, private ones too, as Unity does.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private static List<GameObject> Objects = new List<GameObject>();
        private static List<Object> PendingDestroy = new List<Object>();
        private static List<Coroutine> Coroutines = new List<Coroutine>();
        private static Dictionary<int, System.Action> Scenes = new Dictionary<int, System.Action>();
        private static List<Touch> NextTouches = new List<Touch>();
        private static List<KeyCode> NextKeysUp = new List<KeyCode>();
        private static bool Loading;
        private static int Frame;

        internal static int PendingLevel = -1;

        public static string PrefsPath = "playerprefs.txt";
        public static TextWriter Output = System.Console.Out;
        public static bool QuitRequested { get; internal set; }
        public static int LoadedLevel { get; private set; }

        // Forgets every object, scene, input, layer and clock
        public static void Reset()
        {
            Objects.Clear();
            PendingDestroy.Clear();
            Coroutines.Clear();
            Scenes.Clear();
            NextTouches.Clear();
            NextKeysUp.Clear();
            LayerMask.Names.Clear();
            PlayerPrefs.Forget();
            Input.Touches = new Touch[0];
            Input.KeysUp.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            Application.targetFrameRate = -1;
            PendingLevel = -1;
            QuitRequested = false;
            Frame = 0;
            Seed(0);
        }

        public static void Seed(int Seed)
        {
            Random.Source = new System.Random(Seed);
        }

        public static void RegisterScene(int Level, System.Action Builder)
        {
            Scenes[Level] = Builder;
        }

        public static void AddLayer(string Name)
        {
            LayerMask.Names.Add(Name);
        }

        public static void AddClipEvent(Animator Target, string Trigger, float Time, string Function)
        {
            if (!Target.ClipEvents.ContainsKey(Trigger))
            {
                Target.ClipEvents[Trigger] = new List<KeyValuePair<float, string>>();
            }
            Target.ClipEvents[Trigger].Add(new KeyValuePair<float, string>(Time, Function));
        }

        public static string LastTrigger(Animator Target)
        {
            return Target.LastTrigger;
        }

        // Prefabs are assets: no lifecycle, not found in the scene
        public static void MakePrefab(GameObject Prefab)
        {
            Prefab.IsAsset = true;
            foreach (Transform Child in Prefab.transform.Children)
            {
                MakePrefab(Child.gameObject);
            }
        }

        public static void SetTouches(params Touch[] Touches)
        {
            NextTouches = new List<Touch>(Touches);
        }

        public static void SetKeysUp(params KeyCode[] Keys)
        {
            NextKeysUp = new List<KeyCode>(Keys);
        }

        // Every scene object goes, the level's builder runs, then its objects wake
        public static void LoadScene(int Level)
        {
            // Objects of the old scene are only flagged as destroyed. Unity calls OnDestroy on
            // them when a scene is replaced, but this stub does not.
            foreach (GameObject Each in Objects)
            {
                Each.Destroyed = true;
            }
            Objects.Clear();
            Coroutines.Clear();
            PendingDestroy.Clear();
            LoadedLevel = Level;
            Loading = true;
            Scenes[Level]();
            Loading = false;
            foreach (GameObject Each in Objects.ToArray())
            {
                foreach (Component Part in Each.Components.ToArray())
                {
                    Wake(Part);
                }
            }
        }

        // One frame: clock, Start, Update, coroutines, animation events, then destroys and a new level
        public static void Step(float DeltaTime)
        {
            Frame++;
            Time.deltaTime = DeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.Touches = NextTouches.ToArray();
            Input.KeysUp = NextKeysUp;
            NextTouches = new List<Touch>();
            NextKeysUp = new List<KeyCode>();

            Behaviour[] Live = FindAll<Behaviour>();
            foreach (Behaviour Each in Live)
            {
                if (Each.IsAlive && Each.enabled && Each.Awoken && !Each.Started && Each.gameObject.ActiveInHierarchy)
                {
                    Each.Started = true;
                    Call(Each, "Start");
                }
            }
            foreach (Behaviour Each in Live)
            {
                if (Each.IsAlive && Each.enabled && Each.Started && Each.gameObject.ActiveInHierarchy)
                {
                    Call(Each, "Update");
                }
            }
            foreach (Coroutine Each in Coroutines.ToArray())
            {
                if (Each.StartFrame < Frame && Time.time >= Each.ResumeAt && Coroutines.Contains(Each))
                {
                    Resume(Each);
                }
            }
            FireAnimationEvents();

            foreach (Object Each in PendingDestroy.ToArray())
            {
                Remove(Each);
            }
            PendingDestroy.Clear();
            Coroutines.RemoveAll(Each => !Each.Owner.IsAlive || !Each.Owner.gameObject.ActiveInHierarchy);
            if (PendingLevel >= 0)
            {
                int Level = PendingLevel;
                PendingLevel = -1;
                LoadScene(Level);
            }
        }

        private static void FireAnimationEvents()
        {
            bool Fired = true;
            while (Fired)
            {
                Fired = false;
                foreach (Animator Each in FindAll<Animator>())
                {
                    for (int Index = 0; Index < Each.Pending.Count; Index++)
                    {
                        if (Each.Pending[Index].Key <= Time.time)
                        {
                            string Function = Each.Pending[Index].Value;
                            Each.Pending.RemoveAt(Index);
                            Each.gameObject.SendMessage(Function);
                            Fired = true;
                            break;
                        }
                    }
                }
            }
        }

        // Live scene components of that type, or GameObjects, in active objects only
        public static T[] FindAll<T>() where T : Object
        {
            return new List<T>(Live<T>()).ToArray();
        }

        // The same, one at a time, so that a search can stop at the first
        internal static IEnumerable<T> Live<T>() where T : Object
        {
            foreach (GameObject Each in Objects)
            {
                if (Each.IsAsset || Each.Destroyed || !Each.ActiveInHierarchy)
                {
                    continue;
                }
                if (Each is T)
                {
                    yield return Each as T;
                }
                foreach (Component Part in Each.Components)
                {
                    if (Part is T && Part.IsAlive)
                    {
                        yield return Part as T;
                    }
                }
            }
        }

        internal static void Register(GameObject NewObject)
        {
            Objects.Add(NewObject);
        }

        // Awake and OnEnable, once the object lives in an active scene hierarchy
        internal static void Wake(Component Part)
        {
            Behaviour Script = Part as Behaviour;
            if (Script == null || Script.Awoken || Loading || Part.gameObject.IsAsset || !Part.gameObject.ActiveInHierarchy)
            {
                return;
            }
            Script.Awoken = true;
            Call(Script, "Awake");
            if (Script.enabled)
            {
                Call(Script, "OnEnable");
            }
        }

        // After SetActive: wakes or re-enables what came to life, stops the coroutines of what went
        internal static void Activate(GameObject Target)
        {
            if (!Target.ActiveInHierarchy)
            {
                // Deactivation here only stops the coroutines of objects that are no longer active
                // in the hierarchy. Unity also calls OnDisable on each enabled script that goes
                // inactive, but this stub never calls OnDisable.
                Coroutines.RemoveAll(Each => !Each.Owner.gameObject.ActiveInHierarchy);
                return;
            }
            foreach (Behaviour Each in Target.GetComponentsInChildren<Behaviour>())
            {
                if (Each.Awoken && Each.enabled && !Loading)
                {
                    Call(Each, "OnEnable");
                }
                Wake(Each);
            }
        }

        internal static MethodInfo FindMethod(System.Type Type, string Name)
        {
            for (; Type != null; Type = Type.BaseType)
            {
                MethodInfo Method = Type.GetMethod(Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (Method != null)
                {
                    return Method;
                }
            }
            return null;
        }

        internal static void Call(Behaviour Script, string Name)
        {
            if (Script is MonoBehaviour)
            {
                MethodInfo Method = FindMethod(Script.GetType(), Name);
                if (Method != null)
                {
                    Method.Invoke(Script, null);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour Owner, IEnumerator Routine)
        {
            Coroutine Started = new Coroutine();
            Started.Owner = Owner;
            Started.Routine = Routine;
            Started.StartFrame = Frame;
            Coroutines.Add(Started);
            Resume(Started);
            return Started;
        }

        internal static void StopCoroutine(IEnumerator Routine)
        {
            Coroutines.RemoveAll(Each => Each.Routine == Routine);
        }

        // Runs to the next yield: null waits a frame, WaitForSeconds counts scaled time
        private static void Resume(Coroutine Running)
        {
            if (!Running.Routine.MoveNext())
            {
                Coroutines.Remove(Running);
                return;
            }
            // Any yielded value other than WaitForSeconds, such as a nested IEnumerator, is
            // treated here as a one-frame wait. A yielded IEnumerator is never run, unlike Unity,
            // which runs it and waits until it ends.
            WaitForSeconds Wait = Running.Routine.Current as WaitForSeconds;
            Running.ResumeAt = Wait != null ? Time.time + Wait.Seconds : 0;
        }

        internal static void Destroy(Object Target)
        {
            if (Target != null)
            {
                PendingDestroy.Add(Target);
            }
        }

        /// <summary>
        /// Removal here only marks the object and its children destroyed and unlinks it from its
        /// parent or owner. Unity calls OnDisable and OnDestroy on the scripts of a destroyed
        /// object, but this stub calls neither.
        /// </summary>
        private static void Remove(Object Target)
        {
            GameObject Obj = Target as GameObject;
            if (Obj == null)
            {
                Target.Destroyed = true;
                ((Component)Target).Owner.Components.Remove((Component)Target);
                return;
            }
            if (Obj.transform.Parent != null)
            {
                Obj.transform.Parent.Children.Remove(Obj.transform);
            }
            MarkDestroyed(Obj);
        }

        private static void MarkDestroyed(GameObject Obj)
        {
            Obj.Destroyed = true;
            Objects.Remove(Obj);
            foreach (Transform Child in Obj.transform.Children)
            {
                MarkDestroyed(Child.gameObject);
            }
        }

        // A deep copy of the hierarchy; references inside it point at the copies
        internal static Object Instantiate(Object Original, Vector3 Position, Quaternion Rotation)
        {
            GameObject Source = Original as GameObject ?? ((Component)Original).gameObject;
            Dictionary<Object, Object> Copies = new Dictionary<Object, Object>();
            GameObject Copy = CopyHierarchy(Source, Copies);
            foreach (KeyValuePair<Object, Object> Pair in Copies)
            {
                if (Pair.Key is Component && !(Pair.Key is Transform))
                {
                    CopyFields(Pair.Key, Pair.Value, Copies);
                }
            }
            Copy.name = Source.name + "(Clone)";
            Copy.transform.LocalPosition = Position;
            Copy.transform.LocalRotation = Rotation;
            foreach (Component Part in Copy.GetComponentsInChildren<Component>())
            {
                Wake(Part);
            }
            return Copies[Original];
        }

        private static GameObject CopyHierarchy(GameObject Source, Dictionary<Object, Object> Copies)
        {
            GameObject Copy = new GameObject(Source.name);
            Copy.layer = Source.layer;
            Copy.Active = Source.Active;
            Copy.transform.LocalPosition = Source.transform.LocalPosition;
            Copy.transform.LocalRotation = Source.transform.LocalRotation;
            Copy.transform.LocalScale = Source.transform.LocalScale;
            Copies[Source] = Copy;
            Copies[Source.transform] = Copy.transform;
            foreach (Component Part in Source.Components)
            {
                if (!(Part is Transform))
                {
                    Component PartCopy = (Component)System.Activator.CreateInstance(Part.GetType(), true);
                    PartCopy.Owner = Copy;
                    Copy.Components.Add(PartCopy);
                    Copies[Part] = PartCopy;
                }
            }
            foreach (Transform Child in Source.transform.Children)
            {
                GameObject ChildCopy = CopyHierarchy(Child.gameObject, Copies);
                ChildCopy.transform.Parent = Copy.transform;
                Copy.transform.Children.Add(ChildCopy.transform);
            }
            return Copy;
        }

        private static void CopyFields(Object Source, Object Copy, Dictionary<Object, Object> Copies)
        {
            for (System.Type Type = Source.GetType(); Type != typeof(Behaviour) && Type != typeof(Component); Type = Type.BaseType)
            {
                // This copies every instance field, private and non-serialized ones included.
                // Unity's Instantiate carries over only serialized fields and leaves the others at
                // their defaults, so clones here can keep state that clones in Unity would lose.
                foreach (FieldInfo Field in Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object Value = Field.GetValue(Source);
                    Object Reference = Value as Object;
                    if ((object)Reference != null && Copies.ContainsKey(Reference))
                    {
                        Value = Copies[Reference];
                    }
                    Field.SetValue(Copy, Value);
                }
            }
            if (Source is Behaviour)
            {
                ((Behaviour)Copy).enabled = ((Behaviour)Source).enabled;
            }
        }
    }
}
