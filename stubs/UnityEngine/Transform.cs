// A plain stand-in for the Unity engine's API: a transform with a parent, children, a position,
// a scale and a turn about y, written from the game's calls; it is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        /// <summary>
        /// The turn about y in degrees, relative to the parent.
        /// </summary>
        internal float _localYaw;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        public Transform parent { get { return _parent; } }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            float yaw = Yaw;
            _parent?._children.Remove(this);
            _parent = parent;
            _parent?._children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                _localYaw = yaw - ParentYaw;
            }
        }

        private float ParentYaw { get { return _parent == null ? 0 : _parent.Yaw; } }
        private float Yaw { get { return ParentYaw + _localYaw; } }
        private Vector3 LossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.LossyScale, localScale); } }

        /// <summary>
        /// A child follows its parent's position, turn and scale.
        /// </summary>
        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + Turn(_parent.Yaw, Vector3.Scale(_parent.LossyScale, localPosition)); }
            set
            {
                if (_parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 scaled = Turn(-_parent.Yaw, value - _parent.position);
                Vector3 scale = _parent.LossyScale;
                localPosition = new Vector3(scaled.x / scale.x, scaled.y / scale.y, scaled.z / scale.z);
            }
        }

        public Vector3 forward
        {
            get { return Turn(Yaw, new Vector3(0, 0, 1)); }
            set { _localYaw = (float)(Math.Atan2(value.x, value.z) * 180 / Math.PI) - ParentYaw; }
        }

        public Vector3 right
        {
            get { return Turn(Yaw, new Vector3(1, 0, 0)); }
            set { _localYaw = (float)(Math.Atan2(-value.z, value.x) * 180 / Math.PI) - ParentYaw; }
        }

        private static Vector3 Turn(float degrees, Vector3 v)
        {
            double a = degrees * Math.PI / 180;
            return new Vector3((float)(v.x * Math.Cos(a) + v.z * Math.Sin(a)), v.y, (float)(-v.x * Math.Sin(a) + v.z * Math.Cos(a)));
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }
    }
}
