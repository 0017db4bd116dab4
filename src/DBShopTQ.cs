/// <summary>
/// Registers itself as the shared DBShop instance and declares one public static cShopData
/// reference per shop, grouped by location prefix so other code can reach a specific shop directly.
/// Loading sizes the shared shop arrays and logs the resulting total.
/// </summary>
public class DBShopTQ : DBShop
{
    public static cShopData rShop_Ashwick_AMourey_ArmourShop;

    public static cShopData rShop_Ashwick_Foddy_Kitchen;

    public static cShopData rShop_Ashwick_Henroth_WeaponShop;

    public static cShopData rShop_Ashwick_Jospeth_CreatureShop;

    public static cShopData rShop_Ashwick_WizardessJimeah_Alchemy;


    public static cShopData rShop_Firlun_Rilleno_MagicWeaving;

    public static cShopData rShop_Firlun_Hoppson_Blacksmith;

    public static cShopData rShop_Firlun_Milland_ArmourShop;

    public static cShopData rShop_Firlun_FishyTim_FishMerchant;

    public static cShopData rShop_Firlun_Coswin_Carpenter;


    public static cShopData rElmson_GemmyLeGem;

    public static cShopData rElmson_Winholo;

    public static cShopData rElmson_Pleon;

    public static cShopData rElmson_Mitten;

    public static cShopData rElmson_Vlendo;


    public static cShopData rRhunden_SeasonySam;

    public static cShopData rRhunden_Troutman;

    public static cShopData rRhunden_Thenoth;

    public static cShopData rRhunden_Firsteph;

    public static cShopData rRhunden_Dlemnir;

    public static cShopData rRhunden_Chemson;

    public static cShopData rRhunden_Jheniver;

    public static cShopData rRhunden_Poudlah;

    public static cShopData rRhunden_Girello;




    public static cShopData rHoldune_HotJohn;

    public static cShopData rHoldune_Pepyun;

    public static cShopData rHoldune_Dlenfin;

    public static cShopData rHoldune_Slahsh;

    public static cShopData rHoldune_Domyu;

    public static cShopData rHoldune_Yarrrn;

    public static cShopData rHoldune_Blossun;

    public static cShopData rHoldune_Cradley;


    public static cShopData rLorwyck_FeastMaker;

    public static cShopData rLorwyck_SheechanFisher;

    public static cShopData rLorwyck_Flelsin;

    public static cShopData rLorwyck_Werline;

    public static cShopData rLorwyck_Onnagr;

    public static cShopData rLorwyck_Juntilf;

    public static cShopData rLorwyck_Drengal;

    public static cShopData rLorwyck_Quen;

    public static cShopData rLorwyck_Lendry;

    public static cShopData rLorwyck_Ilsul;

    public static cShopData rShop_LorwyckLibrary;


    public static cShopData rCoulstell_Ressem;

    public static cShopData rCoulstell_Wetfish;

    public static cShopData rCoulstell_Dhortu;

    public static cShopData rCoulstell_Tranglin;

    public static cShopData rCoulstell_Nmolm;

    public static cShopData rCoulstell_Feelidne;

    /// <summary>
    /// Assigning in the constructor means the most recently constructed DBShopTQ becomes
    /// DBShop.mInstance, replacing any earlier one.
    /// </summary>
    public DBShopTQ()
    {
        DBShop.mInstance = this;
    }

    /// <summary>
    /// Only calls setArraySize and logs. The total it prints is whatever DBShop.mTotal holds after
    /// setArraySize(5).
    /// </summary>
    public override void loadDatabase()
    {
        DBShop.setArraySize(5);

     

        cUtil.log("Database shop TQ loaded! Total=" + DBShop.mTotal);
    }
}
