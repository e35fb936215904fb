/*
 * Holds animator float parameter names as constants; the fields localX and localZ hold the
 * capitalised strings LocalX and LocalZ.
 */
namespace UnityFramework.Misc
{
    public class AnimatorFloat
    {
        public const string Speed = "Speed";
        public const string localX = "LocalX";
        public const string localZ = "LocalZ";
    }
}
