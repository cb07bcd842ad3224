/*
 * Holds the game's player-facing English text in static string arrays, each paired with an enum
 * whose member values are the array indices. Each getter casts its enum argument to int and
 * returns that element of the English array, whatever Languages holds. The random tip getter draws
 * its own index instead. Every array ends with an "end" element at the index of its enum's total
 * member, so an enum and its array must be edited together and kept in the same order. The title,
 * goal and reward achievement arrays all share AchievementID.
 */
using UnityEngine;

/// <summary>
/// The class has only static members and no instance state, so callers use it without creating an
/// object.
/// </summary>
public class LocalStrings  {

	/// <summary>
	/// No getter here takes a Languages value. Each lookup reads an English array directly.
	/// </summary>
	public enum Languages {English,Spanish,French,German,Italian,total};

	/////////////////////////////////////////////////////////////////////////
	/// Skill and Structure Help
	/////////////////////////////////////////////////////////////////////////

	public enum SkillHelpStrings {
		/// <summary>
		/// Each member's implicit value is its index into SkillHelpEnglish, and the //NN tags
		/// record that value. Moving a member or inserting one in the middle shifts every later
		/// index, unless the strings are moved in the same way.
		/// </summary>
		build_campfire,					//00
		build_cook,						//01
		/// <summary>
		/// This member name is used as it stands. Its value, 2, selects the drying rack text.
		/// </summary>
		buil_dryrack,					//02
		build_flint,					//03
		build_healing,					//04
		build_sew,						//05
		build_skinrack,					//06
		build_sled,						//07
		build_tent,						//08
		build_weave,					//09
		craft_bag,						//10
		craft_axe,						//11
		craft_knife,					//12
		craft_needle,					//13
		craft_scraper,					//14
		craft_arrow,					//15
		craft_bow,						//16
		craft_sling,					//17
		craft_spear,					//18
		craft_basket,					//19
		craft_seine,					//20
		gather_bone,					//21
		gather_flint,					//22
		gather_food,					//23
		gather_medicine,				//24
		gather_water,					//25
		gather_weavable,				//26
		gather_wood,					//27
		hunt_scout,						//28
		hunt_ambush,					//29
		hunt_attack,					//30
		hunt_continueSearch,			//31
		hunt_butcher,					//32
		hunt_fish,						//33
		tend_childcare,					//34
		tend_drymeat,					//35
		tend_dryfish,					//36
		tend_fire,						//37
		tend_heal,						//38
		tend_tanning,					//39
		/// <summary>
		/// gather_fuel through craft_spearthrower (40 to 47) come after the tend_ group, so members
		/// of one group are not always next to each other. A new entry goes just before total, with
		/// its string placed just before "end".
		/// </summary>
		gather_fuel,					//40
		craft_clothing,					//41
		tend_cook,						//42
		tend_thong,						//43
		gather_deconstruct,				//44
		hunt_fishing,					//45
		tend_stretching,				//46
		craft_spearthrower,				//47
		/// <summary>
		/// total is 48, the number of real entries. It lands on the "end" element of
		/// SkillHelpEnglish, so passing total to the getter returns "end".
		/// </summary>
		total							//48
	}



	public enum SkillUnlockStrings {
		/// <summary>
		/// unlock_empty maps to the empty string at index 0 of SkillUnlockEnglish, so looking it up
		/// returns "" and not null.
		/// </summary>
		unlock_empty,					//00
		unlock_skinrack,				//01
		unlock_dryrack,					//02
		unlock_flint,					//03
		unlock_healing,					//04
		unlock_sew,						//05
		unlock_weaving,					//06
		unlock_cook,					//07
		/// <summary>
		/// total is 8 and matches the "end" element of SkillUnlockEnglish.
		/// </summary>
		total							//08
	}

	
	
	
	/// <summary>
	/// Each entry is a title, then "\n", then a description. Entry 28 holds more newlines inside
	/// its description. Array order must match SkillHelpStrings exactly.
	/// </summary>
	public static string[] SkillHelpEnglish = {
		"Build Fire\n Fire keeps your tribe warm and allows them to cook food with a Cook rack.",					//00
		"Build Cook Rack\n Builds over your fire for cooking food.",												//01
		"Build Drying Rack\n Used to dry fresh meat for storage.",													//02
		"Build Knapping Area\n For Stone Tool production.",															//03
		"Build Healing Bed\n Used by healer when they tend to your wounded and ill.",								//04
		"Build Sewing Area\n For sling, leather bag and bone needle production.",									//05
		"Build Skin Rack\n For tanning skins into leather and pelts into furs.",									//06
		"Build Sled\n Some info",																					//07
		"Build Shelter\n Keep your Tribe warm and healthy. Build one for every five tribe members.",				//08
		"Build Weaving Area\n Make stoarge baskets and fishing seines.",											//09
		"Craft Leather Bag\n Used to carry and store water.",														//10
		"Craft Axe\n For cutting wood.",																			//11
		"Craft Knife\n For butchering animals and other tasks.",													//12
		"Craft Bone Needle\n Needed for sewing leather bags and clothing.",											//13
		"Craft Skin Scraper\n Needed for butchering animals.",														//14
		"Craft Arrow\n Used with Bows for hunting.",																//15
		"Craft Bow\n Bows are great for hunting lots of medium sized animals.",										//16
		"Craft Sling\n The best weapon for hunting small animals",													//17
		"Craft Spear\n Spears are the most powerful weapon, but have a fairly short range.",						//18
		"Craft Basket\n Used to store most of the goods you craft and gather.",										//19
		"Craft Fishing Seine\n Used to catch fish in the rivers.",													//20
		"Gather Bone\n Used for Fuel when wood isn't available.",													//21
		"Gather Flint\n Needed for making most of the Tribe's tools.",												//22
		"Gather Food\n Gather fresh plant food as much as you can when it is available.",							//23
		"Gather Medicinals\n Used by healers at the Healing Bed to cure the injured and ill.",						//24
		"Gather Water\n Some Info",																					//25
		"Gather Weavables\n Your Tribe will use reeds to make baskets and seines.",									//26
		"Gather Wood\n Used for building as well as being a fuel.",													//27
		"Go Scouting\n Send your hunting party in search of game in your chosen direction.\n\nTribe members carrying a child may not hunt.",					//28
		"Set Ambush\n Choose weapons and position your hunters for a careful attack.",								//29
		"Attack\n Send your hunters directly after their prey from where they sighted it.",							//30
		"Keep Scouting\n Choose Keep Scouting to send hunters to look for other game.",								//31
		"Animal Butchering\n Butcher hunted animals so they can be used by the Tribe.",								//32
		"Go Fishing\n A great way to get some food without the risks of big game.",									//33
		"Tend Children\n Care for baby until it is 4 years old, but you may not go hunting.",						//34
		"Dry Meat\n Dry meat to preserve it for later use. Winters can be long!",									//35
		"Dry Fish\n Dry fish to preserve it for later use. Winters can be long!",									//36
		"Tend Fire\n Don't let the fire go out of the tribe will get cold and hungry!",								//37
		"Heal Tribemember\n Heal idle Tribe Members who are injured or ill.",										//38
		"Tan Skins\n Tan hide from hunted animals into Leather.",													//39
		"Gather Fuel\n Gather Fuel to keep the Fires burning.",														//40
		"Craft Clothing\n It is too cold not to have clothing!",													//41
		"Cooking\n Cooked food is less likely to make your Tribe sick than raw meat.",								//42
		"Tan Thong\n Thong is made from animal sinew and used to bind tools, shelter and products.",				//43
		"Deconstruct\n Use to break down your village before moving to a new area.",								//44
		"Fishing\n Use a seine to catch fish in nearby water.",														//45
		"Stretch Furs\n Stretch hide from hunted animals into Fur.",												//46
		"Craft Spear Thrower\n Spears throwers are less powerful, but have longer range.",							//47
		"end"																										//48
	};



	//////////////////////////////////////////////////////////////////////////
	/// Skill Unlock Strings
	//////////////////////////////////////////////////////////////////////////

	
	
	
	public static string[] SkillUnlockEnglish = {
		"",																		//00
		"Requires 30 Hide to unlock.",											//01
		"Requires 400 Meat or 100 Fish to unlock.",								//02
		"Requires 10 Flint to unlock.",											//03
		"Requires 20 Medicine to unlock.",										//04
		"Requires 40 Leather to unlock.",										//05
		"Requires 50 Weavables to unlock.",										//06
		"Requires 90 Meat to unlock.",											//07
		"end"																	//08
	};


	//////////////////////////////////////////////////////////////////////////
	/// Popup Windows 
	//////////////////////////////////////////////////////////////////////////
	
	public enum PopupTitleStrings {
		/// <summary>
		/// Values 0 to 6 index PopupTitleEnglish in this order.
		/// </summary>
		discover,								//00
		unlock,									//01
		achievement,							//02
		info,									//03
		tutorial,								//04
		warning,								//05
		achievement_complete,					//06
		/// <summary>
		/// total is 7 and lands on the "end" element of PopupTitleEnglish.
		/// </summary>
		total									//07
	}
	
	public enum PopupMainBodyStrings {
		/// <summary>
		/// The 64 real members, 0 to 63, index PopupMainBodyEnglish. The final element of that
		/// array carries no //NN tag but sits at 64, where total points.
		/// </summary>
		discover_cave,							//00
		tutorial_start,							//01
		tutorial_start_A,						//02
		tutorial_build_menu,					//03
		tutorial_build_fire,					//04
		tutorial_build_tent,					//05
		tutorial_gather_food,					//06
		tutorial_gather_fuel,					//07
		tutorial_hunt_start,					//08
		tutorial_hunt_info,						//09
		warning_need_tent,						//10
		warning_need_fire,						//11
		tutorial_hunt_prey,						//12
		tutorial_hunt_keepsearching,			//13
		tutorial_hunt_attackchoice,				//14
		tutorial_hunt_ambushchoice,				//15
		tutorial_hunt_ambushplacement,			//16
		tutorial_hunt_animaltarget,				//17
		tutorial_hunt_weaponselection,			//18
		tutorial_hunt_go,						//19
		tutorial_hunt_animalkill,				//20
		tutorial_hunt_butcher,					//21
		tutorial_move_start,					//22
		tutorial_deconstruct,					//23
		info_no_wounded,						//24
		tutorial_select_map,					//25
		tutorial_select_level,					//26
		/// <summary>
		/// The unlock_ members here (27 to 33) follow a different order from SkillUnlockStrings:
		/// unlock_cooking is 27 here, while unlock_cook is 7 there. Casting a value from one enum
		/// to the other therefore picks unrelated text.
		/// </summary>
		unlock_cooking,							//27
		unlock_dryingrack,						//28
		unlock_skinrack,						//29
		unlock_weaving,							//30
		unlock_sewing,							//31
		unlock_healing,							//32
		unlock_flint,							//33
		tutorial_camp_finished,					//34
		tutorial_needs,							//35
		info_fireOk,							//36
		/// <summary>
		/// Entry 37's text ends with a space, and entries 43, 62 and 63 begin with one. These
		/// spaces are part of the returned string.
		/// </summary>
		discover_newTribeMember,				//37
		info_spring_season,						//38
		info_summer_season,						//39
		info_fall_season,						//40
		info_winter_season,						//41
		warning_train_childcare,				//42
		info_new_baby,							//43
		warning_baby_died_nopickup,				//44
		info_remember_camp_breakdown,			//45
		warning_going_to_freeze,				//46
		info_first_flint,						//47
		info_dangerous_animal,					//48
		info_low_fire,							//49
		info_first_summer,						//50
		info_first_fall,						//51
		info_first_hunt,						//52
		warning_animal_carcass_rotted,			//53
		warning_eating_raw_food,				//54
		warning_starving,						//55
		warning_food_low,						//56
		tutorial_inventory,						//57
		tutorial_tribe_panel,					//58
		tutorial_skills_tab,					//59
		tutorial_training,						//60
		tutorial_close_tribe_panel,				//61
		warning_diseased_tribe_member_shelter,	//62
		warning_diseased_tribe_member_food,		//63
		/// <summary>
		/// total is 64 and matches the unnumbered "end" element of PopupMainBodyEnglish.
		/// </summary>
		total									//64
	}

	public enum PopupFooterStrings {
		/// <summary>
		/// empty selects the empty string at index 0 of PopupFooterEnglish.
		/// </summary>
		empty,									//00
		footer_cave,							//01
		total									//02
	}


	public enum PopupAnimalStrings {
		/// <summary>
		/// Members run in alphabetical order, and each value is the index of the display name in
		/// PopupAnimalEnglish.
		/// </summary>
		bear,			//00
		bison,			//01
		bull,			//02
		horse,			//03
		hyena,			//04
		ibex,			//05
		lion,			//06
		mammoth,		//07
		megaloceros,	//08
		musk_ox,		//09
		ptarmigan,		//10
		rabbit,			//11
		reindeer,		//12
		saiga,			//13
		/// <summary>
		/// total is 14 and matches the "end" element of PopupAnimalEnglish.
		/// </summary>
		total			//14
	}


	public enum RandomTipsStrings {
		/// <summary>
		/// Values 0 to 8 index RandomTipsEnglish. The tip getter uses the first member and total as
		/// its range bounds, so every member between them can be chosen.
		/// </summary>
		random_tan_leather_for_tents,					//00
		random_preserve_food,							//01
		random_build_weaving,							//02
		random_inventory,								//03
		random_spears,									//04
		random_food_fuel,								//05
		random_double_tap,								//06
		random_camp_structures,							//07
		random_tend_children,							//08
		/// <summary>
		/// total is 9. As the exclusive upper bound of Random.Range, it keeps the "end" element
		/// from ever being drawn as a tip.
		/// </summary>
		total											//09
	}


	/// <summary>
	/// Seven titles follow, with "end" at index 7 to match PopupTitleStrings.total.
	/// </summary>
	public static string[] PopupTitleEnglish = {
		"Discovery",									//00
		"Unlocked",										//01
		"Achievement",									//02
		"Info",											//03
		"Tutorial",										//04
		"Warning",										//05
		"Achievement Complete",							//06
		"end"												//07
	};




	
	/// <summary>
	/// Indexed by PopupMainBodyStrings. Many entries use "\n\n" to split paragraphs, and entry 26
	/// uses single "\n" breaks inside one sentence. These characters are part of the returned text.
	/// </summary>
	public static string[] PopupMainBodyEnglish = {
		"You found a cave. Caves give a bonus for shelter and heat if you build your camp near it. The cave icon appears when your camp is close enough.",																			//00
		"As the great ice moves ever closer, your little tribe has headed south to find a refuge from the bitter cold.",																													//01
		"Life on the tundra is very hard, and they search for a home with abundant game, tasty berries, and sources of critical flint for their tools.\n\n Tents and Fire help to keep them warm, but they don't have enough for the whole tribe.",						//02
		"Select the build menu, this is where you build things like fires, tents and work areas for your tribe.",																										//03
		"Choose build fire, select a tribe member to build the fire and hit the check button to go.  Drag the fire to the location of your choice to build.",																			//04
		"Now build another tent.",																																										//05
		"Before sending hunters out, some of your tribe can quickly gather such edible plants and fuel as are available. Food first.",																	//06
		"Now gather some fuel.\n\nYou can select multiple names for some tasks.",																														//07
		"Now it is time to find some game!",																																							//08
		"Use the scout command to select your hunters and choose a direction to send them to search for prey.  Choose the right arrow to find some reindeer.",                //09
		"You need more shelter for your tribe.\n\nBuild more tents.",																																					//10
		"Your tribe is freezing.\n\nBuild more fires.",																																									//11
		"The hunters have found some game!\n\nTap to go to their location.",																																			//12
		"The Hunt Dialog offers three choices.\n\n Search\n\nContinue searching if you want to find different prey.",																						//13
		"Attack\n\nHunters will rush to the attack using their current weapon.",																														//14
		"Ambush\n\nAllows you to position your hunters, choose wepaons and target prey.\n\nSelect ambush now.",																							//15
		"Use the placement icons under your hunters to position them for the ambush. Not too close, or they will be seen and the animals will flee. Not too far or their weapons will be out of range.",	//16
		"You can change which animal they will attack by tapping to set as Target, Try, and see the target shift",																										//17
		"Bow and arrows are great for medium size animals like these reindeer, and they have a pretty long range. Set hunters with the bow skill to use their bow.",																					//18
		"With hunters placed, weapons selected and a target choosen, tap check to set the hunt in motion.",																												//19
		"Well done! Now the tribe can eat! First the carcass will need to be butchered.",																																//20
		"Tap on a carcass, choose the butcher command to task a tribe member to butcher.",																																	//21
		"There isn’t enough game to stay here much longer. Your tribe will need to break camp and move on. They can only travel as far as stored supplies will allow before they have to set up a new camp and find more food.",		//22
		"Take down tents and other structures to save the building materials.\n\nTap on each tent and fire, then select the X icon to deconstruct it.",													//23
		"There are no wounded tribe members available.",																																								//24
		"Select the world map button to go to the next level.",																																							//25
		"This level is your tribe's\nfirst home, build up your\nsupplies so you can\nsearch for a warm\nvalley to escape\nthe cold tundra.\n\nGood luck!",							//26
		"You have collected 90 Meat and unlocked the cooking station.",																							//27
		"You have gotten enough meat and fish and unlocked the dry rack station.",																				//28
		"You have collected 30 Hides and unlocked the skin rack station.",																						//29
		"You have gathered 50 Weavable and unlocked the weaving area.",																							//30
		"You have have 40 Tanned Leather and unlocked the sewing area.",																						//31
		"You have gathered 20 Medicinal Plants and unlocked the healing bed.",																					//32
		"You have gathered 10 Flint and unlocked the flint knapping area.",																						//33
		"Nice job! Your camp has been taken down for travel to a new location.",																				//34
		"The Shelter, Heat and Storage icons show how much of each you need.\n\nThe larger your tribe gets and more inventory you collect, the more Shelter, Heat and Storage you need.\n\nYour Heat requirements will change with the seasons.",	//35
		"This fire does not need tending",																												//36
		"You have discovered a new tribe member.\n\nGreetings ",																						//37
		"It is Spring.\n\nThe warmer weather reduces your heat requirement.",																			//38
		"It is Summer.\n\nThe warmer weather reduces your heat requirement.",																			//39
		"It is Fall.\n\nThe colder weather increases your heat requirement.",																			//40
		"It is Winter.\n\nThe colder weather increases your heat requirement.",  																		//41
		"You need more tribe members trained to Tend Children.",																						//42
		" has had a baby!\n\nAssign a Tribe member to care for it.\n\nTribe members carrying a child may not go hunting.",														//43
		"A baby died because nobody was sent to care for it.",																							//44
		"Remember to break down your camp before you move.",																							//45
		"Your tribe is going to freeze.\n\nBuild more fires.",																															//46
		"Flint outcrops are rare, be sure to gather flint when you get a chance!",																										//47
		"Grow your tribe until it is large enough to train at least 5 hunters to hunt large and dangerous animals.\n\nYour hunters will flee dangerous animals until the hunting party is large enough.",														//48
		"The fire is getting low and needs tending!",																																	//49
		"Gather medicinal herbs and fresh greens before summer is over, they won’t be available come Fall and you might need them in Winter!",		//50
		"Winter is going to be here soon! Are you ready?",																																//51
		"Weapons wear out, be sure to make new ones in the Knapping Area. You will need flint!",														//52
		"An animal carcass rotted because nobody went to butcher it.",																													//53
		"The tribe is out of food and is eating raw food that is uncooked or unpreserved.\n\nThe chance of illness is increased.",														//54
		"The tribe is out of food and has begun to starve.",																															//55
		"Preserved or cooked food is running low, the tribe does not have enough for its next meal.\n\nEating raw meat and fish is risky!",												//56
		"You can see how much of each material and crafted good your tribe has in the Inventory, here.",																				//57
		"It would be very useful to have more of the tribe be able to butcher.\n\nOpen the Tribe Panel.",																				//58
		"Here you can find stats on your tribe as well as direct them to learn new skills. This will become very important as your tribe grows!\n\nGo to the Skills tab.",			//59
		"\nFind a Tribe member without the Butcher skill. They will have Learn over the skill icon.\n\nClick on the Butcher icon and choose a teacher from the list.\n\nTribe members may either learn or teach one skill at a time",					//60
		"\nAfter the training time has passed, another Tribe member will able to Butcher. So useful!\n\nBe sure to train several of your Tribe members in each skill so that the Tribe doesn’t lose the skill if one of them dies!\n\nNow close the Tribe Panel to continue.",	//61
		" has fallen ill from exposure.\n\nUse your healing bed to care for them.\n\nMake sure you have enough Shelter to protect your tribe.",																//62
		" has fallen ill from eating raw meat or fish.\n\nUse your healing bed to care for them.\n\nMake sure you cook or dry your raw meat and fish.",							//63
		"end"
	};


	/// <summary>
	/// Index 0 is an empty string, so the empty footer member returns "" and not null.
	/// </summary>
	public static string[] PopupFooterEnglish = {
		"",								//00
		"Map - green diamond.",			//01
		"end"							//02
	};
	


	/// <summary>
	/// Shared by AchievementTitleStringsEnglish, AchievementGoalStringsEnglish and
	/// AchievementRewardStringsEnglish. Each of those has 15 elements, with "end" at 14, so one ID
	/// selects matching title, goal and reward text.
	/// </summary>
	public enum AchievementID {
		ACH_tribeSize,			//00
		ACH_levelsVisited,		//01
		ACH_cavesFound,			//02
		ACH_dangerousAnimals,	//03
		ACH_foodStorage,		//04
		ACH_weaponsMade,		//05
		ACH_basketsMade,		//06
		ACH_babiesBorn,			//07
		ACH_visitLascaux,		//08
		ACH_animalsKilled,		//09
		ACH_catchFish,			//10
		ACH_killBear,			//11
		ACH_killMega,			//12
		ACH_killMammoth,		//13
		total					//14
	}




	/// <summary>
	/// These are display names. Entry 9 is written "Musk Ox" with a space, while the member is
	/// musk_ox, so an enum name cannot be turned into this text by formatting alone.
	/// </summary>
	public static string[] PopupAnimalEnglish = {
		"Bear",			//00
		"Bison",		//01
		"Bull",			//02
		"Horse",		//03
		"Hyena",		//04
		"Ibex",			//05
		"Lion",			//06
		"Mammoth",		//07
		"Megaloceros",	//08
		"Musk Ox",		//09
		"Ptarmigan",	//10
		"Rabbit",		//11
		"Reindeer",		//12
		"Saiga",		//13
		"end"
	};


	/// <summary>
	/// The enum is cast to int and used as an index with no range check. total returns "end", and a
	/// value cast from an int above total throws IndexOutOfRangeException. The other getters below
	/// work the same way.
	/// </summary>
	public static string GetSkillHelpStringForCurrentLanguage(LocalStrings.SkillHelpStrings stringID)
	{
		return SkillHelpEnglish[(int)stringID];
	}


	/// <summary>
	/// Returns "" for unlock_empty. Otherwise it returns the requirement sentence for that unlock.
	/// </summary>
	public static string GetSkillUnlockStringForCurrentLanguage(LocalStrings.SkillUnlockStrings stringID)
	{
		return SkillUnlockEnglish[(int)stringID];
	}


	/// <summary>
	/// Takes its index from PopupTitleStrings, which must stay in step with PopupTitleEnglish.
	/// </summary>
	public static string GetPopupTitleStringForCurrentLanguage(LocalStrings.PopupTitleStrings stringID)
	{
		return PopupTitleEnglish[(int)stringID];
	}


	/// <summary>
	/// The returned string can start or end with a space, so a caller joining it with other text
	/// gets those spaces as written.
	/// </summary>
	public static string GetPopupMainBodyStringForCurrentLanguage(LocalStrings.PopupMainBodyStrings stringID)
	{
		return PopupMainBodyEnglish[(int)stringID];
	}

	/// <summary>
	/// Returns "" for empty and "Map - green diamond." for footer_cave.
	/// </summary>
	public static string GetPopupFooterStringForCurrentLanguage(LocalStrings.PopupFooterStrings stringID)
	{
		return PopupFooterEnglish[(int)stringID];
	}

	/// <summary>
	/// Returns the display name, such as "Musk Ox" for musk_ox.
	/// </summary>
	public static string GetPopupAnimalStringForCurrentLanguage(LocalStrings.PopupAnimalStrings stringID)
	{
		return PopupAnimalEnglish[(int)stringID];
	}



	////////////////////////////////////////////////////////////
	/// Tips
	////////////////////////////////////////////////////////////

	public static string[] RandomTipsEnglish = {
		"As your tribe grows you will need more tents, be sure to Tan enough leather to make them!",									//00
		"Drying or cooking raw meat and fish preserves it for future use. Otherwise, it slowly goes bad.",												//01
		"Build a Weaving Area and make baskets so you can take all your food and belongings with you when you move camp.",										//02
		"You can see what materials you have gathered and crafts you have made in the inventory.",														//03
		"Spears have shorter ranges than Spear Throwers, but do more damage.",																			//04
		"Food and Fuel use change depending on the size of your tribe and the season.",																	//05
		"Double tap to center the camera on a location.",																								//06
		"If you are having trouble using a camp structure, deconstruct it and move it to a better location.",											//07
		"Tribe members carrying children may not go hunting.",																							//08
		"end"																																			//09
	};



	/// <summary>
	/// Takes no argument and reads no state. Each call makes a fresh draw from UnityEngine.Random,
	/// so two calls in a row can return the same tip.
	/// </summary>
	public static string GetRandomTipsStringForCurrentLanguage()
	{
		
		// The int overload of Random.Range includes its minimum and excludes its maximum. With
		// bounds 0 and 9, thisTip falls between 0 and 8.
		int thisTip = Random.Range((int)RandomTipsStrings.random_tan_leather_for_tents , (int)RandomTipsStrings.total );
		
		// thisTip never reaches 9, so "end" is never returned.
		return RandomTipsEnglish[thisTip];
	}




	////////////////////////////////////////////////////////////
	/// Achievement Strings
	////////////////////////////////////////////////////////////
		
	public static string[] AchievementTitleStringsEnglish = {
		"Wise Leader",					//00
		"Intrepid Explorer",			//01
		"Warm and Dry",					//02
		"Slayer of Viscious Beasties",	//03
		"Pack It Away",					//04
		"Flint Knapper",				//05
		"Weaving All Over the Place",	//06
		"Wombs of Fecundity",			//07
		"Home at last!",				//08
		"Mighty Hunter",				//09
		"Caster of Nets",				//10
		"Bearly Alive",					//11
		"Antlers of Doom",				//12
		"Enormous Meal",				//13
		"end"							//14
	};



	/// <summary>
	/// Most goals contain a {0} placeholder for a count. Entries 8, 11, 12 and 13 have none. The
	/// getter returns the text with the placeholder still in place.
	/// </summary>
	public static string[] AchievementGoalStringsEnglish = {
		"Grow your tribe to {0} members",						//00
		"Visit {0} campsites",									//01
		"Find {0} caves",										//02
		"Kill {0} dangerous animals",							//03
		"Preserve {0} units of food",							//04
		"Make {0} weapons",										//05
		"Weave {0} baskets",									//06
		"Welcome {0} babies to the tribe",						//07
		"Find the cave of Lascaux",								//08
		"Successfully hunt {0} animals",						//09
		"Seine for {0} fish",									//10
		"Kill a bear",											//11
		"Kill a megaloceros",									//12
		"Kill a woolly mammoth",								//13
		"end"													//14
	};



	/// <summary>
	/// Entries 0 and 1 hold the literal text "none", not null or an empty string, so a lookup for
	/// those IDs returns that word.
	/// </summary>
	public static string[] AchievementRewardStringsEnglish = {
		"none",					//0
		"none",					//1
		"Food Rewarded",		//2
		"Spears Rewarded",		//3
		"Baskets Rewarded",		//4
		"Food Rewarded",		//5
		"Food Rewarded",		//6
		"Food Rewarded",		//7
		"Food Rewarded",		//8
		"Arrows Rewarded",		//9
		"Fuel Rewarded",		//10
		"Spears Rewarded",		//11
		"Spear Throwers Rewarded",	//12
		"Spears Rewarded",			//13
		"end"
	};






	/// <summary>
	/// Indexes AchievementTitleStringsEnglish with the same AchievementID values used by the goal
	/// and reward getters.
	/// </summary>
	public static string GetAchievementTitleStringForCurrentLanguage(LocalStrings.AchievementID stringID)
	{
		return AchievementTitleStringsEnglish[(int)stringID];
	}


	/// <summary>
	/// The returned string may still contain "{0}", which is left for the caller to fill.
	/// </summary>
	public static string GetAchievementGoalStringForCurrentLanguage(LocalStrings.AchievementID stringID)
	{
		return AchievementGoalStringsEnglish[(int)stringID];
	}

	/// <summary>
	/// Returns "none" as text for ACH_tribeSize and ACH_levelsVisited, and a reward phrase for
	/// every other real ID.
	/// </summary>
	public static string GetAchievementRewardStringForCurrentLanguage(LocalStrings.AchievementID stringID)
	{
		return AchievementRewardStringsEnglish[(int)stringID];      
	}

}
