// Stand-in for the Unity engine (UnityEngine): Transform. A parent's position is added to a child's;
// a parent's turn and scale are not applied.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Quaternion localRotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }
        public Quaternion rotation { get => localRotation; set => localRotation = value; }

        /// <summary>Setting it keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        /// <summary>
        /// Matches direct children by exact name only; Unity's Find also takes slash-separated
        /// paths.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.name == childName && !c.gameObject.gone);

        /// <summary>
        /// Angles accumulate unwrapped; Unity reads eulerAngles back within 0 to 360.
        /// </summary>
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
