using UnityEngine;
using PixelCrushers.DialogueSystem;

public class BarksManager : MonoBehaviour
{
    string lastCondition;

    /// <summary>
    /// called by StageManager -> barks the condition unless a conversation runs or it was the last one barked
    /// </summary>
    public bool OnConditionHit(string condition)
    {
        if (DialogueManager.IsConversationActive || condition == lastCondition)
        {
            return false;
        }

        DialogueManager.Bark(condition, transform);
        lastCondition = condition;

        return true;
    }
}
