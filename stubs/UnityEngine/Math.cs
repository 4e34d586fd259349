// A plain stand-in for the Unity engine, not its code: the vectors, numbers and clock the scripts use.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        /// <summary>Critically damped smoothing toward target over Time.deltaTime, per axis.</summary>
        public static Vector2 SmoothDamp(Vector2 current, Vector2 target, ref Vector2 currentVelocity, float smoothTime)
        {
            return new Vector2(Damp(current.x, target.x, ref currentVelocity.x, smoothTime), Damp(current.y, target.y, ref currentVelocity.y, smoothTime));
        }

        static float Damp(float current, float target, ref float velocity, float smoothTime)
        {
            float omega = 2f / smoothTime, x = omega * Time.deltaTime;
            float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float temp = (velocity + omega * change) * Time.deltaTime;
            velocity = (velocity - omega * temp) * decay;
            float result = target + (change + temp) * decay;
            if ((target - current > 0) == (result > target))
            {
                velocity = 0;
                return target;
            }
            return result;
        }

        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0) { }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static float Round(float f) => MathF.Round(f, MidpointRounding.ToEven);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        /// <summary>A float from min to max, both ends in.</summary>
        public static float Range(float min, float max) => min + (float)(source.Next(int.MaxValue) / (double)(int.MaxValue - 1)) * (max - min);

        /// <summary>An int from min up to max, max left out.</summary>
        public static int Range(int min, int max) => source.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// Time advances by Engine.step, 0.02 s, each frame, so frame 50 is time 1 and deltaTime
        /// never varies, unlike Unity, which measures real frame time.
        /// </summary>
        public static float time => Engine.frame * Engine.step;
        public static float deltaTime => Engine.step;
    }
}
