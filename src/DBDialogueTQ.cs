/*
 * Registers the one special card-game dialogue into a 200-slot dialogue table.
 */
using UnityEngine;



public class DBDialogueTQ : DBDialogue
{
    public DBDialogueTQ()
    {
        mInstance = this;
    }

    public override void loadDatabase()
    {
        setArraySize(200);

        //////////////////////////////
        ////// SPECIAL DIALOGUE //////
        //////////////////////////////

        cr(rCardGame, null, null);

        //////////////////////////////

        cUtil.log("Database dialogue Database TQ loaded! Total=" + DBDialogue.mTotal.ToString());
    }

    /// <summary>
    /// Created during type initialization, so it exists when loadDatabase passes it to cr.
    /// </summary>
    public static cDia rCardGame = new cDia__CardGeneric();
}
