// Stand-in for part of the Unity engine, written for this project.
namespace UnityEngine
{
    /// <summary>Unity's random numbers, drawn from one shared System.Random.</summary>
    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        /// <summary>An int from min up to but not including max (min when max &lt;= min).</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        public static float value { get { return (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)); } }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }
}
