/*
 * Static events let any component subscribe without holding a reference; the Call methods on an
 * instance raise them.
 */
using UnityEngine;

public class EventManager : MonoBehaviour {

    public delegate void InventoryChange();
    public static event InventoryChange OnInventoryChange;

    public delegate void MoneyChange();
    public static event MoneyChange OnMoneyChange;

    public delegate void PropUnlock();
    public static event PropUnlock OnPropUnlock;

    public delegate void StatsChange();
    public static event StatsChange OnStatsChange;

    /// <summary>
    /// Each Call method raises its event only when a handler is subscribed, so with no subscribers
    /// nothing happens.
    /// </summary>
    public void CallInventoryChange()
    {
        if (OnInventoryChange != null)
        {
            OnInventoryChange();
        }
    }

    public void CallMoneyChange()
    {
        if (OnMoneyChange != null)
        {
            OnMoneyChange();
        }
    }

    public void CallPropUnlock()
    {
        if (OnPropUnlock != null)
        {
            OnPropUnlock();
        }
    }

    public void CallStatsChange()
    {
        if (OnStatsChange != null)
        {
            OnStatsChange();
        }
    }
}
