/*
 * Keeps the player's count of each prop and the matching inventory buttons in step. After Init,
 * InventoryPositions[i] and InventoryButtons[i] both describe props[i]. Counts change through
 * AddToInventory, RemoveFromInventory or BuyAll, each of which raises the inventory change event.
 * CheckButtons listens for that event and shows only buttons that have a nonzero amount and belong
 * to the active panel. SelectInventoryPosition spends one unit of a prop, either to start placing
 * it or to switch the backdrop.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInventory : MonoBehaviour {
	private EventManager eventManager;
	private PlayerInput playerInput;
	private PropManager propManager;
	private StageManager stageManager;

	public StudioUI StudioUI;
	public InventoryPosition[] InventoryPositions;
	public InventoryButton[] InventoryButtons;
	public GameObject InventoryButtonObj;
	public Transform InventoryItemPanel;

	/// <summary>
	/// Holds a PropType value cast to int, which is compared with each button's PropType.
	/// </summary>
	private int activePanel; // current displayed inventory panel

	private void Awake() {
		this.eventManager = this.GetComponent<EventManager>();
		this.playerInput = this.GetComponent<PlayerInput>();
		this.propManager = this.GetComponent<PropManager>();
		this.stageManager = this.GetComponent<StageManager>();
	}

	private void OnEnable() {
		// The handler is added in OnEnable and removed in OnDisable, so a disabled inventory skips
		// refreshes and the static event drops its reference to this component.
		EventManager.OnInventoryChange += this.CheckButtons;
	}

	private void OnDisable() {
		EventManager.OnInventoryChange -= this.CheckButtons;
	}

	/// <summary>
	/// Uses stageManager from Awake, so Init must run after Awake; PropManager calls it from Start.
	/// </summary>
	public void Init(Prop[] props) {
		this.InventoryPositions = new InventoryPosition[props.Length];
		this.InventoryButtons = new InventoryButton[this.InventoryPositions.Length];
		for (int i = 0; i < this.InventoryPositions.Length; i++) {
			this.InventoryPositions[i] = new InventoryPosition(props[i].UniqueID, props[i].StartAmount);

			GameObject i_button_obj = GameObject.Instantiate(this.InventoryButtonObj);
			InventoryButton i_button = i_button_obj.GetComponent<InventoryButton>();
			i_button.Init(this.stageManager, this.StudioUI, this, this.InventoryPositions[i], props[i]);
			// Passing false drops the prefab's world transform, so the button takes its place in
			// the panel layout.
			i_button.transform.SetParent(this.InventoryItemPanel, false);
			this.InventoryButtons[i] = i_button;
		}

		this.CheckButtons();
		// Starts on the Applyable panel; SelectPanel repeats the visibility pass for that type.
		this.SelectPanel((int)PropType.Applyable);
	}

	/// <summary>
	/// Sets amounts rather than adding to them. A prop with RequiredLevel 3 of type Placeable ends
	/// at 20, a Backdrop ends at 1, and a prop with RequiredLevel 6 keeps its count.
	/// </summary>
	public void BuyAll() {
		for (int i = 0; i < this.InventoryPositions.Length; i++) {
			Prop i_prop = this.propManager.GetProp(this.InventoryPositions[i].PropID);
			if(i_prop.RequiredLevel <= 5)
            {
				if(i_prop.PropType == PropType.Placeable || i_prop.PropType == PropType.Applyable)
                {
					this.InventoryPositions[i].Amount = 20;
                }
                else
                {
					this.InventoryPositions[i].Amount = 1;
				}
			}
		}
		// Raised once after the loop, so listeners refresh a single time.
		this.eventManager.CallInventoryChange();
	}

	/// <summary>
	/// Returns the first matching position; an ID that is not in the inventory reads as 0.
	/// </summary>
	public int GetAmount(int propID) {
		for (int i = 0; i < this.InventoryPositions.Length; i++) {
			if (this.InventoryPositions[i].PropID == propID) {
				return this.InventoryPositions[i].Amount;
			}
		}
		return 0;
	}

	/// <summary>
	/// Only the first position with the ID changes; an unknown ID changes nothing and raises no
	/// event.
	/// </summary>
	public void AddToInventory(int propID, int amount) {
		for (int i = 0; i < this.InventoryPositions.Length; i++) {
			if (this.InventoryPositions[i].PropID == propID) {
				this.InventoryPositions[i].Amount += amount;
				this.eventManager.CallInventoryChange();
				break;
			}
		}
	}

	public void RemoveFromInventory(int propID, int amount) {
		for (int i = 0; i < this.InventoryPositions.Length; i++) {
			if (this.InventoryPositions[i].PropID == propID) {
				this.InventoryPositions[i].Amount -= amount;
				this.eventManager.CallInventoryChange();
				break;
			}
		}
	}

	private void CheckButtons() {
		for (int i = 0; i < this.InventoryButtons.Length; i++) {
			// A button is visible only when its amount is nonzero and its prop type equals
			// activePanel; UpdateAmount runs for hidden buttons too.
			this.InventoryButtons[i].gameObject.SetActive(this.InventoryButtons[i].InventoryPosition.Amount != 0 && (int)this.InventoryButtons[i].PropType == this.activePanel);
			this.InventoryButtons[i].UpdateAmount();
		}
	}

	/// <summary>
	/// Same pass as CheckButtons, but it first stores the new panel so later inventory events keep
	/// it.
	/// </summary>
	public void SelectPanel(int propType) {
		this.activePanel = propType;
		for (int i = 0; i < this.InventoryButtons.Length; i++) {
			this.InventoryButtons[i].gameObject.SetActive(this.InventoryButtons[i].InventoryPosition.Amount != 0 && (int)this.InventoryButtons[i].PropType == propType);
			this.InventoryButtons[i].UpdateAmount();
		}
	}

	public void SelectInventoryPosition(int propID) {
		// Ignored unless PlayerInput reports the player as inactive.
		if (this.playerInput.PlayerIsInactive) {
			if (this.propManager.GetProp(propID).PropType == PropType.Placeable || this.propManager.GetProp(propID).PropType == PropType.Applyable) {
				this.RemoveFromInventory(propID, 1);
				this.playerInput.StartPlacing(propID);
			} else if (propManager.GetProp(propID).PropType == PropType.Backdrop) {
				int i_id = this.stageManager.SwitchBackdrop(propID);
				// Any return other than -1 is treated as a prop ID and credited one unit before
				// the chosen backdrop is spent.
				if (i_id != -1) {
					this.AddToInventory(i_id, 1);
				}
				this.RemoveFromInventory(propID, 1);
			}
		}
	}
}
