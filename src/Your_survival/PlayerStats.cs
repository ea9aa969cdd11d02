/*
 * Tracks level, suspicion and content, and raises the stats change event after each change made
 * through its methods.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour {
	private EventManager eventManager;
	/// <summary>
	/// These fields are public, so assigning them directly skips both the clamping and the event.
	/// </summary>
	public int Suspicion = 0;
	public int Content = 0;
	public int Level = 1;

	private void Awake() {
		this.eventManager = this.GetComponent<EventManager>();
	}

	public void IncreaseLevel() {
		this.Level ++;
		this.eventManager.CallStatsChange();
	}

	public void ChangeSuspicion(int amount) {
		this.Suspicion += amount;
		// Clamps to 0–100 after adding: 95 plus 10 gives 105, which is stored as 100.
		if (this.Suspicion < 0) {
			this.Suspicion = 0;
		} else if (this.Suspicion > 100) {
			this.Suspicion = 100;
		}
		this.eventManager.CallStatsChange();
	}

	public void ChangeContent(int amount) {
		this.Content += amount;
		if (this.Content < 0) {
			this.Content = 0;
		} else if (this.Content > 100) {
			this.Content = 100;
		}
		this.eventManager.CallStatsChange();
	}
}
