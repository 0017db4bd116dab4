/*
 * Turns a horizontal slider into a 0-to-1 setting such as music or sound-effect volume. The
 * constructor reads the switch child's starting x as the left end and mirrors it for the right
 * end; setValue clamps the value, writes it to the linked setting, moves the switch and updates
 * the optional percentage label. setValueFromNewScreenPosition converts a screen point into that
 * value.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

//helper class to interface slider- adjust music levels or sfx, etc
public class cGUIButton_Slider : cGUIButton
{
    //=== VARIABLES

    //types
    public const int LINKEDVALUETPYE_MUSICVOL = 1;
    public const int LINKEDVALUETPYE_SFXVOL = 2;

    //extern
    public int mLinkedValueType;

    //build
    private Image mImage_Switch;
    private TextMeshProUGUI mText_Percentage;
    private float mSwitchPosition_LeftX;
    private float mSwitchPosition_RightX;
    private float mSwitchPosition_Width;


    //=== CONSTRUCTORS

    //constructor
    public cGUIButton_Slider(cWindow parentWindowIn, GameObject gameObjectIn, TextMeshProUGUI percentageLabel = null) :
        base(parentWindowIn, gameObjectIn)
    {

        //switch
        Transform tempT = mGameObject.transform.Find("switch");
        mImage_Switch = tempT.GetComponent<Image>();
        // The switch must start at the left end in the prefab, because the track is assumed
        // symmetric around the slider's centre: for example left -80 gives right 80 and width 160.
        mSwitchPosition_LeftX = tempT.localPosition.x;
        mSwitchPosition_RightX = -mSwitchPosition_LeftX;
        mSwitchPosition_Width = mSwitchPosition_RightX - mSwitchPosition_LeftX;

        //text
        mText_Percentage = percentageLabel;

    }

    //set percentage
    public void setValue(float percIn)
    {
        //clamp value
        percIn = Mathf.Clamp(percIn, 0, 1);

        //sync value
        syncLinkedValueType(percIn);

        //position switch
        mImage_Switch.transform.localPosition = new Vector2(mSwitchPosition_LeftX + (percIn * mSwitchPosition_Width), mImage_Switch.transform.localPosition.y);

        //set text
        if (mText_Percentage)
        {
            // The label is optional and is refreshed only when one was passed to the constructor.
            mText_Percentage.text = cUtil.floatToPercentInt(percIn).ToString() + "%";
        }

    }
    public void setValueFromNewScreenPosition(Vector2 positionIn)
    {
        //find left-most point of slider as full-difference
        float tempDif = (positionIn.x - mGameObject.transform.position.x);

        // Shifts the offset from the centre to the left edge and divides by the full width, for
        // example half-width 100 and a point 50 left of centre gives (-50 + 100) / 200 = 0.25.
        tempDif = (tempDif + mPixelSizeHalf.x) / (mPixelSizeHalf.x * 2);

        // setValue clamps again, so points left of the track also end at 0.
        setValue(Mathf.Min(1, tempDif));
    }

    //=== BACKEND
    //sync linked value type
    private void syncLinkedValueType(float valIn)
    {
        //switch
        switch(mLinkedValueType)
        {
            case LINKEDVALUETPYE_MUSICVOL:
                cGameSettings.AUDIO_VOLUMEMULT_MUSIC = valIn;
                // Music volume is pushed to the player at once, while the SFX multiplier is only
                // stored.
                cAudioMusic.syncVolume();
                break;

            case LINKEDVALUETPYE_SFXVOL:
                cGameSettings.AUDIO_VOLUMEMULT_SFX = valIn;
                break;
        }
        
    }

}
