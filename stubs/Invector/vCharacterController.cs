// Stand-in for the Invector third-person controller asset: the character chain (vCharacter ->
// vThirdPersonMotor -> vThirdPersonAnimator) that the game's vTopDownController derives from, with
// the game-added animation methods, and the vThirdPersonInput component.
// Plain behaviour: the motor keeps its state, walks the transform by `input` in fixed time (camera
// relative, turning toward the move direction), writes the locomotion parameters to the Animator
// and tells the HUD the health and stamina.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using Invector.CharacterController;

/// <summary>The input component on the player; the controller reads its InputType.</summary>
public class vThirdPersonInput : MonoBehaviour
{
    public enum InputType { MouseKeyboard, Mobile, Controler }

    /// <summary>0 pauses the controller on this object, 1 resumes it.</summary>
    public void PauseGame(int val) => GetComponent<Invector.vThirdPersonMotor>().PauseGame(val);
}

namespace Invector
{
    /// <summary>Health and death of a character.</summary>
    public class vCharacter : MonoBehaviour
    {
        [Serializable] public class OnDeadEvent : UnityEvent<GameObject> { }

        public float maxHealth = 100f;
        public float currentHealth = 100f;
        /// <summary>Invoked once when health reaches zero (the scene wires it to the player's death).</summary>
        public OnDeadEvent onDead = new OnDeadEvent();
    }

    /// <summary>Movement state of the character and the fixed-time step that moves it.</summary>
    public class vThirdPersonMotor : vCharacter
    {
        public enum LocomotionType { FreeWithStrafe, OnlyFree }

        /// <summary>One configurable action: whether it is used and the button that drives it.</summary>
        [Serializable] public class ControlAction { public bool use = true; public string input; }
        [Serializable] public class StaminaControlAction : ControlAction { public float staminaCost, recoveryDelay; }
        [Serializable] public class CrouchControlAction : ControlAction { public bool pressToCrouch; }
        [Serializable]
        public class ActionsController
        {
            public StaminaControlAction Sprint = new StaminaControlAction { input = "Sprint", staminaCost = 4f, recoveryDelay = 1f };
            public CrouchControlAction Crouch = new CrouchControlAction { input = "Crouch" };
            public StaminaControlAction Jump = new StaminaControlAction { input = "Jump", staminaCost = 30f, recoveryDelay = 1f };
            public ControlAction Strafe = new ControlAction { input = "Strafe" };
            public ControlAction Roll = new ControlAction { input = "Roll" };
            public ControlAction Interact = new ControlAction { input = "Interact" };
            public ControlAction DragBox = new ControlAction { input = "DragBox" };
            public ControlAction LockOn = new ControlAction { input = "LockOn" };
            public ControlAction Attack = new ControlAction { input = "Attack" };
            public ControlAction Defense = new ControlAction { input = "Defense" };
        }

        public vThirdPersonInput.InputType inputType = vThirdPersonInput.InputType.Mobile;
        public LocomotionType locomotionType = LocomotionType.FreeWithStrafe;
        public ActionsController actionsController = new ActionsController();

        // speeds (units per second) and stamina
        public float runningSpeed = 4f, sprintSpeed = 6f, crouchSpeed = 2f, rollSpeed = 6f, ladderSpeed = 1.5f;
        public float freeRotationSpeed = 10f;
        public float maxStamina = 200f, currentStamina = 200f, staminaRecovery = 30f, recoveryDelay;
        /// <summary>The controller's own time scale: 0 freezes its movement without pausing the game.</summary>
        public float timeScale = 1f;
        public bool debugWindow;

        // state
        public Vector2 input;
        public float speed;
        public bool onGround = true, strafing, crouch, autoCrouch, canSprint, jump, isJumping, roll;
        public bool lockMovement, ragdolled, lockIntoTarget, inAttack, blocking, hitRecoil, quickTurn;
        public bool climbUp, stepUp, jumpOver, usingLadder, enterLadderBottom, enterLadderTop, exitLadderBottom, exitLadderTop;
        public bool canMoveLeft = true, canMoveRight = true;
        public Transform matchTarget;
        public vTriggerDragable draggableBox;
        public GameObject currentCollectable;
        float jumpTimer, rollTimer;
        Transform draggedBoxParent;

        // the pieces found by Init (the Animator on first use)
        Animator anim;
        public Animator animator => anim ? anim : (anim = GetComponent<Animator>());
        public v3rdPersonCamera tpCamera;
        public Transform cameraTransform;
        public vHUDController hud;
        public vMeleeManager meleeManager;

        public bool LockMovement { get => lockMovement; set => lockMovement = value; }
        public bool isRolling => roll;
        /// <summary>True while an action (climb, ladder, roll, recoil, quick turn) is running.</summary>
        public bool actions => climbUp || stepUp || jumpOver || usingLadder || enterLadderBottom || enterLadderTop
                               || exitLadderBottom || exitLadderTop || roll || hitRecoil || quickTurn;

        public virtual void Init()
        {
            tpCamera = FindObjectOfType<v3rdPersonCamera>();
            if (tpCamera != null && tpCamera.target == null) tpCamera.target = transform;
            cameraTransform = tpCamera != null ? tpCamera.transform : Camera.main != null ? Camera.main.transform : null;
            hud = FindObjectOfType<vHUDController>();
            meleeManager = GetComponent<vMeleeManager>();
            currentHealth = maxHealth;
            currentStamina = maxStamina;
        }

        /// <summary>One fixed step: timers, stamina, actions, then the move itself.</summary>
        public virtual void UpdateMotor()
        {
            float dt = Time.deltaTime * timeScale;
            if (recoveryDelay > 0) recoveryDelay -= dt;
            else currentStamina = Mathf.Min(maxStamina, currentStamina + staminaRecovery * dt);
            if (jump) { jump = false; isJumping = true; jumpTimer = 0.6f; }
            if (isJumping && (jumpTimer -= dt) <= 0) isJumping = false;
            if (roll && (rollTimer -= dt) <= 0) roll = false;
            ControlActions();

            if (lockMovement || ragdolled || currentHealth <= 0) { speed = 0; return; }
            if (usingLadder)
            {
                speed = input.y;
                transform.position += Vector3.up * (speed * ladderSpeed * dt);
                return;
            }

            Vector3 dir;
            if (draggableBox != null) dir = transform.TransformDirection(new Vector3(input.x, 0, input.y));
            else
            {
                float yaw = cameraTransform != null ? cameraTransform.eulerAngles.y : 0f;
                dir = Quaternion.Euler(0, yaw, 0) * new Vector3(input.x, 0, input.y);
            }
            speed = Mathf.Clamp01(dir.magnitude);
            float moveSpeed = crouch ? crouchSpeed : canSprint ? sprintSpeed : runningSpeed;
            if (roll) { dir = transform.forward; speed = 1f; moveSpeed = rollSpeed; }
            if (dir.sqrMagnitude > 0.0001f) dir = dir.normalized;
            transform.position += dir * (speed * moveSpeed * dt);

            if (!strafing && !roll && draggableBox == null && speed > 0.01f)
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), freeRotationSpeed * dt);
        }

        /// <summary>Carries out the one-shot actions the input raised (climb, step, jump over, ladders).</summary>
        void ControlActions()
        {
            if (climbUp || stepUp || jumpOver)
            {
                if (matchTarget != null) transform.position = matchTarget.position;
                climbUp = stepUp = jumpOver = false;
                matchTarget = null;
            }
            if (enterLadderBottom || enterLadderTop) { usingLadder = true; enterLadderBottom = enterLadderTop = false; }
            if (exitLadderBottom || exitLadderTop) { usingLadder = false; exitLadderBottom = exitLadderTop = false; }
        }

        public void Rolling()
        {
            roll = true;
            rollTimer = 0.5f;
        }

        /// <summary>Lowers stamina by value (per second when accumulative).</summary>
        public void ReduceStamina(float value, bool accumulative)
        {
            currentStamina = Mathf.Max(0, currentStamina - (accumulative ? value * Time.deltaTime : value));
        }

        public void UpdateHUD()
        {
            if (hud == null) return;
            hud.GetHealth(currentHealth);
        }

        /// <summary>Turns the character to the camera's heading while strafing.</summary>
        protected virtual void RotateWithCamera()
        {
            if (!strafing || cameraTransform == null) return;
            var target = Quaternion.Euler(0, cameraTransform.eulerAngles.y, 0);
            transform.rotation = Quaternion.Slerp(transform.rotation, target, freeRotationSpeed * Time.fixedDeltaTime);
        }

        /// <summary>The nearest interactive trigger in reach: a vTriggerAction, a weapon or an auto-crouch zone.</summary>
        protected GameObject CheckActionObject()
        {
            foreach (var c in Physics.OverlapSphere(transform.position, 0.5f))
            {
                if (!c.isTrigger || c.transform.root == transform.root) continue;
                if (c.GetComponent<vTriggerAction>() != null || c.CompareTag("Weapon") || c.CompareTag("AutoCrouch")) return c.gameObject;
            }
            return null;
        }

        /// <summary>Picks the box up: it follows the character until dropped.</summary>
        protected void DragBox(GameObject hitObject, vTriggerDragable triggerDraggable)
        {
            draggableBox = triggerDraggable;
            draggedBoxParent = draggableBox.transform.parent;
            draggableBox.transform.SetParent(transform, true);
        }

        protected void DropBox()
        {
            if (draggableBox == null) return;
            draggableBox.transform.SetParent(draggedBoxParent, true);
            draggableBox = null;
        }

        protected void DebugMode()
        {
            if (debugWindow)
                Debug.Log($"{name}: input {input} speed {speed} strafing {strafing} crouch {crouch} actions {actions} health {currentHealth} stamina {currentStamina}");
        }

        /// <summary>Keeps canMoveLeft/canMoveRight up to date: false when a wall is right beside the character.</summary>
        protected IEnumerator UpdateRaycast()
        {
            while (true)
            {
                var origin = transform.position + Vector3.up;
                canMoveLeft = !Physics.Raycast(origin, -transform.right, 0.6f);
                canMoveRight = !Physics.Raycast(origin, transform.right, 0.6f);
                yield return new WaitForSeconds(0.1f);
            }
        }

        /// <summary>Damage from the game's weapons: lowers health, tells the HUD, and at zero invokes onDead.</summary>
        public void CustomDamage(int damage)
        {
            if (currentHealth <= 0) return;
            currentHealth = Mathf.Max(0, currentHealth - damage);
            UpdateHUD();
            if (currentHealth <= 0) onDead.Invoke(gameObject);
        }

        /// <summary>0 pauses this controller (its own timeScale), 1 resumes it.</summary>
        public void PauseGame(int val) => timeScale = val == 0 ? 0f : 1f;
    }

    /// <summary>Writes the motor's state to the Animator and plays the game's action states.</summary>
    public class vThirdPersonAnimator : vThirdPersonMotor
    {
        const string FreeMovement = "Free Movement", FreeCrouch = "Free Crouch";

        public void UpdateAnimator()
        {
            var a = animator;
            if (a == null) return;
            a.SetFloat("InputMagnitude", speed);
            a.SetFloat("InputHorizontal", input.x);
            a.SetFloat("InputVertical", input.y);
            a.SetBool("IsStrafing", strafing);
            a.SetBool("IsCrouching", crouch);
            a.SetBool("IsGrounded", onGround);
        }

        void PlayState(string state) { if (animator != null) animator.Play(state); }
        void BackToLocomotion() => PlayState(crouch ? FreeCrouch : FreeMovement);
        void SetInt(string parameter, int value) { if (animator != null) animator.SetInteger(parameter, value); }
        void SetBool(string parameter, bool value) { if (animator != null) animator.SetBool(parameter, value); }
        void SetTrigger(string parameter) { if (animator != null) animator.SetTrigger(parameter); }

        // takedowns
        protected void KnockOutAnimationStart() => PlayState("KnockOutAnim1");
        protected void KnockOutAnimationEnd() => PlayState(FreeMovement);
        protected void CounterKnockOutAnimationStart() => PlayState("CounterKnockOutAnim1");
        protected void CounterKnockOutAnimationEnd() => PlayState(FreeMovement);
        protected void CounterKnockOut2AnimationStart() => PlayState("CounterKnockOut2Anim1");
        protected void CounterKnockOut2AnimationEnd() => PlayState(FreeMovement);

        // guns
        protected void EquipGunAnimation() => SetBool("EquipGun", true);
        protected void UnEquipGunAnimation() => SetBool("EquipGun", false);
        protected void FiringAnimation(int weaponAnimID) => SetInt("WeaponShootID", weaponAnimID);
        protected void StopFiringAnimation() => SetInt("WeaponShootID", 0);

        // inventory weapons
        protected void W_EquipWeaponAnimation(int weaponAnimID) { SetInt("WeaponAnimID", weaponAnimID); SetTrigger("EquipWeapon"); }
        protected void W_DeEquipWeaponAnimation(int weaponAnimID) { SetInt("WeaponAnimID", weaponAnimID); SetTrigger("DeEquipWeapon"); }
        protected void W_UseWeaponAnimation(bool isUsing, int weaponAnimID) { SetInt("WeaponAnimID", weaponAnimID); SetBool("UseWeapon", isUsing); }
        protected void W_ReloadWeaponAnimation(int weaponAnimID) { SetInt("WeaponAnimID", weaponAnimID); SetBool("ReloadWeapon", true); }
        protected void W_ReloadWeaponAnimation_End(int weaponAnimID) => SetBool("ReloadWeapon", false);

        // melee and throws
        protected void MeleeAttackAnimation_Start(int meleeAttackID)
        {
            inAttack = true;
            SetInt("MeleeAttackID", meleeAttackID);
            PlayState("AttackB");
        }
        protected void MeleeAttackAnimation_End()
        {
            inAttack = false;
            SetInt("MeleeAttackID", 0);
            var a = animator;
            if (a == null) return;
            var info = a.GetCurrentAnimatorStateInfo(0);
            if (!info.IsName(FreeMovement) && !info.IsName(FreeCrouch)) BackToLocomotion();
        }
        public void ThrowBladesAnimationStart(int throwAttackID)
        {
            SetInt("ThrowAttackID", throwAttackID);
            PlayState("ThrowBlades");
        }
        public void ThrowBladesAnimationEnd()
        {
            SetInt("ThrowAttackID", 0);
            BackToLocomotion();
        }
    }
}
