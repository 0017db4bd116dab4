/*
 * Builds the ruler's closing speech: seven lines queued in a fixed order, with no branch or
 * switch, so every talk produces the same lines.
 */
using UnityEngine;

public class cDia_Ruler : cDia__BrilalorHelper
{
    //
    // ------ Vars ------
    //

    [System.NonSerialized] private bool m_HasJustGivenPotion = false;

    //
    // ------ Transitions ------
    //

    public void Start ()
    {
    }

    //
    // ------ Diagraph Construct ------
    //

    protected override void diaConstruct_Entry () 
    {
        // Flewfie's name enters the first and last lines through string conversion; no add call
        // here passes a speaker or a label index.
        cCharacterData char__Flewfie = GetChar_Flewfie ();
        cCharacterData char__Snaily = GetChar_Snail ();
        cCharacterData char__Uzzu = GetChar_Uzzu ();


        //
        // Build Exchange Log.
        //

        add 
        (
            char__Flewfie + "..."
        );

        // Each remaining call queues one literal line in the order written.
        add 
        (
            "Thank you so much."
        );

        add 
        (
            "You have saved my sister from her chaotic curse and " + 
            "restored peace to our world!"
        );

        add 
        (
            "You are an amazingly wonderful cat, and may the candies " + 
            "shine forever brightly onto you."
        );

        add 
        (
            "Please remember what you have achieved here- you overcame darkness and saved us all!"
        );

        add 
        (
            "Your journey ahead may be difficult, but I believe you can do it!"
        );

        add 
        (
            "Take care on the rest of your adventure, " + char__Flewfie + "!"
        );
    }
}
