using UnityEngine.EventSystems;
using UnityFramework.EventSystems;

namespace UnityFramework.UI
{
    /// <summary>
    /// Shows the health amount it is given; no range is set.
    /// </summary>
    public interface IHealthUI : IEventSystemHandler
    {
        /// <summary>
        /// Sets the health UI based on amount.
        /// </summary>
        /// <param name="currentHealth"></param>
        void SetHealthUI(int currentHealth);
    }
}
