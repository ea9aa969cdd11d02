using UnityEngine;

public class NPCControl : MonoBehaviour
{
    //components

    /// <summary>
    /// used for material changes on hover
    /// </summary>
    public SkinnedMeshRenderer MeshRenderer;

    /// <summary>
    /// for positioning the NPC camera behind the model's head
    /// </summary>
    public Transform ModelTransform;

    /// <summary>
    /// reference to player input
    /// </summary>
    private PlayerInput playerInput;

    private StageManager stageManager;

    public BodyPart[] BodyParts;

    public GameObject NPCCameraObj;

    public Camera NPCCamera;

    /// <summary>
    /// has bones broken -> apothecary's poison
    /// </summary>
    public bool HasBrokenBones;

    /// <summary>
    /// has NPC been moved by player
    /// </summary>
    public bool HasBeenMoved;

    /// <summary>
    /// used to position NPC camera
    /// </summary>
    public Transform FaceTransform;



    void Awake()
    {
        // Gathered only once, in Awake, and only active children are found by default.
        BodyParts = GetComponentsInChildren<BodyPart>();
    }



    public void Init(PlayerInput playerInput, StageManager stageManager)
    {
        this.playerInput = playerInput;

        this.stageManager = stageManager;
    }

    /// <summary>
    /// Called by PlayerInput.ReleaseNPC -> reset factors analyzed by Contract.CheckCondition to false
    /// </summary>
    public void Reset()
    {
        HasBrokenBones = false;

        HasBeenMoved = false;
    }

    /// <summary>
    /// called by saw/axe
    /// </summary>
    public void BreakBones()
    {
        HasBrokenBones = true;
    }

    /// <summary>
    /// turn on/off NPC camera
    /// </summary>
    /// <param name="active"></param>
    public void SwitchCamera(bool active)
    {
        NPCCameraObj.SetActive(active);
    }

    /// <summary>
    /// called by PlayerInput class
    /// </summary>
    public void OnStartHovering()
    {
        // Renderer.material gives this renderer its own material copy, so only this NPC changes
        // colour.
        MeshRenderer.material.color = Color.cyan;
    }

    /// <summary>
    /// called by PlayerInput class
    /// </summary>
	public void OnStopHovering()
    {
        // Always restores to white, not to whatever colour was there before hovering.
        MeshRenderer.material.color = Color.white;
    }
}
