/// <summary>
/// Products the tribe makes or uses. GameManager.products holds the first 12; basket and hide_bag
/// come first because UpdateStoragePercentage counts products 0 and 1 as containers.
/// </summary>
public enum ProductsType {
	basket,				//00
	hide_bag,			//01
	arrow,				//02
	bone_needle,		//03
	bow,				//04
	flint_axe,			//05
	flint_knife,		//06
	flint_scraper,		//07
	seine,				//08
	sling,				//09
	spear,				//10
	spear_thrower,		//11
	food,				//12
	none				//13
}
