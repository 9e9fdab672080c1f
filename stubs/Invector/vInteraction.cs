// Stand-in for the Invector third-person controller asset: the HUD that shows the character's
// health and prompts, and the triggers for actions (climb, ladders...) and draggable boxes.
using UnityEngine;

namespace Invector.CharacterController
{
    /// <summary>Keeps the health the HUD shows and which of its three prompts is up.</summary>
    public class vHUDController : MonoBehaviour
    {
        public float health;
        public bool showInteractiveText, showEquipText, showDragBoxText;

        public void GetHealth(float value) => health = value;

        public void ShowActionText(string message, bool canUse) => showInteractiveText = true;
        public void HideActionText() => showInteractiveText = false;

        public void ShowEquipText(string message, vMeleeWeapon.MeleeType type, int hand) => showEquipText = true;
        public void HideEquipText() => showEquipText = false;

        public void ShowDragBoxText(string message, bool canUse) => showDragBoxText = true;
        public void HideDragBoxText() => showDragBoxText = false;
    }
}

namespace Invector
{
    /// <summary>A trigger that offers an action (tagged ClimbUp, StepUp, JumpOver, EnterLadder...).</summary>
    public class vTriggerAction : MonoBehaviour
    {
        public string message = "Use";
        public bool autoAction;
        /// <summary>Where the character ends up when the action runs.</summary>
        public Transform target;

        public bool CanUse() => isActiveAndEnabled;
    }

    /// <summary>A box the character can pick up and drag.</summary>
    public class vTriggerDragable : MonoBehaviour
    {
        [System.Serializable] public class BoxSettings { public float cameraSmoothRotation = 5f; }

        public string message = "Drag";
        public BoxSettings box = new BoxSettings();
    }
}
