/*
 * Lists humans as toggle cells for a hunting search and sends the checked ones to the command
 * menu. OnCreateList fills the grid and stores the list. SelectRight and SelectLeft read the
 * toggles by position and differ only in passing true or false. Cancel hides the panel and cancels
 * the pending command.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HuntingSearchPanel : MonoBehaviour {
    
    public GameObject cellPrefab;
    public VerticalLayoutGroup grid;
    private CommandMenu myCommandMenu;
    private ArrayList localHumanList;
    /// <summary>
    /// SelectRight or SelectLeft fills this list, and it is emptied when OnCreateList rebuilds the
    /// grid.
    /// </summary>
    private ArrayList selectedList = new ArrayList();

    void Awake() {
        myCommandMenu = FindObjectOfType (typeof(CommandMenu)) as CommandMenu;
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start () {
		
	}
	
    /// <summary>
    /// Update is called once per frame
    /// </summary>
	void Update () {
		
	}

    public void OnCreateList(ArrayList humanList) {
        if (grid && cellPrefab) {
            localHumanList = humanList;
            selectedList.Clear ();
            // clear the old list
            for (int i = 0; i < grid.transform.childCount; i++) {
                // Destroyed children stay in place until the frame ends, so this index walk
                // reaches each one.
                Destroy (grid.transform.GetChild (i).gameObject);
            }
            // make a new list
            for (int i = 0; i < localHumanList.Count; i++) {
                HumanController thisHuman = localHumanList [i] as HumanController;
                if (thisHuman) {
                    HumanSelectCell hsc;
                    GameObject g = (GameObject)Instantiate (cellPrefab);
                    if (g) {
                        g.transform.SetParent (grid.transform);
                        Text t = g.GetComponentInChildren<Text> ();
                        if (t) {
                            t.text = thisHuman.myHumanInfo.Name;
                        }
                        hsc = g.GetComponent<HumanSelectCell> ();
                        if (hsc) {
                            hsc.myHuman = thisHuman;
                            // A human gets a disabled toggle if it cannot search now or has no
                            // weapon skill.
                            if (!thisHuman.CanHumanDoHuntingSearch () || !thisHuman.myHumanInfo.HasWeaponSkill ()) {
                                hsc.DisableToggle ();
                            }
                        }
                    } else {
                        // This branch runs only when Instantiate yields no GameObject, and that
                        // human then gets no cell.
                        print ("sadness");
                    }
                }
            }
        }
    }

        
    public void SelectCancel() {        
        gameObject.SetActive (false);
        myCommandMenu.CancelCommand ();
    }

    public void SelectRight() {
        for (int i = 0; i < grid.transform.childCount; i++) {
            Toggle t = grid.transform.GetChild (i).gameObject.GetComponentInChildren<Toggle> ();
            if (t && t.isOn) {
                // Grid child i is taken to be the cell for localHumanList[i], as OnCreateList
                // builds the cells in list order.
                selectedList.Add (localHumanList [i]);
            }
        }
        if (selectedList.Count > 0) {
            gameObject.SetActive (false);
            // SelectRight passes true here and SelectLeft passes false; the two are otherwise the
            // same.
            myCommandMenu.HumanHuntingSearchCommand (true, selectedList);
        }
    }

    public void SelectLeft() {
        for (int i = 0; i < grid.transform.childCount; i++) {
            Toggle t = grid.transform.GetChild (i).gameObject.GetComponentInChildren<Toggle> ();
            if (t && t.isOn) {
                selectedList.Add (localHumanList [i]);
            }
        }
        // With no toggle on, the panel stays open and nothing is sent.
        if (selectedList.Count > 0) {
            gameObject.SetActive (false);
            myCommandMenu.HumanHuntingSearchCommand (false, selectedList);
        }
    }
}
