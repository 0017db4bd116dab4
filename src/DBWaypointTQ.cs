/*
 * Declares shared static waypoint slots, one per named route and grouped by name prefix, and fills
 * them when the database loads. Most names come in pairs, one slot suffixed GoToWork and one
 * DayOffLeisure, while others stand alone. loadDatabase sets the storage size, runs the base
 * loading routine and logs the resulting total. cr_Work and cr_Leis wrap the base cr call so that
 * every work route shares one fixed argument set and every leisure route shares another. Both
 * helpers pass the caller's static slot to cr by ref.
 */
using UnityEngine;


public class DBWaypointTQ : DBWaypoint
{
    /// <summary>
    /// Static, so any code can read these slots without holding a database instance, and every
    /// reader sees the same value.
    /// </summary>
    public static cWaypointData rAshwick_Jospeth;
    public static cWaypointData rAshwick_Jospeth_DayOffLeisure;
        public static cWaypointData rAshwick_Foddy;
        public static cWaypointData rAshwick_Foddy_DayOffLeisure;
        public static cWaypointData rAshwick_Henroth;
        public static cWaypointData rAshwick_Henroth_DayOffLeisure;
        public static cWaypointData rAshwick_AMourey;
        public static cWaypointData rAshwick_AMourey_DayOffLeisure;
        public static cWaypointData rAshwick_WizardessJimeah;
        public static cWaypointData rAshwick_WizardessJimeah_DayOffLeisure;
        public static cWaypointData rAshwick_Flien;
        public static cWaypointData rAshwick_Charloenne;
        public static cWaypointData rAshwick_Kathein;
        /// <summary>
        /// A route name can also carry a variant suffix such as _Intro or _Intro_PlayerRoute, which
        /// makes it a separate slot from the plain name.
        /// </summary>
        public static cWaypointData rAshwick_Flien_Intro;
        public static cWaypointData rAshwick_Flien_Intro_PlayerRoute;


    /// <summary>
    /// This group starts with a _Night suffix rather than _GoToWork, so not every pair follows the
    /// GoToWork/DayOffLeisure naming.
    /// </summary>
    public static cWaypointData rFirlun_FishyTim_Night;
        public static cWaypointData rFirlun_FishyTim_DayOffLeisure;
        public static cWaypointData rFirlun_Hoppson_GoToWork;
        public static cWaypointData rFirlun_Hoppson_DayOffLeisure;
        public static cWaypointData rFirlun_Milland_GoToWork;
        public static cWaypointData rFirlun_Milland_DayOffLeisure;
        public static cWaypointData rFirlun_Coswin_GoToWork;
        public static cWaypointData rFirlun_Coswin_DayOffLeisure;
        public static cWaypointData rFirlun_Rilleno_GoToWork;
        public static cWaypointData rFirlun_Rilleno_DayOffLeisure;


    public static cWaypointData rElmson_GemmyLeGem_GoToWork;
        public static cWaypointData rElmson_GemmyLeGem_DayOffLeisure;
        public static cWaypointData rElmson_Winholo_GoToWork;
        public static cWaypointData rElmson_Winholo_DayOffLeisure;
        public static cWaypointData rElmson_Pleon_GoToWork;
        public static cWaypointData rElmson_Pleon_DayOffLeisure;
        public static cWaypointData rElmson_Mitten_GoToWork;
        public static cWaypointData rElmson_Mitten_DayOffLeisure;
        public static cWaypointData rElmson_Vlendo_GoToWork;
        public static cWaypointData rElmson_Vlendo_DayOffLeisure;
        /// <summary>
        /// Slots without a GoToWork or DayOffLeisure suffix, such as this one, are single entries
        /// with no partner slot.
        /// </summary>
        public static cWaypointData rElmson_Tonahd;
            /// <summary>
            /// The deeper indentation from here on has no effect: these are still ordinary static
            /// fields of the same class.
            /// </summary>
            public static cWaypointData rRhunden_SeasonySam_GoToWork;
            public static cWaypointData rRhunden_SeasonySam_DayOffLeisure;
            public static cWaypointData rRhunden_Troutman_GoToWork;
            public static cWaypointData rRhunden_Troutman_DayOffLeisure;
            public static cWaypointData rRhunden_Thenoth_GoToWork;
            public static cWaypointData rRhunden_Thenoth_DayOffLeisure;
            public static cWaypointData rRhunden_Firsteph_GoToWork;
            public static cWaypointData rRhunden_Firsteph_DayOffLeisure;
            public static cWaypointData rRhunden_Dlemnir_GoToWork;
            public static cWaypointData rRhunden_Dlemnir_DayOffLeisure;
            public static cWaypointData rRhunden_Chemson_GoToWork;
            public static cWaypointData rRhunden_Chemson_DayOffLeisure;
            public static cWaypointData rRhunden_Jheniver_GoToWork;
            public static cWaypointData rRhunden_Jheniver_DayOffLeisure;
            public static cWaypointData rRhunden_Poudlah_GoToWork;
            public static cWaypointData rRhunden_Poudlah_DayOffLeisure;
            public static cWaypointData rRhunden_Blinmo;
            public static cWaypointData rRhunden_Cadty;
            public static cWaypointData rRhunden_Quiss;

        public static cWaypointData rHoldune_Pepyun_GoToWork;
        public static cWaypointData rHoldune_Pepyun_DayOffLeisure;
        public static cWaypointData rHoldune_Dlenfin_GoToWork;
        public static cWaypointData rHoldune_Dlenfin_DayOffLeisure;
        public static cWaypointData rHoldune_Slahsh_GoToWork;
        public static cWaypointData rHoldune_Slahsh_DayOffLeisure;
        public static cWaypointData rHoldune_Domyu_GoToWork;
        public static cWaypointData rHoldune_Domyu_DayOffLeisure;
        public static cWaypointData rHoldune_Yarrrn_GoToWork;
        public static cWaypointData rHoldune_Yarrrn_DayOffLeisure;
        public static cWaypointData rHoldune_Blossun_GoToWork;
        public static cWaypointData rHoldune_Blossun_DayOffLeisure;
        public static cWaypointData rHoldune_Cradley_GoToWork;
        public static cWaypointData rHoldune_Cradley_DayOffLeisure;
        public static cWaypointData rHoldune_Satdy;
        public static cWaypointData rHoldune_Prylo;
        public static cWaypointData rHoldune_Crossi;
        public static cWaypointData rHoldune_Mundurl_GoToWork;
        public static cWaypointData rHoldune_Mundurl_DayOffLeisure;
        public static cWaypointData rHoldune_Ressem_GoToWork;
        public static cWaypointData rHoldune_Ressem_DayOffLeisure;
        public static cWaypointData rHoldune_Wetfish_GoToWork;
        public static cWaypointData rHoldune_Wetfish_DayOffLeisure;
        public static cWaypointData rHoldune_Dhortu_GoToWork;
        public static cWaypointData rHoldune_Dhortu_DayOffLeisure;
        public static cWaypointData rHoldune_Tranglin_GoToWork;
        public static cWaypointData rHoldune_Tranglin_DayOffLeisure;
        public static cWaypointData rHoldune_Nmolm_GoToWork;
        public static cWaypointData rHoldune_Nmolm_DayOffLeisure;
        public static cWaypointData rHoldune_Feelidne_GoToWork;
        public static cWaypointData rHoldune_Feelidne_DayOffLeisure;

        /// <summary>
        /// This prefix has only two slots, and neither belongs to a work/leisure pair.
        /// </summary>
        public static cWaypointData rCoulstell_Vennbel;
        public static cWaypointData rCoulstell_Flundy;


    public static cWaypointData rLorwyck_FeastMaker_GoToWork;
        public static cWaypointData rLorwyck_FeastMaker_DayOffLeisure;
        public static cWaypointData rLorwyck_RoyalFish_GoToWork;
        public static cWaypointData rLorwyck_RoyalFish_DayOffLeisure;
        public static cWaypointData rLorwyck_Flelsin_GoToWork;
        public static cWaypointData rLorwyck_Flelsin_DayOffLeisure;
        public static cWaypointData rLorwyck_Werline_GoToWork;
        public static cWaypointData rLorwyck_Werline_DayOffLeisure;
        public static cWaypointData rLorwyck_Onnagr_GoToWork;
        public static cWaypointData rLorwyck_Onnagr_DayOffLeisure;
        public static cWaypointData rLorwyck_Juntilf_GoToWork;
        public static cWaypointData rLorwyck_Juntilf_DayOffLeisure;
        public static cWaypointData rLorwyck_Drengal_GoToWork;
        public static cWaypointData rLorwyck_Drengal_DayOffLeisure;
        public static cWaypointData rLorwyck_Quen_GoToWork;
        public static cWaypointData rLorwyck_Quen_DayOffLeisure;
        public static cWaypointData rLorwyck_Lendry_GoToWork;
        public static cWaypointData rLorwyck_Lendry_DayOffLeisure;
        public static cWaypointData rLorwyck_Ilsul_GoToWork;
        public static cWaypointData rLorwyck_Ilsul_DayOffLeisure;
        public static cWaypointData rLorwyck_Yunrul;
        public static cWaypointData rLorwyck_Yenderh;
        public static cWaypointData rLorwyck_Relhin;
        public static cWaypointData rLorwyck_Fielsin;
        public static cWaypointData rLorwyck_Betrie;
        public static cWaypointData rLorwyck_Leatle;
        public static cWaypointData rLorwyck_Plonbun;
        public static cWaypointData rLorwyck_Nihj__NOTUSEDANYMORE;
        public static cWaypointData rLorwyck_Khennle;



    /// <summary>
    /// Stores this object in the inherited mInstance field, so creating a second instance replaces
    /// the one reachable through it.
    /// </summary>
    public DBWaypointTQ() { mInstance = this; }


    /// <summary>
    /// The order matters: the size is set first, the base routine then loads against that size, and
    /// the log reads mTotal only after loading has finished.
    /// </summary>
    public override void loadDatabase()
    {
        // The capacity is fixed here, so adding slots to this class may also mean raising this
        // number.
        setArraySize(120);
        completeLoadDatabase();
        // mTotal comes from the base class after completeLoadDatabase, so the logged count
        // reflects what that routine loaded rather than the 120 reserved.
        cUtil.log("Database Waypoint TQ loaded! Total=" + mTotal);
    }

    /// <summary>
    /// Builds a work route by forwarding to cr with a fixed argument set; the two optional
    /// callbacks pass through unchanged and stay null when they are omitted.
    /// </summary>
    public void cr_Work(int indexIn, int mapIndexIn, ref cWaypointData wpIn
    , cAction onComplete_ArrivedAtStart = null
    , cAction onComplete_ArrivedAtEnd = null
    )
    {
        // Differs from cr_Leis only in the sixth and eighth arguments (3 and 7 here, 4 and 8
        // there); the 0, the empty string, the 1 and the 6 are the same in both helpers. Changing
        // a value here changes it for every route built through cr_Work.
        cr(indexIn, mapIndexIn, ref wpIn, 0, "", 1, 3, 6, 7, onComplete_ArrivedAtStart, onComplete_ArrivedAtEnd);
    }

    /// <summary>
    /// Builds a leisure route in the same way as cr_Work, and wpIn is passed by ref so that cr can
    /// assign to the caller's static slot itself rather than to a copy.
    /// </summary>
    public void cr_Leis(int indexIn, int mapIndexIn, ref cWaypointData wpIn
        , cAction onComplete_ArrivedAtStart = null
        , cAction onComplete_ArrivedAtEnd = null
        )
    {
        // Same call as cr_Work except for 4 in place of 3 and 8 in place of 7.
        cr(indexIn, mapIndexIn, ref wpIn, 0, "", 1, 4, 6, 8, onComplete_ArrivedAtStart, onComplete_ArrivedAtEnd);
    }


}
