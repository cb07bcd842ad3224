/// <summary>
/// Stockpile material kinds. GameManager.materials is indexed by these values and the names key
/// the saved stocks, so values and names must not change.
/// </summary>
public enum ResourceMaterial {
	perishable,			//00
	bone,				//01
	sinew,				//02
	hide,				//03
	fish,				//04
	leather,			//05
	fur,				//06
	food_perishable,	//07
	food_preserved,		//08
	flint,				//09
	fuel,				//10
	wood,				//11
	medicine,			//12
	weavable,			//13
	axe,				//14
	baby,				//15
	collection,			//16
	deconstructable,	//17
	water,				//18
	thong,				//19
	clothing,			//20
	none				//21
}
