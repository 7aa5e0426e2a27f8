// Stand-in for the Unity engine: Transform, the position, rotation and parent/children of a GameObject (no engine runs here).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Local position and rotation relative to the parent; world values are derived through the
    /// parent chain (no scale).
    /// </summary>
    public class Transform : Component
    {
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Transform _parent;
        readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 position
        {
            get { return (object)_parent == null ? _localPosition : _parent.position + _parent.rotation * _localPosition; }
            set { _localPosition = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
        }

        public Quaternion rotation
        {
            get { return (object)_parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = (object)_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        /// <summary>Setting the parent keeps the world position and rotation, as in the engine.</summary>
        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if ((object)newParent == (object)_parent)
                return;
            for (Transform t = newParent; (object)t != null; t = t._parent)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make '" + name + "' a child of its own child '" + newParent.name + "'.");
                    return;
                }
            }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Detach();
            if ((object)newParent != null)
                Attach(newParent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            EngineHost.ActivityChanged(gameObject, wasActive);
        }

        internal void Attach(Transform newParent)
        {
            _parent = newParent;
            newParent._children.Add(this);
        }

        internal void Detach()
        {
            if ((object)_parent != null)
                _parent._children.Remove(this);
            _parent = null;
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            // Out-of-range indexes throw ArgumentOutOfRangeException in this stub, while Unity
            // throws a UnityException with the same message.
            if (index < 0 || index >= _children.Count)
                throw new System.ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            return _children[index];
        }

        /// <summary>A direct child by name ("a/b" walks down), inactive ones included; null if none.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current._children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if ((object)next == null)
                    return null;
                current = next;
            }
            return current;
        }

        /// <summary>Turns the position and the rotation about the axis through point.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        /// <summary>Points forward at worldPosition, with up as close to worldUp as it can be.</summary>
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.magnitude > 1e-6f)
                rotation = Quaternion.LookRotation(direction, worldUp);
        }
    }
}
