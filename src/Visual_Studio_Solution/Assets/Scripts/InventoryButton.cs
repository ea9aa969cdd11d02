/*
 * Inventory entry for one prop: Init shows its name, count, sprite and realism stars, SwitchButton
 * filters it by prop type, and a click closes the inventory and passes the prop ID on for
 * selection. InventoryPosition is a class held by reference, so UpdateAmount shows the count as it
 * currently stands.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryButton : MonoBehaviour
{
    StudioUI studioUI;
    public Button Button;
    public Text PropName;
    public Text PropAmount;
    public PropType PropType;
    public Image PropSprite;
    PropType propType;
    public GameObject TwoStarObj;
    public GameObject ThreeStarObj;
    StageManager stageManager;
    PlayerInventory playerInventory;
    public InventoryPosition InventoryPosition;

    public void Init(StageManager stageManager, StudioUI studioUI, PlayerInventory playerInventory, InventoryPosition inventoryPosition, Prop prop)
    {
        this.stageManager = stageManager;
        this.studioUI = studioUI;
        this.playerInventory = playerInventory;
        InventoryPosition = inventoryPosition;
        PropName.text = prop.Name;
        PropAmount.text = inventoryPosition.Amount.ToString();
        PropType = prop.PropType;
        PropSprite.sprite = prop.ButtonSprite;
        propType = prop.PropType;

        // Realism 3 or more keeps both star objects, 2 hides the three-star one, and 1 hides both.
        if (prop.Realism <= 2)
        {
            ThreeStarObj.SetActive(false);
        }

        if (prop.Realism == 1)
        {
            TwoStarObj.SetActive(false);
        }
    }

    public void SwitchButton(PropType propType)
    {
        // Shows the button only on the tab for its own prop type.
        gameObject.SetActive(this.PropType == propType);
    }

    public void SelectInventoryPosition()
    {
        studioUI.CloseInventory();

        // Applyable, Placeable and Backdrop props are selected through PlayerInventory and lights
        // through StageManager; any other type only closes the inventory.
        if (propType == PropType.Applyable || propType == PropType.Placeable)
        {
            playerInventory.SelectInventoryPosition(InventoryPosition.PropID);
        }
        else if (propType == PropType.Light)
        {
            stageManager.SelectLight(InventoryPosition.PropID);
        }
        else if (propType == PropType.Backdrop)
        {
            playerInventory.SelectInventoryPosition(InventoryPosition.PropID);
        }
    }

    public void UpdateAmount()
    {
        PropAmount.text = InventoryPosition.Amount.ToString();
        // An empty position stays in the list but cannot be clicked.
        Button.interactable = InventoryPosition.Amount != 0;
    }
}
