// Plain stand-in for Unity's Transform: position, rotation (Euler angles in Unity's Z, X, Y order,
// read back in [0, 360)) and scale, local and in world space, and the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 euler;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 localEulerAngles
        {
            get => euler;
            set => euler = new Vector3(Rotation.Angle(value.x), Rotation.Angle(value.y), Rotation.Angle(value.z));
        }

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        internal double[] rotation => parent == null ? Rotation.FromEuler(euler) : Rotation.Multiply(parent.rotation, Rotation.FromEuler(euler));

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Rotation.Apply(parent.rotation, Vector3.Scale(parent.lossyScale, localPosition));
            set => localPosition = parent == null ? value : Vector3.Divide(Rotation.Apply(Rotation.Transpose(parent.rotation), value - parent.position), parent.lossyScale);
        }

        public Vector3 eulerAngles
        {
            get => parent == null ? euler : Rotation.ToEuler(rotation);
            set => localEulerAngles = parent == null ? value : Rotation.ToEuler(Rotation.Multiply(Rotation.Transpose(parent.rotation), Rotation.FromEuler(value)));
        }

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException, where Unity throws
        /// a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Matches only a direct child by exact name and gives null otherwise, while Unity's
        /// FindChild also follows a path such as a/b through grandchildren.
        /// </summary>
        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        internal List<Transform> Children => children;

        // The object keeps its place, turn and size in the world, as Unity's SetParent does.
        public void SetParent(Transform newParent)
        {
            var (p, r, s) = (position, rotation, lossyScale);
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = p;
            localEulerAngles = Rotation.ToEuler(newParent == null ? r : Rotation.Multiply(Rotation.Transpose(newParent.rotation), r));
            localScale = newParent == null ? s : Vector3.Divide(s, newParent.lossyScale);
            Engine.Refresh(gameObject);
        }

        public void Translate(Vector3 translation) => position += TransformDirection(translation);
        public void Rotate(Vector3 eulers) => localEulerAngles = Rotation.ToEuler(Rotation.Multiply(Rotation.FromEuler(euler), Rotation.FromEuler(eulers)));
        public Vector3 TransformDirection(Vector3 direction) => Rotation.Apply(rotation, direction);
    }

    // Rotation matrices, row-major, for Euler angles applied about Z, then X, then Y.
    static class Rotation
    {
        const double Rad = Math.PI / 180;

        public static float Angle(double a)
        {
            var f = (float)(a % 360);
            if (f < 0) f += 360;
            return f >= 360 ? 0 : f;
        }

        public static double[] FromEuler(Vector3 e)
        {
            double cx = Math.Cos(e.x * Rad), sx = Math.Sin(e.x * Rad);
            double cy = Math.Cos(e.y * Rad), sy = Math.Sin(e.y * Rad);
            double cz = Math.Cos(e.z * Rad), sz = Math.Sin(e.z * Rad);
            return new[]
            {
                cy * cz + sy * sx * sz, -cy * sz + sy * sx * cz, sy * cx,
                cx * sz, cx * cz, -sx,
                -sy * cz + cy * sx * sz, sy * sz + cy * sx * cz, cy * cx,
            };
        }

        public static Vector3 ToEuler(double[] m)
        {
            double x = Math.Asin(Math.Clamp(-m[5], -1, 1)), y, z;
            if (Math.Abs(m[5]) < 0.999999)
            {
                y = Math.Atan2(m[2], m[8]);
                z = Math.Atan2(m[3], m[4]);
            }
            else
            {
                y = Math.Atan2(-m[6], m[0]);
                z = 0;
            }
            return new Vector3(Angle(x / Rad), Angle(y / Rad), Angle(z / Rad));
        }

        public static double[] Multiply(double[] a, double[] b)
        {
            var r = new double[9];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    r[i * 3 + j] = a[i * 3] * b[j] + a[i * 3 + 1] * b[3 + j] + a[i * 3 + 2] * b[6 + j];
            return r;
        }

        public static double[] Transpose(double[] m) => new[] { m[0], m[3], m[6], m[1], m[4], m[7], m[2], m[5], m[8] };

        public static Vector3 Apply(double[] m, Vector3 v) => new Vector3(
            (float)(m[0] * v.x + m[1] * v.y + m[2] * v.z),
            (float)(m[3] * v.x + m[4] * v.y + m[5] * v.z),
            (float)(m[6] * v.x + m[7] * v.y + m[8] * v.z));
    }
}
