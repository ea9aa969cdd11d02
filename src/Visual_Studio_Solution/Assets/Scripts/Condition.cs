/*
 * Serializable objective: ConditionType and Value pick the check, and ConditionState keeps its
 * latest result.
 */
using System;

[Serializable]
public class Condition
{
    public int UniqueID;
    public string Description;
    public ConditionType ConditionType;
    public int Value;
    public ConditionState ConditionState;
}
