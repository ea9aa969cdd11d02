/*
 * Turns mouse input into the studio's interaction modes: hovering over and clicking NPCs and
 * props, free camera and photo mode, opening a body bag, rotating, placing and posing an NPC, and
 * placing, applying, moving and removing props. Update handles idle hovering and the click menus
 * only while PlayerIsInactive is true. Each entry method that starts a mode checks that flag, sets
 * it false and starts a coroutine by its string name, and the coroutine polls input once per
 * frame. Ending a mode sets the flag back to true, which resets InputState to CanInteract and
 * re-enables the camera and inventory buttons. ObjInHand, activePropControl and activeNPCControl
 * are shared between the coroutines and their Stop and PlaceAndContinue helpers, so the flag check
 * is what keeps one mode from starting on top of another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;

public class PlayerInput : MonoBehaviour
{
    /// <summary>
    /// Sibling components on the same GameObject, fetched once in Awake, so this object must also
    /// carry PlayerInventory, PropManager and StageManager.
    /// </summary>
    private PlayerInventory playerInventory;
    private PropManager propManager;
    private StageManager stageManager;

    public SoundManager SoundManager;
    public StudioUI StudioUI;
    public GameObject ComputerUIObj;
    public GameObject TargetObj;
    /// <summary>
    /// NPC that the last placing, posing or applying mode worked on; StopPlacing and ResetWholeBody
    /// read it after that mode has ended.
    /// </summary>
    private NPCControl activeNPCControl;
    /// <summary>
    /// Body part whose joint was last grabbed while posing; ResetLastBodyPart undoes its rotation.
    /// </summary>
    private BodyPart lastActiveBodyPart;

    [Space]
    public LayerMask BodyPartsLayer;
    public Transform ActiveJointTransform;
    public float RotationSpeed;

    [Space]
    public LayerMask FloorLayer;
    public Transform FloorTransform;

    [Space]
    public GameObject ObjInHand;
    /// <summary>
    /// PropControl of ObjInHand; PlaceAndContinue and PlaceAndContinueApplying replace both
    /// together after each placement.
    /// </summary>
    private PropControl activePropControl;
    public LayerMask PropsBodyPartsLayer;
    public LayerMask PropsLayer;

    [Space]
    public bool IsTakingPhoto;
    public Camera MainCamera;
    public GameObject TopDownCameraObj;
    public Camera TopDownCamera;

    [Space]
    public LayerMask BodyBagLayer;
    public GameObject ActiveCameraObj;
    /// <summary>
    /// Records whether the NPC is attached to a prop. It persists across PlacingNPC runs so a later
    /// run can clear NPCIsApplied on the previous prop when the NPC moves elsewhere.
    /// </summary>
    private bool npcIsAppliedToObj;
    private PropControl appliedProp;
    /// <summary>
    /// Chooses what a click does in SelectingObjectToMove: true removes the clicked prop, false
    /// starts moving it.
    /// </summary>
    private bool isSelectingToRemove;

    /// <summary>
    /// Prop currently shown as hovered in idle mode; kept so hovering can be stopped when the
    /// cursor leaves it or moves over UI.
    /// </summary>
    private DetectCollision activeDetectCollision;

    [Space]
    public InputState InputState;

    [Space]
    public UnityUIContinueButtonFastForward FastForwardButton;
    public GameObject ResponsePanelObj;



    /// <summary>
    /// NPC currently shown as hovered in idle mode, kept for the same reason as
    /// activeDetectCollision.
    /// </summary>
    private NPCControl npcControlForCollision;
    private bool playerIsInactive = true;
    /// <summary>
    /// Gate for every mode. While a Dialogue System conversation is active the getter returns false
    /// whatever the field holds, so no mode can start and Update ignores idle clicks.
    /// </summary>
    public bool PlayerIsInactive
    {
        get
        {
            if (DialogueManager.IsConversationActive)
            {
                return false;
            }
            return playerIsInactive;
        }
        // Setting true also resets InputState to CanInteract. Setting false leaves InputState
        // alone, because each mode's coroutine sets its own state.
        set
        {
            playerIsInactive = value;
            StudioUI.SwitchCameraButtons(playerIsInactive);
            StudioUI.InventoryButton.interactable = playerIsInactive;
            if (playerIsInactive)
            {
                InputState = InputState.CanInteract;
            }
        }
    }

    /// <summary>
    /// True when either the NPC or the props context canvas is shown; Update uses it to let a right
    /// click close the open menu.
    /// </summary>
    public bool IsCanvasOpen
    {
        get
        {
            if (StudioUI.NPCCanvasObj.activeInHierarchy || StudioUI.PropsCanvasObj.activeInHierarchy)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Caches the sibling components before any mode can run; the Start methods depend on them.
    /// </summary>
    void Awake()
    {
        playerInventory = GetComponent<PlayerInventory>();
        propManager = GetComponent<PropManager>();
        stageManager = GetComponent<StageManager>();
    }

    void Update()
    {
        // When the cursor is over UI, any hover highlight is dropped at once, so a prop or NPC
        // doesn't stay lit behind a menu.
        if (EventSystem.current.IsPointerOverGameObject())
        {
            if (activeDetectCollision != null)
            {
                activeDetectCollision.OnStopHovering();
                activeDetectCollision = null;
            }

            if (npcControlForCollision != null)
            {
                npcControlForCollision.OnStopHovering();
                npcControlForCollision = null;
            }
        }

        // While dialogue is running, a left click anywhere fast-forwards the line, except when the
        // response panel is showing and the player has to pick an answer.
        if (DialogueManager.IsConversationActive && !ResponsePanelObj.activeInHierarchy && Input.GetKeyDown(KeyCode.Mouse0))
        {
            FastForwardButton.OnFastForward();
        }

        // Idle interaction only runs when no mode is active, the computer and photo panels are
        // closed and the cursor is not on UI.
        if (PlayerIsInactive && !ComputerUIObj.activeInHierarchy && !StudioUI.PhotoPanelObj.activeInHierarchy && !EventSystem.current.IsPointerOverGameObject())
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Body parts are tested first, so an NPC wins over a prop behind it within the 50-unit
            // ray.
            if (Physics.Raycast(ray, out hit, 50f, BodyPartsLayer))
            {
                if (activeDetectCollision != null)
                {
                    activeDetectCollision.OnStopHovering();
                    activeDetectCollision = null;
                }

                // The NPC is found from the body part's collider upward, and OnStartHovering is
                // called again on every frame the cursor stays on it.
                npcControlForCollision = hit.collider.GetComponentInParent<NPCControl>();
                npcControlForCollision.OnStartHovering();
            }
            else if (Physics.Raycast(ray, out hit, 50f, PropsLayer))
            {
                if (npcControlForCollision != null)
                {
                    npcControlForCollision.OnStopHovering();
                    npcControlForCollision = null;
                }



                // The prop's DetectCollision must sit on the hit collider itself. When the cursor
                // moves from one prop to another, the old one stops hovering before the new one
                // starts.
                DetectCollision lastActiveDetectCollision = activeDetectCollision;
                activeDetectCollision = hit.collider.GetComponent<DetectCollision>();
                if (activeDetectCollision != null)
                {
                    if (lastActiveDetectCollision != null && lastActiveDetectCollision != activeDetectCollision)
                    {
                        lastActiveDetectCollision.OnStopHovering();
                    }
                    activeDetectCollision.OnStartHovering();
                }
                else if (lastActiveDetectCollision != null)
                {
                    lastActiveDetectCollision.OnStopHovering();
                    lastActiveDetectCollision = null;
                }
            }
            else
            {
                if (npcControlForCollision != null)
                {
                    npcControlForCollision.OnStopHovering();
                    npcControlForCollision = null;
                }

                if (activeDetectCollision != null)
                {
                    activeDetectCollision.OnStopHovering();
                    activeDetectCollision = null;
                }
            }

            // The middle mouse button opens the inventory, but only while its button is
            // interactable, which the PlayerIsInactive setter controls.
            if (StudioUI.InventoryButton.interactable)
            {
                if (Input.GetKeyDown(KeyCode.Mouse2))
                {
                    StudioUI.OpenInventory();
                }
            }

            // A left click repeats the same two raycasts in the same order and opens the matching
            // context menu at the cursor's world point. For props it also passes the PropControl
            // found above the collider.
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                if (Physics.Raycast(ray, out hit, 50f, BodyPartsLayer))
                {
                    StudioUI.SwitchNPCCanvas(true, Camera.main.ScreenToWorldPoint(Input.mousePosition));
                }
                else if (Physics.Raycast(ray, out hit, 50f, PropsLayer))
                {
                    StudioUI.SwitchPropsCanvas(true, Camera.main.ScreenToWorldPoint(Input.mousePosition), hit.collider.GetComponentInParent<PropControl>());
                }
            }
            else if (IsCanvasOpen && Input.GetKeyDown(KeyCode.Mouse1))
            {
                StudioUI.SwitchNPCCanvas(false, Vector3.zero);
            }
            else if (StudioUI.InventoryPanelObj.activeInHierarchy && Input.GetKeyDown(KeyCode.Mouse1))
            {
                StudioUI.CloseInventory();
            }
        }
    }

    /// <summary>
    /// Starts free camera mode unless the inventory panel is open. It hides the studio UI, enables
    /// the active camera and drops the main camera's depth to -3 so the active camera draws over
    /// it, then locks the cursor.
    /// </summary>
    public void StartMovingCamera()
    {
        if (PlayerIsInactive && !StudioUI.InventoryPanelObj.activeInHierarchy)
        {
            PlayerIsInactive = false;
            StudioUI.gameObject.SetActive(false);
            ActiveCameraObj.SetActive(true);
            MainCamera.depth = -3;

            Cursor.lockState = CursorLockMode.Locked;

            StartCoroutine("MovingCamera");
        }
    }

    /// <summary>
    /// Loops while the public IsTakingPhoto flag stays true. A right click clears it, and so would
    /// any other code that sets it false. StopTakingPhoto then restores the studio view and the
    /// cursor is unlocked.
    /// </summary>
    IEnumerator MovingCamera()
    {
        InputState = InputState.MovingCamera;
        IsTakingPhoto = true;
        while (IsTakingPhoto)
        {
            if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                IsTakingPhoto = false;
            }
            yield return null;
        }

        StopTakingPhoto();

        Cursor.lockState = CursorLockMode.None;
    }

    /// <summary>
    /// Same setup as StartMovingCamera, but the coroutine lets the player take a photo.
    /// </summary>
    public void StartTakingPhoto()
    {
        if (PlayerIsInactive && !StudioUI.InventoryPanelObj.activeInHierarchy)
        {
            PlayerIsInactive = false;
            StudioUI.gameObject.SetActive(false);
            ActiveCameraObj.SetActive(true);
            MainCamera.depth = -3;

            Cursor.lockState = CursorLockMode.Locked;

            StartCoroutine("TakingPhoto");
        }
    }

    /// <summary>
    /// A left click hands the shot to stageManager.TakePhoto and ends the loop, leaving only the
    /// cursor unlock to this method. A right click cancels through StopTakingPhoto, which restores
    /// the studio UI and cameras.
    /// </summary>
    IEnumerator TakingPhoto()
    {
        InputState = InputState.TakingPhoto;
        IsTakingPhoto = true;
        while (IsTakingPhoto)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                stageManager.TakePhoto();
                IsTakingPhoto = false;
            }
            else if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                StopTakingPhoto();
                IsTakingPhoto = false;
            }
            yield return null;
        }

        Cursor.lockState = CursorLockMode.None;
    }

    /// <summary>
    /// Reverses the camera-mode setup: the studio UI comes back, the main camera's depth returns to
    /// -1 and the extra camera is disabled. Setting PlayerIsInactive to true re-enables idle input.
    /// </summary>
    public void StopTakingPhoto()
    {
        StudioUI.gameObject.SetActive(true);
        PlayerIsInactive = true;
        MainCamera.depth = -1;
        ActiveCameraObj.SetActive(false);
    }

    /// <summary>
    /// Starts the body-bag mode; unlike the photo modes it leaves the studio UI and cameras as they
    /// are.
    /// </summary>
    public void StartHitBodyBag()
    {
        if (PlayerIsInactive)
        {
            PlayerIsInactive = false;
            StartCoroutine("HittingBodyBag");
        }
    }

    /// <summary>
    /// Each left click raycasts against BodyBagLayer and calls TakeDamage on the BodyBag of the
    /// collider hit. The result is negated, so the bag counts as open when TakeDamage returns
    /// false. On opening, current audio stops, the open clip plays and the loop ends after a
    /// one-second wait. Only then is idle input restored and the stage manager told.
    /// </summary>
    IEnumerator HittingBodyBag()
    {
        InputState = InputState.OpeningBodyBag;

        bool hitting = true;
        while (hitting)
        {
            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 50f, BodyBagLayer))
                {
                    bool isOpen = !hit.collider.GetComponent<BodyBag>().TakeDamage();
                    if (isOpen)
                    {
                        SoundManager.StopAudio();
                        SoundManager.PlayAudioClip((int)AudioClips.MonsterOpenBag, false);
                        hitting = false;
                        yield return new WaitForSeconds(1f);
                    }
                }
            }
            yield return null;
        }
        PlayerIsInactive = true;
        stageManager.OnBodyBagOpened();
    }

    /// <summary>
    /// Starts free rotation of the stage's active target NPC.
    /// </summary>
    public void StartRotatingNPC()
    {
        if (PlayerIsInactive)
        {
            PlayerIsInactive = false;
            StartCoroutine("RotatingNPC");
        }
    }

    /// <summary>
    /// The first yield skips the frame of the click that started the mode. Mouse X turns the target
    /// about its X axis and Mouse Y about its Z axis, scaled by RotationSpeed and the frame time.
    /// With RotationSpeed 100, a Mouse X of 0.5 and a frame of 0.02 s, it turns 1 degree that
    /// frame. A right click ends the mode.
    /// </summary>
    IEnumerator RotatingNPC()
    {
        yield return null;
        GameObject targetObj = stageManager.ActiveTargetObj;
        bool rotating = true;
        while (rotating)
        {
            float xRotation = Input.GetAxis("Mouse X") * RotationSpeed;
            float zRotation = Input.GetAxis("Mouse Y") * RotationSpeed;

            xRotation *= Time.deltaTime;
            zRotation *= Time.deltaTime;

            targetObj.transform.Rotate(xRotation, 0, zRotation);

            if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                rotating = false;
                PlayerIsInactive = true;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Shows the top-down camera so the NPC can be dragged over the floor and props.
    /// </summary>
    public void StartPlacingNPC()
    {
        if (PlayerIsInactive)
        {
            PlayerIsInactive = false;
            ActiveCameraObj.SetActive(true);
            TopDownCameraObj.SetActive(true);
            StartCoroutine("PlacingNPC");
        }
    }

    /// <summary>
    /// The first yield skips the starting click. The start pose is stored so a right click can put
    /// the NPC back.
    /// </summary>
    IEnumerator PlacingNPC()
    {
        InputState = InputState.MovingNPC;
        yield return null;

        GameObject targetObj = stageManager.ActiveTargetObj;
        activeNPCControl = targetObj.GetComponent<NPCControl>();
        Vector3 startPosition = targetObj.transform.position;
        Quaternion startRotation = targetObj.transform.rotation;

        bool placing = true;
        bool hasHit = false;
        while (placing)
        {
            // Each frame with scroll input turns the NPC a fixed 45 degrees about Y: scrolling up
            // turns by -45 and scrolling down by +45.
            if (Input.GetAxis("Mouse ScrollWheel") != 0f)
            {
                if (Input.GetAxis("Mouse ScrollWheel") > 0)
                {
                    targetObj.transform.Rotate(0f, -45f, 0f);
                }
                else
                {
                    targetObj.transform.Rotate(0f, 45f, 0f);
                }
            }

            Quaternion quaternion = targetObj.transform.rotation;
            Ray ray = TopDownCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // A prop under the cursor takes priority over the floor. Only props whose
            // NPCCanBeApplied is set accept the NPC, which is parented to the prop's
            // ApplyNPCTransform and snapped to its pose. Any previous prop has its NPCIsApplied
            // cleared first, so only one prop holds the NPC.
            if (Physics.Raycast(ray, out hit, 50f, PropsLayer))
            {
                PropControl propControl = hit.collider.GetComponentInParent<PropControl>();
                if (propControl.Prop.NPCCanBeApplied)
                {
                    if (npcIsAppliedToObj)
                    {
                        appliedProp.Prop.NPCIsApplied = false;
                    }
                    targetObj.transform.SetParent(propControl.ApplyNPCTransform);
                    targetObj.transform.position = propControl.ApplyNPCTransform.position;
                    targetObj.transform.rotation = propControl.ApplyNPCTransform.rotation;
                    hasHit = true;

                    npcIsAppliedToObj = true;
                    propControl.Prop.NPCIsApplied = true;
                    appliedProp = propControl;
                }
            }
            else if (Physics.Raycast(ray, out hit, 50f, FloorLayer))
            {
                if (npcIsAppliedToObj)
                {
                    targetObj.transform.SetParent(FloorTransform);
                    npcIsAppliedToObj = false;
                    appliedProp.Prop.NPCIsApplied = false;
                    appliedProp = null;
                }

                targetObj.transform.position = new Vector3(hit.point.x, 0.4f, hit.point.z);
                quaternion.eulerAngles = new Vector3(-90, targetObj.transform.rotation.eulerAngles.y, targetObj.transform.rotation.eulerAngles.z);
                targetObj.transform.rotation = quaternion;
                hasHit = true;
            }
            else
            {
                // Over nothing while still attached to a prop, the loop exits at once. This leaves
                // the NPC on that prop and skips the click checks below; the lines after the loop
                // still restore idle input and update ratings.
                if (npcIsAppliedToObj)
                {
                    ActiveCameraObj.SetActive(false);
                    TopDownCameraObj.SetActive(false);
                    break;
                }

                // Over nothing and not attached, the NPC follows the top-down camera's screen
                // point and a click cannot confirm, because hasHit is false.
                targetObj.transform.position = TopDownCamera.ScreenToWorldPoint(Input.mousePosition);
                hasHit = false;
            }

            // A left click confirms only over a valid floor or prop hit. It marks the NPC as moved
            // and recalculates ratings before the cameras close.
            if (Input.GetKeyDown(KeyCode.Mouse0) && hasHit)
            {
                activeNPCControl.HasBeenMoved = true;
                stageManager.SetRatings();
                ActiveCameraObj.SetActive(false);
                TopDownCameraObj.SetActive(false);
                placing = false;
            }
            else if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                ActiveCameraObj.SetActive(false);
                TopDownCameraObj.SetActive(false);
                placing = false;
                targetObj.transform.position = startPosition;
                targetObj.transform.rotation = startRotation;
            }

            yield return null;
        }

        PlayerIsInactive = true;
        stageManager.SetRatings(); //Ratings ook negatief updaten als placing zonder hit nog actief was
    }

    /// <summary>
    /// Starts posing the stage's active target NPC through its own NPC camera.
    /// </summary>
    public void StartPosingNPC()
    {
        if (PlayerIsInactive)
        {
            PlayerIsInactive = false;
            StartCoroutine("PosingNPC");
        }
    }

    /// <summary>
    /// The first yield skips the starting click. The sound timer starts at the current time so the
    /// first joint movement can play a clip at once.
    /// </summary>
    IEnumerator PosingNPC()
    {
        InputState = InputState.PosingNPC;
        yield return null;

        GameObject targetObj = stageManager.ActiveTargetObj;
        activeNPCControl = targetObj.GetComponent<NPCControl>();
        activeNPCControl.SwitchCamera(true);

        bool posing = true;

        float nextSoundTime = Time.time;
        int nextSoundID = (int)AudioClips.Monster2;

        BodyPart lastHoveredBodyPart = null;
        BodyPart activeBodyPart = null;
        while (posing)
        {
            // All posing input pauses while the inventory panel is open.
            if (!StudioUI.InventoryPanelObj.activeInHierarchy)
            {
                // Hover highlighting only runs while no joint is held, so grabbing a joint freezes
                // the highlight on the hovered part.
                if (ActiveJointTransform == null)
                {
                    Ray ray = activeNPCControl.NPCCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 50f, BodyPartsLayer))
                    {
                        BodyPart bodyPart = hit.collider.GetComponent<BodyPart>();
                        if (bodyPart != lastHoveredBodyPart)
                        {
                            bodyPart.OnStartHovering();
                            if (lastHoveredBodyPart != null)
                            {
                                lastHoveredBodyPart.OnStopHovering();
                            }
                            lastHoveredBodyPart = bodyPart;
                        }
                    }
                }

                // A left click on a body part grabs its joint. The NPC is marked as having broken
                // bones and ratings update as soon as a part is grabbed. The part is also
                // remembered for ResetLastBodyPart.
                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    Ray ray = activeNPCControl.NPCCamera.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 50f, BodyPartsLayer))
                    {
                        activeNPCControl.HasBrokenBones = true;
                        stageManager.SetRatings();
                        lastActiveBodyPart = hit.collider.GetComponent<BodyPart>();
                        ActiveJointTransform = lastActiveBodyPart.JointTransform;
                        activeBodyPart = lastActiveBodyPart;
                    }
                }
                else if (Input.GetKeyUp(KeyCode.Mouse1) && ActiveJointTransform != null)
                {
                    ActiveJointTransform = null;
                }
                else if (Input.GetKeyUp(KeyCode.Mouse1))
                {
                    if (lastHoveredBodyPart != null)
                    {
                        lastHoveredBodyPart.OnStopHovering();
                    }
                    posing = false;
                    activeNPCControl.SwitchCamera(false);
                }

                // While a joint is held, mouse movement rotates it in local space. Each
                // BodyPartRotation value maps mouse X and Y to different axes and signs, and a
                // value matching none of these branches leaves the joint still.
                if (ActiveJointTransform != null)
                {
                    float xRotation = Input.GetAxis("Mouse X") * RotationSpeed;
                    float yRotation = Input.GetAxis("Mouse Y") * RotationSpeed;

                    xRotation *= Time.deltaTime;
                    yRotation *= Time.deltaTime;

                    if (activeBodyPart.BodyPartRotation == BodyPartRotation.Around)
                    {
                        ActiveJointTransform.Rotate(xRotation, -yRotation, 0, Space.Self);
                    }
                    else if (activeBodyPart.BodyPartRotation == BodyPartRotation.LeftArm)
                    {
                        ActiveJointTransform.Rotate(0, xRotation, -yRotation, Space.Self);
                    }
                    else if (activeBodyPart.BodyPartRotation == BodyPartRotation.RightArm)
                    {
                        ActiveJointTransform.Rotate(0, -xRotation, -yRotation, Space.Self);
                    }
                    else if (activeBodyPart.BodyPartRotation == BodyPartRotation.LeftLeg)
                    {
                        ActiveJointTransform.Rotate(0, -yRotation, -xRotation, Space.Self);
                    }
                    else if (activeBodyPart.BodyPartRotation == BodyPartRotation.RightLeg)
                    {
                        ActiveJointTransform.Rotate(0, -yRotation, xRotation, Space.Self);
                    }

                    // A monster clip plays only when both mouse axes moved in the same frame and
                    // at least 1.5 s have passed since the last one. Clips alternate, starting
                    // with Monster2, then Monster1, then Monster2 again.
                    if (xRotation != 0 && yRotation != 0 && Time.time >= nextSoundTime)
                    {
                        SoundManager.PlayAudioClip(nextSoundID, false);
                        nextSoundTime = Time.time + 1.5f;
                        nextSoundID = nextSoundID == (int)AudioClips.Monster1 ? (int)AudioClips.Monster2 : (int)AudioClips.Monster1;
                    }

                    // BreakBones is called on every frame a joint is held, whether or not the
                    // mouse moved.
                    activeNPCControl.BreakBones();
                }
            }
            yield return null;
        }
        PlayerIsInactive = true;
    }

    /// <summary>
    /// Fetches a fresh instance of the prop from PropManager and picks the mode from its PropType.
    /// Placeable props are dragged over the floor with the top-down camera; Applyable props are
    /// stuck onto the active target NPC through its own camera.
    /// </summary>
    public void StartPlacing(int propID)
    {
        if (PlayerIsInactive)
        {
            PlayerIsInactive = false;

            ObjInHand = propManager.GetPropInstance(propID);
            activePropControl = ObjInHand.GetComponent<PropControl>();

            if (activePropControl.Prop.PropType == PropType.Placeable)
            {
                ActiveCameraObj.SetActive(true);
                TopDownCameraObj.SetActive(true);
                StartCoroutine("Placing");
            }
            else if (activePropControl.Prop.PropType == PropType.Applyable)
            {
                GameObject targetObj = stageManager.ActiveTargetObj;

                activeNPCControl = targetObj.GetComponent<NPCControl>();
                activeNPCControl.SwitchCamera(true);
                StartCoroutine("Applying");
            }
        }
    }

    /// <summary>
    /// The first yield skips the click that chose the prop. Both flags are reset at the start of
    /// each frame so a hit from an earlier frame never lets a click go through.
    /// </summary>
    IEnumerator Placing()
    {
        InputState = InputState.MovingProp;
        yield return null;

        bool placing = true;
        bool hasHit = false;
        bool canBePlacedUpon = false;
        while (placing)
        {
            canBePlacedUpon = false;
            hasHit = false;
            Ray ray = TopDownCamera.ScreenPointToRay(Input.mousePosition);
            if (Input.GetAxis("Mouse ScrollWheel") != 0f)
            {
                if (Input.GetAxis("Mouse ScrollWheel") > 0)
                {
                    ObjInHand.transform.Rotate(0f, -45f, 0f);
                }
                else
                {
                    ObjInHand.transform.Rotate(0f, 45f, 0f);
                }
            }
            RaycastHit hit;
            // A floor hit puts the prop at floor height 0 under the cursor.
            if (Physics.Raycast(ray, out hit, 50f, FloorLayer))
            {
                ObjInHand.transform.position = new Vector3(hit.point.x, 0, hit.point.z);
                hasHit = true;
            }

            // Any prop under the ray that is not part of the held object and allows stacking moves
            // the prop onto that hit point instead. The first matching entry in the returned array
            // wins. The check compares each collider's parent, so it relies on prop colliders
            // being direct children of the PropControl object.
            RaycastHit[] hits = Physics.RaycastAll(ray, 50f, PropsLayer);
            if (hasHit || hits.Length > 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].collider.gameObject.transform.parent != ObjInHand.transform && hits[i].collider.GetComponentInParent<PropControl>().Prop.CanBePlacedUpon)
                    {
                        ObjInHand.transform.position = hits[i].point;
                        hasHit = true;
                        canBePlacedUpon = true;
                        break;
                    }
                }
            }
            else
            {
                ObjInHand.transform.position = TopDownCamera.ScreenToWorldPoint(Input.mousePosition);
                hasHit = false;
            }

            // Placing needs a hit plus either a free spot, as reported by DetectCollision, or a
            // stackable prop underneath. With a count left in the inventory, one more copy is
            // taken and placement goes on. At zero the held copy is the last one and the mode
            // ends. With 2 left: click to 1, click to 0, then the third click places the last copy
            // and stops.
            if (Input.GetKeyDown(KeyCode.Mouse0) && hasHit && (activePropControl.DetectCollision.CanBePlaced || canBePlacedUpon))
            {
                if (playerInventory.GetAmount(activePropControl.Prop.UniqueID) != 0)
                {
                    PlaceAndContinue();
                }
                else
                {
                    StopPlacing(true);
                }
            }
            else if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                StopPlacing(false);
            }

            yield return null;
        }
        PlayerIsInactive = true;
    }

    /// <summary>
    /// The first yield skips the starting click. The loop has no exit of its own: it ends when
    /// StopApplying stops this coroutine by name, and StopApplying also restores idle input.
    /// </summary>
    IEnumerator Applying()
    {
        InputState = InputState.MovingProp;
        yield return null;

        bool applying = true;
        bool hasHit = false;
        while (applying)
        {
            Ray ray = activeNPCControl.NPCCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Liquids also aim at props, so they can land on them as well as on body parts. The
            // held object copies the hit point and the rotation of the transform it hit.
            if (activePropControl.Prop.IsLiquid && Physics.Raycast(ray, out hit, 50f, PropsLayer))
            {
                ObjInHand.transform.position = hit.point;
                ObjInHand.transform.rotation = hit.transform.rotation;
                hasHit = true;
            }
            else if (Physics.Raycast(ray, out hit, 50f, BodyPartsLayer))
            {
                ObjInHand.transform.position = hit.point;
                ObjInHand.transform.rotation = hit.transform.rotation;
                hasHit = true;
            }
            else
            {
                ObjInHand.transform.position = TopDownCamera.ScreenToWorldPoint(Input.mousePosition);
                hasHit = false;
            }

            // Liquids are applied on every frame the left button is held, so dragging lays down a
            // stream of copies. Other props need one press per copy. Both paths use the same
            // inventory rule as Placing: take one and go on, or end on the last copy.
            if (activePropControl.Prop.IsLiquid && Input.GetKey(KeyCode.Mouse0) && hasHit)
            {
                if (playerInventory.GetAmount(activePropControl.Prop.UniqueID) != 0)
                {
                    PlaceAndContinueApplying(hit.transform);
                }
                else
                {
                    StopApplying(true);
                }
            }

            else if (Input.GetKeyDown(KeyCode.Mouse0) && hasHit)
            {
                if (playerInventory.GetAmount(activePropControl.Prop.UniqueID) != 0)
                {
                    PlaceAndContinueApplying(hit.transform);
                }
                else
                {
                    StopApplying(true);
                }
            }
            else if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                StopApplying(false);
            }

            yield return null;
        }
    }

    /// <summary>
    /// Leaves the held copy parented to the transform it was applied to, so it follows that body
    /// part or prop. One copy is taken from the inventory and a new instance is fetched at the same
    /// spot, so the cursor doesn't show a one-frame jump.
    /// </summary>
    public void PlaceAndContinueApplying(Transform hitObject)
    {
        Vector3 position = ObjInHand.transform.position;
        stageManager.AddProp(activePropControl);
        ObjInHand.gameObject.transform.SetParent(hitObject);
        playerInventory.RemoveFromInventory(activePropControl.Prop.UniqueID, 1);

        ObjInHand = propManager.GetPropInstance(activePropControl.Prop.UniqueID);
        activePropControl = ObjInHand.GetComponent<PropControl>();
        ObjInHand.transform.position = position;
    }

    /// <summary>
    /// Switches the NPC camera off and stops Applying. On cancel, the held copy goes back to the
    /// inventory and is hidden. On the last copy, it is registered with the stage and parented to
    /// the NPC root, with OnPlace called only if the prop has a DetectCollision. Either way, the
    /// inventory panel reopens.
    /// </summary>
    public void StopApplying(bool hasPlaced)
    {
        activeNPCControl.SwitchCamera(false);

        StopCoroutine("Applying");
        if (!hasPlaced)
        {
            playerInventory.AddToInventory(activePropControl.Prop.UniqueID, 1);
            ObjInHand.SetActive(false);
            ObjInHand = null;
        }
        else
        {
            if (activePropControl.DetectCollision != null)
            {
                activePropControl.DetectCollision.OnPlace();
            }
            stageManager.AddProp(activePropControl);
            ObjInHand.gameObject.transform.SetParent(activeNPCControl.transform);
            ObjInHand = null;
        }

        PlayerIsInactive = true;
        StudioUI.OpenInventory();
    }

    /// <summary>
    /// Same hand-off as PlaceAndContinueApplying, but the placed copy gets OnPlace and is parented
    /// to the floor. Here DetectCollision is required, which holds for Placeable props since
    /// Placing already reads it.
    /// </summary>
    public void PlaceAndContinue()
    {
        Vector3 position = ObjInHand.transform.position;
        activePropControl.DetectCollision.OnPlace();
        stageManager.AddProp(activePropControl);
        ObjInHand.gameObject.transform.SetParent(FloorTransform);
        playerInventory.RemoveFromInventory(activePropControl.Prop.UniqueID, 1);

        ObjInHand = propManager.GetPropInstance(activePropControl.Prop.UniqueID);
        activePropControl = ObjInHand.GetComponent<PropControl>();
        ObjInHand.transform.position = position;
    }

    /// <summary>
    /// Ends placing. The NPC camera is switched off if an earlier mode left activeNPCControl set.
    /// It returns or commits the held copy with the same rules as StopApplying, and DetectCollision
    /// is required on this path. PlayerIsInactive is set here as well as after the loop in Placing.
    /// </summary>
    public void StopPlacing(bool hasPlaced)
    {
        ActiveCameraObj.SetActive(false);
        TopDownCameraObj.SetActive(false);
        if (activeNPCControl != null)
        {
            activeNPCControl.SwitchCamera(false);
        }

        StopCoroutine("Placing");
        if (!hasPlaced)
        {
            playerInventory.AddToInventory(activePropControl.Prop.UniqueID, 1);
            ObjInHand.SetActive(false);
            ObjInHand = null;
        }
        else
        {
            activePropControl.DetectCollision.OnPlace();
            stageManager.AddProp(activePropControl);
            ObjInHand.gameObject.transform.SetParent(FloorTransform);
            ObjInHand = null;
        }

        PlayerIsInactive = true;
        StudioUI.OpenInventory();
    }

    /// <summary>
    /// Opens the top-down selection that is shared with removal; clearing isSelectingToRemove makes
    /// a click move the prop rather than remove it.
    /// </summary>
    public void SelectObjectToMove()
    {
        if (PlayerIsInactive)
        {
            PlayerIsInactive = false;
            ActiveCameraObj.SetActive(true);
            TopDownCameraObj.SetActive(true);
            isSelectingToRemove = false;
            StartCoroutine("SelectingObjectToMove");
        }
    }

    /// <summary>
    /// A right click cancels on any frame. It drops the hover on the last prop before ending
    /// through StopMoving.
    /// </summary>
    IEnumerator SelectingObjectToMove()
    {
        bool isSelectingToMove = true;
        GameObject lastHitObj = null;
        while (isSelectingToMove)
        {
            if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                if (lastHitObj != null && lastHitObj.GetComponent<DetectCollision>() != null)
                {
                    lastHitObj.GetComponent<DetectCollision>().OnStopHovering();
                }
                isSelectingToMove = false;
                StopMoving();
                yield break;
            }

            Ray ray = TopDownCamera.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            // Hover follows the collider under the cursor, and only colliders carrying
            // DetectCollision are highlighted. Leaving all props stops the highlight, but
            // lastHitObj keeps its value.
            if (Physics.Raycast(ray, out hit, 50f, PropsLayer))
            {
                if (hit.collider.gameObject != lastHitObj)
                {
                    if (lastHitObj != null && lastHitObj.GetComponent<DetectCollision>() != null)
                    {
                        lastHitObj.GetComponent<DetectCollision>().OnStopHovering();
                    }

                    lastHitObj = hit.collider.gameObject;

                    if (lastHitObj.GetComponent<DetectCollision>() != null)
                    {
                        lastHitObj.GetComponent<DetectCollision>().OnStartHovering();
                    }
                }

                // A left click takes the collider's parent as the prop root, so prop colliders are
                // expected to be direct children of the PropControl object. It then removes the
                // prop or hands over to MovingObject depending on isSelectingToRemove.
                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    ObjInHand = hit.collider.gameObject.transform.parent.gameObject;
                    activePropControl = ObjInHand.GetComponent<PropControl>();
                    isSelectingToMove = false;
                    if (isSelectingToRemove)
                    {
                        RemoveObject(activePropControl);
                        StopMoving();
                    }
                    else
                    {
                        StartCoroutine("MovingObject");
                    }
                }
            }
            else
            {
                if (lastHitObj != null && lastHitObj.GetComponent<DetectCollision>() != null)
                {
                    lastHitObj.GetComponent<DetectCollision>().OnStopHovering();
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Moves a known prop directly, without the selection step; for example, from the props context
    /// menu.
    /// </summary>
    public void MoveObject(PropControl propControl)
    {
        if (PlayerIsInactive)
        {
            ObjInHand = propControl.gameObject;
            activePropControl = propControl;
            PlayerIsInactive = false;
            ActiveCameraObj.SetActive(true);
            TopDownCameraObj.SetActive(true);
            StartCoroutine("MovingObject");
        }
    }

    /// <summary>
    /// Takes a prop off the stage and returns one to the inventory. If that prop held the NPC, the
    /// stage's active target is first parented back to the floor and put at the world origin, so it
    /// is not hidden along with the prop.
    /// </summary>
    public void RemoveObject(PropControl propControl)
    {
        activePropControl = propControl;

        if (activePropControl.Prop.NPCIsApplied && stageManager.ActiveTargetObj != null)
        {
            stageManager.ActiveTargetObj.transform.SetParent(FloorTransform);
            stageManager.ActiveTargetObj.transform.position = Vector3.zero;
        }

        playerInventory.AddToInventory(activePropControl.Prop.UniqueID, 1);
        stageManager.RemoveProp(activePropControl);
        propControl.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the prop's pose for cancelling and tells its DetectCollision that it is moving. The
    /// yield skips the selecting click, which starts this coroutine in the same frame.
    /// </summary>
    IEnumerator MovingObject()
    {
        InputState = InputState.MovingProp;

        bool isMoving = true;
        bool hasHit = false;
        Vector3 startPosition = ObjInHand.transform.position;
        Quaternion startRotation = ObjInHand.transform.rotation;
        activePropControl = ObjInHand.GetComponent<PropControl>();
        activePropControl.DetectCollision.OnMoving();
        bool canBePlacedUpon = false;
        yield return null;

        // The per-frame steps mirror Placing: scroll turns by 45 degrees, the floor is hit at
        // height 0, and stackable props underneath take over. Only the ending differs: a valid
        // left click just leaves the prop where it is, and a right click restores the stored pose.
        while (isMoving)
        {
            canBePlacedUpon = false;
            hasHit = false;
            if (Input.GetAxis("Mouse ScrollWheel") != 0f)
            {
                if (Input.GetAxis("Mouse ScrollWheel") > 0)
                {
                    ObjInHand.transform.Rotate(0f, -45f, 0f);
                }
                else
                {
                    ObjInHand.transform.Rotate(0f, 45f, 0f);
                }
            }
            Ray ray = TopDownCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 50f, FloorLayer))
            {
                ObjInHand.transform.position = new Vector3(hit.point.x, 0, hit.point.z);
                hasHit = true;
            }

            RaycastHit[] hits = Physics.RaycastAll(ray, 50f, PropsLayer);
            if (hasHit || hits.Length > 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].collider.gameObject.transform.parent != ObjInHand.transform && hits[i].collider.GetComponentInParent<PropControl>().Prop.CanBePlacedUpon)
                    {
                        ObjInHand.transform.position = hits[i].point;
                        hasHit = true;
                        canBePlacedUpon = true;
                        break;
                    }
                }
            }
            else
            {
                ObjInHand.transform.position = TopDownCamera.ScreenToWorldPoint(Input.mousePosition);
                hasHit = false;
            }

            if (Input.GetKeyDown(KeyCode.Mouse0) && hasHit && (activePropControl.DetectCollision.CanBePlaced || canBePlacedUpon))
            {
                isMoving = false;
            }
            else if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                ObjInHand.transform.position = startPosition;
                ObjInHand.transform.rotation = startRotation;
                isMoving = false;
            }

            yield return null;
        }

        StopMoving();
    }

    /// <summary>
    /// Shared exit for moving and selecting. It closes the top-down cameras, calls OnPlace on the
    /// last active prop's DetectCollision and empties the hand. The null check is on
    /// activePropControl only, so DetectCollision must exist on that prop.
    /// </summary>
    private void StopMoving()
    {
        ActiveCameraObj.SetActive(false);
        TopDownCameraObj.SetActive(false);
        if (activePropControl != null)
        {
            activePropControl.DetectCollision.OnPlace();
        }
        ObjInHand = null;
        PlayerIsInactive = true;
    }

    /// <summary>
    /// Same selection mode as SelectObjectToMove, but with isSelectingToRemove set, so a click
    /// removes the prop.
    /// </summary>
    public void SelectObjectToRemove()
    {
        if (PlayerIsInactive)
        {
            ActiveCameraObj.SetActive(true);
            TopDownCameraObj.SetActive(true);
            isSelectingToRemove = true;
            StartCoroutine("SelectingObjectToMove");
            PlayerIsInactive = false;
        }
    }

    /// <summary>
    /// Undoes the rotation of the body part last grabbed while posing; it does nothing if none was
    /// grabbed.
    /// </summary>
    public void ResetLastBodyPart()
    {
        if (lastActiveBodyPart != null)
        {
            lastActiveBodyPart.ResetRotation();
        }
    }

    /// <summary>
    /// Resets every body part of the last NPC that a mode worked on; it does nothing before any
    /// such mode has run.
    /// </summary>
    public void ResetWholeBody()
    {
        if (activeNPCControl != null)
        {
            for (int i = 0; i < activeNPCControl.BodyParts.Length; i++)
            {
                activeNPCControl.BodyParts[i].ResetRotation();
            }
        }
    }
}
