/*
 * Stores one skill's settings as a Unity component: age and training-day minimums, a prerequisite
 * skill and level, menu and button display, and the resources, prop and tool involved; its empty
 * Start and Update leave it with no behaviour of its own.
 */
using UnityEngine;
using System.Xml.Serialization;

public class SkillData : MonoBehaviour
{
    public SkillType type;
    public int menuOrder;
    public bool learnable;
    public string skillCommandName;
    public int skillCompletionExperience;
    public int minAge = 5;
    public int DaysToTrain = 10;
    /// <summary>
    /// Points at another SkillData component, paired with prereqSkillLevel.
    /// </summary>
    public SkillData prereqSkill;
    public int prereqSkillLevel;
    public bool MultiHumanSelect;
    public PropsType requiredProp;
    public Vector3 ButtonScale = Vector3.one;
    public bool showInCommandMenu = true;
    public Sprite ButtonSprite;
    public LocalStrings.SkillHelpStrings helpString;
    public LocalStrings.SkillUnlockStrings unlockString;
    public ResourceMaterial skillResource = ResourceMaterial.none; //Wood, progress proportional to amount of resources collected
    public ResourceInfo productionResource; //resource produced by this skill
    public ProductsType requiredTool = ProductsType.none;

    /// <summary>
    /// Both frame bounds default to -1 rather than a valid frame index.
    /// </summary>
    public int propAnimFrameStart = -1;
    public int propAnimFrameEnd = -1;

    void Start()
    {

    }

	// Update is called once per frame
	void Update () 
    {
	
	}
}
