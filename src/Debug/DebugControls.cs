/*
 * Shows a smoothed frame rate in the attached Text, hidden at start. F1 toggles the text's
 * visibility, and F2 switches the frame cap between uncapped (-1) and 60.
 */
namespace UnityFramework.Debug
{
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;


    [RequireComponent(typeof(Text))]
    public class DebugControls : MonoBehaviour
    {
        Text text;

		float FPS;
		float avgFPS = 0;
		const int targetFrameRate = 60;

		public void Start()
        {
            text = GetComponent<Text>();
            text.enabled = false;
			Application.targetFrameRate = -1;
        }

        public void Update()
        {
			// This is an exponential moving average of frame time with weight 0.03. It starts at
			// 0, so the first frames read very high before the value settles.
			avgFPS += (Time.unscaledDeltaTime - avgFPS) * 0.03f;
			FPS = 1 / avgFPS;
            
			text.text = string.Format("FPS:\t{0}", (int) FPS);

            if(Input.GetKeyDown(KeyCode.F1))
            {
                text.enabled = !text.enabled;
            }
            
			if(Input.GetKeyDown(KeyCode.F2))
			{
				// F2 leaves any cap other than -1 or 60 unchanged.
				switch(Application.targetFrameRate)
				{
					case -1:
						Application.targetFrameRate = targetFrameRate;
						break;
					case targetFrameRate:
						Application.targetFrameRate = -1;
						break;
				}
			}
        }
    }
}
