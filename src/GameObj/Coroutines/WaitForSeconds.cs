/*
 * Named delay constants in seconds; Stopwatch waits Debug between ticks.
 */
namespace UnityFramework.GameObj.Coroutines
{
	public class WaitForSeconds
	{
		public const float Player = 0.025f;
		public const float AI = 0.01f;
		public const float Camera = 0.1f;
		public const float Debug = 0.1f;
	}
}
