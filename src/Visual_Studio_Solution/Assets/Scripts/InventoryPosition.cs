/*
 * Serializable pair of a prop ID and how many of that prop the player holds.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class InventoryPosition
{
    public int PropID;
    public int Amount;

    /// <summary>
    /// Leaves both fields at zero.
    /// </summary>
    public InventoryPosition()
    {

    }

    public InventoryPosition(int propID, int amount)
    {
        PropID = propID;
        Amount = amount;
    }
}
