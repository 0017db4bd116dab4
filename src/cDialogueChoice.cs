using UnityEngine;
using TMPro;

//bucket for choices' data. Stored in an array on cgui dialogue preset, where each one is an option in the box
public class cDialogueChoice
{	
	public int mIndexInArray;
	
	public bool mIsActive;
	
	public TextMeshProUGUI mText;
	public cGUIButton mButton;
    
    public string mOnProcess_SubChapter;

    public string mPreSorted_Text;
    public cDiaNode mPreSorted_DiaNode;
    public int mPreSorted_Index;
	
	public void init(int indexIn, cGUIButton buttonIn, TextMeshProUGUI textIn)
	{		
		mIsActive = false;
		
		mIndexInArray = indexIn;
		mButton = buttonIn;
		// Starts hidden and inactive; a choice is shown only once it is filled in.
		mButton.setActive(false);
		
		mText = textIn;
		mText.text = "";			
	}
	
	public void reset()
	{
		mIsActive = false;
		// The text is checked for a null or destroyed Unity object, but the button is not, so init
		// must have run before reset.
		if (mText)
			mText.text = "";
		mButton.setActive(false);
	}
}
