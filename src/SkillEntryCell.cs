/*
 * Skill list row that forwards its button touches, with its skill, to the owning HumanSkillsCell
 * and shows a progress slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillEntryCell : MonoBehaviour {
	
	public Button skillButton;
	public Text buttonText;
	public SkillData mySkill;
	public HumanSkillsCell myHumanSkillsCell;
	public Slider skillSlider;
	
	// Use this for initialization
	void Start () {
		// The row copies its parent's local scale once at Start.
		Transform thisParent = transform.parent;
		if( thisParent ){
			gameObject.transform.localScale = thisParent.localScale;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnButtonTouch(){
		if( myHumanSkillsCell ){
			myHumanSkillsCell.OnTrainingButton( mySkill );
		}
	}
	
	public void SetSliderValue( float val ){
		if( skillSlider ){
			// The slider is shown only for values in (0, 1]; zero, negative values or values above
			// 1 hide it.
			if( val > 0 && val <= 1.0f ){
				skillSlider.gameObject.SetActive(true);
				skillSlider.normalizedValue = val;
			} else {
				skillSlider.gameObject.SetActive(false);
			}
		}
	}
}
