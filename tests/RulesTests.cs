/*
 * Tests the rules under the game, mostly by calling the game's classes on hand-built objects
 * rather than through typed commands. Contract ratings go through Rate, which rates a contract
 * whose first condition is the one under test and reads that condition's state back. Tests that
 * need the game controller's components build a Runner on the main game scene and look up the
 * controller by its tag. The assembly attribute turns off parallel runs, because tests in both
 * classes go through static lookups such as GameObject.Find and the static DialogueManager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The rules under the jobs: ratings, prop fits, stats, stock, the prop pool and the mails' texts.</summary>
public class RulesTests
{
    /// <summary>
    /// Realism 3 is the default, so a prop meets a prop level of up to 3 unless a test lowers it.
    /// </summary>
    static PropControl Placed(int realism = 3, int blood = 0)
    {
        // The new component's Prop is written at once, so AddComponent must leave it set.
        PropControl propControl = new GameObject("Prop").AddComponent<PropControl>();
        propControl.Prop.PropType = PropType.Placeable;
        propControl.Prop.Realism = realism;
        propControl.Prop.BloodAmount = blood;
        return propControl;
    }

    /// <summary>
    /// Both flags and the list are set together, because the rating reads causes only from props
    /// that claim one.
    /// </summary>
    static Prop CauseProp(SubPropType subPropType, params CauseOfDeath[] causes)
        => new Prop { SubPropType = subPropType, HasCauseOfDeath = true, CausesOfDeath = causes };

    /// <summary>
    /// Targets default to moved, so cause-of-death tests pass unless they opt out.
    /// </summary>
    static NPCControl Target(bool moved = true, bool brokenBones = false)
    {
        NPCControl npcControl = new GameObject("Target").AddComponent<NPCControl>();
        npcControl.HasBeenMoved = moved;
        npcControl.HasBrokenBones = brokenBones;
        return npcControl;
    }

    /// <summary>
    /// A street, night, gun contract with a single condition, so Conditions[0] is always the one
    /// rated.
    /// </summary>
    static Contract With(ConditionType type, int value = 0, CauseOfDeath causeOfDeath = CauseOfDeath.Gun)
        => new Contract { Setting = Setting.Street, TimeOfDay = TimeOfDay.Night, CauseOfDeath = causeOfDeath, Conditions = new[] { new Condition { ConditionType = type, Value = value } } };

    /// <summary>
    /// The result of CheckConditions is ignored here. Only the state it writes back is read. A
    /// default target is built when none is given.
    /// </summary>
    static ConditionState Rate(Contract contract, List<PropControl> props, NPCControl target = null, Prop backdrop = null, Prop lights = null)
    {
        // A contract is reused across calls, so each call must rewrite the state rather than keep
        // an earlier one.
        contract.CheckConditions(backdrop, lights, props, target ?? Target());
        return contract.Conditions[0].ConditionState;
    }

    /// <summary>
    /// Each given Prop replaces a fresh placeable's, so it keeps its own type and fields.
    /// </summary>
    static List<PropControl> Props(params Prop[] props) => props.Select(prop => { PropControl p = Placed(); p.Prop = prop; return p; }).ToList();

    [Fact]
    public void SettingNeedsTheRightBackdropAndMoreThanSixFittingPlaceables()
    {
        // A street backdrop alone is not enough: more than six fitting placeables are needed.
        Contract contract = With(ConditionType.Setting);
        Prop street = new Prop { Settings = new[] { Setting.Street } }, home = new Prop { Settings = new[] { Setting.Home } };
        // Each crate fits any setting through Setting.All.
        List<PropControl> sevenCrates = Enumerable.Range(0, 7).Select(_ => Placed()).ToList();
        sevenCrates.ForEach(p => { p.Prop.HasSetting = true; p.Prop.Settings = new[] { Setting.All }; });

        // With no backdrop and no props, the rating is None.
        Assert.Equal(ConditionState.None, Rate(contract, Props()));
        // Six fitting crates give Half, and the seventh gives Fulfilled.
        Assert.Equal(ConditionState.Half, Rate(contract, sevenCrates.Take(6).ToList(), backdrop: street));
        Assert.Equal(ConditionState.Fulfilled, Rate(contract, sevenCrates, backdrop: street));
        // One crate fitting only Home leaves six fitting, so the rating falls back to Half.
        sevenCrates[0].Prop.Settings = new[] { Setting.Home };
        Assert.Equal(ConditionState.Half, Rate(contract, sevenCrates, backdrop: street));
        // The wrong backdrop gives None.
        Assert.Equal(ConditionState.None, Rate(contract, new List<PropControl>(), backdrop: home));
    }

    [Fact]
    public void CauseOfDeathNeedsFittingPropsEveryMarkAndAMovedBody()
    {
        // The wound fits only a gun, while the blood fits any cause.
        Prop wound = CauseProp(SubPropType.Wound, CauseOfDeath.Gun), blood = CauseProp(SubPropType.Blood, CauseOfDeath.All);
        Prop knife = CauseProp(SubPropType.None, CauseOfDeath.Knife);
        Contract gun = With(ConditionType.CauseOfDeath);

        // A gun wound plus blood on a moved body fulfils a gun death.
        Assert.Equal(ConditionState.Fulfilled, Rate(gun, Props(wound, blood)));
        // Each shortfall gives Half: an unmoved body, no blood mark, an extra prop of another
        // cause, or no props at all.
        Assert.Equal(ConditionState.Half, Rate(gun, Props(wound, blood), Target(moved: false)));
        Assert.Equal(ConditionState.Half, Rate(gun, Props(wound)));
        Assert.Equal(ConditionState.Half, Rate(gun, Props(wound, blood, knife)));
        Assert.Equal(ConditionState.Half, Rate(gun, Props()));
        // A knife contract with only a gun wound gives None.
        Assert.Equal(ConditionState.None, Rate(With(ConditionType.CauseOfDeath, causeOfDeath: CauseOfDeath.Knife), Props(wound)));

        // A prop that the body is placed in brings its own cause. With drowning makeup this
        // fulfils a drowning.
        Prop bathtub = new Prop { NPCIsApplied = true, HasCauseOfDeathIfApplied = true, CauseOfDeathIfApplied = CauseOfDeath.Drowning };
        Contract drowning = With(ConditionType.CauseOfDeath, causeOfDeath: CauseOfDeath.Drowning);
        Assert.Equal(ConditionState.Fulfilled, Rate(drowning, Props(bathtub, CauseProp(SubPropType.Makeup, CauseOfDeath.Drowning))));
        // The bathtub's drowning cause does not fit a gun contract, so the rating is Half.
        Assert.Equal(ConditionState.Half, Rate(gun, Props(bathtub, wound, blood)));
    }

    [Fact]
    public void TimeOfDayFollowsTheLights()
    {
        Contract contract = With(ConditionType.TimeOfDay);

        // Without lights the rating is None. Night lights fulfil a night contract, and day lights
        // do not.
        Assert.Equal(ConditionState.None, Rate(contract, Props()));
        Assert.Equal(ConditionState.Fulfilled, Rate(contract, Props(), lights: new Prop { TimeOfDay = TimeOfDay.Night }));
        Assert.Equal(ConditionState.None, Rate(contract, Props(), lights: new Prop { TimeOfDay = TimeOfDay.Day }));
    }

    [Fact]
    public void BloodIsCountedAgainstTheMinimumAndTheMaximum()
    {
        // One placeable with blood 1 per unit, so the count of props equals the blood total.
        List<PropControl> Blood(int amount) => Enumerable.Range(0, amount).Select(_ => Placed(blood: 1)).ToList();
        Contract min = With(ConditionType.MinBlood, 4), max = With(ConditionType.MaxBlood, 2);

        // For a minimum of 4: 4 blood is Fulfilled, 2 is Half, and 1 is None.
        Assert.Equal(ConditionState.Fulfilled, Rate(min, Blood(4)));
        Assert.Equal(ConditionState.Half, Rate(min, Blood(2)));
        Assert.Equal(ConditionState.None, Rate(min, Blood(1)));
        // For a maximum of 2: 2 blood is Fulfilled, 3 is Half, and 4 is None.
        Assert.Equal(ConditionState.Fulfilled, Rate(max, Blood(2)));
        Assert.Equal(ConditionState.Half, Rate(max, Blood(3)));
        Assert.Equal(ConditionState.None, Rate(max, Blood(4)));
    }

    [Fact]
    public void BrokenBonesAndPropLevelAreMetOrNot()
    {
        // Broken bones is met or not, with no half.
        Assert.Equal(ConditionState.Fulfilled, Rate(With(ConditionType.BrokenBones), Props(), Target(brokenBones: true)));
        Assert.Equal(ConditionState.None, Rate(With(ConditionType.BrokenBones), Props(), Target()));
        // Prop level 2 needs every placeable at realism 2 or more: (2, 3) passes, while (2, 1)
        // fails.
        Assert.Equal(ConditionState.Fulfilled, Rate(With(ConditionType.PropLevel, 2), new List<PropControl> { Placed(realism: 2), Placed(realism: 3) }));
        Assert.Equal(ConditionState.None, Rate(With(ConditionType.PropLevel, 2), new List<PropControl> { Placed(realism: 2), Placed(realism: 1) }));
    }

    [Fact]
    public void ConditionsAddUpToPenaltiesAndMistakes()
    {
        // Three conditions of different kinds, rated together to check the totals CheckConditions
        // returns.
        Contract contract = new Contract
        {
            TimeOfDay = TimeOfDay.Night,
            Conditions = new[]
            {
                new Condition { ConditionType = ConditionType.BrokenBones },
                new Condition { ConditionType = ConditionType.MinBlood, Value = 2 },
                new Condition { ConditionType = ConditionType.TimeOfDay },
            }
        };

        // The default target is moved without broken bones, and one blood falls short of 2. The
        // expected sum is 15.
        Assert.Equal(15, contract.CheckConditions(null, new Prop { TimeOfDay = TimeOfDay.Night }, new List<PropControl> { Placed(blood: 1) }, Target()));
        // TotalMistakes is read after CheckConditions, so it counts what that run rated.
        Assert.Equal(3, contract.TotalMistakes());
    }

    [Fact]
    public void CriticsRatingLosesPointsPerBandAndStopsAtZero()
    {
        // The defaults, realism 3 and 11 props of 11 kinds with no overuse or blood, rate 100.
        int Rating(float realism = 3, int count = 11, int variety = 11, int overused = 0, int blood = 0)
        {
            Contract contract = new Contract { TotalRealism = realism, TotalPropCount = count, TotalPropVarietyCount = variety, TotalOverusedProps = overused, TotalBloodAmount = blood };
            contract.SetTotalCAARating();
            return contract.TotalCAARating;
        }

        // Each drop is a band: realism 2.5 costs 20, 1.5 costs 40, and ten props or ten kinds cost
        // 10.
        Assert.Equal(100, Rating());
        Assert.Equal(80, Rating(realism: 2.5f));
        Assert.Equal(60, Rating(realism: 1.5f));
        Assert.Equal(90, Rating(count: 10));
        // Low realism with few props would go below zero, so the rating is floored at 0.
        Assert.Equal(0, Rating(realism: 1, count: 5));
        Assert.Equal(90, Rating(variety: 10));
        // Five kinds cost 20, two overused props cost 20, 5 blood costs 5, and 10 blood costs 10.
        Assert.Equal(80, Rating(variety: 5));
        Assert.Equal(80, Rating(overused: 2));
        Assert.Equal(95, Rating(blood: 5));
        Assert.Equal(90, Rating(blood: 10));
    }

    [Fact]
    public void PropsFitTheirOwnValuesAndAll()
    {
        // A prop fits its own listed values. One with All in a list fits any value of that kind.
        Prop prop = new Prop { Settings = new[] { Setting.Street }, CausesOfDeath = new[] { CauseOfDeath.Gun }, TimeOfDay = TimeOfDay.Night };
        Prop any = new Prop { Settings = new[] { Setting.All }, CausesOfDeath = new[] { CauseOfDeath.All } };

        Assert.True(prop.FitsSetting(Setting.Street));
        Assert.False(prop.FitsSetting(Setting.Home));
        Assert.True(any.FitsSetting(Setting.Lake));
        Assert.True(prop.FitsCauseOfDeath(CauseOfDeath.Gun));
        Assert.False(prop.FitsCauseOfDeath(CauseOfDeath.Knife));
        Assert.True(any.FitsCauseOfDeath(CauseOfDeath.Poison));
        Assert.True(prop.FitsTimeOfDay(TimeOfDay.Night));
        Assert.False(prop.FitsTimeOfDay(TimeOfDay.Day));
        // A wanted time of All or None is fitted by any prop's time.
        Assert.True(prop.FitsTimeOfDay(TimeOfDay.All));
        Assert.True(prop.FitsTimeOfDay(TimeOfDay.None));
    }

    /// <summary>
    /// new never yields null, so this always builds the main game scene and returns its tagged
    /// controller.
    /// </summary>
    static GameObject MainGame() => new Runner("maingame") != null ? GameObject.FindGameObjectWithTag("GameController") : null;

    [Fact]
    public void StatsStayBetweenZeroAndHundred()
    {
        // Changes past either end are clamped: +150 gives 100, and -20 gives 0.
        PlayerStats stats = MainGame().GetComponent<PlayerStats>();

        stats.ChangeSuspicion(150);
        stats.ChangeContent(-20);
        Assert.Equal((100, 0), (stats.Suspicion, stats.Content));
        // The same holds coming back: -130 from 100 gives 0, and +120 from 0 gives 100.
        stats.ChangeSuspicion(-130);
        stats.ChangeContent(120);
        Assert.Equal((0, 100), (stats.Suspicion, stats.Content));
    }

    [Fact]
    public void StockIsAddedRemovedAndFilledByBuyAll()
    {
        PlayerInventory inventory = MainGame().GetComponent<PlayerInventory>();

        // The starting stock for this id is 5. Adding 2 and removing 3 leaves 4.
        Assert.Equal(5, inventory.GetAmount(1));
        inventory.AddToInventory(1, 2);
        inventory.RemoveFromInventory(1, 3);
        Assert.Equal(4, inventory.GetAmount(1));
        // An id with no stock reads 0 rather than throwing.
        Assert.Equal(0, inventory.GetAmount(999));
        // BuyAll fills some ids to 20 and others to 1.
        inventory.BuyAll();
        Assert.Equal(new[] { 20, 20, 1, 1 }, new[] { inventory.GetAmount(1), inventory.GetAmount(6), inventory.GetAmount(20), inventory.GetAmount(1003) });
    }

    [Fact]
    public void PropInstancesComeBackToThePoolWhenDeactivated()
    {
        PropManager propManager = MainGame().GetComponent<PropManager>();
        // Pools are indexed in the same order as Props, so the index of the prop with id 1 selects
        // its stack.
        Stack<GameObject> pool = propManager.PropObjs[propManager.Props.ToList().FindIndex(prop => prop.UniqueID == 1)];
        // The scene starts with 25 pooled instances of this prop.
        Assert.Equal(25, pool.Count);

        // One more than the pool holds is taken: the pool empties, all 26 are active and distinct,
        // and the extra one is newly made.
        GameObject[] taken = Enumerable.Range(0, 26).Select(_ => propManager.GetPropInstance(1)).ToArray();
        Assert.Empty(pool);
        Assert.All(taken, obj => Assert.True(obj.activeSelf));
        Assert.Equal(26, taken.Distinct().Count());
        // Each instance carries its own Prop object, so changing one does not change another.
        Assert.NotSame(taken[0].GetComponent<PropControl>().Prop, taken[1].GetComponent<PropControl>().Prop);

        // Deactivating is what returns an instance, so all 26, the new one included, end up in the
        // pool.
        foreach (GameObject obj in taken) obj.SetActive(false);
        Assert.Equal(26, pool.Count);
    }

    [Fact]
    public void ContractMailsTellHowEachObjectiveWentAndCriticsMailsGiveTheRating()
    {
        GameObject gameController = MainGame();
        MailManager mailManager = gameController.GetComponent<MailManager>();
        // The first contract has at least four conditions, set here to each state so that each
        // line of the mail can be checked.
        Contract contract = gameController.GetComponent<ContractManager>().GetContract(0);
        contract.Conditions[0].ConditionState = ConditionState.Fulfilled;
        contract.Conditions[1].ConditionState = ConditionState.Half;
        contract.Conditions[2].ConditionState = ConditionState.None;
        contract.Conditions[3].ConditionState = ConditionState.Half;

        // A believed, paid contract gives mail 1: an opening line, then one line per condition,
        // chosen by its state.
        mailManager.SendContractMail(contract, true, true);
        Assert.Equal("The whole city believes Vinnie is gone. Your money is attached.\nEverything about the setting felt right.\nUhh, what exactly was the cause of death!"
            + "\nThe job was supposed to be carried out at a certain time...\nNot quite the amount of blood I was hoping for!", mailManager.GetMail(1).Content);
        Assert.True(mailManager.GetMail(1).HasBeenSent);
        // When neither holds, mail 2 has the refusal and a single line about the photo, with no
        // condition lines.
        mailManager.SendContractMail(contract, false, false);
        Assert.Equal("Nobody believes this photo. Don't expect our money.\nAre you kidding me? This photo is no prove!", mailManager.GetMail(2).Content);

        // Rating 70 with low variety, one overused prop and 5 blood adds one line for each problem
        // under the rating.
        contract.TotalCAARating = 70;
        contract.TotalPropCount = 12;
        contract.TotalPropVarietyCount = 3;
        contract.TotalOverusedProps = 1;
        contract.TotalBloodAmount = 5;
        mailManager.SendCAAMail(0);
        Assert.Equal("Our critics rate your latest work at 70%\nTry to use a variety of props!\nDon't use the same prop too often!\nToo much blood looks tasteless by the way.", mailManager.GetMail(3).Content);
    }
}
