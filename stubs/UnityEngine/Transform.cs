// Stand-in for Unity's Transform and RectTransform (not Unity): a hierarchy where a world
// position is the parent's world position plus the local one; rotation is kept as Euler angles.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Never combined with the parent's rotation, so it serves as both local and world
        /// rotation; in Unity the world rotation includes the parent's.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentT == null ? this : parentT.root; }
        }

        public Vector3 position
        {
            // The parent's rotation and scale are not applied here, while Unity rotates and scales
            // the local position by them.
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            if (parentT != null)
                parentT.children.Remove(this);
            parentT = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
                position = world;
            Host.ActivationChanged(gameObject, was);
        }

        /// <summary>
        /// Finds a child by name, or by a path of names joined with '/'.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null)
                    return null;
            }
            return current;
        }

        public Transform FindChild(string path)
        {
            return Find(path);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude < 1e-12f)
                return;
            float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            float pitch = -Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
            rotation = Quaternion.Euler(pitch, yaw, 0f);
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            position += rotation * new Vector3(x, y, z);
        }

        internal override void ResetClone()
        {
            children = new List<Transform>();
        }
    }

    public class RectTransform : Transform
    {
    }
}
