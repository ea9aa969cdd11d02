/*
 * Runs one contract on the studio stage. StartContract spawns the target prefab hidden behind a
 * body bag, and OnBodyBagOpened reveals it and starts the intro dialogue. Props, backdrop and
 * lights placed by the player feed SetRatings; TakePhoto followed by FinishContract scores the
 * shot and clears the stage. Sibling manager components found in Awake supply contract data,
 * inventory, money and props, while PropsOnStage, backdropProp and lightsProp hold the stage
 * layout shared by every rating method. The Lua variables MoneyChange and FireTrigger carry
 * results out of conversations, and isTutorial and isExit decide how OnConversationEnd applies
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PixelCrushers.DialogueSystem;
using UnityEngine.SceneManagement;

public class StageManager : MonoBehaviour
{
    /// <summary>
    /// All of these are read from this same GameObject in Awake, so that object must carry each of
    /// these manager components.
    /// </summary>
    BarksManager barksManager;
    ContractManager contractManager;
    PlayerInput playerInput;
    PlayerInventory playerInventory;
    PlayerMoney playerMoney;
    PropManager propManager;
    TargetManager targetManager;
    TriggerManager triggerManager;

    public SoundManager SoundManager;
    public FlashUI FlashUI;

    public StudioUI StudioUI;

    public MeshRenderer BackdropRenderer;
    public MeshRenderer FloorRenderer;

    public ComputerUI ComputerUI;
    public GameObject ComputerUIObj;
    public GameObject ComputerUIButtonsObj;
    public GameObject StageUIObj;
    private Prop backdropProp;
    private Prop lightsProp;
    
    /// <summary>
    /// Props currently placed or applied on stage; the same prop ID may appear more than once,
    /// which GetPropCountPenalty and SetCAARatings count.
    /// </summary>
    public List<PropControl> PropsOnStage = new List<PropControl>();
    public Material StandardBackdropMaterial;

    float penalties;
    bool notBloodyEnough;
    bool wrongCauseOfDeath;
    bool wrongSetting;
    bool wrongBackdrop;
    bool missingBrokenBones;
    bool rightCauseOfDeath;
    bool photoShowsNPC;

    public LayerMask NPCLayer;
    public GameObject[] LightObjs;
    float lightRating;
    bool lightIsMatching;
    public Camera ActiveCamera;
    public Transform CameraChildTransform;
    public FirstPersonController FirstPersonController;
    public BodyBag BodyBag;
    public GameObject ActiveTargetObj;
    /// <summary>
    /// Looks the component up on every access, so ActiveTargetObj must be set by StartContract
    /// before any rating, photo or finish call.
    /// </summary>
    public NPCControl ActiveNPCControl
    {
        get { return ActiveTargetObj.GetComponent<NPCControl>(); }
    }
    public Transform StageTransform;
    public bool IsTakingPhoto;
    /// <summary>
    /// Set in OnBodyBagOpened when the contract's UniqueID is 0; the next conversation end then
    /// runs the fade instead of paying out.
    /// </summary>
    bool isTutorial;
    /// <summary>
    /// Set by FinishContract, so that the end of the exit conversation also reopens the computer
    /// UI.
    /// </summary>
    bool isExit;

    public CanvasGroup FadeToBlackGroup;
    public GameObject ThirtyMinutesTextObj;

    /// <summary>
    /// Read from Lua at every conversation end; positive values are paid to the player and negative
    /// ones are charged as their absolute value.
    /// </summary>
    public int MoneyChange;
    public string TriggerToFire;

    private void Awake()
    {
        barksManager = GetComponent<BarksManager>();
        contractManager = GetComponent<ContractManager>();
        playerInput = GetComponent<PlayerInput>();
        playerInventory = GetComponent<PlayerInventory>();
        playerMoney = GetComponent<PlayerMoney>();
        propManager = GetComponent<PropManager>();
        targetManager = GetComponent<TargetManager>();
        triggerManager = GetComponent<TriggerManager>();
    }

    public void OpenShop()
    {
        ComputerUIObj.SetActive(true);
        ComputerUIButtonsObj.SetActive(true);
        ComputerUI.SelectPanel(1);
    }

    public void CloseShop()
    {
        ComputerUIButtonsObj.SetActive(false);
        ComputerUIObj.SetActive(false);
        ComputerUI.SelectPanel(2);
    }

    public void StartContract()
    {
        ComputerUIObj.SetActive(false);

        // Only one target exists at a time, so a leftover from an earlier contract is destroyed
        // first.
        if (ActiveTargetObj != null)
        {
            Destroy(ActiveTargetObj.gameObject);
        }

        // The contract's TargetID must match an entry in TargetManager, because GetTarget returns
        // null for unknown IDs; the target stays inactive until OnBodyBagOpened.
        ActiveTargetObj = Instantiate(targetManager.GetTarget(contractManager.ActiveContract.TargetID).PrefabObj, Vector3.zero, Quaternion.identity);
        ActiveTargetObj.transform.SetParent(StageTransform);
        ActiveTargetObj.SetActive(false);

        BodyBag.gameObject.SetActive(true);

        BodyBag.ResetHealth();
        playerInput.StartHitBodyBag();

        SoundManager.PlayAudioClip((int)AudioClips.BodyBagLoop, true);
    }

    public void OnBodyBagOpened()
    {
        StudioUI.InitContract(contractManager.ActiveContract.Conditions);
        StageUIObj.SetActive(true);

        ActiveTargetObj.SetActive(true);
        BodyBag.gameObject.SetActive(false);

        ActiveTargetObj.GetComponent<NPCControl>().Init(playerInput, this);

        // Conversation titles are built from the contract ID, e.g. ID 3 gives "Target #3 Intro";
        // this transform is passed as the actor.
        DialogueManager.StartConversation("Target #" + (contractManager.ActiveContract.UniqueID).ToString() + " Intro", transform);

        contractManager.ActiveContract.Progress = Progress.IntroPlayed;

        // Contract 0 is the tutorial: when its intro ends, the fade and follow-up conversation
        // run.
        if (contractManager.ActiveContract.UniqueID == 0)
        {
            isTutorial = true;
        }
        else
        {
            isTutorial = false;
        }
    }

    public void StartBackstoryDialogue()
    {
        DialogueManager.StartConversation("Target #" + (contractManager.ActiveContract.UniqueID).ToString() + " Backstory", transform);

        contractManager.ActiveContract.Progress = Progress.BackstoryPlayed;
    }

    public void OnConversationStart()
    {
        StudioUI.ConversationStart();

        // Defaults are reset at each conversation start, so a conversation that never sets them
        // yields no money change and fires no trigger ("none").
        DialogueLua.SetVariable("MoneyChange", 0);
        DialogueLua.SetVariable("FireTrigger", "none");
    }

    public void OnConversationEnd()
    {
        // Money is read in every branch but applied only outside the tutorial branch.
        MoneyChange = DialogueLua.GetVariable("MoneyChange").AsInt;

        // The flag is cleared first, so the follow-up conversation started by Fading goes through
        // the normal branch when it ends.
        if (isTutorial)
        {
            isTutorial = false;

            StartCoroutine("Fading");
        }
        else if (isExit)
        {
            // Exit conversation after FinishContract: the same payout and trigger handling as the
            // normal branch, then the computer UI is shown again.
            StudioUI.ConversationEnd();

            isExit = false;

            // Example: a MoneyChange of -50 calls RemoveMoney(50); zero changes nothing.
            if (MoneyChange > 0)
            {
                playerMoney.AddMoney(MoneyChange);
            }
            else if (MoneyChange < 0)
            {
                playerMoney.RemoveMoney(-MoneyChange);
            }

            // The trigger name is stored in the public TriggerToFire field before FireTrigger
            // runs; FireTrigger takes no argument.
            TriggerToFire = DialogueLua.GetVariable("FireTrigger").AsString;

            if (TriggerToFire != "none")
            {
                triggerManager.FireTrigger();
            }

            ComputerUIObj.SetActive(true);
        }
        else
        {
            StudioUI.ConversationEnd();

            if (MoneyChange > 0)
            {
                playerMoney.AddMoney(MoneyChange);
            }
            else if (MoneyChange < 0)
            {
                playerMoney.RemoveMoney(-MoneyChange);
            }

            TriggerToFire = DialogueLua.GetVariable("FireTrigger").AsString;

            if (TriggerToFire != "none")
            {
                triggerManager.FireTrigger();
            }
        }
    }

    /// <summary>
    /// Alpha moves by 0.5 per second, so the screen takes about two seconds to go black. The text
    /// then shows for two seconds, and the screen takes about two seconds to clear before the
    /// tutorial follow-up conversation starts.
    /// </summary>
    IEnumerator Fading()
    {
        bool dissolving = true;
        while (dissolving)
        {
            FadeToBlackGroup.alpha += Time.deltaTime * 0.5f;
            if (FadeToBlackGroup.alpha >= 1)
            {
                dissolving = false;
            }
            yield return null;
        }

        ThirtyMinutesTextObj.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        ThirtyMinutesTextObj.SetActive(false);

        dissolving = true;
        while (dissolving)
        {
            FadeToBlackGroup.alpha -= Time.deltaTime * 0.5f;
            if (FadeToBlackGroup.alpha <= 0)
            {
                dissolving = false;
            }
            yield return null;
        }
        FadeToBlackGroup.alpha = 0;

        DialogueManager.StartConversation("Target #0 Intro FollowUp", transform);
    }

    /// <summary>
    /// Every stage change reruns SetRatings, so the condition colours in StudioUI follow the
    /// layout.
    /// </summary>
    public void AddProp(PropControl propControl)
    {
        PropsOnStage.Add(propControl);
        SetRatings();
    }

    public void RemoveProp(PropControl propControl)
    {
        PropsOnStage.Remove(propControl);
        SetRatings();
    }

    /// <summary>
    /// Only Applyable props are stripped; each goes back to inventory and is hidden. i is stepped
    /// back because RemoveAt shifts the next item into slot i.
    /// </summary>
    public void RemoveAllMakeup()
    {
        for (int i = 0; i < PropsOnStage.Count; i++)
        {
            if (PropsOnStage[i].Prop.PropType == PropType.Applyable)
            {
                playerInventory.AddToInventory(PropsOnStage[i].Prop.UniqueID, 1);
                PropsOnStage[i].gameObject.SetActive(false);
                PropsOnStage.RemoveAt(i);
                i--;
            }
        }

        SetRatings();
    }

    /// <summary>
    /// Returns every prop and the backdrop to inventory; props are reparented under PropManager's
    /// PropTransform and hidden. The list is cleared only after the loop, so indices stay valid
    /// while iterating.
    /// </summary>
    public void RemoveAllProps()
    {
        for (int i = 0; i < PropsOnStage.Count; i++)
        {
            playerInventory.AddToInventory(PropsOnStage[i].Prop.UniqueID, 1);
            PropsOnStage[i].transform.SetParent(propManager.PropTransform);
            PropsOnStage[i].gameObject.SetActive(false);
        }

        if (backdropProp != null)
        {
            playerInventory.AddToInventory(backdropProp.UniqueID, 1);
            ResetBackdrop();
            backdropProp = null;
        }

        PropsOnStage.Clear();
        ResetRatings();
    }

    /// <summary>
    /// StudioUI.SetConditions does nothing with null, so the condition texts keep their current
    /// colours.
    /// </summary>
    void ResetRatings()
    {
        StudioUI.SetConditions(null);
    }

    public void SetRatings()
    {
        // Bark checks run in the order WrongBackdrop, MixedSetting, PropUsedTooOften. Once an
        // OnConditionHit call returns true, the flag goes false and the later checks are not
        // attempted.
        bool hasCustomPenalty = true;

        int realism = GetRealismRating();
        int aesthetics = GetAestheticsRating();

        int backdropPenalty = GetBackdropPenalty();

        if (backdropPenalty != 0 && barksManager.OnConditionHit("WrongBackdrop"))
        {
            hasCustomPenalty = false;
        }

        int timeOfDayPenalty = GetTimeOfDayPenalty();

        int settingPenalty = GetSettingPenalty();

        if (hasCustomPenalty && settingPenalty > 0 && barksManager.OnConditionHit("MixedSetting"))
        {
            hasCustomPenalty = false;
        }

        int causeOfDeathPenalty = GetCauseOfDeathPenalty();

        int propCountPenalty = GetPropCountPenalty();

        // PropUsedTooOften also needs at least two props on stage.
        if (hasCustomPenalty && propCountPenalty > 0 && PropsOnStage.Count >= 2 && barksManager.OnConditionHit("PropUsedTooOften"))
        {
            hasCustomPenalty = false;
        }

        // CheckConditions is given the current backdrop, lights, props and target; its result is
        // subtracted from realism like the other penalties.
        int conditionPenality = contractManager.ActiveContract.CheckConditions(backdropProp, lightsProp, PropsOnStage, ActiveNPCControl);

        realism = realism - backdropPenalty - timeOfDayPenalty - settingPenalty - causeOfDeathPenalty - conditionPenality;
        aesthetics = aesthetics - propCountPenalty;

        StudioUI.SetConditions(contractManager.ActiveContract.Conditions);
    }

    public void ResetBackdrop()
    {
        BackdropRenderer.material = StandardBackdropMaterial;
        FloorRenderer.material = StandardBackdropMaterial;
    }

    /// <summary>
    /// Returns the previous backdrop's UniqueID, or -1 when none was set, so the caller can hand it
    /// back. propID must resolve to a prop, since its materials are read directly.
    /// </summary>
    public int SwitchBackdrop(int propID)
    {
        int returnID = -1;

        if (backdropProp != null)
        {
            returnID = backdropProp.UniqueID;
        }

        backdropProp = propManager.GetProp(propID);
        BackdropRenderer.material = backdropProp.BackdropMaterial;
        FloorRenderer.material = backdropProp.FloorMaterial;

        SetRatings();

        return returnID;
    }

    /// <summary>
    /// Ignored while IsTakingPhoto is set; otherwise it plays the shutter sound and captures the
    /// shot in a coroutine.
    /// </summary>
    public void TakePhoto()
    {
        if (!IsTakingPhoto)
        {
            SoundManager.PlayAudioClip((int)AudioClips.CameraShutter, false);
            StartCoroutine("TakeScreenshot");
        }
    }

    IEnumerator TakeScreenshot()
    {
        // Waits half a second after the shutter sound, then hides the screen overlay and waits for
        // the end of the frame before rendering.
        yield return new WaitForSeconds(0.5f);

        FirstPersonController.SwitchScreenOverlay(false);

        yield return new WaitForEndOfFrame();

        var resolution = new Vector2(1920, 1080);

        // The camera renders once into a 1920x1080 render texture with a 24-bit depth buffer,
        // which is read back into an RGB24 texture; StudioUI.ShowPhoto builds its sprite with the
        // same size.
        var renderTexture = new RenderTexture((int)resolution.x, (int)resolution.y, 24);
        ActiveCamera.targetTexture = renderTexture;

        Texture2D screenShotTexture = new Texture2D((int)resolution.x, (int)resolution.y, TextureFormat.RGB24, false);

        ActiveCamera.Render();
        RenderTexture.active = renderTexture;
        screenShotTexture.ReadPixels(new Rect(0, 0, resolution.x, resolution.y), 0, 0);
        screenShotTexture.Apply();

        // The camera target and the active render texture are cleared before the render texture is
        // destroyed, so the camera draws to the screen again.
        ActiveCamera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(renderTexture);

        FirstPersonController.SwitchScreenOverlay(true);

        StudioUI.ShowPhoto(screenShotTexture);
        FlashUI.StartFlash();

        // Visibility test along a line from the target's face to the camera: the face counts as
        // hidden when the first collider hit is a Placeable prop or a BodyPart. Applyable props,
        // other colliders and no hit at all leave photoShowsNPC true.
        photoShowsNPC = true;
        RaycastHit hit;
        if (Physics.Linecast(ActiveNPCControl.FaceTransform.position, ActiveCamera.transform.position, out hit))
        {
            if (hit.collider.CompareTag("Prop"))
            {
                PropControl propControl = hit.collider.GetComponentInParent<PropControl>();
                if (propControl != null && propControl.Prop.PropType == PropType.Placeable)
                {
                    photoShowsNPC = false;
                }
            }
            else if (hit.collider.CompareTag("BodyPart"))
            {
                photoShowsNPC = false;
            }
        }

        if (!photoShowsNPC)
        {
            barksManager.OnConditionHit("NoFace");
        }
    }

    /// <summary>
    /// Averages backdrop and prop realism over the prop count plus two, using integer division.
    /// Example: backdrop 6 and props 4 and 5 give 15 / 4 = 3; with no backdrop and no props the
    /// result is 0.
    /// </summary>
    public int GetRealismRating()
    {
        int realismRating = 0;

        if (backdropProp != null)
        {
            realismRating += backdropProp.Realism;
        }

        for (int i = 0; i < PropsOnStage.Count; i++)
        {
            realismRating += PropsOnStage[i].Prop.Realism;
        }

        return realismRating / (PropsOnStage.Count + 2);
    }

    /// <summary>
    /// Same average as GetRealismRating, using Aesthetics.
    /// </summary>
    public int GetAestheticsRating()
    {
        int aestheticsRating = 0;

        if (backdropProp != null)
        {
            aestheticsRating += backdropProp.Aesthetics;
        }

        for (int i = 0; i < PropsOnStage.Count; i++)
        {
            aestheticsRating += PropsOnStage[i].Prop.Aesthetics;
        }

        return aestheticsRating / (PropsOnStage.Count + 2);
    }
    
    /// <summary>
    /// No backdrop costs 10, a backdrop that does not fit the contract's Setting costs 2, and a
    /// fitting one costs 0.
    /// </summary>
    public int GetBackdropPenalty()
    {
        if (backdropProp != null)
        {
            return (backdropProp.FitsSetting(contractManager.ActiveContract.Setting)) ? 0 : 2;
        }

        return 10;
    }

    /// <summary>
    /// Missing lights and lights that do not fit the contract's TimeOfDay both cost 1.
    /// </summary>
    public int GetTimeOfDayPenalty()
    {
        if (lightsProp != null)
        {
            return (lightsProp.FitsTimeOfDay(contractManager.ActiveContract.TimeOfDay)) ? 0 : 1;
        }

        return 1;
    }

    /// <summary>
    /// Counts copies per prop UniqueID and adds each excess over that prop's MaxOnStage. Example:
    /// three copies of a prop with MaxOnStage 1 add 2.
    /// </summary>
    public int GetPropCountPenalty()
    {
        int propCountPenalty = 0;

        if (PropsOnStage.Count != 0)
        {
            Dictionary<int, int> amounts = new Dictionary<int, int>();
            for (int i = 0; i < PropsOnStage.Count; i++)
            {
                if (amounts.ContainsKey(PropsOnStage[i].Prop.UniqueID))
                {
                    amounts[PropsOnStage[i].Prop.UniqueID]++;
                }
                else
                {
                    amounts.Add(PropsOnStage[i].Prop.UniqueID, 1);
                }
            }

            foreach (KeyValuePair<int, int> keyVal in amounts)
            {
                Prop prop = propManager.GetProp(keyVal.Key);

                if (keyVal.Value > prop.MaxOnStage)
                {
                    propCountPenalty += keyVal.Value - prop.MaxOnStage;
                }
            }
        }

        return propCountPenalty;
    }

    /// <summary>
    /// One point for each prop that does not fit the contract's Setting; an empty stage gives 0.
    /// </summary>
    public int GetSettingPenalty()
    {
        int settingPenalty = 0;

        if (PropsOnStage.Count != 0)
        {
            for (int i = 0; i < PropsOnStage.Count; i++)
            {
                if (!PropsOnStage[i].Prop.FitsSetting(contractManager.ActiveContract.Setting))
                {
                    settingPenalty++;
                }
            }
        }

        return settingPenalty;
    }

    /// <summary>
    /// Five points for each prop that does not fit the contract's CauseOfDeath.
    /// </summary>
    public int GetCauseOfDeathPenalty()
    {
        int causeOfDeathPenalty = 0;

        if (PropsOnStage.Count != 0)
        {
            for (int i = 0; i < PropsOnStage.Count; i++)
            {
                if (!PropsOnStage[i].Prop.FitsCauseOfDeath(contractManager.ActiveContract.CauseOfDeath))
                {
                    causeOfDeathPenalty += 5;
                }
            }
        }

        return causeOfDeathPenalty;
    }

    /// <summary>
    /// Writes stage totals onto the active contract. TotalPropCount counts only Placeable props,
    /// TotalRealism is the float mean of prop realism, TotalBloodAmount sums blood, and
    /// TotalPropVarietyCount is the number of distinct IDs.
    /// </summary>
    void SetCAARatings()
    {
        int totalPropCount = 0;
        for (int i = 0; i < PropsOnStage.Count; i++)
        {
            if (PropsOnStage[i].Prop.PropType == PropType.Placeable)
            {
                totalPropCount++;
            }
        }

        contractManager.ActiveContract.TotalPropCount = totalPropCount;

        // On an empty stage only TotalPropCount (0) is written before SetTotalCAARating runs, so
        // the mean is never divided by zero.
        if (PropsOnStage.Count != 0)
        {
            Dictionary<int, int> amounts = new Dictionary<int, int>();
            int totalBlood = 0;
            float totalRealism = 0;

            for (int i = 0; i < PropsOnStage.Count; i++)
            {
                if (amounts.ContainsKey(PropsOnStage[i].Prop.UniqueID))
                {
                    amounts[PropsOnStage[i].Prop.UniqueID]++;
                }
                else
                {
                    amounts.Add(PropsOnStage[i].Prop.UniqueID, 1);
                }

                totalBlood += PropsOnStage[i].Prop.BloodAmount;
                totalRealism += PropsOnStage[i].Prop.Realism;
            }

            contractManager.ActiveContract.TotalRealism = totalRealism / PropsOnStage.Count;
            contractManager.ActiveContract.TotalBloodAmount = totalBlood;

            contractManager.ActiveContract.TotalPropVarietyCount = amounts.Count;

            int totalOverused = 0;

            foreach (KeyValuePair<int, int> keyVal in amounts)
            {
                Prop prop = propManager.GetProp(keyVal.Key);

                // Unlike GetPropCountPenalty, each overused prop ID counts once rather than by its
                // excess: three copies with MaxOnStage 1 add 1.
                if (keyVal.Value > prop.MaxOnStage)
                {
                    totalOverused++;
                }
            }

            contractManager.ActiveContract.TotalOverusedProps = totalOverused;
        }

        contractManager.ActiveContract.SetTotalCAARating();
    }

    /// <summary>
    /// Scores the stage the same way as SetRatings but without barks, fills the contract totals and
    /// starts the exit conversation. The stage is cleared only at the end, because the rating and
    /// condition calls read PropsOnStage, backdropProp and lightsProp.
    /// </summary>
    public void FinishContract()
    {
        IsTakingPhoto = false;
        playerInput.StopTakingPhoto();

        int realism = GetRealismRating();
        int aesthetics = GetAestheticsRating();

        int backdropPenalty = GetBackdropPenalty();
        
        int timeOfDayPenalty = GetTimeOfDayPenalty();

        int settingPenalty = GetSettingPenalty();

        int causeOfDeathPenalty = GetCauseOfDeathPenalty();

        int propCountPenalty = GetPropCountPenalty();

        int conditionPenality = contractManager.ActiveContract.CheckConditions(backdropProp, lightsProp, PropsOnStage, ActiveNPCControl);

        // Example: realism 3 with no backdrop (10) and no lights (1) gives 3 - 10 - 1 = -8 before
        // the other penalties.
        realism = realism - backdropPenalty - timeOfDayPenalty - settingPenalty - causeOfDeathPenalty - conditionPenality;
        aesthetics = aesthetics - propCountPenalty;

        SetCAARatings();

        isExit = true;

        StageUIObj.SetActive(true);

        // PhotoIsBelievable is set in Lua before the exit conversation starts, so the conversation
        // can read it; photoShowsNPC below comes from the latest TakeScreenshot.
        DialogueLua.SetVariable("PhotoIsBelievable", contractManager.ActiveContract.TotalMistakes() <= contractManager.ActiveContract.MistakesAllowed);

        DialogueManager.StartConversation("Target #" + contractManager.ActiveContract.UniqueID + " Exit", transform);

        contractManager.FinishContract(realism, aesthetics, photoShowsNPC);

        RemoveAllProps();
    }

    /// <summary>
    /// The previous light goes back to inventory and the chosen one is taken out. IDs 1000 to 1003
    /// show LightObjs 0 to 3, while any other ID keeps objID 0 and shows the first object; exactly
    /// one light object stays active.
    /// </summary>
    public void SelectLight(int propID)
    {
        int objID = 0;

        if (lightsProp != null)
        {
            playerInventory.AddToInventory(lightsProp.UniqueID, 1);
        }

        playerInventory.RemoveFromInventory(propID, 1);

        switch (propID)
        {
            case 1000: objID = 0; break;
            case 1001: objID = 1; break;
            case 1002: objID = 2; break;
            case 1003: objID = 3; break;
        }

        for (int i = 0; i < LightObjs.Length; i++)
        {
            LightObjs[i].SetActive(i == objID);
        }

        lightsProp = propManager.GetProp(propID);
        SetRatings();
    }
}
