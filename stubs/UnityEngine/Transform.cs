// Stand-in for Unity's Transform and RectTransform: a parent/child tree where the world position is
// the parent's plus the local one (no rotation or scale in the sums).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform mParent;
        readonly List<Transform> mChildren = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        public Transform parent
        {
            get { return mParent; }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        internal List<Transform> Children
        {
            get { return mChildren; }
        }

        internal Transform Root
        {
            get { return mParent == null ? this : mParent.Root; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list, while Unity
            // throws a UnityException.
            return mChildren[index];
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (mParent != null)
            {
                mParent.mChildren.Remove(this);
            }
            mParent = newParent;
            if (mParent != null)
            {
                mParent.mChildren.Add(this);
            }
            // Only the position is kept. Unity would also adjust the local rotation and scale so
            // they stay the same in the world.
            if (worldPositionStays)
            {
                position = world;
            }
        }

        internal virtual void CopyTo(Transform copy)
        {
            copy.localPosition = localPosition;
            copy.localScale = localScale;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal)
            {
                sizeDelta.x = size;
            }
            else
            {
                sizeDelta.y = size;
            }
        }

        internal override void CopyTo(Transform copy)
        {
            base.CopyTo(copy);
            RectTransform rect = (RectTransform)copy;
            rect.anchoredPosition = anchoredPosition;
            rect.sizeDelta = sizeDelta;
        }
    }
}
