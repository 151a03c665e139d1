// Stand-in for the Unity engine's Transform (not Unity): a node of the hierarchy whose world values
// compose the parents' position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a local position, rotation and scale per node and computes world values by walking up
    /// the parents on each read; writing a world value solves it back into local space.
    /// </summary>
    public class Transform : Component
    {
        internal Transform Parent;
        internal List<Transform> Children = new List<Transform>();
        internal Vector3 LocalPosition;
        internal Quaternion LocalRotation = Quaternion.identity;
        internal Vector3 LocalScale = Vector3.one;

        // Setting the parent keeps the world position, rotation and scale
        public Transform parent
        {
            get { return Parent; }
            set
            {
                Vector3 Position = position;
                Quaternion Rotation = rotation;
                Vector3 Scale = LossyScale;
                if (Parent != null)
                {
                    Parent.Children.Remove(this);
                }
                Parent = value;
                if (Parent != null)
                {
                    Parent.Children.Add(this);
                }
                position = Position;
                rotation = Rotation;
                LocalScale = Parent == null ? Scale : Divide(Scale, Parent.LossyScale);
            }
        }

        public int childCount
        {
            get { return Children.Count; }
        }

        public Transform GetChild(int Index)
        {
            return Children[Index];
        }

        // A direct child by name
        public Transform FindChild(string Name)
        {
            // A name with slashes is matched whole here, while Unity's Find treats it as a path
            // down the hierarchy.
            foreach (Transform Child in Children)
            {
                if (Child.name == Name)
                {
                    return Child;
                }
            }
            return null;
        }

        public Vector3 localPosition
        {
            get { return LocalPosition; }
            set { LocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return LocalScale; }
            set { LocalScale = value; }
        }

        internal Vector3 LossyScale
        {
            get { return Parent == null ? LocalScale : Multiply(Parent.LossyScale, LocalScale); }
        }

        public Vector3 position
        {
            get { return Parent == null ? LocalPosition : Parent.position + Parent.rotation * Multiply(Parent.LossyScale, LocalPosition); }
            set { LocalPosition = Parent == null ? value : Divide(Parent.rotation.Inverse() * (value - Parent.position), Parent.LossyScale); }
        }

        public Quaternion rotation
        {
            get { return Parent == null ? LocalRotation : Parent.rotation * LocalRotation; }
            set { LocalRotation = Parent == null ? value : Parent.rotation.Inverse() * value; }
        }

        // Turns in its own space
        public void Rotate(float X, float Y, float Z)
        {
            LocalRotation = LocalRotation * Quaternion.Euler(X, Y, Z);
        }

        // Moves in its own space
        public void Translate(Vector3 Translation)
        {
            position += rotation * Translation;
        }

        private static Vector3 Multiply(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x != 0 ? a.x / b.x : a.x, b.y != 0 ? a.y / b.y : a.y, b.z != 0 ? a.z / b.z : a.z);
        }
    }
}
