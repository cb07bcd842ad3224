using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Command menu button that flies between closedPosition and openPosition, opens skill categories
/// or runs a skill, and shows material help.
/// </summary>
public class CommandButton : FPObject {

	public bool categoryButton;

	bool categoryOpened = false;

	[HideInInspector]
	public bool onCommandMenu;

	public CommandButton nextButton;

	private bool isEnabled = true;
	
	public CommandMenu myCommandMenu;
	
	public SkillType SkillCategory;
	public SkillData mySkill;
	public string skillString;

	public Vector3 openPosition;
	private Vector3 desiredPosition;
	private Vector3 startPosition;

	private bool FlyingOut;
	private bool FlyingIn;

	private float flySpeed = 15;
	
	private float journeyLength;

	//Info for help text. Seems like pretty good design for tutorial in particular.
	public GameObject HelpInfoObject;
	public Text helpText;

	public Text unlockText;


	//This is a bit of a hack, used to hold values about a specific resource that have nothing to do w/ TileResources
	public ResourceInfo myResourceInfo;

	private SpriteRenderer mySpriteRenderer;

	/// <summary>
	/// Local position a button goes back to when it is hidden.
	/// </summary>
	private Vector3 closedPosition = new Vector3(1.5f, 0.0f, 0.0f);

	void Awake()
	{
		if (!myCommandMenu)
		{
			myCommandMenu = FindObjectOfType<CommandMenu>();
		}
		mySpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
	}
	void Start () {
		// desiredPosition is still zero here, so the stop tolerance in Update is based on the
		// distance to the local origin.
		journeyLength = Vector3.Distance(transform.position, desiredPosition);
		if (HelpInfoObject)
		{
			HelpInfoObject.SetActive(false);
		}

		//For building / crafting commands, fill out the requisite properties on help text.
		if (mySkill)
		{
			if (mySkill.type == SkillType.Build || mySkill.type == SkillType.Craft)
			{
				if (mySkill.productionResource)
				{
					//object components of productionResource
					string materialAddition = string.Empty;
					if (mySkill.type == SkillType.Build)
					{
						materialAddition = "\n\nTo Build:\n";
					}
					else if (mySkill.type == SkillType.Craft)
					{
						materialAddition = "\n\nTo Craft:\n";
					}
					// Each material is added as its title-cased name and count on its own line
					// under the build or craft heading.
					foreach(NeededResource material in mySkill.productionResource.resourceComponents)
					{
						string s = material.material.ToString();
						string f = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(s);
						materialAddition += f + " " + material.count + "\n";
					}
					// This appends to the text set in the editor, so it must run only once per
					// button.
					helpText.text += materialAddition;
				}
			}
		}
	
		if (unlockText)
		{
			unlockText.gameObject.SetActive(false);
		}

		//Hack: disable any commandbuttons that don't make sense to be on the menu within the current context.
		if (!categoryButton)
		{
			// Skill buttons without a ResourceInfo are flown in at start.
			if (myResourceInfo == null)
			{
				GoInactive();
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Position updating
		if (FlyingOut || FlyingIn)
		{
			// An exponential ease that covers the same share of the remaining gap each second at
			// any frame rate.
			Vector3 frameUpdatePosition = Vector3.Lerp(transform.localPosition, desiredPosition, 1.0f - Mathf.Exp(-flySpeed * Time.deltaTime));
			// The button snaps to place once a frame's step is below a ten-thousandth of
			// journeyLength.
			if (Vector3.Distance(transform.localPosition, frameUpdatePosition) <= journeyLength * 0.0001f)
			{
				if (FlyingOut)
				{
					// The collider stays off during flight and is turned back on only after flying
					// out, so a moving button can't be tapped.
					this.gameObject.collider2D.enabled = true;
					if (!GameManager.instance.GameIsDoingTutorial())
					{
						//Check to see if it makes sense to have an active, unlocked button for building propTypes
						//Assumption is that all buildable props where the propType is not "PropsType.none" need to be unlocked
						if (this.SkillCategory == SkillType.Build)
						{
							if (mySkill && mySkill.productionResource)
							{
								if (mySkill.productionResource.propsClass != PropsType.none)
								{
									PropsType thisType = mySkill.productionResource.propsClass;
									if (GameManager.instance.GetPropStatus(thisType))
									{
										//PropType is unlocked
										isEnabled = true;
										if (mySpriteRenderer)
										{
											mySpriteRenderer.color = Color.white;
											if (unlockText)
											{
												unlockText.gameObject.SetActive(false);
											}
										}
									}
									else
									{
										//PropType is still locked
										isEnabled = false;
										if (mySpriteRenderer)
										{
											mySpriteRenderer.color = Color.gray;
											if (unlockText)
											{
												unlockText.gameObject.SetActive(true);
											}
										}
									}
								}
							}
						}
						else
						{
							// Outside the tutorial every other finished fly-out turns the button
							// back on, which undoes the disable from GoInactive.
							isEnabled = true;
						}
					}
				}
				transform.localPosition = desiredPosition;
				FlyingOut = false;
				FlyingIn = false;
			}
			else
			{
				transform.localPosition = frameUpdatePosition;
			}

		}
	}
	
	public void SetEnabled(bool status)
	{
		isEnabled = status;
	}
	
	public override void OnTouch(PointerEventData eventData)
	{
		// Taps are ignored while the menu is choosing a human.
		if (isEnabled && !myCommandMenu.IsDoingHumanSelect())
		{
			if (GameManager.instance.GameIsDoingTutorial())
			{
				GameManager.instance.NotifyTutorialManager(this.gameObject);
			}
			
			if (categoryButton)
			{
				if (categoryOpened)
				{
					//toggle categoryOpened
					categoryOpened = false;
					myCommandMenu.CloseCategory(SkillCategory);
				}
				else
				{
					// A category with no next button never opens.
					if (nextButton)
					{
						this.categoryOpened = true;
						myCommandMenu.OpenCategory(SkillCategory);
					}
				}
			}
			else
			{
				// With too few materials the menu's categories are closed and the help character
				// explains what is missing.
				if (GameManager.instance.HasEnoughMaterialsForSkill(mySkill))
				{
					myCommandMenu.HandleCommand(mySkill, myResourceInfo);
					//HACK For buildPropsResources, use the button once, then disable it.
					if (myResourceInfo)
					{
						// Buttons with a ResourceInfo tell it that the command was used.
						myResourceInfo.UseCommandButton();
					}
				}
				else
				{
					//tell menu to shut up.
					myCommandMenu.CloseCategories();
					GameManager.instance.DoHelpDudeMissingMaterials(mySkill);
				}
			}
		}
	}
	
	public void CategoryButtonClose()
	{
		if (categoryOpened)
		{
			categoryOpened = false;
			myCommandMenu.CloseCategory(SkillCategory);
		}
	}
	
	//Transition functions
	public void GoActive()
	{
		desiredPosition = openPosition;
		// The collider is turned off until the fly-out finishes in Update.
		this.gameObject.collider2D.enabled = false;
		FlyingOut = true;
		FlyingIn = false;
	}
	public void GoInactive()
	{
		this.gameObject.collider2D.enabled = false;
		desiredPosition = closedPosition;
		// In the tutorial a hidden button keeps its enabled state.
		if (!GameManager.instance.GameIsDoingTutorial())
		{
			isEnabled = false;
		}
		FlyingIn = true;
		FlyingOut = false;
		// HelpInfoObject must be set, since this call is made without a check.
		HelpInfoObject.SetActive(false);
	}
	
	//clean out button state, such as ungrab, or close, so that it doesn't automatically trigger when menu is recalled
	public void CloseIfNeeded()
	{
		if (categoryOpened)
		{
			this.categoryOpened = false;
			myCommandMenu.CloseCategory(SkillCategory);
		}
	}
	
	//Help Text functions
	public void OnTapShowHelp()
	{
		if (HelpInfoObject.activeSelf)
		{
			HelpInfoObject.SetActive(false);
		}
		else
		{
			// A countdown left from an earlier opening is stopped, so each opening shows for its
			// own five seconds.
			StopAllCoroutines();
			StartCoroutine(DisappearCountdown());
			// The menu is told which help panel is open before it is shown.
			myCommandMenu.DisplayingHelpText(HelpInfoObject);
			HelpInfoObject.SetActive(true);
		}
	}
	
	IEnumerator DisappearCountdown()
	{
		float timer = 5.0f;
		while (timer >= 0.0f)
		{
			yield return 0;
			
			timer -= Time.deltaTime;
		}
		if (HelpInfoObject)
		{
			HelpInfoObject.SetActive(false);
		}
	}

	//Props Content
	public void PropGoActive()
	{
		gameObject.SetActive(true);
	}
	public void PropGoInactive()
	{
		gameObject.SetActive(false);
		HelpInfoObject.SetActive(false);
	}
}
