/*
 * Holds the Input Manager axis names the game reads. In Awake it picks, per platform, which name
 * each shared static field points to, then hands the submit and cancel names to the
 * StandaloneInputModule on the same object. Code that reads these statics should run after this
 * Awake. GetAxisDown and GetAxisUp turn a continuous axis into one-call press and release events,
 * keeping their state in a bool the caller owns.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityFramework.Input
{
    [RequireComponent(typeof(StandaloneInputModule))]
    public class Axis : MonoBehaviour
    {
        public const string CameraHorizontalWindowsAndLinux = "CameraHorizontalWindowsAndLinux";
        /// <summary>
        /// These static fields start with the Windows and Linux names and are overwritten in Awake.
        /// Every Axis instance shares them.
        /// </summary>
        public static string CameraHorizontal = CameraHorizontalWindowsAndLinux;
        public const string CameraHorizontalOSX = "CameraHorizontalOSX";

        public const string LockOnWindows = "LockOnWindows";
        public static string LockOn = LockOnWindows;
        public const string LockOnOSX = "LockOnOSX";
        public const string LockOnLinux = "LockOnLinux";

        public const string RollJumpWindowsAndLinux = "RollJumpWindowsAndLinux";
        public static string RollJump = RollJumpWindowsAndLinux;
        public const string RollJumpOSX = "RollJumpOSX";

        public const string AttackWindowsAndLinux = "AttackWindowsAndLinux";
        public static string Attack = AttackWindowsAndLinux;
        public const string AttackOSX = "AttackOSX";

        public const string StartWindowsAndLinux = "StartWindowsAndLinux";
        public static string Start = StartWindowsAndLinux;
        public const string StartOSX = "StartOSX";

        public const string BackWindowsAndLinux = "BackWindowsAndLinux";
        public static string Back = BackWindowsAndLinux;
        public const string BackOSX = "BackOSX";

        public const string SubmitWindowsAndLinux = "SubmitWindowsAndLinux";
        public static string Submit = SubmitWindowsAndLinux;
        public const string SubmitOSX = "SubmitOSX";

        public const string CancelWindowsAndLinux = "CancelWindowsAndLinux";
        public static string Cancel = CancelWindowsAndLinux;
        public const string CancelOSX = "CancelOSX";

        public const string MoveHorizontal = "MoveHorizontal";
        public const string MoveVertical = "MoveVertical";

        public const string CameraHorizontalMouse = "CameraHorizontalMouse";

        private StandaloneInputModule standaloneInputModule;

        public void Awake()
        {
            standaloneInputModule = GetComponent<StandaloneInputModule>();

            // Platforms not listed keep whatever the statics already hold. Windows and Linux
            // change only LockOn, because the other names are common to both.
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsPlayer:
                    LockOn = LockOnWindows;
                    break;
                case RuntimePlatform.OSXPlayer:
                    CameraHorizontal = CameraHorizontalOSX;
                    LockOn = LockOnOSX;
                    Attack = AttackOSX;
                    RollJump = RollJumpOSX;
                    Start = StartOSX;
                    Back = BackOSX;
                    Submit = SubmitOSX;
                    Cancel = CancelOSX;
                    break;
                case RuntimePlatform.LinuxPlayer:
                    LockOn = LockOnLinux;
                    break;
            }

            // Set after the switch so the input module uses the chosen platform's names.
            standaloneInputModule.submitButton = Submit;
            standaloneInputModule.cancelButton = Cancel;
        }

        /// <summary>
        /// The caller keeps one flag per axis between frames. With raw values 1, 1, 0, 1 the calls
        /// return true, false, false, true. Zero or negative values count as not pressed.
        /// </summary>
        public static bool GetAxisDown(string axisName, ref bool isAxisDown)
        {
            if(UnityEngine.Input.GetAxisRaw(axisName) > 0f)
            {
                if (!isAxisDown)
                {
                    isAxisDown = true;
                    return true;
                }
                else
                    return false;
            }
            else
            {
                isAxisDown = false;
                return false;
            }
        }

        public static bool GetAxisUp(string axisName, ref bool isAxisUp)
        {
            // Works as the mirror of GetAxisDown. With raw values 1, 0, 0, 1, 0 and the flag
            // starting false, the calls return false, true, false, false, true. A flag that starts
            // false also reports a release on the first call if the axis is at rest.
            if(UnityEngine.Input.GetAxisRaw(axisName) <= 0f)
            {
                if (!isAxisUp)
                {
                    isAxisUp = true;
                    return true;
                }
                else
                    return false;
            }
            else
            {
                isAxisUp = false;
                return false;
            }
        }
    }
}
