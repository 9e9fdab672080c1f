// Stand-in for the Invector third-person controller asset: the HUD that shows the character's
// health, stamina and prompts, and the triggers for actions (climb, ladders...) and draggable boxes.
using UnityEngine;

namespace Invector.CharacterController
{
    /// <summary>Keeps what the HUD shows: health, stamina and the three prompt texts.</summary>
    public class vHUDController : MonoBehaviour
    {
        public float health, stamina;
        public bool showInteractiveText, showEquipText, showDragBoxText;
        public string actionText = "", equipText = "", dragBoxText = "";
        public bool actionTextUsable, dragBoxTextUsable;
        public vMeleeWeapon.MeleeType equipMeleeType;
        public int equipHand;

        public void GetHealth(float value) => health = value;
        public void GetStamina(float value) => stamina = value;

        public void ShowActionText(string message, bool canUse) { actionText = message; actionTextUsable = canUse; showInteractiveText = true; }
        public void HideActionText() { actionText = ""; showInteractiveText = false; }

        public void ShowEquipText(string message, vMeleeWeapon.MeleeType type, int hand) { equipText = message; equipMeleeType = type; equipHand = hand; showEquipText = true; }
        public void HideEquipText() { equipText = ""; showEquipText = false; }

        public void ShowDragBoxText(string message, bool canUse) { dragBoxText = message; dragBoxTextUsable = canUse; showDragBoxText = true; }
        public void HideDragBoxText() { dragBoxText = ""; showDragBoxText = false; }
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
