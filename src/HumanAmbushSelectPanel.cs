using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Ambush setup: one HumanSelectHuntingCell per hunter, each picking a weapon from a stock shared
/// by the whole party and placing its hunter's ambush cursor. The game stays paused while it shows.
/// </summary>
public class HumanAmbushSelectPanel : MonoBehaviour {

	public GameObject cellPrefab;
	public VerticalLayoutGroup grid;
	public Button GoButton;

	private InputManager myInputManager;
	private ArrayList localHunterList = new ArrayList();
	private ArrayList huntingCells = new ArrayList();
	// copy of GameManager's products, drawn on by the cells so two hunters cannot take one item
	private float[] weaponStock = new float[0];

	void Awake() {
		myInputManager = FindObjectOfType(typeof(InputManager)) as InputManager;
	}

	public void OnCreateList(ArrayList hunters) {
		if (grid && cellPrefab) {
			DestroyCells();
			localHunterList = hunters;

			// the stock is taken afresh for every ambush
			weaponStock = (float[])GameManager.instance.products.Clone();

			for (int i = 0; i < localHunterList.Count; i++) {
				HumanController thisHunter = localHunterList[i] as HumanController;
				if (thisHunter) {
					GameObject g = Instantiate(cellPrefab) as GameObject;
					g.transform.SetParent(grid.transform);
					HumanSelectHuntingCell cell = g.GetComponent<HumanSelectHuntingCell>();
					if (cell) {
						cell.myPanel = this;
						cell.hunterName.text = thisHunter.myHumanInfo.Name;
						huntingCells.Add(cell);
						// takes the hunter's weapon from the stock and makes its ambush cursor
						cell.SetHuman(ref thisHunter);
					}
				}
			}
			// SetHuman enables buttons by skill only, so the stock is checked once all are made
			UpdateCells();
		}
	}

	/// <summary>
	/// Each cell destroys its ambush cursor along with itself.
	/// </summary>
	public void DestroyCells() {
		if (grid) {
			for (int i = 0; i < grid.transform.childCount; i++) {
				Destroy(grid.transform.GetChild(i).gameObject);
			}
		}
		huntingCells.Clear();
	}

	// cancel button
	public void SelectCancel() {
		myInputManager.HuntingAmbushCancel();
	}

	/// <summary>
	/// Go button: every hunter is given the spot where its cursor stands and sets off, then the
	/// game resumes and the panel closes.
	/// </summary>
	public void SelectGo() {
		HumanAmbushTarget[] targets = FindObjectsOfType(typeof(HumanAmbushTarget)) as HumanAmbushTarget[];
		foreach (HumanAmbushTarget thisTarget in targets) {
			thisTarget.SetAmbushLocation();
		}
		foreach (HumanController thisHunter in localHunterList) {
			if (thisHunter) {
				thisHunter.DoHuntingAmbush();
			}
		}
		myInputManager.HuntingAmbushGo();
		// the tutorial waits for this button
		if (GameManager.instance.GameIsDoingTutorial()) {
			GameManager.instance.NotifyTutorialManager(GoButton.gameObject);
		}
	}

	/// <summary>
	/// An animal touched while the panel shows becomes the prey of every hunter listed here.
	/// </summary>
	public void SetNewTarget(AnimalController target) {
		foreach (HumanController thisHunter in localHunterList) {
			if (thisHunter) {
				thisHunter.SetDirectedTarget(target);
			}
		}
	}

	// weapon stock, in products
	public bool HasAvailableWeaponType(ProductsType weapon) {
		return Counted(weapon) && weaponStock[(int)weapon] >= 1;
	}

	public void UseWeaponType(ProductsType weapon) {
		if (Counted(weapon)) {
			weaponStock[(int)weapon]--;
			UpdateCells();
		}
	}

	public void ReturnWeaponType(ProductsType weapon) {
		if (Counted(weapon)) {
			weaponStock[(int)weapon]++;
			UpdateCells();
		}
	}

	// "none" (a sling) is never counted
	private bool Counted(ProductsType weapon) {
		return weapon != ProductsType.none && (int)weapon < weaponStock.Length;
	}

	// every cell re-checks which weapons it may still pick
	private void UpdateCells() {
		foreach (HumanSelectHuntingCell cell in huntingCells) {
			if (cell) {
				cell.UpdateHuntingCell();
			}
		}
	}
}
