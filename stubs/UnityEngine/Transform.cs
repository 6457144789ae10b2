// Stand-in for UnityEngine.Transform and RectTransform: the object hierarchy with local and world
// position, rotation and scale, and the UI rectangle's size.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        [SerializeField]
        Vector3 localPositionValue;
        [SerializeField]
        Quaternion localRotationValue = Quaternion.identity;
        [SerializeField]
        Vector3 localScaleValue = Vector3.one;

        public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
        public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
        public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

        public Transform parent {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public Transform root {
            get {
                Transform t = this;
                while (t.parentValue != null) {
                    t = t.parentValue;
                }
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        /// <summary>Only a capacity hint in Unity; kept, with no effect.</summary>
        public int hierarchyCapacity { get; set; }

        public Vector3 lossyScale {
            get {
                Vector3 s = localScaleValue;
                return parentValue == null ? s : Vector3.Scale(parentValue.lossyScale, s);
            }
        }

        public Quaternion rotation {
            get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
            set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
        }

        public Vector3 position {
            get { return parentValue == null ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
            set { localPositionValue = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 TransformPoint(Vector3 local)
        {
            return position + rotation * Vector3.Scale(lossyScale, local);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (world - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void Rotate(float x, float y, float z)
        {
            localRotationValue = localRotationValue * Quaternion.Euler(x, y, z);
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (parentValue != null) {
                parentValue.children.Remove(this);
            } else {
                EngineHost.RemoveRoot(gameObject);
            }
            parentValue = p;
            if (p != null) {
                p.children.Add(this);
            } else {
                EngineHost.AddRoot(gameObject);
            }
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScaleValue = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            if (p != null && gameObject.activeInHierarchy && gameObject.InScene && EngineHost.building == 0) {
                EngineHost.AwakeTree(gameObject);
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// A root transform keeps its place here, unlike Unity, which reorders root objects in the
        /// scene.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
            if (parentValue != null) {
                List<Transform> list = parentValue.children;
                list.Remove(this);
                list.Insert(Mathf.Clamp(index, 0, list.Count), this);
            }
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        /// <summary>Finds a descendant by a path of child names, inactive children included.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/')) {
                Transform next = null;
                foreach (Transform child in t.children) {
                    if (child.name == part) {
                        next = child;
                        break;
                    }
                }
                if (next == null) {
                    return null;
                }
                t = next;
            }
            return t;
        }

        /// <summary>
        /// Enumerates a copy, so children added or removed during the loop don't change it, unlike
        /// Unity, which reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }

    public partial class RectTransform : Transform
    {
        [SerializeField]
        Vector2 sizeDeltaValue = new Vector2(100, 100);
        [SerializeField]
        Vector2 pivotValue = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get { return sizeDeltaValue; } set { sizeDeltaValue = value; } }

        public Vector2 pivot { get { return pivotValue; } set { pivotValue = value; } }

        public Vector2 anchoredPosition {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>The lower left corner relative to the parent's centre (anchors at the centre).</summary>
        public Vector2 offsetMin {
            get { return new Vector2(localPosition.x - sizeDeltaValue.x * pivotValue.x, localPosition.y - sizeDeltaValue.y * pivotValue.y); }
        }
    }
}
