using UnityEngine;
using UnityEngine.UI;

namespace UnityFramework.UI
{
    /// <summary>
    /// Writes the value into this object's Text, taken in Awake since others send in their Start.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class GemUI : MonoBehaviour, IGemUI
    {
        Text text;

        public void Awake()
        {
            text = GetComponent<Text>();
        }

        public void SetGemUI(int gemCount)
        {
            text.text = gemCount.ToString();
        }
    }
}
