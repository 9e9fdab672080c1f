/*
 * Drives a top-down player character by turning device input into movement, camera and action
 * state for the inherited controller. Update turns the tracked finger's touch movement into
 * MouseX/MouseY. LateUpdate then runs InputHandle, which rotates the camera and fills the shared
 * input vector and action flags. FixedUpdate applies that state through the inherited motor,
 * animator and HUD updates. Movement comes either from a clicked world cursor (ClickAndMove) or
 * from per-device axes (DirectionalInput). Weapon pickup and drop share the isAxisInUse latch, so
 * one press of the D-pad or equip button acts only once.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Invector.CharacterController
{
    public class vTopDownController : vThirdPersonAnimator
    {
        /// <summary>
        /// Cached singleton reference, filled lazily by the instance getter.
        /// </summary>
        private static vTopDownController _instance;
        public static vTopDownController instance
        {
            get
            {
                // The scene search runs only while the cache compares equal to null, which in
                // Unity includes a destroyed controller. If no controller exists, the getter
                // returns null and searches again on the next access.
                if (_instance == null)
                    _instance = FindObjectOfType<vTopDownController>();

                return _instance;
            }
        }

        /// <summary>
        /// Selects which branch of ControllerInput builds the movement vector; the cursor branch
        /// spawns and uses topDownCursor, the directional branch reads axes by inputType.
        /// </summary>
        [Header("--- Topdown Input Type ---")]
        public GameplayInputStyle gameplayInputStyle = GameplayInputStyle.DirectionalInput;

        // Add extra mouse controls
        public float MouseX
        {
            get;
            private set;
        }
        public float MouseY
        {
            get;
            private set;
        }
        public int yAxisInvertMultiplier = 1;
        /// <summary>
        /// The sensitivities scale the per-frame touch delta in Update; for example, a 10-pixel
        /// horizontal drag with sensitivityX 1.5 gives MouseX 15.
        /// </summary>
        public float sensitivityX = 1f;
        public float sensitivityY = 1f;

        /// <summary>
        /// Edge latch shared by PickUpMeleeWeaponInput and DropWeaponInput so a held D-pad or equip
        /// button equips or drops once. It clears only when the axis returns to exactly 0 or an
        /// equip button is released.
        /// </summary>
        private bool isAxisInUse = false;

        /// <summary>
        /// Read only when inputType is Mobile and receiveLeftStickInput is true; otherwise Unity's
        /// own Horizontal/Vertical axes are used.
        /// </summary>
        public TouchController joystick;
        public bool receiveLeftStickInput = true;
        /// <summary>
        /// When true, the mobile joystick axes are divided by 2.2 in ControllerInput; WalkRun
        /// toggles it.
        /// </summary>
        public bool isWalkOnly;
        /// <summary>
        /// Reused by the ClickAndMove raycast each frame the left mouse button is held.
        /// </summary>
        private RaycastHit hit;          // The variable to store information from the Raycast.
        [HideInInspector]
        public TopDownCursor topDownCursor;  // Our cursor prefab (only available in ClickAndMove Mode)

        /// <summary>
        /// canGetXY stays true from a RightTouchPad press until its release, and mouseTouchId names
        /// the finger whose movement drives MouseX/MouseY during that time.
        /// </summary>
        private bool canGetXY;        // the var to switch the action
        private int mouseTouchId;     // the var to store mouse touch id

        private void Awake()
        {
            // The coroutine is started by name, so a method called UpdateRaycast must exist on
            // this component or its base classes; starting it in Awake means it is running before
            // Start.
            StartCoroutine("UpdateRaycast");
        }

        private void Start()
        {
            // Base-class initialisation runs once, before the first FixedUpdate reads motor or
            // animator state.
            Init();
        }

        private void FixedUpdate()
        {
            // Physics-step order is motor, then animator, then HUD, all working from the input and
            // flags written by the most recent LateUpdate.
            UpdateMotor();                 // updates the ThirdPersonMotor methods
            UpdateAnimator();              // updates the Animator Parameters
            UpdateHUD();
        }

        private void LateUpdate()
        {
            // Input is read in LateUpdate, after Update has refreshed MouseX/MouseY for the same
            // frame, so CameraInput sees the current touch delta.
            InputHandle();                  // update the input methods
            DebugMode();                    // debug variables state
        }

        private void Update()
        {
            // Update for Multi Touch Mouse Input
            // if touchpad is pressed for the first time and the value is false (nothing is getting touched then)
            if (Input.touchCount > 0 && !canGetXY && CrossPlatformInputManager.GetButton("RightTouchPad"))
            {
                // Latches only on the first frame the pad is down with touches present; later
                // frames skip this block until the release below clears the latch.
                canGetXY = true;  // now something is getting touched, checker is true

                //Attempt to switch to get the exact finger id
                for (int i = 0; i < Input.touchCount; i++)
                {
                    // Takes the first touch that began this frame. If none began, for example when
                    // the finger touched down on an earlier frame, mouseTouchId keeps its previous
                    // value.
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        mouseTouchId = Input.GetTouch(i).fingerId;
                        break;
                    }
                }
            }

            // Clearing here lets the else branch below zero MouseX/MouseY in the same frame as the
            // release.
            if (CrossPlatformInputManager.GetButtonUp("RightTouchPad"))
                canGetXY = false;

            if (canGetXY)
            {
                // If the tracked finger is no longer among the touches, nothing matches and
                // MouseX/MouseY keep the values from the last frame that matched.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).fingerId == mouseTouchId)
                    {
                        // Get All Touch PosX and PosY
                        MouseX = Input.GetTouch(i).deltaPosition.x * sensitivityX;
                        // deltaPosition is the finger's pixel movement since the previous frame,
                        // so the camera turns by a per-frame amount, not an absolute position.
                        MouseY = Input.GetTouch(i).deltaPosition.y * sensitivityY;
                        break;
                    }
                }
            }
            else
            {
                // Set All Touch PosX and PosY as 0
                MouseX = 0;
                MouseY = 0;
            }
        }

        private void InputHandle()
        {
            // The camera is handled before the lock check, so it still rotates while movement is
            // locked or the character is ragdolled.
            CameraInput();
            if (!lockMovement && !ragdolled)
            {
                // ControllerInput runs first so that SprintInput, later in this list, tests this
                // frame's input vector rather than the previous one.
                ControllerInput();
                InteractInput();
                JumpInput();
                RollInput();
                CrouchInput();
                AttackInput();
                DefenseInput();

                SprintInput();
                StrafeInput();
                LockOnInput();

                // Uses the same axis as weapon pickup in InteractInput. When a pickup sets
                // isAxisInUse earlier in this frame, this drop sees the latch set and does
                // nothing.
                DropWeaponInput("D-Pad Horizontal");
            }
            else
            {
                // Any lock or ragdoll clears input, speed and sprint every frame until both
                // conditions end.
                LockPlayer();
            }
        }

        void ControlCameraState()
        {
            // Switches the third-person camera to its "Default" state, passing true as the second
            // argument.
            tpCamera.ChangeState("Default", true);
        }

        /// <summary>
        /// Called from CameraInput every LateUpdate, but it steps by Time.fixedDeltaTime; it only
        /// acts while strafing, outside actions, unlocked and not dragging a box.
        /// </summary>
        protected override void RotateWithCamera()
        {
            if (strafing && !actions && !lockMovement && draggableBox == null) // add '&& !actions' to allow strafe on melee attack
            {
                if (tpCamera != null && tpCamera.lockTarget)
                {
                    // With a lock target, only the yaw is turned toward the target and pitch and
                    // roll are kept. The Slerp factor is freeRotationSpeed times fixedDeltaTime;
                    // for example, 10 × 0.02 gives 0.2 of the remaining angle per call.
                    var targetLookDir = (tpCamera.lockTarget.position - transform.position);
                    Quaternion lookDirection = Quaternion.LookRotation(targetLookDir);
                    Quaternion rotation = Quaternion.Euler(transform.eulerAngles.x, lookDirection.eulerAngles.y, transform.eulerAngles.z);
                    transform.rotation = Quaternion.Slerp(transform.rotation, rotation, freeRotationSpeed * Time.fixedDeltaTime);
                }

                if (!inAttack)
                {
                    // camy is a raw difference of Euler angles in the 0 to 360 range, not a
                    // wrapped signed angle. For example, camera yaw 10 and character yaw 350 give
                    // -340, which takes the left-turn branch.
                    float camy = cameraTransform.eulerAngles.y - transform.eulerAngles.y;
                    float _y = transform.eulerAngles.y;

                    // The target yaw snaps to the camera only if the base class permits movement
                    // in that direction; otherwise _y stays at the current yaw and the Slerp below
                    // leaves rotation unchanged.
                    if (camy < 0 && canMoveLeft)                                                                     // rotate the character with left stick
                        _y = cameraTransform.eulerAngles.y;
                    else if (camy > 0 && canMoveRight)                                                               // rotate the character with left stick
                        _y = cameraTransform.eulerAngles.y;

                    Quaternion rotation = Quaternion.Euler(transform.eulerAngles.x, _y, transform.eulerAngles.z);

                    // The Slerp step uses the box's cameraSmoothRotation when a draggable box is
                    // held, and freeRotationSpeed otherwise.
                    transform.rotation = Quaternion.Slerp(transform.rotation, rotation, draggableBox != null ? draggableBox.box.cameraSmoothRotation * Time.fixedDeltaTime : freeRotationSpeed * Time.fixedDeltaTime);
                }
            }
        }

        /// <summary>
        /// Writes the shared input vector that the inherited motor consumes in FixedUpdate; the
        /// cursor style steers toward a world point, the directional style reads device axes.
        /// </summary>
        private void ControllerInput()
        {
            if (gameplayInputStyle == GameplayInputStyle.ClickAndMove)
            {
                // Check If We Have A Cursor
                if (topDownCursor == null)
                {
                    // Spawns the "TopDownCursor" prefab from Resources at the character on first
                    // use; the prefab must carry a TopDownCursor component for the calls below to
                    // work.
                    GameObject tdc = Instantiate(Resources.Load("TopDownCursor"), transform.position, Quaternion.identity) as GameObject;
                    topDownCursor = tdc.GetComponent<TopDownCursor>();
                }

                //Move the character
                var worldDir = (topDownCursor.transform.position - transform.position).normalized;

                if (Input.GetMouseButton(0))
                {
                    // While the button is held, the raycast repeats every frame, so dragging moves
                    // the cursor. It only moves where the ray hits a collider; a miss leaves the
                    // cursor where it was.
                    if (Physics.Raycast(tpCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
                    {
                        topDownCursor.Enable();
                        topDownCursor.transform.position = hit.point;
                    }
                }

                // Until the cursor counts as near with a 0.5 threshold, input eases toward the
                // flat x/z direction. With freeRotationSpeed 10 at 60 fps, each frame closes about
                // 17% of the gap.
                if (!topDownCursor.Near(transform.position, 0.5f))
                {
                    input = Vector2.Lerp(input, new Vector2(worldDir.x, worldDir.z), freeRotationSpeed * Time.deltaTime);
                }
                else // Disable If We Are Close To It
                {
                    topDownCursor.Disable();
                    // Near the cursor, input decays toward zero at 20 × deltaTime, about a third
                    // of the remaining value per frame at 60 fps.
                    input = Vector2.Lerp(input, Vector3.zero, 20f * Time.deltaTime);
                }
            }
            else if (gameplayInputStyle == GameplayInputStyle.DirectionalInput)
            {
                // Stays zero for an input type not handled below, so the character then receives
                // no movement.
                Vector2 axis = Vector2.zero;

                if (inputType == vThirdPersonInput.InputType.Mobile)
                {
                    if (receiveLeftStickInput)
                    {
                        // Walk-only scaling caps full tilt at 1 / 2.2, about 0.45, on each axis.
                        if (isWalkOnly)
                            axis = new Vector2(joystick.GetAxis("Horizontal") / 2.2f, joystick.GetAxis("Vertical") / 2.2f);
                        else
                            axis = new Vector2(joystick.GetAxis("Horizontal"), joystick.GetAxis("Vertical"));
                    }
                    else
                        axis = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
                }
                else if (inputType == vThirdPersonInput.InputType.MouseKeyboard)
                {
                    axis = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
                }
                else if (inputType == vThirdPersonInput.InputType.Controler)
                {
                    // Dead zone with rescaling that keeps the direction: magnitude 0.25 or less
                    // becomes 0, 1 stays 1, and 0.625 becomes (0.625 - 0.25) / 0.75 = 0.5.
                    float deadZone = 0.25f;
                    axis = new Vector2(Input.GetAxis("LeftAnalogHorizontal"), Input.GetAxis("LeftAnalogVertical"));
                    if (axis.magnitude < deadZone) axis = Vector2.zero;
                    else
                        axis = axis.normalized * ((axis.magnitude - deadZone) / (1 - deadZone));
                }

                if (draggableBox != null)
                {
                    // While dragging a box, the world-space stick direction is made relative to
                    // the character. For example, with the character facing world +x (yaw 90),
                    // pushing up (world +z) becomes local input (-1, 0).
                    var localInput = this.transform.InverseTransformDirection(new Vector3(axis.x, 0, axis.y));
                    input = new Vector2(localInput.x, localInput.z);
                }
                else
                {
                    input = axis;
                }
            }
        }

        private void CameraInput()
        {
            // Mobile turns the camera from the touch deltas built in Update; only MouseKeyboard
            // also zooms, using the scroll wheel.
            if (inputType == vThirdPersonInput.InputType.Mobile)
            {
                tpCamera.RotateCamera(MouseX, MouseY);
            }
            else if (inputType == vThirdPersonInput.InputType.MouseKeyboard)
            {
                tpCamera.RotateCamera(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
                tpCamera.Zoom(Input.GetAxis("Mouse ScrollWheel"));
            }
            else if (inputType == vThirdPersonInput.InputType.Controler)
            {
                tpCamera.RotateCamera(Input.GetAxis("RightAnalogHorizontal"), Input.GetAxis("RightAnalogVertical"));
            }
            // Runs after the camera has turned, so the strafe rotation follows this frame's camera
            // yaw.
            RotateWithCamera();
        }

        private void SprintInput()
        {
            // Sprint is a toggle. A press flips canSprint only when grounded and not crouching,
            // and it requires stamina above 0 and stick input with sqrMagnitude above 0.1.
            if (!actionsController.Sprint.use) return;

            string sprintInput = actionsController.Sprint.input.ToString();

            if (inputType == vThirdPersonInput.InputType.Mobile)
            {
                if (CrossPlatformInputManager.GetButtonDown(sprintInput) && currentStamina > 0 && input.sqrMagnitude > 0.1f)
                {
                    // Only the mobile branch clears strafing on the sprint press, and it does so
                    // even when the toggle below is then refused.
                    strafing = false;
                    if (onGround && !crouch)
                        canSprint = !canSprint;
                }
                else
                {
                    // Sprint cancels itself when stamina runs out, the stick is nearly idle
                    // (sqrMagnitude under 0.1, a magnitude under about 0.32) or an action is
                    // playing.
                    if (currentStamina <= 0 || input.sqrMagnitude < 0.1f || actions)
                        canSprint = false;
                }
            }
            else
            {
                if (Input.GetButtonDown(sprintInput) && currentStamina > 0 && input.sqrMagnitude > 0.1f)
                {
                    if (onGround && !crouch)
                        canSprint = !canSprint;
                }
                else
                {
                    if (currentStamina <= 0 || input.sqrMagnitude < 0.1f || actions)
                        canSprint = false;
                }
            }

            if (canSprint)
            {
                // While sprinting, every frame resets the recovery delay and drains stamina, so
                // stamina cannot recover until sprint ends.
                recoveryDelay = actionsController.Sprint.recoveryDelay;
                ReduceStamina(actionsController.Sprint.staminaCost, true);
            }
        }

        private void CrouchInput()
        {
            // Crouch input is handled only while the animator's "Swim" float is exactly 0 and the
            // PlayerScript on this object is not in a dynamic action; that component must be
            // present.
            if (animator.GetFloat("Swim") == 0 && !GetComponent<PlayerScript>().inDynamicAction)
            {
                if (!actionsController.Crouch.use) return;

                string crouchInput = actionsController.Crouch.input.ToString();

                // autoCrouch forces crouch every frame. It is set by InteractInput on an
                // "AutoCrouch" object, and this class only ever sets it to true.
                if (autoCrouch)
                {
                    crouch = true;
                }
                else
                {
                    // Hold mode: crouch equals the button state each frame, so releasing it stands
                    // the character up. The non-mobile path also requires no action to be playing.
                    if (actionsController.Crouch.pressToCrouch)
                    {
                        if (inputType == vThirdPersonInput.InputType.Mobile)
                            crouch = CrossPlatformInputManager.GetButton(crouchInput) && onGround;
                        else
                            crouch = Input.GetButton(crouchInput) && onGround && !actions;
                    }
                    else
                    {

                        // Toggle mode: each press while grounded flips crouch; the mobile branch
                        // does not check actions.
                        if (inputType == vThirdPersonInput.InputType.Mobile)
                        {
                            // update the crouch state and transition to a crouch locomotion   

                            if (CrossPlatformInputManager.GetButtonDown(crouchInput) && onGround)
                            {
                                crouch = !crouch;
                            }
                        }
                        else if (Input.GetButtonDown(crouchInput) && onGround && !actions)
                        {
                            crouch = !crouch;
                        }
                    }
                }
            }
        }

        private void JumpInput()
        {
            // trigger jump behaviour
            if (!actionsController.Jump.use) return;

            string jumpInput = actionsController.Jump.input.ToString();

            // The comparison is strict, so stamina equal to the cost is not enough; for example, a
            // cost of 30 with 30 stamina refuses the jump.
            bool staminaCondition = currentStamina > actionsController.Jump.staminaCost;

            // conditions to do this action
            bool jumpConditions = !crouch && onGround && !actions && staminaCondition && !inAttack && !jump && !isJumping;

            // trigger jump behaviour			
            if (inputType == vThirdPersonInput.InputType.Mobile)
            {
                if (CrossPlatformInputManager.GetButtonDown(jumpInput) && jumpConditions)
                {
                    // Sets the jump request flag, charges the stamina cost once and restarts the
                    // stamina recovery delay.
                    jump = true;
                    ReduceStamina(actionsController.Jump.staminaCost, false);
                    recoveryDelay = actionsController.Jump.recoveryDelay;
                }
            }
            else if (Input.GetButtonDown(jumpInput) && jumpConditions)
            {
                jump = true;
                ReduceStamina(actionsController.Jump.staminaCost, false);
                recoveryDelay = actionsController.Jump.recoveryDelay;
            }
        }

        private void StrafeInput()
        {
            if (!actionsController.Strafe.use) return;

            string strafeInput = actionsController.Strafe.input.ToString();

            // Strafe toggling is ignored when the locomotion type is OnlyFree; otherwise each
            // press outside an action flips strafing and zeroes the "Direction" parameter.
            if (!locomotionType.Equals(LocomotionType.OnlyFree))// use this to free the strafe movement
            {
                if (inputType == vThirdPersonInput.InputType.Mobile)
                {
                    if (CrossPlatformInputManager.GetButtonDown(strafeInput) && !actions)//add "&& !actions" to check strafe only when not attack
                    {
                        animator.SetFloat("Direction", 0f); // reset the Direction animation
                        strafing = !strafing;
                    }
                }
                else if (Input.GetButtonDown(strafeInput) && !actions)
                {
                    animator.SetFloat("Direction", 0f); // reset the Direction animation
                    strafing = !strafing;
                }
            }
        }

        private void RollInput()
        {
            if (!actionsController.Roll.use) return;

            string rollInput = actionsController.Roll.input.ToString();

            if (inputType == vThirdPersonInput.InputType.Mobile)
            {
                // Rolling is started only when a roll is not already in progress, so holding or
                // repeating the button does not restart it.
                if (CrossPlatformInputManager.GetButtonDown(rollInput) && !isRolling)
                {
                    Rolling();
                }
            }
            else if (Input.GetButtonDown(rollInput) && !isRolling)
            {
                Rolling();
            }
        }

        /// <summary>
        /// Called from OnTriggerStay for each overlapping collider, so these checks repeat every
        /// physics step while the character touches a ladder exit trigger.
        /// </summary>
        private void ExitLadderInput(GameObject other)
        {
            if (other.gameObject.CompareTag("ExitLadderBottom") && usingLadder)
            {
                if (inputType == vThirdPersonInput.InputType.Mobile)
                {
                    // && binds tighter than ||, so pressing "B" alone sets the exit, while
                    // backward speed of -0.05 or less sets it only when not entering from the
                    // bottom.
                    if (CrossPlatformInputManager.GetButtonDown("B") || speed <= -0.05f && !enterLadderBottom)
                        exitLadderBottom = true;
                }
                else if (Input.GetButtonDown("B") || speed <= -0.05f && !enterLadderBottom)
                    exitLadderBottom = true;
            }

            // The top exit needs no button: forward speed of at least 0.05 on the ladder, while
            // not entering from the top, is enough.
            if (other.gameObject.CompareTag("ExitLadderTop") && usingLadder && !enterLadderTop && speed >= 0.05f)
                exitLadderTop = true;
        }

        private void InteractInput()
        {
            if (!actionsController.Interact.use) return;

            string interactInput = actionsController.Interact.input.ToString();
            string boxInput = actionsController.DragBox.input.ToString();

            // The nearby action object comes from the base class; only the first matching tag
            // below is handled in a frame.
            GameObject hObj = CheckActionObject();

            if (hObj != null)
            {
                try
                {
                    if (hObj.CompareTag("ClimbUp"))
                    {
                        ActionInput(hObj, ref climbUp, interactInput);
                        // ClimbUp objects can also be draggable boxes, so both the climb prompt
                        // and the drag prompt are evaluated for them.
                        CheckForDraggableObject(hObj, boxInput);

                    }
                    else if (hObj.CompareTag("StepUp"))
                    {
                        ActionInput(hObj, ref stepUp, interactInput);
                    }
                    else if (hObj.CompareTag("JumpOver"))
                    {
                        ActionInput(hObj, ref jumpOver, interactInput);
                    }
                    else if (hObj.CompareTag("EnterLadderBottom") && !jump)
                    {
                        ActionInput(hObj, ref enterLadderBottom, interactInput);
                    }
                    else if (hObj.CompareTag("EnterLadderTop") && !jump)
                    {
                        ActionInput(hObj, ref enterLadderTop, interactInput);
                    }
                    else if (hObj.CompareTag("AutoCrouch"))
                    {
                        autoCrouch = true;
                    }
                    else if (hObj.CompareTag("Weapon"))
                    {
                        PickUpMeleeWeaponInput(hObj, "D-Pad Horizontal");
                    }
                }
                catch (UnityException e)
                {
                    Debug.LogWarning(e.Message);
                }
            }
            else
            {
                // With no action object nearby, any interaction, equip or drag text still on the
                // HUD is hidden.
                if (hud != null)
                {
                    if (hud.showInteractiveText)
                        hud.HideActionText();
                    if (hud.showEquipText)
                        hud.HideEquipText();
                    if (hud.showDragBoxText)
                        hud.HideDragBoxText();
                }
            }
        }

        /// <summary>
        /// The ref flag is one of the base-class action booleans, such as climbUp or stepUp;
        /// DoAction sets it to true when the action fires.
        /// </summary>
        private void ActionInput(GameObject hitObject, ref bool action, string _input)
        {
            vTriggerAction triggerAction = hitObject.transform.GetComponent<vTriggerAction>();

            if (!triggerAction)
            {
                Debug.LogWarning("Missing TriggerAction Component on " + hitObject.transform.name + "Object");
                return;
            }


            // Holding a draggable box counts as unusable, so the "Can't" text shows and the action
            // cannot fire until the box is dropped.
            if (triggerAction.CanUse() && draggableBox == null)
            {
                if (hud != null && !triggerAction.autoAction)
                {
                    hud.ShowActionText(triggerAction.message, true); // show a message above the character
                }
            }
            else
            {
                if (hud != null && !triggerAction.autoAction)
                {
                    // Auto actions show no text in either case, but an unusable trigger still
                    // returns before firing.
                    hud.ShowActionText("Can't " + triggerAction.message, false); // show a message above the character
                }
                return;
            }

            // do action
            if (inputType == vThirdPersonInput.InputType.Mobile)
            {
                // An autoAction trigger fires without a press as soon as no action is playing; a
                // manual trigger needs the button's down frame.
                if ((CrossPlatformInputManager.GetButtonDown(_input) && !actions) || (triggerAction.autoAction && !actions))
                    DoAction(triggerAction, hitObject, ref action);
            }
            else if ((Input.GetButtonDown(_input) && !actions) || (triggerAction.autoAction && !actions))
                DoAction(triggerAction, hitObject, ref action);
        }

        private void DoAction(vTriggerAction triggerAction, GameObject hitObject, ref bool action)
        {
            action = true;
            if (hud != null)
            {
                hud.HideActionText();
            }
            // The trigger's target becomes the match target, and the character is turned to the
            // trigger object's exact rotation before the "ResetState" trigger is set.
            matchTarget = triggerAction.target;
            var triggerRotation = hitObject.transform.rotation;
            transform.rotation = triggerRotation;
            animator.SetTrigger("ResetState");
        }

        /// <summary>
        /// Boxes
        /// </summary>
        private void DragBoxInput(GameObject hitObject, vTriggerDragable triggerDraggable, string _input)
        {
            // do action
            if (inputType == vThirdPersonInput.InputType.Mobile)
            {
                // One press toggles: it grabs the box when nothing is held and drops the held box
                // otherwise. The two conditions exclude each other, so a single press never does
                // both.
                if (CrossPlatformInputManager.GetButtonDown(_input) && !actions && draggableBox == null)
                {
                    DragBox(hitObject, triggerDraggable);
                }
                else if (CrossPlatformInputManager.GetButtonDown(_input) && !actions && draggableBox != null)
                {
                    DropBox();
                }
            }
            else if (Input.GetButtonDown(_input) && !actions && draggableBox == null)
            {
                DragBox(hitObject, triggerDraggable);
            }
            else if (Input.GetButtonDown(_input) && !actions && draggableBox != null)
            {
                DropBox();
            }
        }

        private void CheckForDraggableObject(GameObject hitObject, string _input)
        {
            var targetDrag = hitObject.GetComponent<vTriggerDragable>();
            vTriggerAction triggerAction = hitObject.transform.GetComponent<vTriggerAction>();

            // Only objects carrying vTriggerDragable get drag handling; the prompt shows first,
            // and an unusable trigger shows the "Can't" text and returns without reading the
            // button.
            if (targetDrag == null) return;


            if (triggerAction.CanUse())
            {
                if (hud != null)
                {
                    hud.ShowDragBoxText(targetDrag.message, true); // show a message above the character
                }
            }
            else
            {
                if (hud != null)
                {
                    hud.ShowDragBoxText("Can't " + targetDrag.message, false); // show a message above the character
                }
                return;
            }

            DragBoxInput(hitObject, targetDrag, _input);
        }

        private void LockOnInput()
        {
            // Detail: This is a simplified version of LockOn implementation
            if (!actionsController.LockOn.use) return;

            string lockOnInput = actionsController.LockOn.input.ToString();

            // The lock-on toggle is skipped for OnlyFree locomotion. Each accepted press flips
            // lockIntoTarget and tells the camera; DontRequireReceiver avoids an error if no
            // UpdateLockOn handler is present.
            if (!locomotionType.Equals(LocomotionType.OnlyFree))// use this to free the strafe movement
            {
                if (inputType == vThirdPersonInput.InputType.Mobile)
                {
                    if (CrossPlatformInputManager.GetButtonDown(lockOnInput) && !actions)
                    {
                        lockIntoTarget = !lockIntoTarget;
                        tpCamera.gameObject.SendMessage("UpdateLockOn", lockIntoTarget, SendMessageOptions.DontRequireReceiver);
                    }
                }
                else if (Input.GetButtonDown(lockOnInput) && !actions)
                {
                    lockIntoTarget = !lockIntoTarget;
                    tpCamera.gameObject.SendMessage("UpdateLockOn", lockIntoTarget, SendMessageOptions.DontRequireReceiver);
                }
            }
            // Target switching runs every frame regardless of locomotion type or the toggle above;
            // it acts only while the camera has a lock target.
            SwitchTargets();
        }

        private void SwitchTargets()
        {
            if (tpCamera.lockTarget)
            {
                if (inputType == vThirdPersonInput.InputType.MouseKeyboard)
                {
                    // GetKey is true on every frame the key is held, so holding X or Z sends a
                    // ChangeTarget message each frame.
                    if (Input.GetKey(KeyCode.X))
                        tpCamera.gameObject.SendMessage("ChangeTarget", 1, SendMessageOptions.DontRequireReceiver);
                    else if (Input.GetKey(KeyCode.Z))
                        tpCamera.gameObject.SendMessage("ChangeTarget", -1, SendMessageOptions.DontRequireReceiver);
                }
                else if (inputType == vThirdPersonInput.InputType.Controler)
                {
                    // Raw axis values must be exactly 1 or -1, so only full stick deflection
                    // switches targets; Mobile input has no target switching.
                    float axis = Input.GetAxisRaw("RightAnalogHorizontal");

                    if (axis == 1)
                        tpCamera.gameObject.SendMessage("ChangeTarget", 1, SendMessageOptions.DontRequireReceiver);
                    else if (axis == -1)
                        tpCamera.gameObject.SendMessage("ChangeTarget", -1, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        private void AttackInput()
        {
            if (!actionsController.Attack.use) return;

            // this is updated at AnimatorState StateMachines on the Animator
            if (meleeManager == null)
                return;

            string attackInput = actionsController.Attack.input.ToString();

            // check animations in AttackAnimations State
            bool staminaCondition = meleeManager.CurrentMeleeAttack(HitboxFrom.RightArm) != null && currentStamina > meleeManager.CurrentMeleeAttack(HitboxFrom.RightArm).staminaCost;
            // condition to attack
            bool attackConditions = (!actions || roll) && onGround && staminaCondition && !isJumping && !jump;

            if (inputType == vThirdPersonInput.InputType.Mobile)
            {
                if (CrossPlatformInputManager.GetButtonDown(attackInput) && attackConditions)
                {
                    animator.SetTrigger("MeleeAttack");
                }
            }
            else if (Input.GetButtonDown(attackInput) && attackConditions)
            {
                animator.SetTrigger("MeleeAttack");
            }
        }

        private void DefenseInput()
        {
            if (!actionsController.Defense.use) return;

            // this is updated at AnimatorState StateMachines on the Animator
            if (meleeManager == null)
                return;

            string defenseInput = actionsController.Defense.input.ToString();

            // conditions to defend
            bool canDefend = (!actions || roll || hitRecoil || quickTurn) && onGround && meleeManager.CurrentMeleeDefense() != null && !inAttack;

            if (inputType == vThirdPersonInput.InputType.Mobile)
            {
                if (CrossPlatformInputManager.GetButton(defenseInput) && canDefend)
                {
                    // blocking is recomputed every frame from the held button, so releasing it or
                    // losing a condition ends the block at once.
                    blocking = true;
                }
                else
                {
                    blocking = false;
                }
            }
            else if (Input.GetButton(defenseInput) && canDefend)
            {
                blocking = true;
            }
            else
            {
                blocking = false;
            }
        }

        private void PickUpMeleeWeaponInput(GameObject collectableItem, string _input)
        {
            // Mobile uses separate left (-1) and right (1) equip buttons. Both share isAxisInUse,
            // so releasing either button re-arms both.
            if (inputType == vThirdPersonInput.InputType.Mobile)
            {
                if (CrossPlatformInputManager.GetButtonDown("EquipLeftMobile") && !actions)
                {
                    if (!isAxisInUse)
                    {
                        EquipMeleeWeapon(collectableItem, -1);
                        isAxisInUse = true;
                    }
                }
                else if (CrossPlatformInputManager.GetButtonUp("EquipLeftMobile"))
                {
                    isAxisInUse = false;
                }

                if (CrossPlatformInputManager.GetButtonDown("EquipRightMobile") && !actions)
                {
                    if (!isAxisInUse)
                    {
                        EquipMeleeWeapon(collectableItem, 1);
                        isAxisInUse = true;
                    }
                }
                else if (CrossPlatformInputManager.GetButtonUp("EquipRightMobile"))
                {
                    isAxisInUse = false;
                }
            }
            else
            {
                // On keyboard or controller, the raw axis at +1 equips to the right hand and at -1
                // to the left; the latch clears only when the axis reads exactly 0.
                if (Input.GetAxisRaw(_input) == 1 && !actions)
                {
                    if (!isAxisInUse)
                    {
                        EquipMeleeWeapon(collectableItem, 1);
                        isAxisInUse = true;
                    }
                }
                else if (Input.GetAxisRaw(_input) == -1 && !actions && !isAxisInUse)
                {
                    EquipMeleeWeapon(collectableItem, -1);
                    isAxisInUse = true;
                }

                if (Input.GetAxisRaw(_input) == 0)
                    isAxisInUse = false;
            }
        }

        private void EquipMeleeWeapon(GameObject collectableItem, int side)
        {
            // The vCollectableMelee must be on the object itself, and the weapon is looked up on
            // the collectable or its children.
            var collectable = collectableItem.gameObject.GetComponent<vCollectableMelee>();
            var equipMelee = collectable.GetComponentInChildren<vMeleeWeapon>();

            if (meleeManager != null)
            {
                // When the weapon does not fit the requested hand but that hand already holds a
                // weapon, the press drops it instead. For example, a Defense weapon on the right
                // side fails the check and drops the current right weapon.
                if (side == 1 && CheckEquipConditions(1, equipMelee))
                    meleeManager.SetRightWeaponHandler(collectable);
                else if (side == 1 && meleeManager.currentMeleeWeaponRA != null)
                    meleeManager.DropRightWeapon();
                else if (side == -1 && CheckEquipConditions(-1, equipMelee))
                    meleeManager.SetLeftWeaponHandler(collectable);
                else if (side == -1 && meleeManager.currentMeleeWeaponLA != null)
                    meleeManager.DropLeftWeapon();
            }

            // The equip text is always hidden and currentCollectable cleared, even when no melee
            // manager exists or nothing was equipped.
            if (hud != null)
            {
                hud.HideEquipText();
            }
            currentCollectable = null;
        }

        /// <summary>
        /// Right hand: OneHand, or All with BothHand/RightHand. Left hand: never useTwoHand, and
        /// otherwise Defense or All with BothHand/LeftHand.
        /// </summary>
        private bool CheckEquipConditions(int side, vMeleeWeapon weapon)
        {
            if (side == 1 /*RIGHT HAND*/)
            {
                if (weapon.meleeType == vMeleeWeapon.MeleeType.All && (weapon.handEquip == vMeleeWeapon.HandEquip.BothHand || weapon.handEquip == vMeleeWeapon.HandEquip.RightHand))
                {
                    return true;
                }

                if (weapon.meleeType == vMeleeWeapon.MeleeType.OneHand)
                {
                    return true;
                }
            }
            else if (side == -1 /*LEFT HAND*/)
            {
                // The two-hand check comes first, so a two-handed weapon never goes to the left
                // hand, whatever its type and hand settings.
                if (weapon.useTwoHand)
                {
                    return false;
                }

                if (weapon.meleeType == vMeleeWeapon.MeleeType.All && (weapon.handEquip == vMeleeWeapon.HandEquip.BothHand || weapon.handEquip == vMeleeWeapon.HandEquip.LeftHand))
                {
                    return true;
                }

                if (weapon.meleeType == vMeleeWeapon.MeleeType.Defense)
                {
                    return true;
                }
            }
            return false;
        }

        private void DropWeaponInput(string _input)
        {
            if (inputType == vThirdPersonInput.InputType.Mobile)
            {
                if (CrossPlatformInputManager.GetButtonDown("EquipLeftMobile") && !actions)
                {
                    if (!isAxisInUse)
                    {
                        // The left drop on mobile happens only while a melee defense is current;
                        // the latch is set either way, so the press is consumed.
                        if (meleeManager != null && meleeManager.CurrentMeleeDefense() != null)
                        {
                            meleeManager.DropLeftWeapon();
                        }
                        isAxisInUse = true;
                    }
                }
                else if (CrossPlatformInputManager.GetButtonUp("EquipLeftMobile"))
                {
                    isAxisInUse = false;
                }

                if (CrossPlatformInputManager.GetButtonDown("EquipRightMobile") && !actions)
                {
                    if (!isAxisInUse)
                    {
                        if (meleeManager != null)
                        {
                            meleeManager.DropRightWeapon();
                        }
                        isAxisInUse = true;
                    }
                }
                else if (CrossPlatformInputManager.GetButtonUp("EquipRightMobile"))
                {
                    isAxisInUse = false;
                }
            }
            else
            {
                // Thresholds of 1 or more and -1 or less mean only full D-pad deflection drops;
                // the latch clears only at exactly 0, matching PickUpMeleeWeaponInput.
                if (Input.GetAxisRaw(_input) >= 1)
                {
                    if (!isAxisInUse)
                    {
                        if (meleeManager != null)
                        {
                            meleeManager.DropRightWeapon();
                        }
                        isAxisInUse = true;
                    }
                }
                else if (Input.GetAxisRaw(_input) <= -1 && !isAxisInUse)
                {
                    if (meleeManager != null && meleeManager.CurrentMeleeDefense() != null)
                        meleeManager.DropLeftWeapon();
                    isAxisInUse = true;
                }

                if (Input.GetAxisRaw(_input) == 0)
                    isAxisInUse = false;
            }
        }

        // this search for a collectable near
        private void CheckForCollectableWeapon(GameObject other)
        {
            if (other.gameObject.CompareTag("Weapon"))
            {
                // Records the nearby collectable so base-class logic can use it, then shows an
                // equip prompt suited to the weapon type.
                var collectable = other.gameObject.GetComponent<vCollectableMelee>();

                if (collectable != null)
                {
                    currentCollectable = collectable.gameObject;

                    // The comparison is on the exact type, so a subclass of vMeleeWeapon gets no
                    // equip text.
                    if (collectable._meleeWeapon.GetType().Equals(typeof(vMeleeWeapon)))
                    {
                        vMeleeWeapon meleeWeapon = collectable.gameObject.GetComponent<vMeleeWeapon>();

                        if (meleeWeapon == null)
                        {
                            meleeWeapon = collectable.gameObject.GetComponentInChildren<vMeleeWeapon>();
                        }

                        if (hud != null && meleeWeapon.meleeType == vMeleeWeapon.MeleeType.OneHand)
                        {
                            // The text appends the damage, for example "Sword (10 ATK)". The last
                            // argument is 1 for a two-handed weapon, and otherwise the handEquip
                            // value as an integer.
                            hud.ShowEquipText(collectable.message + " (" + meleeWeapon.damage.value + " ATK)", meleeWeapon.meleeType, meleeWeapon.useTwoHand ? 1 : (int)meleeWeapon.handEquip);
                        }
                        else if (hud != null && meleeWeapon.meleeType == vMeleeWeapon.MeleeType.Defense)
                        {
                            hud.ShowEquipText(collectable.message + " (" + meleeWeapon.defenseRate + " DEF)", meleeWeapon.meleeType, (int)meleeWeapon.handEquip);
                        }
                        else if (hud != null && meleeWeapon.meleeType == vMeleeWeapon.MeleeType.All)
                        {
                            hud.ShowEquipText(collectable.message + " (" + meleeWeapon.damage.value + " ATK)" + " (" + meleeWeapon.defenseRate + " DEF)", meleeWeapon.meleeType, meleeWeapon.useTwoHand ? 1 : (int)meleeWeapon.handEquip);
                        }
                    }
                }
            }
        }

        //this search for a collectable near
        private void OnTriggerStay(Collider other)
        {
            // Runs once per overlapping collider per physics step. If the weapon check throws a
            // UnityException, the ladder check is skipped for that collider in that step.
            try
            {
                CheckForCollectableWeapon(other.gameObject);
                ExitLadderInput(other.gameObject);
            }
            catch (UnityException e)
            {
                Debug.LogWarning(e.Message);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            // Any weapon-tagged collectable leaving the trigger clears currentCollectable, even if
            // it is not the one recorded last.
            if (other.gameObject.CompareTag("Weapon"))
            {
                var collectable = other.gameObject.GetComponent<vCollectableMelee>();

                if (collectable != null)
                {
                    currentCollectable = null;
                }
            }
        }

        private void LockPlayer()
        {
            // Called every frame while locked or ragdolled; zeroing input and speed stops the
            // motor from using stale movement.
            input = Vector2.zero;
            speed = 0f;
            canSprint = false;

            if (hud != null)
            {
                hud.HideActionText();
            }
        }

        /// <summary>
        /// The first Escape press only shows a hidden cursor, and a later press quits the
        /// application; Application.Quit has no effect when run inside the Unity editor.
        /// </summary>
        private void CloseApp()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!Cursor.visible)
                {
                    Cursor.visible = true;
                }
                else
                {
                    Application.Quit();
                }
            }
        }

        /// <summary>
        /// Knockout Animation Control
        /// </summary>
        public void SetKnockoutStart()
        {
            KnockOutAnimationStart();
        }

        public void SetKnockoutEnd()
        {
            KnockOutAnimationEnd();
        }

        /// <summary>
        /// Throw Gun Control
        /// </summary>
        public void SetEquipGun()
        {
            EquipGunAnimation();
        }

        public void SetUnEqiupGun()
        {
            UnEquipGunAnimation();
        }

        /// <summary>
        /// Firing Control
        /// </summary>
        public void SetFiringStart(int WeaponAnimID)
        {
            // WeaponAnimID is passed unchanged to the inherited firing animation method.
            FiringAnimation(WeaponAnimID);
        }

        public void SetFiringStop()
        {
            StopFiringAnimation();
        }

        /// <summary>
        /// The W_ methods are public entry points that forward the weapon animation id unchanged to
        /// the matching inherited animation methods.
        /// </summary>
        public void W_SetEquipWeapon(int WeaponAnimID)
        {
            W_EquipWeaponAnimation(WeaponAnimID);
        }

        public void W_SetUseWeapon(bool isUsing, int WeaponAnimID)
        {
            W_UseWeaponAnimation(isUsing, WeaponAnimID);
        }

        public void W_SetReloadWeapon(int WeaponAnimID)
        {
            W_ReloadWeaponAnimation(WeaponAnimID);
        }

        public void W_SetReloadWeapon_End(int WeaponAnimID)
        {
            W_ReloadWeaponAnimation_End(WeaponAnimID);
        }

        public void W_SetDeEquipWeapon(int WeaponAnimID)
        {
            W_DeEquipWeaponAnimation(WeaponAnimID);
        }

        public void SetCounterKnockoutStart()
        {
            CounterKnockOutAnimationStart();
        }

        public void SetCounterKnockoutEnd()
        {
            CounterKnockOutAnimationEnd();
        }

        public void SetCounterKnockout2Start()
        {
            CounterKnockOut2AnimationStart();
        }

        public void SetCounterKnockout2End()
        {
            CounterKnockOut2AnimationEnd();
        }


        public void WalkRun()
        {
            // Flips isWalkOnly, which only affects movement in ControllerInput's mobile joystick
            // branch.
            if (isWalkOnly)
            {
                isWalkOnly = false;
            }
            else if (!isWalkOnly)
            {
                isWalkOnly = true;
            }
        }

        public void SetMeleeAttack_Start(int meleeAttackID)
        {
            MeleeAttackAnimation_Start(meleeAttackID);
        }

        public void SetMeleeAttack_End()
        {
            MeleeAttackAnimation_End();
        }

        /// <summary>
        /// The numeric values are explicit, 0 and 1; the gameplayInputStyle field defaults to
        /// DirectionalInput.
        /// </summary>
        public enum GameplayInputStyle
        {
            ClickAndMove = 0,
            DirectionalInput = 1
        }
    }
}
