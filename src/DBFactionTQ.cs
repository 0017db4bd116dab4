/*
 * Creates the eight factions into static fields and sets up their relations. Each is made by cr
 * through ref, so the fields are only set after loadDatabase runs. The player faction is also
 * stored in the base field. Then the friendly group is made hostile to the hostile group, and the
 * immortal faction is made friendly to every entry.
 */
using UnityEngine;



public class DBFactionTQ : DBFaction{


	// ---------------------------------------------- CONSTANTS ---------------------------------------------- 


	public DBFactionTQ(){ mInstance=this; }


	// ---------------------------------------------- DATABASE PROPERTIES  ----------------------------------------------
	// Relations
	public static cFactionData rPlayer;

	public static cFactionData rFriendlyCharacter;
	public static cFactionData rImmortalFaction;

	public static cFactionData rAnimalsPassive;
	public static cFactionData rAnimalsAggressive;
	public static cFactionData rBeastMundane;
	public static cFactionData rBeastMagical;
	public static cFactionData rCreatureSameTeam;

	// ---------------------------------------------- DATABASE ----------------------------------------------
	// This function sets up the faction list for the game.
	public override void loadDatabase(){

		// Capacity is 40, though only eight factions are created here.
		setArraySize(40);



		cr(ref rPlayer, "Player", "");
		mFactionData_Player = rPlayer;

		cr(ref rFriendlyCharacter, "Friendly Characters", "");

		cr(ref rImmortalFaction, "Immortal", "");
		rImmortalFaction.mIsImmortal = true;

		cr(ref rAnimalsPassive, "Animals", "");
		cr(ref rAnimalsAggressive, "Aggressive Animals", "");

		cr(ref rBeastMundane, "Beasts", "");
		cr(ref rBeastMagical, "Magical Beasts", "");

		cr(ref rCreatureSameTeam, "Friendly Creatures", "");


		// rImmortalFaction is in neither list, so this loop leaves it out.
		cFactionData[] pO = new cFactionData[]{ 
			rPlayer, 
			rFriendlyCharacter,
			rAnimalsPassive,
			rCreatureSameTeam};
		cFactionData[] nO = new cFactionData[]{ 
			rAnimalsAggressive,
			rBeastMundane,
			rBeastMagical
		};
		// Nested loop over 4 friendly and 3 hostile factions gives 12 pairs, each set to not
		// friendly from the friendly side.
		for (int i = 0; i < pO.Length; i++) {
			for (int o = 0; o < nO.Length; o++) {
				pO [i].setIsFriendly_AsDatabaseInit (false, nO [o]);
			}
		}


		// Runs after all cr calls so that every faction created above is in mData when it is
		// marked friendly.
		for (int i = 0; i < mTotal; i++) {
			rImmortalFaction.setIsFriendly_AsDatabaseInit (true, mData[i]);
		}


		cUtil.log("Database Faction TQ loaded! Total="+mTotal);
	}

}
