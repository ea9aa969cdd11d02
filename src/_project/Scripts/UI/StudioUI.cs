/*
 * Drives the studio HUD: the contract condition list, the photo preview, the inventory panel,
 * context canvases for the target and for a selected prop, and a help image that crossfades when
 * the player's input state changes. PlayerInput and StageManager are looked up on the
 * GameController-tagged object in Awake. Button handlers mostly forward to those two and then
 * close the canvas they came from. The condition texts built by InitContract are recoloured by
 * index in SetConditions, so both calls need condition arrays of the same length.
 */
using UnityEngine;
using UnityEngine.UI;

public class StudioUI : MonoBehaviour
{
    PlayerInput playerInput;
    StageManager stageManager;

    public Image PhotoImage;
    public GameObject PhotoPanelObj;

    public GameObject ContractConditionPrefab;
    /// <summary>
    /// Built by InitContract, one text per condition, in the same order as the contract's
    /// Conditions array.
    /// </summary>
    public Text[] ContractConditions;
    public Transform ContractPanelTransform;

    public GameObject InventoryPanelObj;
    public Button InventoryButton;

    public GameObject PropsCanvasObj;
    /// <summary>
    /// The prop chosen when the props canvas opened; MoveProp and RemoveProp hand it to PlayerInput
    /// and then clear it.
    /// </summary>
    PropControl activePropControl;

    public GameObject NPCCanvasObj;
    public GameObject TalkButtonObj;
    public Button MoveCameraButton;
    public Button TakePhotoButton;

    /// <summary>
    /// The input state whose help image is showing; it is compared with PlayerInput each frame to
    /// start a crossfade.
    /// </summary>
    InputState lastInputState;
    float lastInputTime = 0;

    bool fadingIn;
    bool fadingOut;

    public Text HelpText;
    public RectTransform HelpPanel;
    Vector2 HelpInPosition;
    Vector2 HelpOutPosition;
    public CanvasGroup[] HelpImages;
    public CanvasGroup ActiveImage;

    private void Awake()
    {
        // Both components must sit on the object tagged GameController.
        playerInput = GameObject.FindGameObjectWithTag("GameController").GetComponent<PlayerInput>();
        stageManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<StageManager>();

        HelpOutPosition = HelpPanel.anchoredPosition;
        HelpInPosition = HelpPanel.anchoredPosition + new Vector2(0, -128);
    }

    private void Update()
    {
        if (PropsCanvasObj.activeInHierarchy)
        {
            if (Input.GetKeyDown(KeyCode.Mouse1))
            {
                PropsCanvasObj.SetActive(false);
            }
        }

        // A crossfade starts only when the state has changed, no conversation is running and no
        // fade is under way; a change made during a fade is picked up after the fade ends.
        if (playerInput.InputState != lastInputState && !PixelCrushers.DialogueSystem.DialogueManager.IsConversationActive && !fadingOut && !fadingIn)
        {
            fadingOut = true;
            lastInputState = playerInput.InputState;
        }

        // Alpha drops by one per second, so from 1 it reaches 0 after about a second; the new
        // state then picks the image to fade in, and MovingProp and MovingNPC share HelpImages[1].
        if (fadingOut)
        {
            float timeFade = ActiveImage.alpha;

            timeFade -= Time.deltaTime;

            ActiveImage.alpha = timeFade;

            if (timeFade <= 0)
            {
                fadingOut = false;
                fadingIn = true;

                switch (lastInputState)
                {
                    case InputState.CanInteract: ActiveImage = HelpImages[0]; break;
                    case InputState.MovingProp: ActiveImage = HelpImages[1]; break;
                    case InputState.MovingNPC: ActiveImage = HelpImages[1]; break;
                    case InputState.PosingNPC: ActiveImage = HelpImages[2]; break;
                    // Other states fade nothing in, so the old image stays at alpha 0.
                    default: fadingIn = false;  break;
                }
            }
        }

        if (fadingIn)
        {
            float timeFade = ActiveImage.alpha;

            timeFade += Time.deltaTime;

            ActiveImage.alpha = timeFade;

            if (timeFade >= 1)
            {
                fadingIn = false;
            }
        }
    }

    public void ConversationStart()
    {
        HelpPanel.gameObject.SetActive(false);
    }

    public void ConversationEnd()
    {
        HelpPanel.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Destroys the previous condition texts, then creates one red text per condition under
    /// ContractPanelTransform; SetParent with false keeps the prefab's local layout values.
    /// </summary>
    public void InitContract(Condition[] conditions)
    {
        TalkButtonObj.SetActive(true);

        for (int i = 0; i < ContractConditions.Length; i++)
        {
            Destroy(ContractConditions[i].gameObject);
        }

        ContractConditions = new Text[conditions.Length];

        for (int i = 0; i < ContractConditions.Length; i++)
        {
            GameObject conditionObj = Instantiate(ContractConditionPrefab);
            Text conditionText = conditionObj.GetComponent<Text>();
            ContractConditions[i] = conditionText;

            conditionText.text = conditions[i].Description;
            conditionText.color = Color.red;

            conditionObj.transform.SetParent(ContractPanelTransform, false);
        }
    }

    public void SelectMovingProp()
    {
        playerInput.SelectObjectToMove();
    }

    public void SelectRemovingProp()
    {
        playerInput.SelectObjectToRemove();
    }

    public void SelectPlaceNPC()
    {
        playerInput.StartPlacingNPC();
    }

    public void SelectPosingNPC()
    {
        playerInput.StartPosingNPC();
    }

    /// <summary>
    /// Colours by index: None is red, Half is yellow and any other state is green.
    /// </summary>
    public void SetConditions(Condition[] conditions)
    {
        if (conditions != null)
        {
            for (int i = 0; i < conditions.Length; i++)
            {
                if (conditions[i].ConditionState == ConditionState.None)
                {
                    ContractConditions[i].color = Color.red;
                }
                else if (conditions[i].ConditionState == ConditionState.Half)
                {
                    ContractConditions[i].color = Color.yellow;
                }
                else
                {
                    ContractConditions[i].color = Color.green;
                }
            }
        }
    }

    public void ShowPhoto(Texture2D photo)
    {
        // The rect must match the 1920x1080 texture made in StageManager.TakeScreenshot; the pivot
        // is the bottom-left corner.
        Sprite sprite = Sprite.Create(photo, new Rect(0, 0, 1920, 1080), new Vector2(0, 0));
        PhotoImage.sprite = sprite;

        PhotoPanelObj.SetActive(true);
        playerInput.StopTakingPhoto();
    }

    public void CancelPhoto()
    {
        PhotoImage.sprite = null;

        PhotoPanelObj.SetActive(false);
        playerInput.StopTakingPhoto();
    }

    public void SendPhoto()
    {
        stageManager.FinishContract();

        PhotoPanelObj.SetActive(false);
    }

    /// <summary>
    /// Opening the inventory closes the NPC and props canvases, so only one of them is open at a
    /// time.
    /// </summary>
    public void OpenInventory()
    {
        if (InventoryPanelObj.activeInHierarchy)
        {
            InventoryPanelObj.SetActive(false);
        }
        else
        {
            NPCCanvasObj.SetActive(false);
            PropsCanvasObj.SetActive(false);

            InventoryPanelObj.SetActive(true);
        }
    }

    public void CloseInventory()
    {
        InventoryPanelObj.SetActive(false);
    }
    
    public void TalkTo()
    {
        stageManager.StartBackstoryDialogue();
        TalkButtonObj.SetActive(false);
        SwitchNPCCanvas(false, Vector3.zero);
    }

    public void Move()
    {
        playerInput.StartPlacingNPC();
        SwitchNPCCanvas(false, Vector3.zero);
    }

    public void Pose()
    {
        playerInput.StartPosingNPC();
        SwitchNPCCanvas(false, Vector3.zero);
    }

    public void Rotate()
    {
        playerInput.StartRotatingNPC();
        SwitchNPCCanvas(false, Vector3.zero);
    }

    /// <summary>
    /// Opening is refused while the props canvas or the inventory is open, while closing always
    /// goes through; the canvas is placed at the mouse position.
    /// </summary>
    public void SwitchNPCCanvas(bool active, Vector3 newPosition)
    {
        if (active)
        {
            if (PropsCanvasObj.activeInHierarchy || InventoryPanelObj.activeInHierarchy)
            {
                return;
            }
        }

        NPCCanvasObj.SetActive(active);
        NPCCanvasObj.transform.position = Input.mousePosition;
    }

    public void SwitchPropsCanvas(bool active, Vector3 newPosition, PropControl propControl)
    {
        // Acts only while the player is inactive; closing needs nothing else, but opening also
        // needs the NPC canvas and the inventory to be closed.
        if (playerInput.PlayerIsInactive && (!active || !(NPCCanvasObj.activeInHierarchy || InventoryPanelObj.activeInHierarchy)))
        {
            PropsCanvasObj.SetActive(active);

            activePropControl = propControl;

            PropsCanvasObj.transform.position = Input.mousePosition;
        }
    }

    public void MoveProp()
    {
        playerInput.MoveObject(activePropControl);
        activePropControl = null;
        PropsCanvasObj.SetActive(false);
    }

    public void RemoveProp()
    {
        playerInput.RemoveObject(activePropControl);
        activePropControl = null;
        PropsCanvasObj.SetActive(false);
    }

    public void SwitchCameraButtons(bool active)
    {
        MoveCameraButton.interactable = active;
        TakePhotoButton.interactable = active;
        InventoryButton.interactable = active;
    }
}
