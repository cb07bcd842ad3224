/// <summary>
/// Buildable camp props, one GameManager.propStatus slot each. Fire and tent are always unlocked.
/// </summary>
public enum PropsType {
	none,				//00
	prop_fire,			//01
	prop_dry_rack,		//02
	prop_skin_rack,		//03
	prop_sled,			//04
	prop_healing_bed,	//05
	prop_weaving_area,	//06
	prop_sewing_area,	//07
	prop_knapping_area,	//08
	prop_cook,			//09
	prop_tent			//10
}
