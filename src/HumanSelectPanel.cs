/*
 * Builds a list of humans as toggle cells under a vertical layout and hands the checked ones to
 * the command menu. OnCreateList must run first, because it fills the grid and stores the list
 * that SelectGo indexes by cell position. When multiSelect is false, the toggle group allows one
 * choice; otherwise each cell toggles on its own.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HumanSelectPanel : MonoBehaviour {

    public GameObject cellPrefab;
    public VerticalLayoutGroup grid;
    private CommandMenu myCommandMenu;
    private ArrayList localHumanList;
    public ToggleGroup myToggleGroup; // leave this null for MultiSelect
    /// <summary>
    /// SelectGo fills this list, and it is emptied only when OnCreateList rebuilds the grid.
    /// </summary>
    private ArrayList selectedList = new ArrayList();

    void Awake() {
        myCommandMenu = FindObjectOfType (typeof(CommandMenu)) as CommandMenu;
    }

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnCreateList(ArrayList humanList, bool multiSelect) {
        if (grid && cellPrefab) {
            localHumanList = humanList;
            selectedList.Clear ();
            // clear the old list
            for (int i = 0; i < grid.transform.childCount; i++) {
                // Clear the available list
                Text t = grid.transform.GetChild (i).gameObject.GetComponentInChildren<Text> ();
                if (t) {
                    t = null;
                }
                // Destroy takes effect at the end of the frame, so childCount stays steady while
                // this loop runs.
                Destroy (grid.transform.GetChild (i).gameObject);
            }
            // make a new list
            for (int i = 0; i < localHumanList.Count; i++) {
                HumanController thisHuman = localHumanList [i] as HumanController;
                if (thisHuman) {
                    GameObject g = (GameObject)Instantiate (cellPrefab);
                    g.transform.SetParent(grid.transform);
                    if (!multiSelect) {
                        // link it to the togglegroup for unique selection
                        Toggle t = g.GetComponentInChildren<Toggle> ();
                        if (t) {
                            // Joining the group lets only one toggle be on at a time.
                            t.group = myToggleGroup;
                        }
                    }
					Text t2 = g.GetComponentInChildren<Text> ();
					if (t2) {
						t2.text = thisHuman.myHumanInfo.Name;
					}
					HumanSelectCell hsc = g.GetComponent<HumanSelectCell> ();
					if (hsc) {
						hsc.myHuman = thisHuman;
						// A human who cannot take a new task still gets a cell, which keeps cells
						// in list order, but its toggle is disabled.
						if (!thisHuman.HumanCanDoNewTask ()) {
							hsc.DisableToggle ();
						}
					}
                }
            }
        }
    }

    public void SelectCancel() {
        gameObject.SetActive (false);
        myCommandMenu.ShowCommandMenu (true);
        myCommandMenu.CancelCommand ();
    }
    public void SelectGo() {
        for (int i = 0; i < grid.transform.childCount; i++) {
            Toggle t = grid.transform.GetChild (i).gameObject.GetComponentInChildren<Toggle> ();
            if (t && t.isOn) {
                // The i-th grid child is paired with the i-th stored list entry, which holds when
                // each entry produced one cell.
                selectedList.Add (localHumanList [i]);
            }
        }
        // With nothing checked, the panel stays open and no command is sent.
        if (selectedList.Count > 0) {
            gameObject.SetActive (false);
            myCommandMenu.ShowCommandMenu (true);
            myCommandMenu.HumanSelectGoCommand (selectedList);
        }
    }
}
