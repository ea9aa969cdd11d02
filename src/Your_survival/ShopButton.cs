/*
 * Fills one shop entry from a prop (text, star rating, sprite and shop panel) and forwards clicks
 * to ComputerUI.BuyItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour {
	private ComputerUI computerUI;

	public Button Button;
	public int PropID;
	public int PanelID; // corresponds to SubComputerUI ID
	public Text NameText;
	public Text DescriptionText;
	public Text PriceText;
	public Text InventoryText;
	public Image Image;

	public GameObject TwoStarImageObj;
	public GameObject ThreeStarImageObj;

	private bool IsOutOfStock;

	public bool LimitedToOne;

	private void Awake() {
		// Overwrites any Button set in the Inspector with the component on this object.
		this.Button = this.GetComponent<Button>();
	}

	public void Init(ComputerUI computerUI, Prop prop) {
		this.computerUI = computerUI;
		this.PropID = prop.UniqueID;
		this.NameText.text = prop.Name;
		this.DescriptionText.text = prop.Description;
		this.PriceText.text = "$" + prop.Price.ToString();
		// Shows 0 owned until SetInventoryText reports the real count.
		this.InventoryText.text = "Owned\n0";

		// The Realism value picks the stars. At 1 or below, both star images are hidden; at 2,
		// only the three-star image is hidden; at 3 or more, the prefab's state is kept.
		if (prop.Realism <= 1) {
			this.TwoStarImageObj.SetActive(false);
			this.ThreeStarImageObj.SetActive(false);
		} else if (prop.Realism <= 2) {
			this.ThreeStarImageObj.SetActive(false);
		}

		this.Image.sprite = prop.InventoryButtonSprite;
		if (prop.InventoryButtonSprite == null) {
			this.Image.gameObject.SetActive(false);
		}

		this.LimitedToOne = prop.LimitedToOne;
		// A prop needing level 5 or more is disabled as out of stock, and SetInventoryText returns
		// early so this text stays.
		this.IsOutOfStock = prop.RequiredLevel >= 5;

		if (this.IsOutOfStock) {
			this.InventoryText.text = "OUT OF STOCK";
			this.Button.interactable = false;
		}


		// Prop types with no case here keep the earlier PanelID.
		switch (prop.PropType) {
			case PropType.Placeable:
				this.PanelID = 0;
				break;
			case PropType.Applyable:
				this.PanelID = 1;
				break;
			case PropType.Backdrop:
				this.PanelID = 2;
				break;
			case PropType.Light:
				this.PanelID = 3;
				break;
			case PropType.Camera:
				this.PanelID = 4;
				break;
		}
	}

	public void BuyItem() {
		this.computerUI.BuyItem(this.PropID);
	}

	public void SetInventoryText(int amount) {
		if (this.IsOutOfStock) { return; }
		// For a one-per-player prop, owning one or more turns the button off and shows only
		// "Owned".
		if (this.LimitedToOne && amount >= 1) {
			this.InventoryText.text = "Owned";
			this.Button.interactable = false;
		} else {
			this.InventoryText.text = "Owned\n" + amount.ToString();
		}
	}
}
