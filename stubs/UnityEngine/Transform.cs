// Stand-in for the engine's Transform and RectTransform: hierarchy, sibling order, and a pose whose
// world position, rotation and scale follow the parent chain. Rotations hand on to System.Numerics.
using System;
using System.Collections.Generic;
using Q = System.Numerics.Quaternion;
using V = System.Numerics.Vector3;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Q localRotation = Q.Identity;

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        /// <summary>
        /// Keeps localPosition, rotation and scale, so the world pose follows the new parent;
        /// Unity's one-argument SetParent keeps the world pose instead (worldPositionStays is
        /// true).
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// A root gives 0 here; Unity gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parent is null ? 0 : parent.children.IndexOf(this);

        internal Q rotation => parent is null ? localRotation : parent.rotation * localRotation;
        private V lossyScale => parent is null ? (V)localScale : parent.lossyScale * (V)localScale;

        public Vector3 position
        {
            get => parent is null ? localPosition : (Vector3)((V)parent.position + V.Transform(parent.lossyScale * (V)localPosition, parent.rotation));
            set => localPosition = parent is null ? value : (Vector3)(V.Transform((V)value - (V)parent.position, Q.Inverse(parent.rotation)) / parent.lossyScale);
        }

        // Euler angles in the engine's order: Z first, then X, then Y.
        public Vector3 eulerAngles
        {
            get
            {
                V forward = V.Transform(V.UnitZ, rotation), right = V.Transform(V.UnitX, rotation), up = V.Transform(V.UnitY, rotation);
                float x = MathF.Asin(Math.Clamp(-forward.Y, -1f, 1f));
                bool straight = MathF.Abs(forward.Y) > 0.9999f;
                float y = straight ? MathF.Atan2(-right.Z, right.X) : MathF.Atan2(forward.X, forward.Z);
                float z = straight ? 0f : MathF.Atan2(right.Y, up.Y);
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
            set
            {
                var world = Axis(V.UnitY, value.y) * Axis(V.UnitX, value.x) * Axis(V.UnitZ, value.z);
                localRotation = parent is null ? world : Q.Inverse(parent.rotation) * world;
            }
        }

        public void Rotate(Vector3 axis, float angle) => localRotation *= Axis(V.Normalize((V)axis), angle);

        public void LookAt(Vector3 worldPosition)
        {
            var forward = V.Normalize((V)worldPosition - (V)position);
            eulerAngles = new Vector3(Degrees(MathF.Asin(-forward.Y)), Degrees(MathF.Atan2(forward.X, forward.Z)), 0);
        }

        private static Q Axis(V axis, float degrees) => Q.CreateFromAxisAngle(axis, degrees * MathF.PI / 180f);

        private static float Degrees(float radians)
        {
            float degrees = radians * 180f / MathF.PI % 360f;
            degrees = degrees < -0.0005f ? degrees + 360f : Math.Abs(degrees);
            return degrees > 359.9995f ? 0f : degrees;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
