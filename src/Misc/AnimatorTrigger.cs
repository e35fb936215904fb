/*
 * Collects animator trigger parameter names as string constants, so triggers can be set without
 * repeating literal strings. The value of each constant is spelled exactly like its own name.
 */
namespace UnityFramework.Misc
{
    public class AnimatorTrigger
    {
        public const string Attack = "Attack";
        public const string WarningAttack = "WarningAttack";
        public const string Roll = "Roll";
        public const string Backflip = "Backflip";
        public const string JumpRight = "JumpRight";
        public const string JumpLeft = "JumpLeft";
        public const string JumpAttack = "JumpAttack";
        public const string WarningJumpAttack = "WarningJumpAttack";
        public const string Impact = "Impact";
        public const string FinalImpact = "FinalImpact";

        public const string Intro = "Intro";
    }
}
