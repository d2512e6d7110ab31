// Stand-in for the Unity engine (UnityEngine.dll): Transform, with Unity's hierarchy rules (world position,
// Euler rotation in Z-X-Y order and scale composed through the parents) and Space for Translate.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentInternal;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Vector3 _localEuler;
        Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Vector3 localEulerAngles { get { return _localEuler; } set { _localEuler = normalize(value); } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Transform parent
        {
            get { return parentInternal; }
            set { SetParent(value, true); }
        }

        void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position, euler = eulerAngles, scale = lossyScale;
            if (parentInternal != null)
                parentInternal.children.Remove(this);
            parentInternal = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = euler;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                _localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            if (newParent != null && gameObject.active)
                Engine.TryAwake(gameObject);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentInternal != null)
                    t = t.parentInternal;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                    if (child.name == part && !child.destroyed)
                    {
                        next = child;
                        break;
                    }
                if (next == null)
                    return null;
                current = next;
            }
            return current;
        }
        public Transform FindChild(string name) { return Find(name); }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        // world matrix: rotation-scale part m (3x3, row major) and translation t
        struct Affine
        {
            public float[,] m;
            public Vector3 t;
            public Vector3 Apply(Vector3 v) { return Rotate(m, v) + t; }
        }

        static Vector3 Rotate(float[,] m, Vector3 v)
        {
            return new Vector3(m[0, 0] * v.x + m[0, 1] * v.y + m[0, 2] * v.z,
                               m[1, 0] * v.x + m[1, 1] * v.y + m[1, 2] * v.z,
                               m[2, 0] * v.x + m[2, 1] * v.y + m[2, 2] * v.z);
        }

        static float[,] Mul(float[,] a, float[,] b)
        {
            float[,] r = new float[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j];
            return r;
        }

        static float[,] Transpose(float[,] a)
        {
            float[,] r = new float[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    r[i, j] = a[j, i];
            return r;
        }

        static float[,] Invert(float[,] m)
        {
            float det = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1]) - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0]) + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
            float[,] r = new float[3, 3];
            if (det == 0)
                return r;
            r[0, 0] = (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1]) / det;
            r[0, 1] = (m[0, 2] * m[2, 1] - m[0, 1] * m[2, 2]) / det;
            r[0, 2] = (m[0, 1] * m[1, 2] - m[0, 2] * m[1, 1]) / det;
            r[1, 0] = (m[1, 2] * m[2, 0] - m[1, 0] * m[2, 2]) / det;
            r[1, 1] = (m[0, 0] * m[2, 2] - m[0, 2] * m[2, 0]) / det;
            r[1, 2] = (m[0, 2] * m[1, 0] - m[0, 0] * m[1, 2]) / det;
            r[2, 0] = (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]) / det;
            r[2, 1] = (m[0, 1] * m[2, 0] - m[0, 0] * m[2, 1]) / det;
            r[2, 2] = (m[0, 0] * m[1, 1] - m[0, 1] * m[1, 0]) / det;
            return r;
        }

        // Unity applies Z, then X, then Y: R = Ry * Rx * Rz
        static float[,] Euler(Vector3 e)
        {
            float a = e.x * Mathf.Deg2Rad, b = e.y * Mathf.Deg2Rad, c = e.z * Mathf.Deg2Rad;
            float sa = (float)Math.Sin(a), ca = (float)Math.Cos(a), sb = (float)Math.Sin(b), cb = (float)Math.Cos(b), sc = (float)Math.Sin(c), cc = (float)Math.Cos(c);
            return new float[,]
            {
                { cb * cc + sb * sa * sc, -cb * sc + sb * sa * cc, sb * ca },
                { ca * sc, ca * cc, -sa },
                { -sb * cc + cb * sa * sc, sb * sc + cb * sa * cc, cb * ca }
            };
        }

        static Vector3 ToEuler(float[,] m)
        {
            float sa = Mathf.Clamp(-m[1, 2], -1, 1);
            float a = (float)Math.Asin(sa), b, c;
            if (Math.Abs(Math.Cos(a)) > 1E-06)
            {
                b = (float)Math.Atan2(m[0, 2], m[2, 2]);
                c = (float)Math.Atan2(m[1, 0], m[1, 1]);
            }
            else
            {
                b = (float)Math.Atan2(-m[2, 0], m[0, 0]);
                c = 0;
            }
            return normalize(new Vector3(a, b, c) * Mathf.Rad2Deg);
        }

        static Vector3 normalize(Vector3 e)
        {
            return new Vector3(wrap(e.x), wrap(e.y), wrap(e.z));
        }

        static float wrap(float angle)
        {
            angle %= 360f;
            if (angle < 0)
                angle += 360f;
            if (Math.Abs(angle) < 1E-4f || Math.Abs(angle - 360f) < 1E-4f)
                return 0;
            return angle;
        }

        float[,] worldRotation()
        {
            float[,] local = Euler(_localEuler);
            return parentInternal == null ? local : Mul(parentInternal.worldRotation(), local);
        }

        Affine world()
        {
            float[,] local = Mul(Euler(_localEuler), new float[,] { { _localScale.x, 0, 0 }, { 0, _localScale.y, 0 }, { 0, 0, _localScale.z } });
            if (parentInternal == null)
                return new Affine { m = local, t = _localPosition };
            Affine p = parentInternal.world();
            return new Affine { m = Mul(p.m, local), t = p.Apply(_localPosition) };
        }

        public Vector3 position
        {
            get { return world().t; }
            set { _localPosition = parentInternal == null ? value : parentInternal.InverseTransformPoint(value); }
        }

        /// <summary>
        /// Rotation exists here only as Euler angles; Unity's Transform also has rotation and
        /// localRotation as quaternions, plus Rotate and LookAt, which this class lacks.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return ToEuler(worldRotation()); }
            set
            {
                float[,] r = Euler(value);
                _localEuler = parentInternal == null ? normalize(value) : ToEuler(Mul(Transpose(parentInternal.worldRotation()), r));
            }
        }

        public Vector3 lossyScale
        {
            get { return parentInternal == null ? _localScale : Vector3.Scale(parentInternal.lossyScale, _localScale); }
        }

        public Vector3 forward { get { return Rotate(worldRotation(), Vector3.forward); } }

        public Vector3 TransformPoint(Vector3 v) { return world().Apply(v); }
        public Vector3 InverseTransformPoint(Vector3 v)
        {
            Affine w = world();
            return Rotate(Invert(w.m), v - w.t);
        }
        public Vector3 TransformDirection(Vector3 v) { return Rotate(worldRotation(), v); }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }
    }
}
