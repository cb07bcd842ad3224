/*
 * Unity panel that lists humans as toggle cells so the player can pick a teacher for a trainee's
 * skill. OnCreateList stores the list, trainee and skill, clears old cells and builds one cell per
 * HumanController. SelectGo later maps each toggle's child index back into that stored list, so
 * OnCreateList must run first and cell order must follow list order.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TrainingPanel : MonoBehaviour {

	public GameObject cellPrefab;
	public VerticalLayoutGroup grid;

	public GameObject trainingGameObject;
	public ToggleGroup trainingToggleGroup;
	public Text TeacherTextObject;
	public Text SkillInfoTextObject;
    public Text TitleTextObject;

	private ArrayList localHumanList = null;
	private HumanInfo traineeInfo = null;
	private SkillData traineeSkill = null;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnCreateList(ArrayList humanList, SkillData thisSkill, HumanInfo trainee)
	{
		if (grid && cellPrefab)
		{		
			localHumanList = humanList;
			traineeInfo = trainee;
			traineeSkill = thisSkill;
			if (SkillInfoTextObject)
			{
				SkillInfoTextObject.text = LocalStrings.GetSkillHelpStringForCurrentLanguage(thisSkill.helpString);
			}

			// Destroy takes effect only at the end of the frame, so childCount stays the same and
			// indexing by i still reaches every old cell.
			for (int i = 0; i < grid.transform.childCount; i++)
			{
				Text itext = grid.transform.GetChild(i).gameObject.GetComponentInChildren<Text>();
				if (itext)
				{
					itext = null;
				}
				Destroy(grid.transform.GetChild(i).gameObject);
			}

			for (int i = 0; i < localHumanList.Count; ++i) 
			{
				HumanController hc = localHumanList[i] as HumanController;
				if (hc)
				{					
					GameObject newCell = Instantiate(cellPrefab) as GameObject;
					
					newCell.transform.SetParent(grid.transform);
					
					HumanSelectCell hcell = newCell.GetComponent<HumanSelectCell>();
					if (hcell)
					{
						hcell.myHuman = hc;
						hcell.humanName.text = hc.myHumanInfo.Name;
						hcell.humanToggle.group = trainingToggleGroup;
						// A human who is already teaching gets a disabled toggle and cannot be
						// chosen.
						if (hc.myHumanInfo.IsTeaching())
						{
							hcell.DisableToggle();
						}
					}			
					
				}
			}					
		}
	}
	
	public void SelectCancel()
	{
		gameObject.SetActive(false);
	}

	public void SelectGo()
	{
		HumanController hSelect = null;

		// If more than one toggle is on, the last one in child order wins.
		for (int i = 0; i < grid.transform.childCount; i++)
		{
			Toggle thisToggle = grid.transform.GetChild(i).gameObject.GetComponentInChildren<Toggle>();
			if (thisToggle && thisToggle.isOn)
			{
				hSelect = (localHumanList[i] as HumanController);
			}
		}

		// With no toggle on, nothing changes and the panel stays open.
		if (hSelect)
		{			
			traineeInfo.TrainNewSkill(traineeSkill);
			hSelect.myHumanInfo.SetTeaching(traineeSkill);						
			gameObject.SetActive(false);
			GameManager.instance.UpdateTribeSkillsPanel();
		}
	}
}
