/*
 * Swaps a scenery sprite to match the game season. In the editor, Awake fills any unset seasonal
 * sprites by deriving them from the current sprite's name. During play it registers with
 * GameManager, which later calls SetSpriteForSeason.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SeasonalObject : MonoBehaviour 
{
	public bool IsHill;
	public Sprite summerSprite;
	public Sprite winterSprite;
	public Sprite springSprite;
	public Sprite fallSprite;
	
	private SpriteRenderer mySpriteRenderer;
	private string baseName;

	// Use this for initialization
	void Awake () 
	{
		mySpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		
		if (Application.isEditor && mySpriteRenderer && mySpriteRenderer.sprite)
		{
			baseName = mySpriteRenderer.sprite.name;
			// Strips the last underscore suffix, so a sprite named pine_summer gives the base pine
			// and loads SeasonalSprites/pine_winter and the other seasons; names without an
			// underscore load nothing.
			int index = baseName.LastIndexOf("_");
			if (index != -1)
			{
				baseName = baseName.Remove(index);
				if (summerSprite == null)
				{
					summerSprite = Resources.Load<Sprite>("SeasonalSprites/" + baseName + "_summer");
				}
				if (winterSprite == null)
				{
					winterSprite = Resources.Load<Sprite>("SeasonalSprites/" + baseName + "_winter");
				}
				if (springSprite == null)
				{
					springSprite = Resources.Load<Sprite>("SeasonalSprites/" + baseName + "_spring");
				}
				if (fallSprite == null)
				{
					fallSprite = Resources.Load<Sprite>("SeasonalSprites/" + baseName + "_fall");
				}
			}
		}
		
		if (Application.isPlaying)
		{
			GameManager.instance.AddSeasonalObject(this);
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void SetSpriteForSeason(GameSeason thisSeason)
	{
		if (mySpriteRenderer)
		{
			// Unset fall, spring or winter sprites fall back to the summer sprite.
			if (thisSeason == GameSeason.Summer)
			{
				mySpriteRenderer.sprite = summerSprite;
			}
			else if (thisSeason == GameSeason.Fall)
			{
				if (fallSprite)
				{
					mySpriteRenderer.sprite = fallSprite;
				}
				else
				{
					mySpriteRenderer.sprite = summerSprite;
				}
			}
			else if (thisSeason == GameSeason.Spring)
			{
				if (springSprite)
				{
					mySpriteRenderer.sprite = springSprite;
				}
				else
				{
					mySpriteRenderer.sprite = summerSprite;
				}
			}
			else if (thisSeason == GameSeason.Winter)
			{
				if (winterSprite)
				{
					mySpriteRenderer.sprite = winterSprite;
				}
				else
				{
					mySpriteRenderer.sprite = summerSprite;
				}
			}
		}
	}
}
