/*
 * Shows one human's name and a row of skill buttons. Each button is coloured and labelled by
 * whether the human knows the skill, is learning it, is teaching it or lacks it. SetHumanInfo must
 * come before CreateSkills, which does nothing without the info, grid and prefab. Each skill cell
 * gets a link back here, and OnTrainingButton opens the training panel only for a skill the human
 * can begin.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HumanSkillsCell : MonoBehaviour {

    public Text humanName;
    public HorizontalLayoutGroup skillsGrid;
    public GameObject skillCellPrefab;
    public HumanInfo myHumanInfo;

    void Start() {
        Transform p = transform.parent;
        if (p) {
            gameObject.transform.localScale = p.localScale; // fixes broken scaling on startup
        }
    }

    void Update () {
	}

    public void SetHumanInfo(HumanInfo thisInfo) {
        myHumanInfo = thisInfo;
        humanName.text = myHumanInfo.Name;
    }

    public void CreateSkills (SkillType thisSkillType, ArrayList cellSkills) {
        if (myHumanInfo && skillsGrid && skillCellPrefab) {
            // clear the old list
            for (int i = 0; i < skillsGrid.transform.childCount; i++) {
                Destroy (skillsGrid.transform.GetChild (i).gameObject);
            }
            // make a new list
            foreach (SkillData data in cellSkills) {
                GameObject g = (GameObject)Instantiate (skillCellPrefab);
                g.transform.SetParent(skillsGrid.transform);
                SkillEntryCell s = g.GetComponent<SkillEntryCell> ();
                if (s) {
                    s.mySkill = data;
                    s.myHumanSkillsCell = this;
                    Color c = s.skillButton.image.color;
                    s.skillButton.image.sprite = data.ButtonSprite;
                    // Level 0 marks a skill still being learned. A skill the human lacks falls to
                    // the else branch and gets half alpha.
                    if (myHumanInfo.HasSkill(data, 0)) {  // test if the sim has the skill
                        int skillLevel = myHumanInfo.GetSkillLevel (data);
                        if (skillLevel == 0) {
                            // sim is learning skill (is 0)
                            c.a = 0.75f;
                            s.buttonText.text = "Learning";
                            // Progress counts today as done. With DaysToTrain 4 and 4 days left,
                            // the slider reads 1 - 3/4 = 0.25; with 1 day left, it reads 1.
                            float sValue = 1 - ((float)(myHumanInfo.GetSkillDaysTrainingLeft (data) - 1) / data.DaysToTrain); // need to take one off since we have progressed through the day
                            s.SetSliderValue (sValue);
                        } else {
                            if (myHumanInfo.IsTeachingSkill (data)) {
                                c.a = 1f;
                                s.buttonText.text = "Teaching";
                                // Teaching progress is measured against the same DaysToTrain span
                                // as learning.
                                float sValue = 1 - ((float)(myHumanInfo.GetSkillDaysTeachingLeft (data) - 1) / data.DaysToTrain); // need to take one off since we have progressed through the day
                                s.SetSliderValue (sValue);
                            } else {
                                c.a = 1f;
                                s.buttonText.text = skillLevel.ToString ();
                                s.SetSliderValue (0);
                            }
                        }
                    } else {
                        c.a = 0.5f;
                        // The label shows Learn only when the age test in OnTrainingButton would
                        // also pass.
                        if (myHumanInfo.age >= data.minAge) {
                            s.buttonText.text = "Learn";
                        } else {
                            s.buttonText.text = "Min Age\n" + data.minAge;
                        }
                        s.SetSliderValue (0);
                    }                    
                    s.skillButton.image.color = c;
                }
            }
        }
    }

    public void OnTrainingButton(SkillData thisSkill) {
        // A human who is training or teaching cannot start another skill, and a skill already held
        // or being learned is ignored.
        if (!myHumanInfo.IsTraining () && !myHumanInfo.IsTeaching ()) {
            if (!myHumanInfo.HasSkill (thisSkill, 0) && myHumanInfo.age >= thisSkill.minAge) {
                GameManager.instance.DoTrainingPanel (myHumanInfo, thisSkill);
            }
        }
    }
}
