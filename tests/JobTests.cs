/*
 * Drives the game through the same typed commands as the console host and checks the text it
 * prints. Each test builds a fresh Runner on a named scene, and then either sends commands through
 * Play or dumps the current scene with Look. Most tests start from Stage, which plays the tutorial
 * contract up to the point where props can be set. Play returns only what the given commands
 * printed. Look lists the visible buttons as "[Name]" plus object positions and colours, so a
 * missing "[Name]" means that button is gone or inactive.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, played through the host's commands on the scenes it builds.</summary>
public class JobTests
{
    /// <summary>
    /// Set by each test, or by Stage, before Play or Look is called. Play and Look throw on null
    /// until then.
    /// </summary>
    Runner runner;

    /// <summary>
    /// Runs the commands in order and flattens each one's printed lines into one list. Assertions
    /// can therefore check the order of lines across several commands.
    /// </summary>
    List<string> Play(params string[] commands) => commands.SelectMany(runner.Run).ToList();

    /// <summary>
    /// Joins the lines with "\n" so that one Contains can match a block of consecutive lines, such
    /// as a run of buttons.
    /// </summary>
    string Look() => string.Join("\n", runner.Run("look"));

    /// <summary>The tutorial contract from the computer to the stage: the bag opened, both conversations over, no menu open.</summary>
    List<string> Stage()
    {
        // Commands that precede it in a test are discarded, because Stage always starts a new
        // runner.
        runner = new Runner("maingame");
        // Three Mouse0 presses at 960 590 are the hits that open the bag (see the body bag test).
        // "wait 1.2" lets the target arrive and its intro start. Mouse0 ends the intro, and "wait
        // 7" outlasts the 2.5 s fade plus the 4 s before the follow-up. The next Mouse0 ends the
        // follow-up, and Mouse1 closes the menu.
        return Play("click Contracts", "click Vinnie Russo", "mouse 960 590", "press Mouse0", "press Mouse0", "press Mouse0", "wait 1.2",
            "press Mouse0", "wait 7", "press Mouse0", "press Mouse1");
    }

    /// <summary>From the inventory's tab, a prop put down at a top-down screen point; then placing ends and the inventory closes.</summary>
    List<string> Place(string tab, string prop, string point, bool lastOne = true)
        => Play(new[] { "click Inventory", "click " + tab, "click " + prop, "mouse " + point, "press Mouse0" }.Concat(lastOne ? new[] { "press Mouse1" } : new[] { "press Mouse1", "press Mouse1" }).ToArray());

    /// <summary>
    /// Calling .transform on a missing object throws, so a renamed scene object fails the test here
    /// rather than in an assertion.
    /// </summary>
    static Transform Find(string name) => GameObject.Find(name).transform;

    [Fact]
    public void TitlePhotoDriftsFollowsTheHoverAndAClickStartsTheIntro()
    {
        // The title scene runs with no command sent yet, so the first wait measures the photo's
        // idle drift.
        runner = new Runner("title");
        RectTransform photo = (RectTransform)Find("Photo");
        Play("wait 1");
        // After one second the drift has reached exactly (-40, 20). Exact equality makes this
        // sensitive to any change in drift speed.
        Assert.Equal(new Vector2(-40, 20), photo.anchoredPosition);

        // Hovering for half a second moves the photo fully to (0, 40). Leaving then lets it fall
        // back below 40.
        Play("hover Photo", "wait 0.5");
        Assert.Equal(new Vector2(0, 40), photo.anchoredPosition);
        Play("leave Photo", "wait 1.2");
        Assert.True(photo.anchoredPosition.y < 40);

        // A click does not load the intro at once. After one second the photo is centred, turned
        // 10 degrees and rescaled.
        Assert.DoesNotContain("scene loaded: intro", Play("click Photo", "wait 1"));
        Assert.Equal(new Vector2(0, 0), photo.anchoredPosition);
        Assert.Equal(10, photo.rotation.eulerAngles.z, 0.01);
        Assert.NotEqual(1f, photo.localScale.x);
        // The intro loads between 3 and 3.6 seconds after the click: not by 1 + 2 s, but by 1 + 2
        // + 0.6 s.
        Assert.DoesNotContain("scene loaded: intro", Play("wait 2"));
        Assert.Contains("scene loaded: intro", Play("wait 0.6"));

        // A second runner checks that clicking again during the animation loads the intro without
        // waiting out the full delay.
        runner = new Runner("title");
        Assert.Contains("scene loaded: intro", Play("click Photo", "wait 1", "click Photo"));
    }

    [Fact]
    public void IntroMonologueEndsWithAClickAndLoadsTheGame()
    {
        runner = new Runner("intro");
        // runner.Log holds what the scene printed while it was being built, before any command is
        // sent.
        Assert.Contains("conversation started: Intro Monologue", runner.Log);
        Assert.DoesNotContain("scene loaded: maingame", Play("wait 1"));
        // A single Mouse0 ends the monologue, and the game scene loads right after, in that order.
        Assert.Equal(new[] { "conversation ended: Intro Monologue", "scene loaded: maingame" }, Play("press Mouse0").Take(2));
    }

    [Fact]
    public void WelcomeMailShowsAndPaysItsRewardOnce()
    {
        runner = new Runner("maingame");
        // The welcome mail's title is already printed when the game scene is built.
        Assert.Contains("Title: Welcome to the studio", runner.Log);

        List<string> shown = Play("click Welcome to the studio");
        Assert.Contains("Sender: FROM: Uncle Sal", shown);
        Assert.Contains(shown, line => line.StartsWith("Mail: The studio is yours now."));
        // Collecting adds the reward to Content, which then reads 10/100.
        Assert.Contains("Content: Content / 10/100", Play("click Collect"));
        // A second Collect finds the button inactive, so the reward is paid once.
        Assert.Equal(new[] { "no active button: Collect" }, Play("click Collect"));
        Assert.DoesNotContain("[Collect]", Look());
    }

    [Fact]
    public void ShopOpensFromTheStageSellsWhatMoneyAndLevelAllowAndBuyAllFillsTheStock()
    {
        Stage();
        // The shop's buttons do not exist until the computer is clicked.
        Assert.DoesNotContain("[Crate]", Look());
        Play("click Computer");
        string shop = Look();
        // Items are listed in a fixed order. "(off)" marks those the player cannot buy here, and
        // the golden skull's click at 428 is refused.
        Assert.Contains("[Crate]\n[Bathtub]\n[Revolver]\n[Chainsaw] (off)\n[Golden skull] (off)\n[Electric chair] (off)", shop);
        Assert.Contains("Name: Crate\nDescription: Stack things on it.\nPrice: $100\nOwned: Owned / 5\nTwo Stars: **\n", shop);
        // At least one item shows OUT OF STOCK instead of a count.
        Assert.Contains("Owned: OUT OF STOCK", shop);

        Assert.Equal(new[] { "no active button: Golden skull" }, Play("click Golden skull"));
        // The starting money is $50000: one crate at $100 leaves $49900 and raises Owned from 5 to
        // 6.
        Assert.Equal(new[] { "Money: Money / $49900", "Owned: Owned / 6" }, Play("click Crate"));
        // The bathtub costs $2000 ($49900 to $47900). Its Owned line carries no count, and after
        // one purchase its button goes off.
        Assert.Equal(new[] { "Money: Money / $47900", "Owned: Owned" }, Play("click Bathtub"));
        Assert.Contains("[Bathtub] (off)", Look());

        Assert.Contains("Name: Moonlight", Play("click Buy lights"));
        // Buy all prints an Owned line for each light it fills. Distinct collapses these to the
        // single value each one reaches.
        Assert.Equal(new[] { "Owned: Owned / 1" }, Play("click Buy all").Distinct());
        // After Buy all, the placeables tab shows the crate at 20.
        Assert.Contains("Owned: Owned / 20", Play("click Buy placeables"));
        Play("click Close computer");
        // Closing the computer removes the shop buttons, Buy all among them.
        Assert.DoesNotContain("[Buy all]", Look());
    }

    [Fact]
    public void ContractsOpenAtThePlayersLevelAreListedAndOneStarts()
    {
        runner = new Runner("maingame");
        List<string> listed = Play("click Contracts");
        // Only the open contract is printed, as four lines, with its objectives joined by " / ".
        Assert.Equal(new[] { "Target: Vinnie Russo", "Payment: $1000", "Objectives: Objectives / Setting: a street / Cause of death: a gun / Time of day: night / Blood: at least 4" }, listed);
        // The second contract is listed but inactive at the starting level.
        Assert.Equal(new[] { "no active button: Margot Keller" }, Play("click Margot Keller"));
        // Starting a contract plays the body bag's looping sound and closes the contract list
        // (448).
        Assert.Contains("sound: BodyBagLoop (loop)", Play("click Vinnie Russo"));
        Assert.DoesNotContain("[Contracts]", Look());
    }

    [Fact]
    public void BodyBagOpensAfterItsHitsAndTheTargetArrives()
    {
        runner = new Runner("maingame");
        Play("click Contracts", "click Vinnie Russo");
        // The bag appears at the origin, and the pointer at 960 590 lands on it.
        Assert.Contains("Body Bag at (0, 0, 0)", Look());

        // Presses at 100 100 miss the bag and print nothing. Two hits on it are also silent.
        Assert.Empty(Play("mouse 100 100", "press Mouse0", "press Mouse0", "press Mouse0"));
        Assert.Empty(Play("mouse 960 590", "press Mouse0", "press Mouse0"));
        // The third hit opens the bag. The hit count is per bag, not per press, since the earlier
        // misses did not count.
        Assert.Equal(new[] { "sound: MonsterOpenBag" }, Play("press Mouse0"));
        // 1.2 seconds after opening, the target's intro starts and each objective line is printed.
        List<string> opened = Play("wait 1.2");
        Assert.Contains("conversation started: Target #0 Intro", opened);
        Assert.Contains("Objective(Clone): Blood: at least 4", opened);
        string stage = Look();
        // The objectives start unmet, shown red. The body stands at (0, 0.25, 1.2), and the bag
        // object is gone.
        Assert.Contains("Objective(Clone): Setting: a street (red)", stage);
        Assert.Contains("Body at (0, 0.25, 1.2)", stage);
        Assert.DoesNotContain("Body Bag", stage);
    }

    [Fact]
    public void TalkingRunsTheBackstoryOnceAndItsEndPaysAndFiresTheTrigger()
    {
        Stage();
        // After Stage the pointer is still at 960 590, so this press opens the target's menu with
        // Talk.
        Play("press Mouse0");
        Assert.Contains("[Talk]", Look());
        Assert.Contains("conversation started: Target #0 Backstory", Play("click Talk"));
        // The variables are set while the backstory runs. The test expects its end to apply them:
        // money drops by 500 and the informant trigger is fired.
        Play("lua MoneyChange -500", "lua FireTrigger informant");
        Assert.Contains("conversation ended: Target #0 Backstory", Play("press Mouse0"));
        string menu = Look();
        Assert.Contains("[Move]", menu);
        // Talk is removed after one use, so the backstory runs once.
        Assert.DoesNotContain("[Talk]", menu);

        Play("press Mouse1");
        // $50000 minus the 500 set above gives $49500.
        Assert.Contains("Money: Money / $49500", Play("click Computer"));
        // The triggered mail is not out yet after the welcome mail is collected. It arrives with
        // the photo being sent at 486.
        Assert.DoesNotContain("Title: A tip", Play("click Mails", "click Welcome to the studio", "click Collect"));
        Assert.Contains("Title: A tip", Play("click Close computer", "click Take photo", "press Mouse0", "wait 1", "click Send", "press Mouse0"));
        Play("click Computer", "click Mails", "click Word got around");
        // Word got around raises Suspicion to 20. Collecting A tip then lowers it to 10.
        Assert.Contains("Suspicion: Suspicion / 20/100", Play("click Collect"));
        Assert.Contains("Suspicion: Suspicion / 10/100", Play("click A tip", "click Collect"));
    }

    [Fact]
    public void InventoryOpensAndClosesAndBackdropsAndLightsSwapWithTheStock()
    {
        Stage();
        // Opening the inventory shows Fake blood's details first.
        Assert.Contains("Name: Fake blood", Play("click Inventory"));
        Play("press Mouse1");
        Assert.DoesNotContain("[Backdrops]", Look());
        // Mouse1 closed the inventory, and Mouse2 opens it again at its tabs.
        Play("press Mouse2", "click Backdrops");
        Assert.Contains("[Street wall]\n[Living room]", Look());

        // Choosing a backdrop closes the inventory, so each later swap reopens it first.
        Play("click Living room");
        Assert.Contains("Backdrop at (0, 0, 0): Living room", Look());
        Play("click Inventory", "click Backdrops", "click Street wall");
        string swapped = Look();
        Assert.Contains("Backdrop at (0, 0, 0): Street wall", swapped);
        Play("click Inventory", "click Backdrops");
        // A backdrop leaves the list while it is on stage. The one it replaced returns to the
        // list.
        Assert.Contains("[Living room]", Look());
        Assert.DoesNotContain("[Street wall]", Look());

        Play("click Lights", "click Moonlight");
        // The night objective turns green with Moonlight and red again with Daylight. Lights swap
        // in and out of the list the same way as backdrops.
        Assert.Contains("Objective(Clone): Time of day: night (green)", Look());
        Play("click Inventory", "click Lights", "click Daylight");
        Assert.Contains("Objective(Clone): Time of day: night (red)", Look());
        Play("click Inventory", "click Lights");
        Assert.Contains("[Moonlight]", Look());
        Assert.DoesNotContain("[Daylight]", Look());
    }

    [Fact]
    public void PlaceablesFollowThePointerAndAreRedOverPropsAndApplyablesGoOnTheBody()
    {
        Stage();
        // The revolver put down at 1392 540 sits at (4, 0.5, 0).
        Place("Placeables", "Revolver", "1392 540");
        // The crate follows the pointer during the 0.1 s wait. Over the revolver it is red, and
        // the press does not put it down.
        Play("click Inventory", "click Placeables", "click Crate", "mouse 1392 540", "wait 0.1", "press Mouse0");
        Assert.Contains("Crate(Clone) at (4, 0.5, 0): red", Look());

        // Moving to 1392 800 clears the overlap and turns the crate green. One scroll step turns
        // the held crate to 315 degrees about y.
        Play("mouse 1392 800", "axis Mouse ScrollWheel 1");
        Assert.Contains("Crate(Clone) at (4, 0.5, 2.41): green", Look());
        Assert.Equal(315, GameObject.FindGameObjectWithTag("GameController").GetComponent<PlayerInput>().ObjInHand.transform.rotation.eulerAngles.y, 0.01);
        // Putting the crate down hands a new one, which over the first crate rises to y 1.5 and
        // stacks.
        Play("press Mouse0", "wait 0.1");
        Assert.Contains("Crate(Clone) at (4, 1.5, 2.41)", Look());
        Play("press Mouse0", "press Mouse1");
        string stacked = Look();
        // Two crates placed from a stock of 5 leave Amount 3. The stacked crate shows white once
        // placing ends.
        Assert.Contains("Crate(Clone) at (4, 1.5, 2.41): white", stacked);
        Assert.Contains("Amount: 3", stacked);

        // An applyable goes onto the body at y 0.5. Only the start of the position is matched.
        Play("click Applyables", "click Bullet wound", "mouse 960 620", "press Mouse0", "press Mouse1");
        Assert.Contains("Bullet wound(Clone) at (0, 0.5, ", Look());
        // Holding Mouse0 over the body for 0.1 s applies fake blood until the release. The test
        // expects 13 left.
        Play("press Mouse1", "click Inventory", "click Applyables", "click Fake blood", "mouse 830 631", "hold Mouse0", "wait 0.1", "release Mouse0", "press Mouse1");
        Assert.Contains("Amount: 13", Look());
    }

    [Fact]
    public void PropsOnStageLightUpMoveAndGoBackToStock()
    {
        Stage();
        Place("Placeables", "Revolver", "1392 540");
        // Hovering a placed prop tints it cyan, and clicking it opens Move and Remove.
        Play("mouse 1330 530");
        Assert.Contains("Revolver(Clone) at (4, 0.5, 0): cyan", Look());
        Play("press Mouse0");
        Assert.Contains("[Move]\n[Remove]", Look());

        // Move carries the prop to the point of the next click, here (-4, 0.5, 0), and it is white
        // again.
        Play("click Move", "mouse 528 540", "press Mouse0");
        Assert.Contains("Revolver(Clone) at (-4, 0.5, 0): white", Look());
        // Removing the prop takes it off the stage and puts it back in stock, as Amount 1.
        Play("mouse 585 530", "press Mouse0", "click Remove");
        Assert.DoesNotContain("Revolver(Clone)", Look());
        Play("click Inventory", "click Placeables");
        Assert.Contains("Name: Revolver\nAmount: 1", Look());

        Play("press Mouse1");
        // With crates left in stock, the extra Mouse1 ends placing before the inventory closes.
        Place("Placeables", "Crate", "1392 540", lastOne: false);
        // Move a prop lets the player pick a prop by pointing at it. The first click picks the
        // crate, and the second puts it down at -4.
        Play("click Move a prop", "mouse 1392 540");
        Assert.Contains("Crate(Clone) at (4, 0.5, 0): cyan", Look());
        Play("press Mouse0", "mouse 528 540", "press Mouse0");
        Assert.Contains("Crate(Clone) at (-4, 0.5, 0): white", Look());
        // Remove a prop takes off whichever prop the next click hits.
        Play("click Remove a prop", "mouse 528 540", "press Mouse0");
        Assert.DoesNotContain("Crate(Clone)", Look());
    }

    [Fact]
    public void TargetIsPosedRotatedResetAndMovedOntoTheFloorOrABathtub()
    {
        Stage();
        // Both transforms are looked up before posing, since the test reads their rotations
        // afterwards.
        Transform leftArm = Find("Left Arm"), target = Find("Vinnie Russo(Clone)");
        // In pose mode, the click at 830 631 grabs a body part. Grabbing alone marks the target as
        // having broken bones.
        Play("click Pose target", "mouse 830 631", "press Mouse0");
        Assert.True(target.GetComponent<NPCControl>().HasBrokenBones);
        // Two drags bend the left arm and play the bone sound once, not once per drag.
        List<string> posed = Play("axis Mouse X 5 Mouse Y 5", "axis Mouse X 5 Mouse Y 5");
        Assert.Equal(new[] { "sound: Monster2" }, posed);
        Assert.NotEqual(Quaternion.identity, leftArm.localRotation);
        // Two Mouse1 presses leave posing. Reset last body part then returns the arm to identity.
        Play("press Mouse1", "press Mouse1", "click Reset last body part");
        Assert.Equal(Quaternion.identity, leftArm.localRotation);

        // Rotate turns the target by mouse movement: two axes of 6 give 9 degrees about x.
        Play("mouse 960 590", "press Mouse0", "click Rotate", "axis Mouse X 6 Mouse Y 6");
        Assert.Equal(9, target.rotation.eulerAngles.x, 0.01);
        Play("press Mouse1");

        // Placed on the floor at 1392 540, the target stands at (4, 0.4, 0).
        Play("click Place target", "mouse 1392 540", "press Mouse0");
        Assert.Contains("Model at (4, 0.4, 0)", Look());
        Assert.Equal(9, target.rotation.eulerAngles.y, 0.01); // standing up, it keeps the turn it was given
        // The bathtub is bought first, since none is owned at the start.
        Play("click Computer", "click Bathtub", "click Close computer");
        Place("Placeables", "Bathtub", "528 540");
        Play("click Place target", "mouse 528 540", "press Mouse0");
        // Dropped onto the bathtub, the target sits at its height, y 1, and counts as moved.
        Assert.Contains("Model at (-4, 1, 0)", Look());
        Assert.True(target.GetComponent<NPCControl>().HasBeenMoved);
        // off the window the pointer is over neither floor nor prop: placing ends with the target on the bathtub
        Play("click Place target", "mouse 528 540", "mouse -600 540");
        // Moving the pointer to -600 ends placing and turns the top-down camera off.
        Assert.False(GameObject.FindGameObjectWithTag("GameController").GetComponent<PlayerInput>().TopDownCameraObj.activeSelf);
    }

    [Fact]
    public void EveryChangeRatesTheObjectivesAndMistakesBark()
    {
        Stage();
        Play("click Computer", "click Bathtub", "click Close computer");
        // A living room backdrop on a street contract barks WrongBackdrop when chosen.
        Assert.Contains("bark: WrongBackdrop", Play("click Inventory", "click Backdrops", "click Living room"));
        Play("click Inventory", "click Backdrops", "click Street wall", "click Inventory", "click Lights", "click Moonlight");
        Place("Placeables", "Revolver", "1392 540");
        string rated = Look();
        // With the right backdrop and lights and only a revolver placed, the gun cause is half met
        // (yellow), night is met, and blood is still unmet.
        Assert.Contains("Objective(Clone): Cause of death: a gun (yellow)", rated);
        Assert.Contains("Objective(Clone): Time of day: night (green)", rated);
        Assert.Contains("Objective(Clone): Blood: at least 4 (red)", rated);

        // A bathtub beside a street set barks MixedSetting. Placing crates twice more barks
        // PropUsedTooOften.
        Assert.Contains("bark: MixedSetting", Place("Placeables", "Bathtub", "528 540"));
        Assert.Contains("bark: PropUsedTooOften", Place("Placeables", "Crate", "1392 800", lastOne: false).Concat(Place("Placeables", "Crate", "960 324", lastOne: false)));
        // A photo with the target's face not in view barks NoFace.
        Assert.Contains("bark: NoFace", Play("click Take photo", "press Mouse0", "wait 1"));
    }

    [Fact]
    public void PhotoIsTakenAndSendingItEndsTheContractWithMailsAndALevel()
    {
        Stage();
        // Move camera with 30 of Vertical input brings the photo camera to z -3. While moving,
        // Take photo is hidden until Mouse1 ends it.
        Play("click Move camera", "axis Vertical 30");
        Assert.Equal(-3, Find("Photo Camera").position.z, 0.05);
        Assert.DoesNotContain("[Take photo]", Look());
        Play("press Mouse1");
        Assert.Contains("[Take photo]", Look());

        // Sets up the street, night, gun, wound, blood and a moved target before the photo is
        // taken.
        Play("click Inventory", "click Backdrops", "click Street wall", "click Inventory", "click Lights", "click Moonlight");
        Place("Placeables", "Revolver", "1392 540");
        Play("click Inventory", "click Applyables", "click Bullet wound", "mouse 960 620", "press Mouse0", "press Mouse1", "press Mouse1");
        Play("click Inventory", "click Applyables", "click Fake blood", "mouse 830 631", "hold Mouse0", "wait 0.05", "release Mouse0", "press Mouse1", "press Mouse1");
        Play("click Place target", "mouse 528 540", "press Mouse0");

        List<string> photo = Play("click Take photo", "press Mouse0", "wait 1");
        // The shutter sound comes first, then the 1920x1080 picture, then the Send and Cancel
        // buttons, in that order.
        Assert.Equal(new[] { "sound: CameraShutter", "Photo shows a 1920x1080 picture", "Button: Send", "Button: Cancel" }, photo);
        Assert.Contains("[Send]\n[Cancel]", Look());
        // Cancel drops the photo and its buttons, so another photo can be taken.
        Play("click Cancel");
        Assert.DoesNotContain("[Send]", Look());

        // Sending ends the contract: the exit conversation starts and three mails arrive.
        List<string> sent = Play("click Take photo", "press Mouse0", "wait 1", "click Send", "press Mouse0");
        Assert.Contains("conversation started: Target #0 Exit", sent);
        Assert.Contains("Title: About Vinnie", sent);
        Assert.Contains("Title: Review: the Russo photo", sent);
        Assert.Contains("Title: Word got around", sent);
        Assert.Contains("[Contracts]", Look());
        // The contract list reopens with the next contract's objectives.
        Assert.Contains("Objectives: Objectives / Blood: at most 2 / Broken bones / Props: 2 stars or more", Play("click Contracts"));

        Play("click Mails", "click About Vinnie");
        // Collecting the contract mail pays the $1000 fee onto $50000 and raises Content to 15.
        Assert.Equal(new[] { "Money: Money / $51000", "Content: Content / 15/100" }, Play("click Collect"));
        // Only the review mail's Mail line is checked, and it rates this set at 0%.
        Assert.Contains("Mail: Our critics rate your latest work at 0%", Play("click Review: the Russo photo").Single(line => line.StartsWith("Mail")));
        Play("click Inventory", "click Placeables");
        // Props come back to stock when the contract ends.
        Assert.Contains("[Revolver]", Look());
    }

    [Fact]
    public void TutorialIntroEndsInAFadeToBlackAndAFollowUp()
    {
        runner = new Runner("maingame");
        // The same steps as Stage, stopped before the fade so its timing can be measured.
        Play("click Contracts", "click Vinnie Russo", "mouse 960 590", "press Mouse0", "press Mouse0", "press Mouse0", "wait 1.2", "press Mouse0");
        // After 2.5 s the caption is printed and the fade is fully shown, but the follow-up has
        // not started yet.
        List<string> fading = Play("wait 2.5");
        Assert.Contains("Thirty Minutes: Thirty minutes later...", fading);
        Assert.Contains("Fade To Black: shown 1", Look());
        Assert.DoesNotContain("conversation started: Target #0 Intro FollowUp", fading);
        // Four seconds later the follow-up starts and the fade is hidden again.
        Assert.Contains("conversation started: Target #0 Intro FollowUp", Play("wait 4"));
        Assert.Contains("Fade To Black: shown 0", Look());
    }

    [Fact]
    public void HelpFadesToTheImageOfTheInputState()
    {
        Stage();
        // After a second, only the help image for the interact state is shown.
        Play("wait 1");
        Assert.Contains("Help Interact: shown 1\nHelp Move: shown 0\nHelp Pose: shown 0", Look());
        // Switching to posing fades its image in within 2.5 s. Mouse1 brings back the interact
        // image.
        Play("click Pose target", "wait 2.5");
        Assert.Contains("Help Pose: shown 1", Look());
        Play("press Mouse1", "wait 2.5");
        Assert.Contains("Help Interact: shown 1", Look());
    }

    [Fact]
    public void ClearingPutsMakeupOrEveryPropAndTheBackdropBackInStock()
    {
        Stage();
        Play("click Inventory", "click Backdrops", "click Street wall");
        Place("Placeables", "Revolver", "1392 540");
        Play("click Inventory", "click Applyables", "click Bullet wound", "mouse 960 620", "press Mouse0", "press Mouse1", "press Mouse1");

        // Removing makeup takes off the wound only and leaves placed props.
        Play("click Remove all makeup");
        string noMakeup = Look();
        Assert.DoesNotContain("Bullet wound(Clone)", noMakeup);
        Assert.Contains("Revolver(Clone)", noMakeup);
        // Removing all props also resets the backdrop to Standard.
        Play("click Remove all props");
        string cleared = Look();
        Assert.DoesNotContain("Revolver(Clone)", cleared);
        Assert.Contains("Backdrop at (0, 0, 0): Standard", cleared);

        Play("click Inventory", "click Backdrops");
        // The cleared backdrop is back in the list, and the bullet wound is back at 3.
        Assert.Contains("[Street wall]", Look());
        Play("click Applyables");
        Assert.Contains("Name: Bullet wound\nAmount: 3", Look());
        Play("press Mouse1");
        // With the backdrop back at Standard, the next placement barks WrongBackdrop again.
        Assert.Contains("bark: WrongBackdrop", Place("Placeables", "Revolver", "1392 540"));
    }
}
