/*
 * Holds one contract's requirements and scores a staged scene against them. CheckConditions
 * evaluates each Condition with the matching Get...State method, stores the result in that
 * condition, and returns a penalty of 5 per Half and 10 per None. TotalMistakes later reads those
 * stored states, so it reflects the last CheckConditions call. SetTotalCAARating turns the Total*
 * counters into a 0 to 100 rating stored in TotalCAARating.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Contract 
{
    public int UniqueID;
    public int TargetID;

    public string Description;
    public int Payment;

    public int PlayerLevel;
    public CauseOfDeath CauseOfDeath;
    public Setting Setting;
    public TimeOfDay TimeOfDay;

    public Progress Progress;

    /// <summary>
    /// Set by ContractManager.FinishContract; a played contract is no longer offered.
    /// </summary>
    public bool HasBeenPlayed;
    public Condition[] Conditions;

    public float TotalRealism;     
    public int TotalPropCount;
    public int TotalPropVarietyCount;
    public int TotalOverusedProps;

    public int TotalBloodAmount;
    public int TotalCAARating;

    /// <summary>
    /// ContractManager.FinishContract counts the contract as a success only if TotalMistakes does
    /// not exceed this.
    /// </summary>
    public int MistakesAllowed;

    /// <summary>
    /// Counts 1 per Half and 2 per None, e.g. Fulfilled, Half, None gives 3; any other state adds
    /// nothing.
    /// </summary>
    public int TotalMistakes()
    {
        int mistakeCounter = 0;

        for(int i = 0; i < Conditions.Length; i++)
        {
            if (Conditions[i].ConditionState == ConditionState.Half)
            {
                mistakeCounter++;
            }
            else if (Conditions[i].ConditionState == ConditionState.None)
            {
                mistakeCounter += 2;
            }
        }

        return mistakeCounter;
    }

    /// <summary>
    /// Starts at 100, subtracts a penalty for each tier, then clamps at 0. Example: realism 2.0
    /// costs 20, 8 props 10, 12 distinct props 0, one overused prop 10 and 6 blood 5, giving 55.
    /// </summary>
    public void SetTotalCAARating()
    {
        int starRating = 100;

        if(TotalRealism <= 1.5f)
        {
            starRating -= 40;
        }
        else if(TotalRealism <= 2.5f)
        {
            starRating -= 20;
        }

        if(TotalPropCount <= 5)
        {
            // With non-negative counters, five or fewer props alone pushes the rating down to the
            // zero clamp.
            starRating -= 100;
        }
        else if(TotalPropCount <= 10)
        {
            starRating -= 10;
        }

        if(TotalPropVarietyCount <= 5)
        {
            starRating -= 20;
        }
        else if (TotalPropVarietyCount <= 10)
        {
            starRating -= 10;
        }

        // Each overused prop costs 10; only the final clamp limits this.
        starRating -= TotalOverusedProps * 10;

        if(TotalBloodAmount >= 10)
        {
            starRating -= 10;
        }
        else if (TotalBloodAmount >= 5)
        {
            starRating -= 5;
        }

        if (starRating <= 0)
        {
            starRating = 0;
        }

        TotalCAARating = starRating;
    }

    /// <summary>
    /// Fulfilled needs at least one match and no mismatch, a match together with a mismatch gives
    /// Half, and no match gives None; a missing backdrop counts as a mismatch.
    /// </summary>
    public ConditionState GetSettingState(Prop backdrop, List<PropControl> props)
    {
        bool fitsSetting = false;
        bool fitsDifferentSetting = false;

        if (backdrop != null)
        {
            if (backdrop.FitsSetting(Setting))
            {
                fitsSetting = true;
            }
            else
            {
                fitsDifferentSetting = true;
            }    
        }
        else
        {
            fitsDifferentSetting = true;
        }

        // Props without a setting are skipped for matching but still count as placeables.
        int placeableCounter = 0;

        for (int i = 0; i < props.Count; i++)
        {
            if (props[i].Prop.PropType == PropType.Placeable)
                placeableCounter++;

            if (!props[i].Prop.HasSetting)
                continue;

            if (props[i].Prop.FitsSetting(Setting))
            {
                fitsSetting = true;
            }
            else
            {
                fitsDifferentSetting = true;
            }
        }

        // Six or fewer placeable props counts as a mismatch, so Fulfilled needs at least seven;
        // e.g. a matching backdrop with five placeables gives Half.
        if (placeableCounter <= 6)
            fitsDifferentSetting = true;

        if (fitsSetting && !fitsDifferentSetting)
        {
            return ConditionState.Fulfilled;
        }
        else if (fitsSetting && fitsDifferentSetting)
        {
            return ConditionState.Half;
        }

        return ConditionState.None;
    }

    /// <summary>
    /// All four evidence flags start true, and the switch clears the ones this cause of death needs
    /// for props to restore; causes not in the switch need nothing extra.
    /// </summary>
    public ConditionState GetCauseOfDeathState(NPCControl npcControl, List<PropControl> props)
    {
        bool fitsCauseOfDeath = false;
        bool fitsDifferentCauseOfDeath = false;

        bool hasWound = true;
        bool hasMakeup = true;
        bool hasReaction = true;
        bool hasSuffocation = true;

        // The NPC must have been moved for a Fulfilled result.
        bool hasBeenMoved = npcControl.HasBeenMoved;

        switch (CauseOfDeath)
        {
            case CauseOfDeath.Gun:
                hasMakeup = false;
                hasWound = false;
                break;
            case CauseOfDeath.Hanging:
                hasMakeup = false;
                hasSuffocation = false;
                break;
            case CauseOfDeath.Drowning:
                hasMakeup = false;
                hasSuffocation = false;
                break;
            case CauseOfDeath.Falling:
                hasWound = false;
                hasMakeup = false;
                hasReaction = false;
                hasSuffocation = false;
                break;
            case CauseOfDeath.Poison:
                hasMakeup = false;
                break;
        }

        for (int i = 0; i < props.Count; i++)
        {
            // An applied prop with a cause of death decides the match directly and also satisfies
            // suffocation, skipping the makeup and wound checks below.
            if (props[i].Prop.NPCIsApplied && props[i].Prop.HasCauseOfDeathIfApplied)
            {
                if(CauseOfDeath == props[i].Prop.CauseOfDeathIfApplied)
                {
                    fitsCauseOfDeath = true;
                    hasSuffocation = true;
                }
                else
                {
                    fitsDifferentCauseOfDeath = true;
                }
                continue;
            }

            if (!props[i].Prop.HasCauseOfDeath)
                continue;

            // A matching prop counts as a fit only once makeup or blood and a wound are both
            // present, so for Gun a wound prop on its own is not yet a fit.
            if (props[i].Prop.FitsCauseOfDeath(CauseOfDeath))
            {
                if(props[i].Prop.SubPropType == SubPropType.Makeup || props[i].Prop.SubPropType == SubPropType.Blood)
                {
                    hasMakeup = true;
                }
                else if(props[i].Prop.SubPropType == SubPropType.Wound)
                {
                    hasWound = true;
                }

                if(hasMakeup && hasWound)
                {
                    fitsCauseOfDeath = true;
                }
            }
            else
            {
                // Any prop with a different cause marks a mismatch, even before makeup and wound
                // are complete.
                fitsDifferentCauseOfDeath = true;
            }
        }

        // A clean fit still needs reaction, suffocation and movement; Falling clears hasReaction
        // and nothing here restores it, so with Falling every path returns Half.
        if (fitsCauseOfDeath && !fitsDifferentCauseOfDeath)
        {
            if (hasWound && hasMakeup && hasReaction && hasSuffocation && hasBeenMoved)
            {
                return ConditionState.Fulfilled;
            }
            else
            {
                return ConditionState.Half;
            }
        }
        else if (fitsCauseOfDeath && fitsDifferentCauseOfDeath)
        {
            return ConditionState.Half;
        }
        else
        {
            // With no fit, any flag still missing gives Half, and None is returned only when every
            // flag is met.
            if (!hasWound || !hasMakeup || !hasReaction || !hasSuffocation || !hasBeenMoved)
            {
                return ConditionState.Half;
            }
        }

        return ConditionState.None;
    }

    /// <summary>
    /// Null lights fail the condition.
    /// </summary>
    public ConditionState GetTimeOfDayState(Prop lights)
    {
        if (lights != null && lights.FitsTimeOfDay(TimeOfDay))
        {
            return ConditionState.Fulfilled;
        }

        return ConditionState.None;
    }

    /// <summary>
    /// Sums BloodAmount over all props; Half needs half the requirement by integer division, e.g. a
    /// requirement of 7 gives Half from 3 upward.
    /// </summary>
    public ConditionState GetMinBloodState(int requiredBloodAmount, List<PropControl> props)
    {
        int totalBloodAmount = 0;

        for (int i = 0; i < props.Count; i++)
        {
            totalBloodAmount += props[i].Prop.BloodAmount;
        }

        if (totalBloodAmount >= requiredBloodAmount)
        {
            return ConditionState.Fulfilled;
        }
        else if (totalBloodAmount >= requiredBloodAmount / 2)
        {
            return ConditionState.Half;
        }
        else
        {
            return ConditionState.None;
        }
    }

    /// <summary>
    /// Up to the limit is Fulfilled and up to 1.5 times it is Half, e.g. with limit 10, 15 is Half
    /// and 16 is None.
    /// </summary>
    public ConditionState GetMaxBloodState(int maxBloodAmount, List<PropControl> props)
    {
        int totalBloodAmount = 0;

        for (int i = 0; i < props.Count; i++)
        {
            totalBloodAmount += props[i].Prop.BloodAmount;
        }

        if (totalBloodAmount <= maxBloodAmount)
        {
            return ConditionState.Fulfilled;
        }
        else if(totalBloodAmount <= maxBloodAmount * 1.5)
        {
            return ConditionState.Half;
        }
        else
        {
            return ConditionState.None;
        }
    }

    /// <summary>
    /// Every prop needs Realism of at least value, and one prop below it fails the whole condition;
    /// an empty list passes.
    /// </summary>
    public ConditionState GetPropLevelState(List<PropControl> props, int value)
    {
        bool fulfilled = true;

        for (int i = 0; i < props.Count; i++)
        {
            if (props[i].Prop.Realism < value)
            {
                fulfilled = false;
            }
        }

        if (fulfilled)
        {
            return ConditionState.Fulfilled;
        }
        else
        {
            return ConditionState.None;
        }
    }

    /// <summary>
    /// Recomputes every condition's stored state, then returns 5 per Half and 10 per None, e.g.
    /// Fulfilled, Half, None returns 15. Condition types outside the switch keep their earlier
    /// state but still count.
    /// </summary>
    public int CheckConditions(Prop backdrop, Prop lights, List<PropControl> props, NPCControl npcControl)
    {
        for (int i = 0; i < Conditions.Length; i++)
        {
            switch (Conditions[i].ConditionType)
            {
                case ConditionType.Setting:
                    Conditions[i].ConditionState = GetSettingState(backdrop, props);
                    break;
                case ConditionType.CauseOfDeath:
                    Conditions[i].ConditionState = GetCauseOfDeathState(npcControl, props);
                    break;
                case ConditionType.TimeOfDay:
                    Conditions[i].ConditionState = GetTimeOfDayState(lights);
                    break;
                case ConditionType.MinBlood:
                    Conditions[i].ConditionState = GetMinBloodState(Conditions[i].Value, props);
                    break;
                case ConditionType.MaxBlood:
                    Conditions[i].ConditionState = GetMaxBloodState(Conditions[i].Value, props);
                    break;
                case ConditionType.BrokenBones:
                    // Broken bones are all or nothing, with no Half result.
                    if (npcControl.HasBrokenBones)
                    {
                        Conditions[i].ConditionState = ConditionState.Fulfilled;
                    }
                    else
                    {
                        Conditions[i].ConditionState = ConditionState.None;
                    }
                    break;
                case ConditionType.PropLevel:
                    Conditions[i].ConditionState = GetPropLevelState(props, Conditions[i].Value);
                    break;
            }
        }

        int conditionCounter = 0;

        for (int i = 0; i < Conditions.Length; i++)
        {
            if (Conditions[i].ConditionState == ConditionState.Half)
            {
                conditionCounter += 5;
            }
            else if (Conditions[i].ConditionState == ConditionState.None)
            {
                conditionCounter += 10;
            }
        }

        return conditionCounter;
    }
}
