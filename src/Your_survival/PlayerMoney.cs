/*
 * Holds the player's money, starting at 50000, and raises the money change event on every add or
 * remove; no bounds are applied.
 */
using UnityEngine;

public class PlayerMoney : MonoBehaviour {
	private EventManager eventManager;
	private int money = 50000;
	public int Money {
		get {
			return this.money;
		}
	}

	private void Awake() {
		this.eventManager = this.GetComponent<EventManager>();
	}
	
	public void AddMoney(int amount) {
		this.money += amount;
		this.eventManager.CallMoneyChange();
	}

	public void RemoveMoney(int amount) {
		this.money -= amount;
		this.eventManager.CallMoneyChange();
	}
}
