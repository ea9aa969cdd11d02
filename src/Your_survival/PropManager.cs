/*
 * Loads every prefab under Resources/Props and builds a pool of inactive instances per prop. On
 * Start it hands the prop list to the inventory and the shop. Instances leave the pool through
 * GetPropInstance and return when their PropControl is disabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PropManager : MonoBehaviour {
	private PlayerInventory playerInventory;

	public ComputerUI ComputerUI;
	public Prop[] Props;
	/// <summary>
	/// Index i is the pool for Props[i].
	/// </summary>
	public Stack<GameObject>[] PropObjs; // corresponds to amount of objects per prop
	public Transform PropTransform;

	private void Awake() {
		this.playerInventory = this.GetComponent<PlayerInventory>();
		GameObject[] i_props = Resources.LoadAll<GameObject>("Props");
		this.Props = new Prop[i_props.Length];
		this.PropObjs = new Stack<GameObject>[this.Props.Length];
		for (int i = 0; i < i_props.Length; i++) {
			// Props[i] must be set before the instances below are disabled, because their
			// OnDisable finds the pool by looking up this UniqueID in Props.
			this.Props[i] = i_props[i].GetComponent<PropControl>().Prop;
			this.PropObjs[i] = new Stack<GameObject>();
			switch (this.Props[i].PropType) {
				case PropType.Placeable:
					// 25 instances per Placeable.
					for (int j = 0; j < 25; j++) {
						GameObject j_obj = GameObject.Instantiate(this.Props[i].PrefabObj);
						j_obj.GetComponent<PropControl>().Init(this);
						j_obj.transform.SetParent(this.PropTransform);
						// Deactivating fires PropControl.OnDisable, which pushes the object onto
						// PropObjs[i].
						j_obj.SetActive(false);
					}
					break;
				case PropType.Applyable: // (Subproptype == Blood) ? 50 : 10
					// Blood applyables get 50 pooled instances and other applyables get 10.
					// Backdrops, and types with no case here, get none.
					int amount = (this.Props[i].SubPropType == SubPropType.Blood) ? 50 : 10;
					for (int j = 0; j < amount; j++) {
						GameObject j_obj = GameObject.Instantiate(this.Props[i].PrefabObj);
						j_obj.GetComponent<PropControl>().Init(this);
						j_obj.transform.SetParent(this.PropTransform);
						j_obj.SetActive(false);
					}
					break;
				case PropType.Backdrop:
					break;
			}
		}
	}

	private void Start() {
		// Start runs after every Awake, so PlayerInventory already has its references when Init
		// uses them.
		this.playerInventory.Init(this.Props);
		this.ComputerUI.InitShop(this.Props);
	}

	/// <summary>
	/// Linear search by UniqueID; returns null when no prop matches.
	/// </summary>
	public Prop GetProp(int propID) {
		for (int i = 0; i < this.Props.Length; i++) {
			if (this.Props[i].UniqueID == propID) {
				return this.Props[i];
			}
		}
		return null;
	}

	public GameObject GetPropInstance(int propID) {
		for (int i = 0; i < this.Props.Length; i++) {
			if (this.Props[i].UniqueID == propID) {
				// An empty pool does not stop the loop; it falls through to create a new instance.
				if (this.PropObjs[i].Count > 0) {
					GameObject obj = this.PropObjs[i].Pop();
					obj.SetActive(true);
					return obj;
				}
			}
		}

		// still here? -> instantiate new object
		GameObject newObj = GameObject.Instantiate(this.GetProp(propID).PrefabObj);
		newObj.GetComponent<PropControl>().Init(this);
		return newObj;
	}

	public void ReturnPropToPool(PropControl propControl) {
		for (int i = 0; i < this.Props.Length; i++) {
			if (this.Props[i].UniqueID == propControl.Prop.UniqueID) {
				this.PropObjs[i].Push(propControl.gameObject);
				break;
			}
		}
	}
}
