using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Tribe overview with three tabs: status (one HumanStatusCell per member), skills (one
/// HumanSkillsCell per member, whose skill buttons start training) and achievements (one
/// AchievementCell per GameManager achievement). The tab toggles show and hide the views.
/// </summary>
public class TribePanel : MonoBehaviour {

	// status tab
	public GameObject statusGameObject;
	public GameObject statusCellPrefab;
	public VerticalLayoutGroup statusGrid;

	// skills tab
	public Toggle skillsTab;
	public GameObject skillsGameObject;
	public GameObject skillsCellPrefab;
	public VerticalLayoutGroup skillsGrid;

	// achievements tab
	public GameObject achievementsGameObject;
	public GameObject achievementCellPrefab;
	public VerticalLayoutGroup achievementsGrid;

	private CommandMenu myCommandMenu;
	// the skills view lists the learnable skills of one category at a time
	private SkillType skillsCategory = SkillType.Hunt;

	void Awake() {
		myCommandMenu = FindObjectOfType(typeof(CommandMenu)) as CommandMenu;
	}

	/// <summary>
	/// The tab chosen last stays chosen; the views that show are filled anew.
	/// </summary>
	public void OpenPanel() {
		gameObject.SetActive(true);
		if (statusGameObject.activeSelf) {
			CreateStatusList();
		}
		if (skillsGameObject.activeSelf) {
			CreateSkillsList();
		}
		if (achievementsGameObject.activeSelf) {
			CreateAchievementsList();
		}
	}

	public void ClosePanel() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Called each midnight and after training starts, while the skills view shows, so the
	/// training and teaching bars move on.
	/// </summary>
	public void DailyUpdate() {
		CreateSkillsList();
	}

	// tab toggles: each gets its toggle's value
	public void ShowStatusTab(bool show) {
		statusGameObject.SetActive(show);
		if (show) {
			CreateStatusList();
		}
	}

	public void ShowSkillsTab(bool show) {
		skillsGameObject.SetActive(show);
		if (show) {
			CreateSkillsList();
			// the tutorial waits for the skills tab to be chosen
			if (GameManager.instance.GameIsDoingTutorial()) {
				GameManager.instance.NotifyTutorialManager(skillsTab.gameObject);
			}
		}
	}

	public void ShowAchievementsTab(bool show) {
		achievementsGameObject.SetActive(show);
		if (show) {
			CreateAchievementsList();
		}
	}

	/// <summary>
	/// Category buttons of the skills view pass a SkillType name, e.g. "Gather".
	/// </summary>
	public void ShowSkillsCategory(string categoryName) {
		skillsCategory = (SkillType)System.Enum.Parse(typeof(SkillType), categoryName);
		CreateSkillsList();
	}

	private void ClearGrid(VerticalLayoutGroup thisGrid) {
		// Destroy is deferred to frame end, so childCount stays stable during this loop.
		for (int i = 0; i < thisGrid.transform.childCount; i++) {
			Destroy(thisGrid.transform.GetChild(i).gameObject);
		}
	}

	private void CreateStatusList() {
		if (statusGrid && statusCellPrefab) {
			ClearGrid(statusGrid);
			foreach (HumanController thisHuman in GameManager.instance.humanControllers) {
				if (thisHuman && !thisHuman.IsDead && thisHuman.myHumanInfo) {
					HumanInfo info = thisHuman.myHumanInfo;
					GameObject g = Instantiate(statusCellPrefab) as GameObject;
					g.transform.SetParent(statusGrid.transform);
					HumanStatusCell cell = g.GetComponent<HumanStatusCell>();
					if (cell) {
						cell.humanName.text = info.Name;
						cell.health.text = info.health.ToString();
						cell.age.text = info.age.ToString();
						cell.sex.text = info.sex.ToString();
						cell.Freezing.SetActive(info.freezing);
						cell.Diseased.SetActive(info.diseased);
						cell.Starving.SetActive(info.starving);
					}
				}
			}
		}
	}

	private void CreateSkillsList() {
		if (skillsGrid && skillsCellPrefab && myCommandMenu) {
			ClearGrid(skillsGrid);
			ArrayList learnableSkills = myCommandMenu.GetLearnableSkillsForType(skillsCategory);
			foreach (HumanController thisHuman in GameManager.instance.humanControllers) {
				if (thisHuman && !thisHuman.IsDead && thisHuman.myHumanInfo) {
					GameObject g = Instantiate(skillsCellPrefab) as GameObject;
					g.transform.SetParent(skillsGrid.transform);
					HumanSkillsCell cell = g.GetComponent<HumanSkillsCell>();
					if (cell) {
						cell.SetHumanInfo(thisHuman.myHumanInfo);
						cell.CreateSkills(skillsCategory, learnableSkills);
					}
				}
			}
		}
	}

	/// <summary>
	/// Cells are made anew each time: AchievementCell hides unused stars for good, so a cell is
	/// filled once.
	/// </summary>
	private void CreateAchievementsList() {
		if (achievementsGrid && achievementCellPrefab) {
			ClearGrid(achievementsGrid);
			foreach (Achievement thisAchieve in GameManager.instance.achievements) {
				if (thisAchieve != null) {
					GameObject g = Instantiate(achievementCellPrefab) as GameObject;
					g.transform.SetParent(achievementsGrid.transform);
					AchievementCell cell = g.GetComponent<AchievementCell>();
					if (cell) {
						cell.SetData(thisAchieve);
					}
				}
			}
		}
	}
}
