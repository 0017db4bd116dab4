/// <summary>
/// Demo-build ending: two thank-you narrations, a hide, then a 0.5 wait that carries
/// crReturnToMainMenu(true), so leaving for the menu is tied to that wait step.
/// </summary>
public class cDia_Console_Demo : cDia__BrilalorHelper
{
    protected override void diaConstruct_Entry()
    {
        cCharacterData cFlew = GetChar_Flewfie();
        cCharacterData cSnail = GetChar_Snail();
        cCharacterData cBunbun= GetChar_BunnBunn();
        cCharacterData cPinky = GetChar_PinkyPanda();
        cCharacterData cUzzu = GetChar_Uzzu();

        addNarrate("Thank you for playing\nFlewfie's Adventure - we hope you have had a great experience!");

        addNarrate("Please look out for the full version of the game!");

        hideDialogueBox();
        wait(0.5f).action_Set(cAction.crReturnToMainMenu(true));
    }
}
