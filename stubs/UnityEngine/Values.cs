// Stand-in for the Unity engine's value types: only the members the game's scripts call.
namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }

        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
        public static Color yellow => new Color(1, 1, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color blue => new Color(0, 0, 1);
        public static Color magenta => new Color(1, 0, 1);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f);
        public static Color white => new Color(1, 1, 1);

        /// <summary>
        /// Prints RGB with two decimals and no alpha, unlike Unity, whose Color prints RGBA with
        /// three decimals.
        /// </summary>
        public override string ToString() => $"RGB({r:0.00}, {g:0.00}, {b:0.00})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }
}
