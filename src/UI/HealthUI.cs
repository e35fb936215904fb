using UnityEngine;
using UnityEngine.UI;

namespace UnityFramework.UI
{
    /// <summary>
    /// Writes the value into this object's Text, taken in Awake since others send in their Start.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class HealthUI : MonoBehaviour, IHealthUI
    {
        Text text;

        public void Awake()
        {
            text = GetComponent<Text>();
        }

        public void SetHealthUI(int currentHealth)
        {
            text.text = currentHealth.ToString();
        }
    }
}
