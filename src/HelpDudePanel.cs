/*
 * Shows what a skill is missing: one image for the missing prop or skill, one for the action type,
 * and up to four material slots with quantities. Awake hides all of these through ResetImages.
 * Each Set method turns on only the parts it fills. ClickCancel hides them again and deactivates
 * the panel, so the next use starts blank. Material sprites come from the assigned InputManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpDudePanel : MonoBehaviour {

	// prop objects
	public Image missingResourceImage;

	// action objects
	public Image missingActionImage;

	// material objects
	public Image missingMaterialOne;
	/// <summary>
	/// Quantity labels paired with the material slot images, written by
	/// SetMissingMaterialBySlotAndQuantity.
	/// </summary>
	public Text textOne;
	public Image missingMaterialTwo;
	public Text textTwo;
	public Image missingMaterialThree;
	public Text textThree;
	public Image missingMaterialFour;
	public Text textFour;

	public AudioClip needToBuildAudio;
	// prop sprites
	public Sprite fireSprite;
	public Sprite knappingSprite;
	public Sprite weavingSprite;
	public Sprite sewingSprite;
	public Sprite dryrackSprite;
	public Sprite skinrackSprite;
	public Sprite healingSprite;
	public Sprite cookingSprite;
	public Sprite sledSprite;
	public Sprite tentSprite;
	/// <summary>
	/// Used only by SetActionSprite, as the fallback for skill types outside the five listed.
	/// </summary>
	public Sprite noneSprite;

	// action sprites
	public Sprite buildSprite;
	public Sprite craftSprite;
	public Sprite huntSprite;
	public Sprite gatherSprite;
	public Sprite tendSprite;

	/// <summary>
	/// Must be assigned in the scene; every material slot from 1 to 4 asks it for a sprite.
	/// </summary>
	public InputManager myInputManager;

	// Use this for initialization
	void Awake () {
		// Hides every part up front, so a Set call shows only the parts it fills.
		ResetImages();

	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ClickCancel(){
		ResetImages();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Only toggles the objects; their sprites and texts keep their last values while hidden.
	/// </summary>
	public void ResetImages(){
		missingResourceImage.gameObject.SetActive(false);
		missingActionImage.gameObject.SetActive(false);
		missingMaterialOne.gameObject.SetActive(false);
		missingMaterialTwo.gameObject.SetActive(false);
		missingMaterialThree.gameObject.SetActive(false);
		missingMaterialFour.gameObject.SetActive(false);
	}

	public void PlayNeedToBuildAudio(){
		if (needToBuildAudio){
			// Plays at the main camera's position, at the GameManager volume; does nothing when no
			// clip is assigned.
			AudioSource.PlayClipAtPoint(needToBuildAudio, Camera.main.transform.position, GameManager.instance.AudioVolume);
		}

	}

	/// <summary>
	/// A null skill changes nothing. Otherwise it shows the skill's required prop paired with the
	/// Build action, whatever the skill's own type.
	/// </summary>
	public void SetMissingResource (SkillData thisSkill){
		// set prop and action and first material if we have them
		if (thisSkill){
			missingResourceImage.gameObject.SetActive(true);
			missingActionImage.gameObject.SetActive(true);
			// set the sprites
			SetPropSprite(thisSkill.requiredProp);
			SetActionSprite(SkillType.Build);
		}
	}

	public void SetMissingResourceByPropType (PropsType thisPropType, SkillType thisSkillType){
		missingResourceImage.gameObject.SetActive(true);
		missingActionImage.gameObject.SetActive(true);
		// set the sprites
		SetPropSprite(thisPropType);
		SetActionSprite(thisSkillType);
	}

	/// <summary>
	/// Shows the skill's own button sprite rather than a prop sprite; thisSkill must not be null.
	/// </summary>
	public void SetMissingResourceBySkillData(SkillData thisSkill){
		missingResourceImage.gameObject.SetActive(true);
		missingActionImage.gameObject.SetActive(true);
		// set the sprites
		missingResourceImage.sprite = thisSkill.ButtonSprite;
		SetActionSprite(thisSkill.type);
	}

	/// <summary>
	/// Slots are numbered 1 to 4 and any other value is ignored; for example, slot 2 with quantity
	/// 3 shows the second image labelled "3".
	/// </summary>
	public void SetMissingMaterialBySlotAndQuantity (ResourceMaterial thisMat, int quantity, int slot){
		if (slot == 1){
			missingMaterialOne.gameObject.SetActive(true);
			missingMaterialOne.sprite = myInputManager.GetInventoryMaterialSprite(thisMat);
			textOne.text = quantity.ToString();
		}else if (slot == 2){
			missingMaterialTwo.gameObject.SetActive(true);
			missingMaterialTwo.sprite = myInputManager.GetInventoryMaterialSprite(thisMat);
			textTwo.text = quantity.ToString();
		}else if (slot == 3){
			missingMaterialThree.gameObject.SetActive(true);
			missingMaterialThree.sprite = myInputManager.GetInventoryMaterialSprite(thisMat);
			textThree.text = quantity.ToString();
		}else if (slot == 4){
			missingMaterialFour.gameObject.SetActive(true);
			missingMaterialFour.sprite = myInputManager.GetInventoryMaterialSprite(thisMat);
			textFour.text = quantity.ToString();
		}
	}

	/// <summary>
	/// A prop type not listed here, such as none, leaves the previous sprite in place.
	/// </summary>
	private void SetPropSprite(PropsType thisProp){
		if (thisProp == PropsType.prop_cook){
			missingResourceImage.sprite = cookingSprite;
		}else if (thisProp == PropsType.prop_dry_rack){
			missingResourceImage.sprite = dryrackSprite;
		}else if (thisProp == PropsType.prop_fire){
			missingResourceImage.sprite = fireSprite;
		}else if (thisProp == PropsType.prop_healing_bed){
			missingResourceImage.sprite = healingSprite;
		}else if (thisProp == PropsType.prop_knapping_area){
			missingResourceImage.sprite = knappingSprite;
		}else if (thisProp == PropsType.prop_sewing_area){
			missingResourceImage.sprite = sewingSprite;
		}else if (thisProp == PropsType.prop_skin_rack){
			missingResourceImage.sprite = skinrackSprite;
		}else if (thisProp == PropsType.prop_sled){
			missingResourceImage.sprite = sledSprite;
		}else if (thisProp == PropsType.prop_weaving_area){
			missingResourceImage.sprite = weavingSprite;
		}else if (thisProp == PropsType.prop_tent){
			missingResourceImage.sprite = tentSprite;
		}
	}

	public void SetActionBySkillType (SkillType thisSkillType){
		SetActionSprite(thisSkillType);
	}

	private void SetActionSprite(SkillType thisSkillType){
		if (thisSkillType == SkillType.Build){
			missingActionImage.sprite = buildSprite;
		}else if (thisSkillType == SkillType.Craft){
			missingActionImage.sprite = craftSprite;
		}else if (thisSkillType == SkillType.Gather){
			missingActionImage.sprite = gatherSprite;
		}else if (thisSkillType == SkillType.Hunt){
			missingActionImage.sprite = huntSprite;
		}else if (thisSkillType == SkillType.Tend){
			missingActionImage.sprite = tendSprite;
		}else {
			missingActionImage.sprite = noneSprite;
		}
	}

}
