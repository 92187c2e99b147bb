// Stand-in for the Unity engine: transforms (positions add up the parent chain; rotation and scale stay out of positions).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Transform: each one keeps its parent and an ordered child list, and world
    /// position and rotation are worked out by walking up the parent chain.
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        private Vector3 localPositionValue;
        private Quaternion localRotationValue = Quaternion.identity;
        private Vector3 localScaleValue = Vector3.one;

        internal Transform()
        {
        }

        #region Hierarchy

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform)
            {
                return;
            }
            for (Transform t = newParent; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    Debug.LogError("A transform cannot be made a child of itself or its children");
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            DetachFromParent();
            AttachTo(newParent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
            EngineHost.HierarchyChanged(gameObject, wasActive);
        }

        internal void DetachFromParent()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
        }

        internal void AttachTo(Transform newParent)
        {
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
        }

        public void SetAsFirstSibling()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform.children.Insert(0, this);
            }
        }

        public void SetAsLastSibling()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform.children.Add(this);
            }
        }

        #endregion

        #region Placement

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPositionValue : parentTransform.position + localPositionValue; }
            set { localPositionValue = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = Quaternion.Euler(value.eulerAngles); }
        }

        public Quaternion rotation
        {
            get
            {
                // Rotations compose by adding Euler angles, not by multiplying quaternions as
                // Unity does.
                return parentTransform == null
                    ? localRotationValue
                    : Quaternion.Euler(parentTransform.rotation.eulerAngles + localRotationValue.eulerAngles);
            }
            set
            {
                localRotationValue = parentTransform == null
                    ? Quaternion.Euler(value.eulerAngles)
                    : Quaternion.Euler(value.eulerAngles - parentTransform.rotation.eulerAngles);
            }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>The red axis: the x axis turned by the z rotation.</summary>
        public Vector3 right
        {
            // Uses only the z angle, unlike Unity, where right follows the full rotation.
            get
            {
                float radians = rotation.eulerAngles.z * Mathf.Deg2Rad;
                return new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0f);
            }
        }

        /// <summary>Moves by the given offset in world space.</summary>
        public void Translate(Vector3 translation)
        {
            // Unity's one-argument Translate moves along the object's own axes by default, while
            // this one ignores rotation.
            position += translation;
        }

        #endregion
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
