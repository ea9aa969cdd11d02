/*
 * Holds the inspector-set target list and finds an entry by UniqueID with a linear scan, returning
 * the first match or null.
 */
using UnityEngine;

[System.Serializable]
public class Target
{
    public int UniqueID;
    public string Name;
    public Sprite ButtonSprite;
    public string DialogueTitle;
    public GameObject PrefabObj;
}

public class TargetManager : MonoBehaviour
{
    public Target[] Targets;

    public Target GetTarget(int targetID)
    {
        for (int i = 0; i < Targets.Length; i++)
        {
            if (Targets[i].UniqueID == targetID)
            {
                return Targets[i];
            }
        }

        return null;
    }
}
