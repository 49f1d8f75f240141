// Stand-in for Unity's UnityEngine.Random (engine not available here).
namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        // A whole number from min up to but not including max; min when they are equal.
        public static int Range(int min, int max)
        {
            if (max > min)
            {
                return min + generator.Next(max - min);
            }
            if (max < min)
            {
                return min - generator.Next(min - max);
            }
            return min;
        }

        // A number from min to max, both included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // A number from 0 to 1, both included.
        public static float value
        {
            get { return generator.Next(0x1000001) / (float)0x1000000; }
        }
    }
}
