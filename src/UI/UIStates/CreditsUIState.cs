/*
 * Uses UIState's behaviour unchanged, adding no members of its own.
 */
using UnityEngine;

namespace UnityFramework.UI.UIStates
{
    public class CreditsUIState : UIState
    {
    }
}
