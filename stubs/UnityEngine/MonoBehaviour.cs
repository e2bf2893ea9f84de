// STAND-IN for the Unity engine (not Unity's code): behaviours, coroutines and the transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            co.Step();
            if (!co.done) Coroutine.running.Add(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Invoke(methodName));

        internal object Invoke(string methodName)
        {
            for (var type = GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null) continue;
                try { return method.Invoke(this, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            }
            return null;
        }

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CloneFor(owner);
            copy.started = false;
            return copy;
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        private readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        private int yieldFrame;
        private float resumeAt;
        internal object waiting;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal bool Ready()
        {
            if (owner == null || !owner.gameObject.activeInHierarchy) { done = true; return false; }
            if (Host.frame <= yieldFrame) return false;
            if (waiting is WaitForSeconds) return Time.time >= resumeAt;
            if (waiting is WaitUntil until) return until.predicate();
            // Any other yielded value, a Coroutine included, resumes on the next frame here, while
            // Unity waits for a yielded Coroutine to finish first.
            return true;
        }

        internal void Step()
        {
            try { done = routine == null || !routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); done = true; }
            if (done) return;
            waiting = routine.Current;
            yieldFrame = Host.frame;
            if (waiting is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal float angle; // rotation about z, in degrees
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position adds only the parent's position here, while Unity also applies the
            // parent's rotation and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation
        {
            get
            {
                double half = angle * Math.PI / 360.0;
                return new Quaternion(0, 0, (float)Math.Sin(half), (float)Math.Cos(half));
            }
            set => angle = (float)(Math.Atan2(value.z, value.w) * 360.0 / Math.PI);
        }

        /// <summary>
        /// Only the z angle is kept, so x and y turns are dropped here, while Unity's
        /// Transform.Rotate applies all three.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => angle += zAngle;

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            if (worldPositionStays) position = world;
        }
    }
}
