/*
 * Builds each scene by creating GameObjects and components, wiring button clicks to component
 * methods and filling the fields the scripts read. Register clears Runner.Hovers and files the
 * three builders under the names that Engine.LoadScene is later given. MainGame reads
 * MainGame.json, turns each prop and target into a prefab, and hands the arrays and every UI and
 * camera reference to the managers, all of which sit on one GameController object. The small
 * helpers at the end keep UI children as RectTransforms and give every button a child Text holding
 * its label, which is how Runner finds buttons by label.
 */
using System;
using System.IO;
using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what each of the game's Unity scenes holds, with every field its inspectors set and
/// each button wired to the method it is made for. Art is left blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Layer numbers: Box sets them on objects, and PlayerInput receives them as bit masks, so
    /// BodyPartsLayer 8 becomes 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int BodyPartsLayer = 8, PropsLayer = 9, FloorLayer = 10, BodyBagLayer = 11;

    /// <summary>What the main scene's inspectors held (src/Assets/Resources/MainGame.json).</summary>
    [Serializable]
    public class MainGameData
    {
        /// <summary>
        /// JsonUtility fills these public fields by name, so the keys in MainGame.json must match
        /// these names.
        /// </summary>
        public Contract[] Contracts;
        public Target[] Targets;
        public Trigger[] Triggers;
        public Prop[] Props;
    }

    public static void Register()
    {
        // Hovers is static and keyed by Button, so entries for buttons from a previous load are
        // dropped before the title adds its own.
        Runner.Hovers.Clear();
        // Each builder is passed as a method group, not called; it runs only when that scene is
        // loaded.
        Engine.RegisterScene("title", Title);
        Engine.RegisterScene("intro", Intro);
        Engine.RegisterScene("maingame", MainGame);
    }

    static void Title()
    {
        Transform canvas = Canvas("Title Canvas");
        TitleScreenControl title = Add<TitleScreenControl>("Title Screen", canvas);
        // Named "Photo" but labelled "New game", so Runner can click it by either.
        Button photo = Btn("Photo", canvas, title.OnClick, "New game");
        // Entering the photo calls OnHover and leaving it calls StopHovering.
        Runner.Hovers[photo] = (title.OnHover, title.StopHovering);
        // Creates an empty UI point under the title canvas at the given anchored position, for the
        // title script to move the photo between.
        RectTransform Point(string name, float x, float y)
        {
            RectTransform point = (RectTransform)Obj(name, canvas).transform;
            point.anchoredPosition = new Vector2(x, y);
            return point;
        }
        title.PhotoTransform = (RectTransform)photo.transform;
        title.WayPointOne = Point("Way Point 1", -40, 20);
        title.WayPointTwo = Point("Way Point 2", 40, -20);
        title.WayPointThree = Point("Way Point 3", 0, 160);
        // Shares way point 3's position and differs only in a 10-degree turn about z.
        title.WayPointFour = Point("Way Point 4", 0, 160);
        title.WayPointFour.rotation = Quaternion.Euler(0, 0, 10);
        title.WayPointFive = Point("Way Point 5", 0, 0);
        title.WayPointHover = Point("Way Point Hover", 0, 40);
    }

    static void Intro()
    {
        // The intro holds only its control script and a continue button, whose fast-forward
        // component becomes FastForward.
        Add<IntroScreenControl>("Intro", null).FastForward = ContinueButton(Canvas("Dialogue UI"));
    }

    static void MainGame()
    {
        // The file is read from the application's base directory, next to Mails.json.
        MainGameData data = JsonUtility.FromJson<MainGameData>(Data("MainGame.json"));

        GameObject gameController = Obj("GameController");
        // FirstPersonController.Awake finds PlayerInput through this tag, so every manager below
        // lives on this one object.
        gameController.tag = "GameController";
        EventManager eventManager = gameController.AddComponent<EventManager>();
        PlayerStats playerStats = gameController.AddComponent<PlayerStats>();
        PlayerMoney playerMoney = gameController.AddComponent<PlayerMoney>();
        PlayerInventory playerInventory = gameController.AddComponent<PlayerInventory>();
        PropManager propManager = gameController.AddComponent<PropManager>();
        ContractManager contractManager = gameController.AddComponent<ContractManager>();
        MailManager mailManager = gameController.AddComponent<MailManager>();
        TargetManager targetManager = gameController.AddComponent<TargetManager>();
        TriggerManager triggerManager = gameController.AddComponent<TriggerManager>();
        StageManager stageManager = gameController.AddComponent<StageManager>();
        PlayerInput playerInput = gameController.AddComponent<PlayerInput>();
        gameController.AddComponent<BarksManager>();

        SoundManager soundManager = Add<SoundManager>("Sound", null);
        soundManager.gameObject.AddComponent<AudioSource>();
        // One blank AudioClip for each name in AudioClips, carrying only that name, in the order
        // Enum.GetNames returns them.
        soundManager.AudioClips = Enum.GetNames(typeof(AudioClips)).Select(clip => new AudioClip { name = clip }).ToArray();

        // cameras: the studio view, the photo camera (first person) and the top-down camera for placing
        Camera mainCamera = Cam("Main Camera", new Vector3(0, 8, -7.1f), 45);
        mainCamera.gameObject.tag = "MainCamera";
        mainCamera.depth = -1;
        Camera photoCamera = Cam("Photo Camera", new Vector3(0, 1.5f, -4), 10);
        FirstPersonController firstPersonController = photoCamera.gameObject.AddComponent<FirstPersonController>();
        firstPersonController.MovementSpeed = 2;
        firstPersonController.RotationSpeed = 30;
        // The overlay canvas is parented to the photo camera so it moves with it, and
        // FirstPersonController shows or hides it through SwitchScreenOverlay.
        firstPersonController.ScreenOverlayObj = Label("Screen Overlay", Canvas("Photo Overlay", photoCamera.transform), "REC").gameObject;
        // The photo camera, and with it its FirstPersonController, starts inactive.
        Inactive(photoCamera.gameObject);
        // Set 20 up and pitched 90 degrees to look straight down; orthographic so placing on the
        // floor has no perspective.
        Camera topDownCamera = Cam("Top-Down Camera", new Vector3(0, 20, 0), 90);
        topDownCamera.orthographic = true;
        Inactive(topDownCamera.gameObject);

        // the stage
        Transform stage = Obj("Stage").transform;
        GameObject floor = Obj("Floor", stage);
        // Centre -0.5 and height 1 put the floor's top face at y = 0, so objects placed at height
        // 0 stand on it.
        Box(floor, new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20), FloorLayer);
        Material standardMaterial = new Material { name = "Standard" };
        MeshRenderer backdropRenderer = Add<MeshRenderer>("Backdrop", stage);
        MeshRenderer floorRenderer = Add<MeshRenderer>("Floor Renderer", stage);
        // Both renderers share standardMaterial, which StageManager also receives as
        // StandardBackdropMaterial.
        backdropRenderer.material = floorRenderer.material = standardMaterial;
        // Four inactive lights named "Light 1000" to "Light 1003", from Range(1000, 4).
        GameObject[] lights = Enumerable.Range(1000, 4).Select(id => Inactive(Obj("Light " + id, stage))).ToArray();
        BodyBag bodyBag = Add<BodyBag>("Body Bag", stage);
        bodyBag.Health = 3;
        // A box centred at (0, 0.4, 0.9) with size (1.2, 0.8, 2) spans y 0 to 0.8 and z -0.1 to
        // 1.9, resting on the floor.
        Box(bodyBag.gameObject, new Vector3(0, 0.4f, 0.9f), new Vector3(1.2f, 0.8f, 2), BodyBagLayer);
        bodyBag.gameObject.AddComponent<MeshRenderer>();
        Inactive(bodyBag.gameObject);
        Transform propPool = Obj("Prop Pool").transform;

        // the studio UI
        StudioUI studioUI = Add<StudioUI>("Studio UI", Canvas("Studio Canvas"));
        Transform studio = studioUI.transform;
        // The stage buttons start hidden, and StageManager later toggles this object as
        // StageUIObj.
        GameObject stageUI = Inactive(Obj("Stage UI", studio));
        studioUI.ContractPanelTransform = Obj("Objectives", stageUI.transform).transform;
        // The label has no parent, so it is built with a plain Transform before being made a
        // prefab for each objective row.
        studioUI.ContractConditionPrefab = Engine.MakePrefab(Label("Objective", null).gameObject);
        studioUI.MoveCameraButton = Btn("Move camera", stageUI.transform, playerInput.StartMovingCamera);
        studioUI.TakePhotoButton = Btn("Take photo", stageUI.transform, playerInput.StartTakingPhoto);
        studioUI.InventoryButton = Btn("Inventory", stageUI.transform, studioUI.OpenInventory);
        Btn("Computer", stageUI.transform, stageManager.OpenShop);
        Btn("Remove all makeup", stageUI.transform, stageManager.RemoveAllMakeup);
        Btn("Remove all props", stageUI.transform, stageManager.RemoveAllProps);
        Btn("Move a prop", stageUI.transform, studioUI.SelectMovingProp);
        Btn("Remove a prop", stageUI.transform, studioUI.SelectRemovingProp);
        Btn("Place target", stageUI.transform, studioUI.SelectPlaceNPC);
        Btn("Pose target", stageUI.transform, studioUI.SelectPosingNPC);
        Btn("Reset last body part", stageUI.transform, playerInput.ResetLastBodyPart);
        Btn("Reset whole body", stageUI.transform, playerInput.ResetWholeBody);

        studioUI.InventoryPanelObj = Inactive(Obj("Inventory Panel", studio));
        Transform inventory = studioUI.InventoryPanelObj.transform;
        foreach (PropType propType in new[] { PropType.Backdrop, PropType.Placeable, PropType.Applyable, PropType.Camera, PropType.Light })
            Btn(propType + "s", inventory, () => playerInventory.SelectPanel((int)propType));
        Btn("Close inventory", inventory, studioUI.CloseInventory);

        // The prop and NPC action canvases both start hidden; both contain a button labelled
        // "Move".
        studioUI.PropsCanvasObj = Inactive(Obj("Props Canvas", studio));
        Btn("Move", studioUI.PropsCanvasObj.transform, studioUI.MoveProp);
        Btn("Remove", studioUI.PropsCanvasObj.transform, studioUI.RemoveProp);
        studioUI.NPCCanvasObj = Inactive(Obj("NPC Canvas", studio));
        studioUI.TalkButtonObj = Btn("Talk", studioUI.NPCCanvasObj.transform, studioUI.TalkTo).gameObject;
        Btn("Move", studioUI.NPCCanvasObj.transform, studioUI.Move);
        Btn("Pose", studioUI.NPCCanvasObj.transform, studioUI.Pose);
        Btn("Rotate", studioUI.NPCCanvasObj.transform, studioUI.Rotate);

        studioUI.PhotoPanelObj = Inactive(Obj("Photo Panel", studio));
        studioUI.PhotoImage = Add<Image>("Photo", studioUI.PhotoPanelObj.transform);
        Btn("Send", studioUI.PhotoPanelObj.transform, studioUI.SendPhoto);
        Btn("Cancel", studioUI.PhotoPanelObj.transform, studioUI.CancelPhoto);

        studioUI.HelpPanel = (RectTransform)Obj("Help", studio).transform;
        string[] helpNames = { "Help Interact", "Help Move", "Help Pose" };
        string[] helps = { "Left click: target or prop / Middle click: inventory", "Move the mouse to place / Wheel: turn / Left click: put down / Right click: back", "Left click: a limb / Mouse: turn it / Right click: let go, again to stop" };
        // Three canvas groups, one for each help text, in the order of helpNames.
        studioUI.HelpImages = helpNames.Select(name => Add<CanvasGroup>(name, studioUI.HelpPanel)).ToArray();
        for (int i = 0; i < helps.Length; i++)
        {
            // Only the first help, "Help Interact", starts visible; the other two start at alpha
            // 0.
            studioUI.HelpImages[i].alpha = i == 0 ? 1 : 0;
            Label("Help Text", studioUI.HelpImages[i].transform, helps[i]);
        }
        // Starts pointing at the one help group that is visible.
        studioUI.ActiveImage = studioUI.HelpImages[0];

        Transform overlay = Canvas("Overlay Canvas");
        FlashUI flashUI = Add<FlashUI>("Flash", overlay);
        flashUI.WhiteFlashGroup = flashUI.gameObject.AddComponent<CanvasGroup>();
        // The white flash and the black fade both start fully transparent.
        flashUI.WhiteFlashGroup.alpha = 0;
        CanvasGroup fadeToBlack = Add<CanvasGroup>("Fade To Black", overlay);
        fadeToBlack.alpha = 0;
        // The "Thirty minutes later..." text starts inactive inside the fade group.
        GameObject thirtyMinutes = Inactive(Label("Thirty Minutes", fadeToBlack.transform, "Thirty minutes later...").gameObject);

        // the computer
        ComputerUI computerUI = Add<ComputerUI>("Computer UI", Canvas("Computer Canvas"));
        Transform computer = computerUI.transform;
        string[] panels = { "Contracts", "Shop", "Mails" };
        for (int i = 0; i < panels.Length; i++)
        {
            // A copy is needed because the for variable is shared across iterations: without it,
            // every button's lambda would read i after the loop ends and pass 3.
            int panelID = i;
            Btn(panels[i], computer, () => computerUI.SelectPanel(panelID));
        }
        computerUI.MoneyText = Label("Money", computer);
        computerUI.SuspicionText = Label("Suspicion", computer);
        computerUI.ContentText = Label("Content", computer);
        // PanelObjs follows the order of panels (0 Contracts, 1 Shop, 2 Mails), which the indexes
        // 0, 1 and 2 used below rely on.
        computerUI.PanelObjs = panels.Select(panel => Obj(panel + " Panel", computer)).ToArray();
        computerUI.ContractButtonPanel = Obj("Contract List", computerUI.PanelObjs[0].transform).transform;
        Transform shop = computerUI.PanelObjs[1].transform;
        // Shop tabs pass IDs 0 to 4 in this order: placeables, applyables, backdrops, lights,
        // cameras.
        foreach ((string tab, int shopPanelID) in new[] { ("Buy placeables", 0), ("Buy applyables", 1), ("Buy backdrops", 2), ("Buy lights", 3), ("Buy cameras", 4) })
            Btn(tab, shop, () => computerUI.SelectShopPanel(shopPanelID));
        Btn("Buy all", shop, computerUI.BuyAll);
        computerUI.Scrollbar = Add<Scrollbar>("Scrollbar", shop);
        computerUI.ShopButtonPanel = Obj("Shop Items", shop).transform;
        Transform mails = computerUI.PanelObjs[2].transform;
        computerUI.MailButtonsTransform = Obj("Mail List", mails).transform;
        computerUI.MailSenderText = Label("Sender", mails);
        computerUI.MailContentText = Label("Mail", mails);
        // The Collect button starts hidden.
        computerUI.ConfirmButtonObj = Inactive(Btn("Collect", mails, computerUI.CollectReward).gameObject);
        // The Close computer button sits in its own group, which starts inactive and is given to
        // StageManager as ComputerUIButtonsObj.
        GameObject computerButtons = Inactive(Obj("Computer Buttons", computer));
        Btn("Close computer", computerButtons.transform, stageManager.CloseShop);
        computerUI.ShopButtonObj = ShopButtonPrefab();
        computerUI.MailButtonPrefab = MailButtonPrefab();
        computerUI.ContractButtonObj = ContractButtonPrefab();

        // the dialogue UI
        Transform dialogueUI = Canvas("Dialogue UI");
        // The main game's own continue button, handed to PlayerInput as FastForwardButton.
        playerInput.FastForwardButton = ContinueButton(dialogueUI);
        playerInput.ResponsePanelObj = Inactive(Obj("Response Panel", dialogueUI));

        // the managers' inspectors
        foreach (Prop prop in data.Props)
        {
            // Each prop gets its prefab and two materials named after it, one for a backdrop and
            // one for the floor with " floor" added.
            prop.PrefabObj = PropPrefab(prop);
            prop.BackdropMaterial = new Material { name = prop.Name };
            prop.FloorMaterial = new Material { name = prop.Name + " floor" };
        }
        // Prefabs are listed under "Props" in data.Props order.
        Engine.SetResources("Props", data.Props.Select(prop => prop.PrefabObj).ToArray());
        // Targets are given their prefabs only after the props, since targets are not registered
        // as resources.
        foreach (Target target in data.Targets) target.PrefabObj = TargetPrefab(target);

        playerInventory.StudioUI = studioUI;
        playerInventory.InventoryButtonObj = InventoryButtonPrefab();
        playerInventory.InventoryItemPanel = Obj("Inventory Items", inventory).transform;
        propManager.ComputerUI = computerUI;
        propManager.PropTransform = propPool;
        contractManager.ComputerUI = computerUI;
        contractManager.StudioUI = studioUI;
        contractManager.Contracts = data.Contracts;
        mailManager.ComputerUI = computerUI;
        mailManager.MailSource = new TextAsset(Data("Mails.json"));
        targetManager.Targets = data.Targets;
        triggerManager.Triggers = data.Triggers;

        stageManager.SoundManager = soundManager;
        stageManager.FlashUI = flashUI;
        stageManager.StudioUI = studioUI;
        stageManager.BackdropRenderer = backdropRenderer;
        stageManager.FloorRenderer = floorRenderer;
        stageManager.ComputerUI = computerUI;
        stageManager.ComputerUIObj = computerUI.gameObject;
        stageManager.ComputerUIButtonsObj = computerButtons;
        stageManager.StageUIObj = stageUI;
        stageManager.StandardBackdropMaterial = standardMaterial;
        stageManager.LightObjs = lights;
        // The photo camera is the starting ActiveCamera.
        stageManager.ActiveCamera = photoCamera;
        stageManager.FirstPersonController = firstPersonController;
        stageManager.BodyBag = bodyBag;
        stageManager.StageTransform = stage;
        stageManager.FadeToBlackGroup = fadeToBlack;
        stageManager.ThirtyMinutesTextObj = thirtyMinutes;

        playerInput.SoundManager = soundManager;
        playerInput.StudioUI = studioUI;
        playerInput.ComputerUIObj = computerUI.gameObject;
        // Layer numbers are shifted into masks: 8 becomes 256, 9 becomes 512, 10 becomes 1024 and
        // 11 becomes 2048.
        playerInput.BodyPartsLayer = 1 << BodyPartsLayer;
        playerInput.RotationSpeed = 90;
        playerInput.FloorLayer = 1 << FloorLayer;
        playerInput.FloorTransform = floor.transform;
        playerInput.PropsLayer = 1 << PropsLayer;
        playerInput.MainCamera = mainCamera;
        playerInput.TopDownCameraObj = topDownCamera.gameObject;
        playerInput.TopDownCamera = topDownCamera;
        playerInput.BodyBagLayer = 1 << BodyBagLayer;
        playerInput.ActiveCameraObj = photoCamera.gameObject;
    }

    /// <summary>A placeable stands on a trigger box tagged "Prop" (DetectCollision), with a place for a body where it takes one.</summary>
    static GameObject PropPrefab(Prop prop)
    {
        PropControl propControl = Add<PropControl>(prop.Name, null);
        propControl.Prop = prop;
        // Only placeables get a collider child; any other prop type gets just a renderer on its
        // root.
        if (prop.PropType == PropType.Placeable)
        {
            GameObject body = Obj("Collider", propControl.transform);
            // A unit box raised by 0.5 has its bottom at the root's origin, so the prop stands
            // where it is placed.
            body.transform.localPosition = new Vector3(0, 0.5f, 0);
            // A trigger tagged "Prop" on PropsLayer; the same child carries the DetectCollision
            // the prop uses.
            Box(body, Vector3.zero, Vector3.one, PropsLayer, "Prop").isTrigger = true;
            body.AddComponent<MeshRenderer>();
            propControl.DetectCollision = body.AddComponent<DetectCollision>();
            if (prop.NPCCanBeApplied)
            {
                // The spot where a body goes is 1 above the root, on top of the unit box.
                propControl.ApplyNPCTransform = Obj("Apply NPC", propControl.transform).transform;
                propControl.ApplyNPCTransform.localPosition = new Vector3(0, 1, 0);
            }
        }
        else propControl.gameObject.AddComponent<MeshRenderer>();
        return Engine.MakePrefab(propControl.gameObject);
    }

    /// <summary>A body lying along z from its feet at the root: a box for each kind of limb, the face inside the body's box, the NPC camera above.</summary>
    static GameObject TargetPrefab(Target target)
    {
        NPCControl npcControl = Add<NPCControl>(target.Name, null);
        Transform root = npcControl.transform;
        npcControl.MeshRenderer = Add<SkinnedMeshRenderer>("Model", root);
        npcControl.ModelTransform = npcControl.MeshRenderer.transform;
        (string name, BodyPartRotation rotation, Vector3 center, Vector3 size)[] parts =
        {
            ("Body", BodyPartRotation.Around, new Vector3(0, 0.25f, 1.2f), new Vector3(0.6f, 0.5f, 1.2f)),
            ("Left Arm", BodyPartRotation.LeftArm, new Vector3(-0.5f, 0.25f, 1.25f), new Vector3(0.3f, 0.3f, 0.9f)),
            ("Right Arm", BodyPartRotation.RightArm, new Vector3(0.5f, 0.25f, 1.25f), new Vector3(0.3f, 0.3f, 0.9f)),
            ("Left Leg", BodyPartRotation.LeftLeg, new Vector3(-0.2f, 0.25f, 0.3f), new Vector3(0.25f, 0.3f, 0.6f)),
            ("Right Leg", BodyPartRotation.RightLeg, new Vector3(0.2f, 0.25f, 0.3f), new Vector3(0.25f, 0.3f, 0.6f)),
        };
        // The body box spans z 0.6 to 1.8 with the arms beside it, and the legs span z 0 to 0.6
        // from the feet at the root.
        foreach ((string name, BodyPartRotation rotation, Vector3 center, Vector3 size) in parts)
        {
            BodyPart bodyPart = Add<BodyPart>(name, root);
            bodyPart.transform.localPosition = center;
            // Each part is its own joint, so posing turns it around its box centre, and
            // BodyPart.Awake records this transform's rotation as the one to reset to.
            bodyPart.JointTransform = bodyPart.transform;
            bodyPart.BodyPartRotation = rotation;
            // Tagged "BodyPart" on layer 8, so it matches the BodyPartsLayer mask given to
            // PlayerInput.
            Box(bodyPart.gameObject, Vector3.zero, size, BodyPartsLayer, "BodyPart");
            // The renderer that BodyPart finds with GetComponentInChildren and tints while the
            // part is hovered.
            bodyPart.gameObject.AddComponent<MeshRenderer>();
        }
        npcControl.FaceTransform = Obj("Face", root).transform;
        npcControl.FaceTransform.localPosition = new Vector3(0, 0.3f, 1.65f);
        npcControl.NPCCamera = Add<Camera>("NPC Camera", root);
        // 4 above the middle of the body (z 0.9) and pitched 90 degrees to look straight down on
        // it.
        npcControl.NPCCamera.transform.localPosition = new Vector3(0, 4, 0.9f);
        npcControl.NPCCamera.transform.localRotation = Quaternion.Euler(90, 0, 0);
        // The NPC camera starts inactive on every target.
        npcControl.NPCCameraObj = Inactive(npcControl.NPCCamera.gameObject);
        return Engine.MakePrefab(npcControl.gameObject);
    }

    static GameObject ShopButtonPrefab()
    {
        ShopButton shopButton = Add<ShopButton>("Shop Button", null);
        Button button = shopButton.gameObject.AddComponent<Button>();
        // Clicking anywhere on the shop entry calls BuyItem.
        button.onClick.AddListener(shopButton.BuyItem);
        shopButton.NameText = Label("Name", shopButton.transform);
        shopButton.DescriptionText = Label("Description", shopButton.transform);
        shopButton.PriceText = Label("Price", shopButton.transform);
        shopButton.InventoryText = Label("Owned", shopButton.transform);
        shopButton.Image = Add<Image>("Image", shopButton.transform);
        // The star marks are text labels, "**" and "***", standing in for the star images.
        shopButton.TwoStarImageObj = Label("Two Stars", shopButton.transform, "**").gameObject;
        shopButton.ThreeStarImageObj = Label("Three Stars", shopButton.transform, "***").gameObject;
        return Engine.MakePrefab(shopButton.gameObject);
    }

    static GameObject MailButtonPrefab()
    {
        MailButton mailButton = Add<MailButton>("Mail Button", null);
        mailButton.Button = mailButton.gameObject.AddComponent<Button>();
        mailButton.Button.onClick.AddListener(mailButton.SelectMail);
        mailButton.ButtonText = Label("Title", mailButton.transform);
        // Mail titles start bold.
        mailButton.ButtonText.fontStyle = FontStyle.Bold;
        return Engine.MakePrefab(mailButton.gameObject);
    }

    static GameObject ContractButtonPrefab()
    {
        ContractButton contractButton = Add<ContractButton>("Contract Button", null);
        // Clicking a contract entry calls SelectContract.
        contractButton.gameObject.AddComponent<Button>().onClick.AddListener(contractButton.SelectContract);
        contractButton.TargetNameText = Label("Target", contractButton.transform);
        contractButton.PaymentText = Label("Payment", contractButton.transform);
        contractButton.ConditionsText = Label("Objectives", contractButton.transform);
        contractButton.TargetImage = Add<Image>("Portrait", contractButton.transform);
        return Engine.MakePrefab(contractButton.gameObject);
    }

    static GameObject InventoryButtonPrefab()
    {
        InventoryButton inventoryButton = Add<InventoryButton>("Inventory Button", null);
        inventoryButton.Button = inventoryButton.gameObject.AddComponent<Button>();
        // Clicking an inventory entry calls SelectInventoryPosition.
        inventoryButton.Button.onClick.AddListener(inventoryButton.SelectInventoryPosition);
        inventoryButton.PropName = Label("Name", inventoryButton.transform);
        inventoryButton.PropAmount = Label("Amount", inventoryButton.transform);
        inventoryButton.PropSprite = Add<Image>("Icon", inventoryButton.transform);
        inventoryButton.TwoStarObj = Label("Two Stars", inventoryButton.transform, "**").gameObject;
        inventoryButton.ThreeStarObj = Label("Three Stars", inventoryButton.transform, "***").gameObject;
        return Engine.MakePrefab(inventoryButton.gameObject);
    }

    static UnityUIContinueButtonFastForward ContinueButton(Transform parent)
    {
        // No click action is passed, so the only listener is the fast-forward one added below.
        Button button = Btn("Continue", parent);
        UnityUIContinueButtonFastForward fastForward = button.gameObject.AddComponent<UnityUIContinueButtonFastForward>();
        button.onClick.AddListener(fastForward.OnFastForward);
        return fastForward;
    }

    /// <summary>
    /// Reads a data file from the application's base directory; a missing file throws while the
    /// scene is being built.
    /// </summary>
    static string Data(string file) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, file));

    /// <summary>
    /// The canvas root is given a RectTransform so that everything built under it becomes a UI
    /// object through Obj.
    /// </summary>
    static Transform Canvas(string name, Transform parent = null) => Obj(name, parent, typeof(RectTransform)).transform;

    /// <summary>Under a UI object (a RectTransform) a new object is one too.</summary>
    static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        // Under a RectTransform parent, the components passed in are ignored and only a
        // RectTransform is given; elsewhere they are used, as when Canvas("Photo Overlay") is put
        // under the camera's plain Transform.
        GameObject obj = new GameObject(name, parent is RectTransform ? new[] { typeof(RectTransform) } : components);
        // Passing false keeps the new object's local values as they are, and a null parent leaves
        // the object at the scene root.
        obj.transform.SetParent(parent, false);
        return obj;
    }

    static T Add<T>(string name, Transform parent) where T : Component => Obj(name, parent).AddComponent<T>();

    static GameObject Inactive(GameObject obj)
    {
        // Returns the object so it can be disabled inline where it is assigned.
        obj.SetActive(false);
        return obj;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button Btn(string name, Transform parent, Action onClick = null, string label = null)
    {
        Button button = Add<Button>(name, parent);
        // The label lives on a child Text named "Button", which Runner's Label reads; without a
        // label argument it repeats the object's name.
        Label("Button", button.transform, label ?? name);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Camera Cam(string name, Vector3 position, float pitch)
    {
        Camera camera = Add<Camera>(name, null);
        camera.transform.position = position;
        // Pitch is a turn about x, so a positive value tilts the camera down.
        camera.transform.rotation = Quaternion.Euler(pitch, 0, 0);
        return camera;
    }

    static BoxCollider Box(GameObject obj, Vector3 center, Vector3 size, int layer, string tag = "Untagged")
    {
        BoxCollider box = obj.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        obj.layer = layer;
        // Sets the tag as well as the layer, with "Untagged" when no tag is given.
        obj.tag = tag;
        return box;
    }
}
