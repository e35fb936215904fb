/*
 * Holds the animator bool parameter name used for strafing as a compile-time constant.
 */
namespace UnityFramework.Misc
{
    public class AnimatorBool
    {
        public const string IsStrafing = "IsStrafing";
    }
}
