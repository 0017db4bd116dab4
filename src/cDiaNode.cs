using UnityEngine;


//DIALOGUE DATASTRUCTURE===========
public class cDiaNode
{
	public string mText;
	public int mType;	
	public cShopData mShopData;

	public const int TYPE_NORMAL = 0;
	public const int TYPE_CHOICE = 1;
	public const int TYPE_SHOP = 2;
	public const int TYPE_DIACONSTRUCTIONFUNCTION = 3;
	public const int TYPE_BANK = 4;
	public const int TYPE_HIDEDIALOGUEBOX = 5;
	public const int TYPE_WAIT = 6;
	public const int TYPE_CUTSCENE_EVENT = 7;
	public const int TYPE_CUTSCENE_EVENT_ATTACHED = 8;
	public const int TYPE_SCRIPTABLEACTION_ATTACHED = 9;
	public const int TYPE_NARRATE = 10;
	public const int TYPE_PROCESSACTIONSSOFAR = 11;

	//SPEAKER STUFF
	//emotion and action frame data is stored in the character/creature data, so I
	
	//1) speaker isplayer, for the player speaking
	public bool mSpeaker_IsPlayer;
	public bool mSpeaker_IsCompanion;
	public bool mSpeaker_IsNarration;
	//2) speaker override character, for when this node has to be spoken as a different character
	public cCharacterData mSpeaker_OverrideCharacter;
	//3)sound source (npc/endtity) always comes from the dia manager, cause it can be replaced and didnt want to carry that about here

	//======================== VARIATIONS - KEEP ACROSS NODES TO REDUCE ERRORS - allows dia to reset back to standard stuff when it gets complicated
	//PORTRAIT
	public int mPortraitVariation;
    /// <summary>
    /// These are true by default, so only anonymous nodes hide the name or portrait.
    /// </summary>
    public bool m_ShowName = true;
    public bool m_ShowProfilePic = true;

    //======================== VARIATIONS - do these really need to keep getting set? or once and then can persist?
    //hide dialogue box - but not stop flow
    public bool mHideDialogueBox_HidePortraitToo;
	public bool mHideDialogueBox_FadeCutsceneCanvasFaderToo;
	
	//WAIT 
	public float mWaitTime;
	public bool mWaitTime_UnpauseToAllowStuff;
	
	//=======================COMMON
	//scriptable action
	public cAction mAction;

	//Result Node
	public cDiaNode mDiaNode_Next;


	//choices
	public int mDiaNode_ChoicesTotal;
	public cDiaNode[] mDiaNode_Choices;

    //sounds
    public DBAudioSFX_SO.enumMisc m_Sfx;

	//actions
	public delegate void Delegate_DiaConstructionFunction(out cDiaNode firstNode);
	public Delegate_DiaConstructionFunction mDiaConstructionFunction; 

	//Camera
	public cCameraExtraFollowTarget_DuringDialogue m_LookAtCamTarget;//used to force a special tracking target to replace current until dialogue is done - removes need for dialog camera control to use cutscene events

	// MANAGEMENT ================================================ 
	public void setData(ref string textIn, bool speaker_IsPlayer = false, cCharacterData speaker_OverrideCharacter = null, int typeOverrideIn = -1)
	{
		//EMOTION FRAME - SHOULD NEVER BE SET HERE, other than default is inherited from above
		//CHARACTER OR CREATURES override - no character data on contruct, but is looked up!

		mType = typeOverrideIn >= 0 ? typeOverrideIn : TYPE_NORMAL;//"normal" is just a general type for strings to add options off or wait for selection and move to next node
		mText = textIn;
		mSpeaker_IsPlayer = speaker_IsPlayer;
		mSpeaker_OverrideCharacter = speaker_OverrideCharacter;
	}

	public void setData_ChoiceSetup(ref string textIn)
	{
		mType = TYPE_CHOICE;
		mText = textIn;
	}

	public void setData_Shop(ref string textIn, cShopData shopDataIn)
	{
		mType = TYPE_SHOP;
		mText = textIn;
		mShopData = shopDataIn;
	}

	public void setData_DiaConstructionFunction(Delegate_DiaConstructionFunction functionIn)
	{
		mType = TYPE_DIACONSTRUCTIONFUNCTION;
		mDiaConstructionFunction = functionIn;		
	}


    //e.g: voice sfx
    public cDiaNode SetSFX(DBAudioSFX_SO.enumMisc sfxIn)
    {
        m_Sfx = sfxIn;
        return this;
    }

	public cDiaNode SetLookat(cCameraExtraFollowTarget_DuringDialogue lookAtIn)
	{
		m_LookAtCamTarget = lookAtIn;
		return this;
	}
	
	//CHOICES ~ choices are just a text option on a line paired with a dia node that contains the result of selecting that choice. But the node they contain are stored as an array so I can loop through it and make the alternate gameobjects
	public cDiaNode createChoiceChild()
	{
		// The choice array starts at 4 slots and grows by 3 when full, for example 4 becomes 7.
		// Only the first mDiaNode_ChoicesTotal slots hold choices.
		if (mDiaNode_Choices == null)
			mDiaNode_Choices = new cDiaNode[4];
		if (mDiaNode_ChoicesTotal >= mDiaNode_Choices.Length)
			System.Array.Resize<cDiaNode>(ref mDiaNode_Choices, mDiaNode_ChoicesTotal + 3);

		mDiaNode_Choices[ mDiaNode_ChoicesTotal ] = new cDiaNode();
		mDiaNode_ChoicesTotal++;
		return mDiaNode_Choices[ mDiaNode_ChoicesTotal - 1 ];		
	}

	//ACTIONS ================================================ set action to do when dialog finishes (only applies to last node)
	public cDiaNode action_Set(cAction a)
	{
		mAction = a;
		return this;
	}
}
