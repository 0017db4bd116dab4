/*
 * Fills the literature table. loadDatabase sizes the shared array to 108 slots, adds eight wooden
 * signs at indices 0 to 7 and one quest-log book at 100, and keeps the book record in a static
 * field. crBook wraps the inherited cr with fixed book settings.
 */
using UnityEngine;

public class DBLiteratureTQ : DBLiterature
{
    public const int TYPE_SIGN = 0;
    public const int TYPE_BOOK = 1;


    public static cLiteratureData rTutorial_Companion;
    public static cLiteratureData rQuestLogConstruct;
    public static cLiteratureData rTutorial_Card;

    public DBLiteratureTQ()
    {
        DBLiterature.mInstance = this;
    }

    public override void loadDatabase()
    {
        // 108 slots leave room for index 100; indices 8 to 99 and 101 to 107 are not filled here.
        DBLiterature.setArraySize(108);

        //--------------------------- INTERACTABLE REGULAR ------------------
        DBLiterature.cr(0, TYPE_SIGN, GUI_CONTEXT_SIGN_WOOD, "Ashwick", "A village of hope");
        // Sign bodies use \n for line breaks and can carry Unity rich-text tags, such as the size
        // tag in entry 4.
        DBLiterature.cr(1, TYPE_SIGN, GUI_CONTEXT_SIGN_WOOD, "Foddy's Kitchen", "My name ISN'T 'FOODY'\nit's 'Foddy'\n\nOpen Mon-Sat 8:00-19:00");
        DBLiterature.cr(2, TYPE_SIGN, GUI_CONTEXT_SIGN_WOOD, "Armour - Massive... Armour", "Protect... body\n\n Body... protect\nOpen... Tue-Sat 9:00-18:00");
        DBLiterature.cr(3, TYPE_SIGN, GUI_CONTEXT_SIGN_WOOD, "Sharp Weaps", "Need to attack? Shop here\n\nOpen Tue-Sat 7:00-17:00");
        DBLiterature.cr(4, TYPE_SIGN, GUI_CONTEXT_SIGN_WOOD, "MEIDUM TAVERN", "What ya buyin'? Come on!\nCome in!\nOpen a lot. HA\n\n<size=3>I sleep 'ere</size>");
        DBLiterature.cr(5, TYPE_SIGN, GUI_CONTEXT_SIGN_WOOD, "Alchemy...!", "Mysterious alchemy supplies for mysterious people\n\nOpen 10:00-20:00\nClosed on Thursdays");
        DBLiterature.cr(6, TYPE_SIGN, GUI_CONTEXT_SIGN_WOOD, "Everything Crawly", "Shop here for biscuits... For Monsters!!\n\nOpen 6:00-17:00\nClosed on Saturdays");
        DBLiterature.cr(7, TYPE_SIGN, GUI_CONTEXT_SIGN_WOOD, "Bank", "Store your valuables here!\n\nAlways open");

        // The returned record is kept in rQuestLogConstruct so it can be reached through the field
        // as well as by index 100.
        rQuestLogConstruct = crBook(100, 1, "Quest Log", null);

        cUtil.log("Database dialogue Database TQ loaded! Total=" + DBLiterature.mTotal); // MUST DO *after* all added
    }


    /// <summary>
    /// Books always take TYPE_BOOK with the GUI_CONTEXT_BOOK context and an empty body string.
    /// contextIn is accepted but never forwarded.
    /// </summary>
    public cLiteratureData crBook(int indexIn, int contextIn, string titleIn, string[] textArrayIn)
    {
        return DBLiterature.cr(indexIn, TYPE_BOOK, GUI_CONTEXT_BOOK, titleIn, "",textArrayIn);
    }
}
