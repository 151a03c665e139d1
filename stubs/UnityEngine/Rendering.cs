// Stand-in for the Unity engine's render, sound and animation side (not Unity): plain data, no
// drawing and no sound device. A sound writes one line to Host.Output; an Animator calls the clip
// events that the host declared for a trigger.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds Unity's render, text, sound and animation types as plain fields; the Animator queues
    /// each trigger's clip events in Pending with absolute times.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
        public Texture(int Width, int Height)
        {
            width = Width;
            height = Height;
        }

        public int width { get; private set; }
        public int height { get; private set; }
    }

    public class Material : Object
    {
        private Dictionary<string, float> Floats = new Dictionary<string, float>();
        private Dictionary<string, Color> Colors = new Dictionary<string, Color>();

        public Color color;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = new Vector2(1, 1);

        public void SetFloat(string PropertyName, float Value)
        {
            Floats[PropertyName] = Value;
        }

        public float GetFloat(string PropertyName)
        {
            float Value;
            return Floats.TryGetValue(PropertyName, out Value) ? Value : 0;
        }

        public void SetColor(string PropertyName, Color Value)
        {
            // Colors is a table of its own here, so SetColor with "_Color" leaves color unchanged,
            // while in Unity color is that very property.
            Colors[PropertyName] = Value;
        }
    }

    public class Mesh : Object
    {
        public Vector2[] uv = new Vector2[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] Positions = new Vector3[2];

        public void SetPosition(int Index, Vector3 Position)
        {
            Positions[Index] = Position;
        }
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth;
        public float endWidth;
    }

    public class GUIText : Behaviour
    {
        public string text;
        public Material material;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip Clip)
        {
            Host.Output.WriteLine("sound: " + Clip.name);
        }
    }

    public class Animator : Behaviour
    {
        internal List<KeyValuePair<float, string>> Pending = new List<KeyValuePair<float, string>>();
        internal Dictionary<string, List<KeyValuePair<float, string>>> ClipEvents = new Dictionary<string, List<KeyValuePair<float, string>>>();
        internal string LastTrigger;

        // Schedules the trigger's clip events at their times after now, in scaled time
        public void SetTrigger(string Name)
        {
            LastTrigger = Name;
            List<KeyValuePair<float, string>> Events;
            if (ClipEvents.TryGetValue(Name, out Events))
            {
                foreach (KeyValuePair<float, string> Event in Events)
                {
                    Pending.Add(new KeyValuePair<float, string>(Time.time + Event.Key, Event.Value));
                }
            }
        }
    }
}
