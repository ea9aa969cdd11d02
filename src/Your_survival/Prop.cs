/*
 * Serializable description of one prop, read from the PropControl on each prefab, with checks that
 * match it against a time of day, a setting and a cause of death.
 */
using UnityEngine;

[System.Serializable]
public class Prop {
	public int UniqueID;
	public string Name;
	public string Description;

	public PropType PropType;
	public SubPropType SubPropType;
	public Sprite ButtonSprite;
	public Sprite InventoryButtonSprite;
	public Material BackdropMaterial;
	public Material FloorMaterial;
	public int RequiredLevel;
	public int Price;
	public int Realism;
	public int Aesthetics;
	public int BloodAmount;
	public int MaxOnStage;
	public bool NPCCanBeApplied;
	public bool NPCIsApplied;
	public bool HasSetting;
	public bool HasCauseOfDeath;
    public bool HasCauseOfDeathIfApplied;

    public Setting[] Settings;
	public TimeOfDay TimeOfDay;
	public CauseOfDeath[] CausesOfDeath;
    public CauseOfDeath CauseOfDeathIfApplied;
    public bool CanBePlacedUpon; // Placeables only
	public bool IsLiquid; // Placeables only
	public bool LimitedToOne; // Placeables only
	public bool IsUnlocked;
	public int StartAmount;

	public GameObject PrefabObj;

	/// <summary>
	/// Returns only the first listed cause, or None when the list is empty.
	/// </summary>
	public CauseOfDeath GetCauseOfDeath() {
		if(this.CausesOfDeath.Length != 0) {
			return this.CausesOfDeath[0];
		}
		return CauseOfDeath.None;
	}

	public bool FitsTimeOfDay(TimeOfDay timeOfDay) {
		// The wildcards sit on the argument side: asking with All or None matches every prop,
		// whatever its own TimeOfDay.
		if (this.TimeOfDay == timeOfDay || timeOfDay == TimeOfDay.All || timeOfDay == TimeOfDay.None) {
			return true;
		} else {
			return false;
		}
	}

	public bool FitsSetting(Setting setting) {
		// Here the wildcard sits on the prop side: an All entry in Settings matches any setting,
		// and an empty array matches none.
		for (int i = 0; i < this.Settings.Length; i++) {
			if (this.Settings[i] == setting || this.Settings[i] == Setting.All) {
				return true;
			}
		}
		return false;
	}

	public bool FitsCauseOfDeath(CauseOfDeath causeOfDeath) {
		for (int i = 0; i < this.CausesOfDeath.Length; i++) {
			if (this.CausesOfDeath[i] == causeOfDeath || this.CausesOfDeath[i] == CauseOfDeath.All) {
				return true;
			}
		}
		return false;
	}
}
