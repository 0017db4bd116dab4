/*
 * Holds the game's player-facing text as static fields, plus small static methods that build
 * messages from game objects such as abilities, actions, buffs, items, creatures, cards and locks.
 * Field initialisers run once, in declaration order, when the type is first used. Several of them
 * read earlier fields (CURRENCY, GUI_BUY, CARDGAME_NAME, BLOODSPAWNNAME), so moving a field above
 * one it reads would make it read null instead. Named entries with an optional description and a
 * coloured form are packed into cLanguageContainer objects by lang, and arrays of these are looked
 * up by integer index. Many builders return a window title through an out or ref parameter
 * alongside the message body. action_GetDescription calls itself on child actions to produce one
 * line per action in a chain.
 */
using UnityEngine;

/// <summary>
/// Class which contains all the language strings
/// </summary>
public class cLanguage
{
    //Global:
    public static string BLOODSPAWNNAME = "Bloodspawn";
    /// <summary>
    /// Coloured variant kept separately from BLOODSPAWNNAME. The plain name is the one concatenated
    /// into the respawn, dragon wing, portal and spawn-point texts further down.
    /// </summary>
    public static string BLOODSPAWNNAME_DARK = cTextCol.redDark("Dark Bloodspawn");

    //Global:
    public static cLanguageContainer CONTINENT_NAME = lang("Cedaltia", "", cTextCol.blue("Cedaltia"));
    public static cLanguageContainer CONTINENT_NAME_CASPARTIA = lang("Caspartia", "", cTextCol.blue("Caspartia"));

    /// <summary>
    /// Short stat labels stored with colour markup already applied, so callers can concatenate them
    /// without wrapping them again.
    /// </summary>
    public static string STAT_HP_SHORT = cTextCol.green("HP");
    public static string STAT_MP_SHORT = cTextCol.blue("MP");
    public static string STAT_SP_SHORT = cTextCol.pinkStamina("SP");

    /// <summary>
    /// Every member shown is static or const, so an instance of this class carries no state of its
    /// own.
    /// </summary>
    public cLanguage() { return; }

    /// <summary>
    /// Returns a cLanguageContainer that stores the name, the original name (in case of changes), and description.
    /// If the description is not supplied, it will get set to empty string when creating the container.
    /// </summary>
    public static cLanguageContainer lang(string nameIn, string descriptionIn = "", string nameWithColorIn = "")
    {
        // A new container is created on every call, so each table entry and each field below owns
        // its own instance rather than sharing one.
        cLanguageContainer cLanguageContainerIn = new cLanguageContainer();
        cLanguageContainerIn.mName = nameIn;
        // mName and mNameOriginal start out equal. Nothing in this method changes either field
        // afterwards.
        cLanguageContainerIn.mNameOriginal = nameIn;
        cLanguageContainerIn.mDescription = descriptionIn;
        // An empty coloured name falls back to the plain name. lang("Melee Combat") stores "Melee
        // Combat" in both fields, while lang("Fire", "", orange("Fire")) keeps the marked-up form.
        // Passing "" explicitly, as the extra Ring entries do, behaves the same as omitting the
        // argument. A null third argument is not equal to "", so it would be stored as null.
        cLanguageContainerIn.mNameWithColor = nameWithColorIn != "" ? nameWithColorIn : nameIn;

        return cLanguageContainerIn;
    }

    /// <summary>
    /// Plain labels with no colour markup. Callers either show them as they are or append values to
    /// them.
    /// </summary>
    public static string ERROR = "Error";
    public static string DEAD = "Dead";
    /// <summary>
    /// GUI_SHOP_CURRENCY_YOURS reads this value while the static fields are being initialised, so
    /// this field must stay declared above it.
    /// </summary>
    public static string CURRENCY = "Gold";
    public static string GUI_EQUIP = "Equip";
    public static string GUI_EQUIPPED = "Equipped";
    public static string GUI_USE = "Use";
    public static string GUI_BUY = "Buy";
    public static string GUI_QUANTITY = "Quantity";
    public static string GUI_UNKNOWN = "Unknown";
    public static string GUI_ENTER_PLACE = "Enter";

    public static string GUI_POIMAP_FASTTRAVEL_TO = "Fast Travel";

    public static string GUI_BANK_TITLE = "Bank";

    /// <summary>
    /// Labels that end in ": " expect a value appended straight after them, for example "Level: "
    /// followed by the level number.
    /// </summary>
    public static string GUI_ATTRIBUTES_LEVEL = "Level: ";
    public static string GUI_ATTRIBUTES_POINTSTOSPEND = "Points to spend: ";

    public static string GUI_CREATURES_LEVEL = "Lvl: ";
    public static string GUI_CREATURES_NAME = "Name: ";
    public static string GUI_CREATURES_PARTYSIZE = "Party Size: ";
    public static string GUI_CREATURES_STORAGE = "Storage: ";

    public static string GUI_MAINMENU_CREATE_NEW_GAME = "Create New Game";
    public static string GUI_MAINMENU_DELETE_GAME = "Delete game data";
    public static string GUI_MAINMENU_ENTER_GAME = "Enter Game";
    /// <summary>
    /// These two save-slot labels end with two spaces rather than one, which sets the gap before
    /// the appended value.
    /// </summary>
    public static string GUI_MAINMENU_GAMESAVESLOT_LEVEL = "Level:  ";
    public static string GUI_MAINMENU_GAMESAVESLOT_TIME = "Time:  ";

    public static string GUI_MESSAGE_TITLE_ERROR = "Error";
    public static string GUI_MESSAGE_TITLE_SUCCESS = "Success";
    public static string GUI_MESSAGE_TITLE_FAILED = "Failed";
    public static string GUI_MESSAGE_TITLE_INFO = "Information";
    public static string GUI_MESSAGE_YES_NO_YESBUTTONTITLE = "Confirm";
    public static string GUI_MESSAGE_YES_NO_NOBUTTONTITLE = "Cancel";
    public static string GUI_MESSAGE_OK_YESBUTTONTITLE = "OK";

    public static string GUI_MESSAGE_EXIT_GAME_PLAYER_MAIN = "Exit Game";
    /// <summary>
    /// The "\n" splits the button caption across two lines.
    /// </summary>
    public static string GUI_MESSAGE_EXIT_GAME_PLAYER_2 = "Player 2\nLeave Game";

    /// <summary>
    /// The prompt body and its title are separate fields, so the dialog code pairs them itself.
    /// </summary>
    public static string GUI_MESSAGE_PLAYER_2_LEAVE_GAME_PROMPT = "Are you sure you wish to remove Player 2 from the current game?\nYour player data will be saved.";
    public static string GUI_MESSAGE_PLAYER_2_LEAVE_GAME_PROMPT_TITLE = "Player 2 Leave Game";

    public static string GUI_MESSAGE_EXIT_APPLICATION_TITLE = "Exit";
    public static string GUI_MESSAGE_EXIT_APPLICATION = "Are you sure you want to exit the game?";
    public static string GUI_MESSAGE_EXIT_TO_MAINMENU_TITLE = "Exit";
    public static string GUI_MESSAGE_EXIT_TO_MAINMENU_PROMPT = "Are you sure you want to exit the game?";

    public static string GUI_MESSAGE_DELETEGAME_TITLE = "Warning";
    public static string GUI_MESSAGE_DELETEGAME = "Are you sure you want to permanently delete this game save data?";

    /// <summary>
    /// Returns the question body and sets the dialog title through the out parameter. Callers need
    /// both values from this single call.
    /// </summary>
    public static string GUI_MESSAGE_FORCEKILL(out string title)
    {
        title = "Respawn";
        // BLOODSPAWNNAME is read at call time, so the question uses the plain name without colour.
        return "Are you sure you want to die and return to your " + BLOODSPAWNNAME + "?";
    }

    public static string GUI_CORRUPTDATA_GAMESAVESLOTMESSAGE = "Corrupt save data";
    public static string GUI_CORRUPTDATA_REQUESTDELETE = "Game save data is corrupt. Delete this and overwrite with a new game?";

    public static string GUI_CRAFT_COLLECT_HELP = "Complete! Collect your items!";
    public static string GUI_CRAFT_COLLECT = "Collect";
    public static string GUI_CRAFT_NOTENOUGHINGREDIENTS = "Not enough ingredients!";

    public static string GUI_CREATUREPARTYWINDOW_PAGETITLE_CURRENTPARTY = "Creature Party";
    public static string GUI_CREATUREPARTYWINDOW_PAGETITLE_CREATURESTORAGE = "Creature Storage";

    public static string GUI_INTERACTION_RIDE_MOUNT = "Ride ";
    public static string GUI_INTERACTION_ENTITY_CAPTURE = "Capture ";
    public static string GUI_INTERACTION_TALKTO_ENTITY = "Talk to ";
    public static string GUI_INTERACTION_TALK_ONLY = "Talk";
    public static string GUI_PAGE = "Page: ";

    /// <summary>
    /// Unlike the static string fields around them, these are const. Their values are fixed at
    /// compile time and copied into every place that uses them, so they cannot be reassigned while
    /// the game runs.
    /// </summary>
    public const string PLAYERMENU_TITLES_ABILITIES = "Abilities";
    public const string PLAYERMENU_TITLES_ATTRIBUTES = "Attributes";
    public const string PLAYERMENU_TITLES_EQUIPMENT = "Equipment";
    public const string PLAYERMENU_TITLES_SKILLS = "Skills";
    public const string PLAYERMENU_TITLES_REWARDS = "Rewards";
    public const string PLAYERMENU_TITLES_APPEARANCE = "Appearance";
    public const string PLAYERMENU_TITLES_QUEST_ITEMS = "Quest items";
    public const string PLAYERMENU_TITLES_CREATURE_PARTY = "Creature party";
    public const string PLAYERMENU_TITLES_ACHIEVEMENTS = "Goals";
    public const string PLAYERMENU_TITLES_ENCHANTING = "Enchanting";
    public const string PLAYERMENU_TITLES_COMPANION_SWITCH = "Switch";
    public const string PLAYERMENU_TITLES_COMPANION_INSTRUCT_WAIT = "Wait here";
    public const string PLAYERMENU_TITLES_COMPANION_INSTRUCT_FOLLOW = "Follow me";
    public const string PLAYERMENU_TITLES_CARDS = "Cards";
    public const string PLAYERMENU_TITLES_INVENTORY = "Inventory";
    public const string PLAYERMENU_TITLES_STATUS = "Status";
    public const string PLAYERMENU_TITLES_QUEST_LOG = "Quest log";

    public static string GUI_PLAYERCREATE_SUBMIT_BUTTON = "Continue";
    /// <summary>
    /// Builds the ability feedback line. isRanged chooses between the "Sneak attack" and "Backstab"
    /// wording, and both are gold.
    /// </summary>
    public static string ABILITY_STEALTH_BACKSTAB_SUCCESS(bool isRanged, float multIn)
    {
        // The multiplier is cut to two decimals by multiplying by 100, casting to int and dividing
        // back. For example, 1.2378 becomes 123, then 1.23, giving "Backstab success! 1.23x damage
        // multiplier!". The cast truncates toward zero rather than rounding.
        return (isRanged ? cTextCol.gold("Sneak attack success! " + ((int)(multIn * 100f) / 100f) + "x damage multiplier!") : cTextCol.gold("Backstab success! " + ((int)(multIn * 100f) / 100f) + "x damage multiplier!"));
    }

    public static string ABILITY_STEALTH_BACKSTAB_FAILED(bool isRanged)
    {
        // Failure uses red instead of gold, with the same choice of wording by isRanged.
        return (isRanged ? cTextCol.red("Sneak attack failed!") : cTextCol.red("Backstab failed!"));
    }

    public static string GUI_PLAYERCREATE_ENTER_CHARACTER_NAME = "Enter your character name:";
    public static string GUI_PLAYERCREATE_ENTER_CHARACTER_NAME_TITLE = "Character name";
    public static string GUI_PLAYERCREATE_NAME_DISPLAY = "Name: ";
    public static string GUI_PLAYERCREATE_ERROR_CANNOT_CREATE_CHARACTER = "Cannot create character!";
    public static string GUI_PLAYERCREATE_ERROR_PLEASE_ENTER_A_NAME = "Please enter a name";
    /// <summary>
    /// The minimum length 2 is joined into the text when the field is initialised, producing
    /// "Minimum length is 2 letters".
    /// </summary>
    public static string GUI_PLAYERCREATE_ERROR_NAME_TOO_SHORT = "Your character name is too short!\nMinimum length is " + 2 + " letters";
    public static string GUI_PLAYERCREATE_ERROR_CHARACTER_NAME_ALREADY_EXISTS = "You already created a character with this same name!\nPlease choose a different name";

    public static string GUI_MINIMAP_PROSPERITY = "Prosperity";
    public static string GUI_MINIMAP_COMPLETE = "Complete";

    /// <summary>
    /// Copies GUI_BUY's reference during initialisation. Assigning a new string to GUI_BUY later
    /// does not change this field.
    /// </summary>
    public static string GUI_SHOP_BUY = GUI_BUY;
    public static string GUI_SHOP_SELL = "Sell";
    public static string GUI_SHOP_ITEMISLOCKED = cTextCol.red("Shop item is locked!");
    public static string GUI_SHOP_ITEMISLOCKED_LONG = "You cannot purchase this item!\n\nThe item is locked!";
    public static string GUI_SHOP_CURRENCY_TOTAL = "Total:";
    /// <summary>
    /// Built from CURRENCY during initialisation, giving "Your Gold:".
    /// </summary>
    public static string GUI_SHOP_CURRENCY_YOURS = "Your " + CURRENCY + ":";
    public static string GUI_SHOP_EACH = "each";
    public static string GUI_SHOP_SELL_CANNOTSELLEQUIPPED = "You cannot sell equipped items! Please un-equip it first";
    public static string GUI_SHOP_SELL_CANNOTSELLQUESTITEMS = "You cannot sell quest items!";
    public static string GUI_SHOP_SELL_CANNOTAFFORD = "You cannot afford this item!";
    /// <summary>
    /// The price is turned into text by concatenating it with an empty string and is shown in gold
    /// on the line after the label.
    /// </summary>
    public static string GUI_SHOP_SELLPRICE_SMARTBOX(int priceIn)
    {
        return "Shop sell price:\n" + cTextCol.gold("" + priceIn);
    }

    public static string GUI_CANNOTTRANSFERQUESTITEMS = "You cannot transfer quest items!";

    public static string ABILITY_COOLDOWN = "Cooldown";
    public static string ABILITY_COST = "Cost";
    public static string ABILITY_LOCKED = "Locked!";
    public static string ABILITY_ACTIVE = "Active";
    public static string ABILITY_GAINED_SHORT(int amountIn)
    {
        // Any amount of 1 or less, including 0 and negative values, gets the singular sentence. A
        // value of 3 gives "You have found x3 Ability Coins!".
        if (amountIn <= 1)
        {
            return "You have found an Ability Coin!";
        }
        else
        {
            return "You have found x" + amountIn + " Ability Coins!";
        }
    }

    public static string ABILITY_LOCK_CHECKING__YOU_CAN_UNLOCK_THIS = "You can unlock this!";
    public static string ABILITY_LOCK_CANNOT_UNLOCK = "Cannot unlock ability!";
    /// <summary>
    /// parent is dereferenced straight away to read its coloured name, so callers must pass the
    /// required parent ability itself.
    /// </summary>
    public static string ABILITY_LOCK_CHECKING_ERROR__UNLOCK_PARENT_FIRST(cAbilityData parent)
    {
        return "Unlock " + parent.getName_WithColor() + " first!";
    }
    public static string ABILITY_LOCK_CHECKING_ERROR__NOT_ENOUGH_POINTS = "Not enough Ability Coins!";

    /// <summary>
    /// Message shown when a passive ability is activated, naming it in its coloured form.
    /// </summary>
    public static string ABILITY_CANTUSE_ITSPASSIVE(cAbilityData ab)
    {
        return "Cannot use ability!\n\n" + ab.getName_WithColor() + " is a passive ability and the effects are already permanently applied to your character.";
    }
    /// <summary>
    /// The short version is one red sentence built with the plain name. The long version has no
    /// outer colour and uses the coloured name together with the mana cost, which is truncated to
    /// an int.
    /// </summary>
    public static string ABILITY_CANTUSE_INPUT_IS_BUSY(cAbilityData ab, bool shortVersion)
    {
        return (shortVersion ? cTextCol.red("You cannot use " + ab.getName() + " at the moment.") : "You cannot use " + (int)ab.mCost_Mana + " MP to use " + ab.getName_WithColor() + " at the moment.");
    }
    /// <summary>
    /// The remaining time is read from the player's cooldown array at the ability's database index,
    /// so that index must be inside the array.
    /// </summary>
    public static string ABILITY_CANTUSE_COOLDOWNNOTREADY(cPlayerData p, cAbilityData ab, bool shortVersion)
    {
        // Above one second, whole seconds are shown, so 4.7 becomes "4s". At one second or less,
        // the time is truncated to two decimals, so 0.456 becomes "0.45s".
        if (p.mAbilityCooldown_TimeLeft[ab.mIndexInDatabase] > 1)
        {
            return (shortVersion ? cTextCol.red("You must wait " + (int)(p.mAbilityCooldown_TimeLeft[ab.mIndexInDatabase]) + "s before using " + ab.getName_WithColor() + ".") : "Cannot use ability!\n\nYou must wait " + (int)(p.mAbilityCooldown_TimeLeft[ab.mIndexInDatabase]) + "seconds before using " + ab.getName_WithColor() + ".");
        }
        else
        {
            return (shortVersion ? cTextCol.red("You must wait " + ((int)(p.mAbilityCooldown_TimeLeft[ab.mIndexInDatabase] * 100f) / 100f) + "s before using " + ab.getName_WithColor() + ".") : "Cannot use ability!\n\nYou must wait " + ((int)(p.mAbilityCooldown_TimeLeft[ab.mIndexInDatabase] * 100f) / 100f) + "seconds before using " + ab.getName_WithColor() + ".");
        }
    }
    /// <summary>
    /// The mana cost is truncated to an int, so a cost of 12.9 is shown as 12 MP.
    /// </summary>
    public static string ABILITY_CANTUSE_NOTENOUGHMP(cAbilityData ab, bool shortVersion)
    {
        return (shortVersion ? cTextCol.red("You need " + (int)ab.mCost_Mana + " MP to use " + ab.getName() + ".") : "Cannot use ability!\n\nYou dont have enough MP! You need " + (int)ab.mCost_Mana + " MP to use " + ab.getName_WithColor() + ".");
    }
    /// <summary>
    /// Same short and long split as the other can't-use messages: short is red with the plain name,
    /// long uses the coloured name.
    /// </summary>
    public static string ABILITY_CANTUSE_ON_MOUNT(cAbilityData ab, bool shortVersion)
    {
        return (shortVersion ? cTextCol.red("You cannot use " + ab.getName() + " whilst riding a mount.") : "You cannot use " + ab.getName_WithColor() + " whilst riding a mount.");
    }
    /// <summary>
    /// Message for when the status an ability would apply cannot be added.
    /// </summary>
    public static string ABILITY_CANTUSE_ALREADY_HAS_STATUS(cAbilityData ab, bool shortVersion)
    {
        return (shortVersion ? cTextCol.red("Cannot add status from " + ab.getName() + ".") : "Cannot add status from " + ab.getName_WithColor() + ".");
    }
    /// <summary>
    /// The short form does not name the ability. Only the long form includes its coloured name.
    /// </summary>
    public static string ABILITY_CANTUSE_NO_TARGET(cAbilityData ab, bool shortVersion)
    {
        return (shortVersion ? cTextCol.red("No target found!") : "Cannot perform " + ab.getName_WithColor() + " - No target found!");
    }
    /// <summary>
    /// Generic refusal, following the same short and long pattern as the other can't-use messages.
    /// </summary>
    public static string ABILITY_CANTUSE_CANT_DO_ACTION(cAbilityData ab, bool shortVersion)
    {
        return (shortVersion ? cTextCol.red("Cannot perform " + ab.getName() + " at the moment.") : "Cannot perform " + ab.getName_WithColor() + " at the moment.");
    }
    /// <summary>
    /// Stamina counterpart of the MP message. It reads mCost_Stamina and truncates it to an int in
    /// the same way.
    /// </summary>
    public static string ABILITY_CANTUSE_NOTENOUGHSP(cAbilityData ab, bool shortVersion)
    {
        return (shortVersion ? cTextCol.red("You need " + (int)ab.mCost_Stamina + " SP to use " + ab.getName() + ".") : "Cannot use ability!\n\nYou dont have enough SP! You need " + (int)ab.mCost_Stamina + " SP to use " + ab.getName_WithColor() + ".");
    }

    /// <summary>
    /// Message for binding a passive ability, with a "Cannot bind" heading.
    /// </summary>
    public static string ABILITY_CANTBIND_ITSPASSIVE(cAbilityData ab)
    {
        return "Cannot bind ability!\n\n" + ab.getName_WithColor() + " is a passive ability and the effects are already permanently applied to your character.";
    }
    /// <summary>
    /// Message for binding an ability that has not been unlocked yet.
    /// </summary>
    public static string ABILITY_CANTBIND_ITSLOCKED(cAbilityData ab)
    {
        return "Cannot bind ability/spell!\n\n" + ab.getName_WithColor() + " is locked, try to unlock this first";
    }

    /// <summary>
    /// Sets the dialog title through ref and builds the confirmation text. The required coins come
    /// from ab.getAbilityCoinsRequired(), the player's coins come from playerCoinsIn, and both
    /// numbers are shown in blue.
    /// </summary>
    public static string ability_RequestUnlockMessage(cAbilityData ab, int playerCoinsIn, ref string titleIn)
    {
        titleIn = "Unlock Ability";
        return "Unlock " + ab.getName_WithColor() + " for " + cTextCol.blue(ab.getAbilityCoinsRequired().ToString()) + " Ability Coins?\n\nAbility Coins available: " + cTextCol.blue(playerCoinsIn.ToString());
    }

    public static void ability_CastType(cAbilityTargetingData t, out string stringIn, out string title)
    {
        title = "Cast type";
        if (t != null)
        {
            stringIn = null;
        }
        else
        {
            stringIn = null;
        }
    }

    /// <summary>
    /// Convenience overload. It passes ACTION_EMPTYSTRING by ref, so status actions described this
    /// way leave out the probability line.
    /// </summary>
    public static string action_GetDescription(cAction a, bool isReward = false)
    {
        return action_GetDescription(a, ref ACTION_EMPTYSTRING, isReward);
    }
    /// <summary>
    /// Kept as a static field so it can be passed by ref. Its value is "", which makes the
    /// chance-string test in action_GetDescription skip the probability line.
    /// </summary>
    static string ACTION_EMPTYSTRING = "";
    /// <summary>
    /// Chooses the wording from a.mActionIndex. mCustomFloat1, mCustomInt1 and mCustomInt2 carry
    /// the amount, index or count, depending on the case. For the HP, MP and status cases, a
    /// non-null mChildAction is described by a recursive call and added after a newline, so a chain
    /// of actions becomes a multi-line block.
    /// </summary>
    public static string action_GetDescription(cAction a, ref string chanceStringIn, bool isReward = false)
    {
        // A null action returns "". This also ends the recursion when there is no child action.
        if (a == null) return "";

        switch (a.mActionIndex)
        {
            case cActionManager.GAME_HPMOD:
                {
                    // A positive amount is shown in green with a "+" added. Zero or a negative
                    // amount is shown in red and keeps its own sign. For example, 25.9 gives "+25
                    // HP", -10 gives "-10 HP" and 0 gives a red "0 HP".
                    if (a.mCustomFloat1 > 0f)
                    {
                        return cTextCol.green("+" + (int)a.mCustomFloat1) + " HP" + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                    }
                    else
                    {
                        return cTextCol.red("" + (int)a.mCustomFloat1) + " HP" + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                    }
                }
            case cActionManager.GAME_HPMOD_PERCENT:
                {
                    if (a.mCustomFloat1 > 0f)
                    {
                        // Percent amounts are stored as fractions and multiplied by 100 before
                        // truncating. For example, 0.25 gives "+25% HP" and -0.1 gives "-10% HP".
                        return cTextCol.green("+" + (int)(a.mCustomFloat1 * 100f)) + "% HP" + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                    }
                    else
                    {
                        return cTextCol.red("" + (int)(a.mCustomFloat1 * 100f)) + "% HP" + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                    }
                }
            case cActionManager.GAME_MPMOD:
                {
                    if (a.mCustomFloat1 > 0f)
                    {
                        // MP gains are shown in blue rather than green. Losses are red, the same
                        // as for HP.
                        return cTextCol.blue("+" + (int)a.mCustomFloat1) + " MP" + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                    }
                    else
                    {
                        return cTextCol.red("" + (int)a.mCustomFloat1) + " MP" + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                    }
                }
            case cActionManager.GAME_MPMOD_PERCENT:
                {
                    if (a.mCustomFloat1 > 0f)
                    {
                        return cTextCol.blue("+" + (int)(a.mCustomFloat1 * 100f)) + "% MP" + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                    }
                    else
                    {
                        return cTextCol.red("" + (int)(a.mCustomFloat1 * 100f)) + "% MP" + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                    }
                }
            case cActionManager.GAME_EXPERIENCE_GIVE:
                // Experience is cast to int and formatted by cUtil.intToFormattedString. No child
                // action is appended in this case.
                return cTextCol.gold(cUtil.intToFormattedString((int)a.mCustomFloat1) + " Experience points");
            case cActionManager.GAME_SKILL_EXPERIENCE_GIVE:

                // mCustomInt1 is a skill index, resolved with DBSkill.getNameSafe. For a reward
                // display, the skill name goes on its own line below the amount. Otherwise
                // everything stays on one line.
                if (isReward)
                {
                    return cUtil.intToFormattedString((int)a.mCustomFloat1) + "\n" + DBSkill.getNameSafe(a.mCustomInt1) + " Experience points";
                }
                else
                {
                    return cUtil.intToFormattedString((int)a.mCustomFloat1) + " " + DBSkill.getNameSafe(a.mCustomInt1) + " Experience points";
                }

            case cActionManager.GAME_STATUS_GIVE:
                {
                    // mCustomInt1 is a status index. If DBStatus.getSafe finds no status,
                    // placeholder text is returned, but the child chain is still described.
                    cStatusData sd = DBStatus.getSafe(a.mCustomInt1);
                    if (sd == null)
                    {
                        return "NULL STATUS!" + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                    }
                    else
                    {
                        // A non-empty chance string adds a probability line. With
                        // BUFF_CHANCESTRING_ONHIT and mProbability_ 0.15, the line reads "15%
                        // Chance on hit". mCustomFloat1 0.5 then gives "50% Effectiveness".
                        if (chanceStringIn != "")
                        {
                            return "Give status:\n" + sd.mLanguage.getName_WithColor() + "\n" + (int)(a.mProbability_ * 100f) + "% " + chanceStringIn + "\n" + (int)(a.mCustomFloat1 * 100f) + "% Effectiveness" + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                        }
                        else
                        {
                            return "Give status:\n" + sd.mLanguage.getName_WithColor() + "\n" + (int)(a.mCustomFloat1 * 100f) + "% Effectiveness" + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                        }
                    }
                }
            case cActionManager.GAME_STATUS_REMOVE:
                {
                    cStatusData sd = DBStatus.getSafe(a.mCustomInt1);
                    if (sd == null)
                    {
                        return "NULL STATUS!" + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                    }
                    else
                    {
                        // Cure actions show only the status name, with no effectiveness or
                        // probability line.
                        return "Cure status:\n" + sd.mLanguage.getName_WithColor() + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                    }
                }

            case cActionManager.GAME_CREATURE_ATTRIBUTEBOOST:
                {
                    // mCustomInt1 indexes the five-entry attribute array directly, so it must be
                    // between 0 and 4. Any other value raises IndexOutOfRangeException.
                    return "Give +1 " + ATTRIBUTE_NAME_LONG_COL_QUOTES[a.mCustomInt1] + " to a creature";
                }
            case cActionManager.GAME_CREATURE_MORPHSTONE_REQUESTUSEITEM:
                {
                    return "Morph a creature back to level 1, retaining some of their stats. Multiple morphs make a creature stronger every time.";
                }
            case cActionManager.GAME_DRAGONWING:
                {
                    return cTextCol.gold("Teleport back to your " + BLOODSPAWNNAME);
                }
            case cActionManager.GAME_CRYSTALBEAN_LABELONLY:
                {
                    return cTextCol.gold("Upon death, you can use one of these special beans to respawn at your current location!");
                }
            case cActionManager.GAME_PORTAL_CREATEPERSONAL:
                {
                    return "Create a portal back to your " + BLOODSPAWNNAME + ", also allowing you to return back to your current position.";
                }
            case cActionManager.GAME_ATTRIBUTE_GIVE:
                {
                    // mCustomInt2 is the number of points and mCustomInt1 is the attribute index.
                    // For example, 2 and 0 give "Receive x2 Strength attribute point", with the
                    // attribute name coloured.
                    return "Receive x" + a.mCustomInt2 + " " + ATTRIBUTE_NAME_LONG_COL[a.mCustomInt1] + " attribute point";
                }

            case cActionManager.GAME_REQUEST_LITERATURE:
                return "Read";
            default:
                // An action index with no case here produces diagnostic text containing the number
                // instead of throwing.
                return "Action " + a.mActionIndex + " NOT DEF";
        }
    }

    /// <summary>
    /// Recipe form of an action description. Only status-giving actions have their own wording;
    /// every other action index returns the diagnostic text.
    /// </summary>
    public static string action_GetDescription_AsRecipe(cAction a, ref string chanceStringIn)
    {
        if (a == null) return "";

        switch (a.mActionIndex)
        {
            case cActionManager.GAME_STATUS_GIVE:
                {
                    cStatusData sd = DBStatus.getSafe(a.mCustomInt1);
                    if (sd == null)
                    {
                        // When the status is missing, any child actions are described with the
                        // full action_GetDescription, not the recipe form.
                        return "NULL STATUS!" + (a.mChildAction != null ? "\n" + action_GetDescription(a.mChildAction, ref chanceStringIn) : "");
                    }
                    else
                    {
                        // Both branches show only the coloured status name, with no probability or
                        // effectiveness. The chance string affects only whether "hit" is
                        // capitalised.
                        if (chanceStringIn != "")
                        {
                            return "On hit: " + sd.mLanguage.getName_WithColor();
                        }
                        else
                        {
                            return "On Hit: " + sd.mLanguage.getName_WithColor();
                        }
                    }
                }
            default:
                return "Action " + a.mActionIndex + " NOT DEF";
        }
    }

    /// <summary>
    /// The attribute arrays run in parallel in the order Str, Dex, End, Int, Wis. Each attribute
    /// index used by the methods here must therefore be between 0 and 4.
    /// </summary>
    public static string[] ATTRIBUTE_NAME_SHORT = new string[] { "Str", "Dex", "End", "Int", "Wis" };
    public static string[] ATTRIBUTE_NAME_LONG_NOCOL = new string[] { "Strength", "Dexterity", "Endurance", "Intelligence", "Wisdom" };
    public static string[] ATTRIBUTE_NAME_LONG_COL = new string[] { cTextCol.attribute_Str("Strength"), cTextCol.attribute_Dex("Dexterity"), cTextCol.attribute_End("Endurance"), cTextCol.attribute_Itl("Intelligence"), cTextCol.attribute_Wis("Wisdom") };
    public static string[] ATTRIBUTE_NAME_LONG_COL_QUOTES = new string[] { cTextCol.attribute_Str("'Strength'"), cTextCol.attribute_Dex("'Dexterity'"), cTextCol.attribute_End("'Endurance'"), cTextCol.attribute_Itl("'Intelligence'"), cTextCol.attribute_Wis("'Wisdom'") };
    /// <summary>
    /// Descriptions with colour markup inserted for the stat words. They share the same five-entry
    /// order as the name arrays.
    /// </summary>
    public static string[] ATTRIBUTE_DESCRIPTION = new string[] { "Increases your physical attack damage with most melee weapons and contributes to a small amount of maximum " + cTextCol.green("Health") + ".", "Increases your physical attack damage with daggers, bows and crossbows, increases movement speed, and governs the " + cTextCol.pinkStamina("Stealth") + " ability.", "Largely increases your maximum " + cTextCol.green("Health") + " and maximum Stamina.", "Increases your magical attack damage and restoration spell potency.", "Largely increases your maximum " + cTextCol.blue("Mana") + " and increases attack with magical staves." };
    /// <summary>
    /// The Endurance entry at index 2 is null, so callers must check for null before showing or
    /// joining this second line.
    /// </summary>
    public static string[] ATTRIBUTE_DESCRIPTION_PART2_CANBENULL = new string[] { "Allows you to equip higher-level large " + cTextCol.green("Melee Weapons") + ".", "Allows you to equip higher-level " + cTextCol.gold("Daggers") + ", " + cTextCol.gold("Bows") + " and " + cTextCol.gold("Crossbows") + ".", null, "Also increases effectiveness of " + cTextCol.gold("Crafting") + ".", "Allows you to equip higher-level " + cTextCol.gold("Magical Staves") + "." };

    /// <summary>
    /// Six category names with no description or coloured form, so each container's coloured name
    /// equals its plain name.
    /// </summary>
    public static cLanguageContainer[] SKILL_TYPE_LANGUAGE = new cLanguageContainer[]
    {
        lang("Melee Combat"),
        lang("Ranged Combat"),
        lang("Magic Combat"),
        lang("Defensive"),
        lang("Crafting"),
        lang("Misc")
    };

    public static cLanguageContainer[] SKILL_LANGUAGE =
    {
        //MELEE COMBAT:
        /*0*/
        lang("Melee","The " + cTextCol.skillName("'Melee'") + " skill increases your physical damage when attacking with melee weapons, such as Long Swords.\n\nYou can gain experience for this skill by attacking with melee weapons."),
        lang("Long Sword","The " + cTextCol.skillName("'Long Sword'") + " skill increases your physical damage when attacking with Long Sword type weapons.\n\nYou can gain experience for this skill by attacking with Long Swords."),
        lang("Great Sword","The " + cTextCol.skillName("'Great Sword'") + " skill increases your physical damage when attacking with Great Sword type weapons.\n\nYou can gain experience for this skill by attacking with Great Swords."),
        lang("Axe","The " + cTextCol.skillName("'Axe'") + " skill increases your physical damage when attacking with Axe type weapons.\n\nYou can gain experience for this skill by attacking with Axes."),
        lang("Great Axe","The " + cTextCol.skillName("'Great Axe'") + " skill increases your physical damage when attacking with Great Axe type weapons.\n\nYou can gain experience for this skill by attacking with Great Axes."),
        lang("Pole Arm","The " + cTextCol.skillName("'Pole Arm'") + " skill increases your physical damage when attacking with Pole Arm type weapons.\n\nYou can gain experience for this skill by attacking with Pole Arms."),
        lang("Blunt","The " + cTextCol.skillName("'Blunt'") + " skill increases your physical damage when attacking with Blunt type weapons.\n\nYou can gain experience for this skill by attacking with Blunts."),
        lang("Great Blunt","The " + cTextCol.skillName("'Great Blunt'") + " skill increases your physical damage when attacking with Great Blunt type weapons.\n\nYou can gain experience for this skill by attacking with Great Blunts."),
        lang("Dagger","The " + cTextCol.skillName("'Dagger'") + " skill increases your physical damage when attacking with Dagger type weapons.\n\nYou can gain experience for this skill by attacking with Daggers."),


        //RANGED COMBAT:
        /*9*/
        lang("Marksmanship","The " + cTextCol.skillName("'Marksmanship'") + " skill increases your physical damage when attacking with ranged weapons, such as Bows.\n\nYou can gain experience for this skill by attacking with ranged weapons."),
        lang("Bow","The " + cTextCol.skillName("'Bow'") + " skill increases your physical damage when attacking with Bow type weapons.\n\nYou can gain experience for this skill by attacking with Bows."),
        lang("Crossbow","The " + cTextCol.skillName("'Crossbow'") + " skill increases your physical damage when attacking with Crossbow type weapons.\n\nYou can gain experience for this skill by attacking with Crossbows."),


        //MAGICAL COMBAT:
        /*12*/
        lang("Magical Staff","The " + cTextCol.skillName("'Magical Staff'") + " skill increases your magic damage when attacking with Magical Stave type weapons.\n\nYou can gain experience for this skill by attacking with Magical Staves."),
        lang("Magic Restoration","The " + cTextCol.skillName("'Magic Restoration'") + " skill increases the potency of magic healing spells.\n\nYou can gain experience for this skill by using healing spells."),
        lang("Magic Destruction","The " + cTextCol.skillName("'Magic Destruction'") + " skill increases your magic damage when attacking with offensive magic spells.\n\nYou can gain experience for this skill by attacking with offensive magic spells."),
        lang("Fire Magic","The " + cTextCol.skillName("'Fire Magic'") + " skill increases the potency of your Fire spells.\n\nYou can gain experience for this skill by using Fire spells."),
        lang("Ice Magic","The " + cTextCol.skillName("'Ice Magic'") + " skill increases the potency of your Ice spells.\n\nYou can gain experience for this skill by using Ice spells."),
        lang("Earth Magic","The " + cTextCol.skillName("'Earth Magic'") + " skill increases the potency of your Earth spells.\n\nYou can gain experience for this skill by using Earth spells."),
        lang("Dark Magic","The " + cTextCol.skillName("'Dark Magic'") + " skill increases the potency of your Dark spells.\n\nYou can gain experience for this skill by using Dark spells."),
        lang("Light Magic","The " + cTextCol.skillName("'Light Magic'") + " skill increases the potency of your Light spells.\n\nYou can gain experience for this skill by using Light spells."),


        //DEFENCE:
        /*20*/
        lang("Agile Armour","The " + cTextCol.skillName("'Agile Armour'") + " skill increases your physical defence when wearing Agile Armour.\n\nYou can gain experience for this skill by taking physical damage whilst wearing Agile Armour."),
        lang("Heavy Armour","The " + cTextCol.skillName("'Heavy Armour'") + " skill increases your physical defence when wearing Heavy Armour.\n\nYou can gain experience for this skill by taking physical damage whilst wearing Heavy Armour."),
        lang("Magic Armour","The " + cTextCol.skillName("'Magic Armour'") + " skill increases your magic defence when wearing Magic Armour.\n\nYou can gain experience for this skill by taking magic damage whilst wearing Magic Armour."),
        lang("Melee Defence","The " + cTextCol.skillName("'Melee Defence'") + " skill increases your physical defence in general.\n\nYou can gain experience for this skill by taking physical damage."),
        lang("Magic Defence","The " + cTextCol.skillName("'Magic Defence'") + " skill increases your magic defence in general.\n\nYou can gain experience for this skill by taking magic damage."),


        //CRAFTING
        /*25*/
        lang("Cooking","The " + cTextCol.skillName("'Cooking'") + " skill increases your success rate and results when Cooking.\n\nYou can gain experience for this skill by Cooking."),
        lang("Fishing","The " + cTextCol.skillName("'Fishing'") + " skill increases your success rate and results when Fishing.\n\nYou can gain experience for this skill by Fishing."),
        lang("Mining","The " + cTextCol.skillName("'Mining'") + " skill increases your success rate and results when Mining.\n\nYou can gain experience for this skill by Mining."),
        lang("Smelting","The " + cTextCol.skillName("'Smelting'") + " skill increases your success rate and results when crafting ingots.\n\nYou can gain experience for this skill by crafting ingots."),
        lang("Jewel Smith","The " + cTextCol.skillName("'Jewel Smith'") + " skill increases your success rate and results when crafting Power Gems).\n\nYou can gain experience for this skill by crafting Power Gems."),
        lang("Weapon Smith","The " + cTextCol.skillName("'Weapon Smith'") + " skill increases your success rate and results when crafting weapons.\n\nYou can gain experience for this skill by crafting weapons."),
        lang("Armour Smith","The " + cTextCol.skillName("'Armour Smith'") + " skill increases your success rate and results when crafting armour.\n\nYou can gain experience for this skill by crafting armour."),
        lang("Magic Weaving","The " + cTextCol.skillName("'Magic Weaving'") + " skill increases your success rate and results when crafting magical armour.\n\nYou can gain experience for this skill by crafting magical armour."),
        lang("Alchemy","The " + cTextCol.skillName("'Alchemy'") + " skill increases your success rate and results when crafting potions.\n\nYou can gain experience for this skill by crafting potions."),


        //MISC
        /*34*/
        lang("Creature Capture","The " + cTextCol.skillName("'Creature Capture'") + " skill increases the success rate and amount of affection Creatures gain when they eat bait. It also increases the capture chance. You can gain experience for this skill by capturing Creatures."),
        lang("Creature Rearing","The " + cTextCol.skillName("'Creature Rearing'") + " skill increases the effectiveness of your Creatures.\n\nYou can gain experience for this skill by levelling up your Creatures."),
        lang("Stealth","The " + cTextCol.skillName("'Stealth'") + " skill increases your ability to remain hidden amongst enemies, and allows you to perform a Critical Hit.\n\nYou can gain experience for this skill by using the Stealth ability."),
        lang("Bartering","The " + cTextCol.skillName("'Bartering'") + " skill gets you better deals when buying or selling.\n\nYou can gain experience for this skill by buying or selling.")
    };
    public static string SKILL_JUST_THE_WORD_SKILL = "Skill";
    public static string SKILL_EXPERIENCE_GAINED = "Skill exp gained";

    public static string ATTRIBUTE_GAINED = "Attribute gained";

    public static string BUFF_UNIQUEBUFFS = "Unique";
    public static string BUFF_NEEDSIDENTIFYING = "Unidentified";
    /// <summary>
    /// Static and writable so it can be passed by ref into the action describers. Its non-empty
    /// value turns on the probability line for on-hit actions.
    /// </summary>
    public static string BUFF_CHANCESTRING_ONHIT = "Chance on hit";
    /// <summary>
    /// Short label for a buff type, used where a recipe lists what it grants. Element-based types
    /// look up their element label through element_GetSafe_WithColor, so a bad elementIndex gives
    /// "NO ELEMENT" instead of throwing.
    /// </summary>
    public static string buff_GetName_AsRecipe(int buffIndex, int elementIndex, cAction buffType_OnHitAction)
    {
        switch (buffIndex)
        {
            case cBuff.TYPE_MOVEMENT: return "Movement speed bonus";
            case cBuff.TYPE_HPMULT: return "Health bonus";
            case cBuff.TYPE_ELEMENTAL_MOD_ATTACK: return element_GetSafe_WithColor(elementIndex) + " attack +";
            case cBuff.TYPE_ELEMENTAL_MOD_DEFENCE: return element_GetSafe_WithColor(elementIndex) + " defence +";
            case cBuff.TYPE_ELEMENTAL_MULT_ATTACK: return element_GetSafe_WithColor(elementIndex) + " attack +%";
            case cBuff.TYPE_ELEMENTAL_MULT_DEFENCE: return element_GetSafe_WithColor(elementIndex) + " defence +%";
            case cBuff.TYPE_EXP_BOOST: return "Exp gain bonus";
            case cBuff.TYPE_SKILLEXP_BOOST: return "Skill exp gain bonus";
            // On-hit buffs delegate to the recipe form of the action describer. Without an action,
            // the fallback text reports the buff index.
            case cBuff.TYPE_WEAPON_ONHIT_ACTION: return buffType_OnHitAction != null ? action_GetDescription_AsRecipe(buffType_OnHitAction, ref BUFF_CHANCESTRING_ONHIT) : "Action " + buffIndex + " NOT DEF";
            case cBuff.TYPE_SPELL_ATTACK_UP: return "Spell attack bonus";
            case cBuff.TYPE_CRAFT_CHANCE_BUFF: return "Crafting bonus";
            case cBuff.TYPE_KILLFRIENDLYNPC: return "Shadow Kill";

            default: return "Action " + buffIndex + " NOT DEF";
        }
    }

    /// <summary>
    /// Describes an actual buff instance. Multiplier types store fractions in mAmount, which are
    /// multiplied by 100 and passed to cUtil.floatToString2DP, so 0.125 is passed in as 12.5.
    /// </summary>
    public static string buff_GetDescription(cBuff b)
    {
        if (b == null) return "";

        switch (b.mType)
        {
            // Movement speed is the only percentage here shown without a leading "+".
            case cBuff.TYPE_MOVEMENT: return "Movement speed: " + cUtil.floatToString2DP(b.mAmount * 100f) + "%";
            case cBuff.TYPE_HPMULT: return "Health: +" + cUtil.floatToString2DP(b.mAmount * 100f) + "%";
            // Flat elemental modifiers are truncated to int rather than shown as a percentage, so
            // 14.8 is shown as 14.
            case cBuff.TYPE_ELEMENTAL_MOD_ATTACK: return element_GetSafe_WithColor(b.mCustomInt1) + " attack: " + (int)b.mAmount;
            case cBuff.TYPE_ELEMENTAL_MOD_DEFENCE: return element_GetSafe_WithColor(b.mCustomInt1) + " defence: " + (int)b.mAmount;
            case cBuff.TYPE_ELEMENTAL_MULT_ATTACK: return element_GetSafe_WithColor(b.mCustomInt1) + " attack: +" + cUtil.floatToString2DP(b.mAmount * 100f) + "%";
            case cBuff.TYPE_ELEMENTAL_MULT_DEFENCE: return element_GetSafe_WithColor(b.mCustomInt1) + " defence: +" + cUtil.floatToString2DP(b.mAmount * 100f) + "%";
            case cBuff.TYPE_EXP_BOOST: return cTextCol.gold("Exp Gain") + " +" + cUtil.floatToString2DP(b.mAmount * 100f) + "%";
            case cBuff.TYPE_SKILLEXP_BOOST: return cTextCol.skillName("Skill Exp Gain") + " +" + cUtil.floatToString2DP(b.mAmount * 100f) + "%";
            // Unlike the recipe form, this uses the full action description with the on-hit chance
            // string, so the probability and effectiveness lines appear.
            case cBuff.TYPE_WEAPON_ONHIT_ACTION: return b.mActionOnHit != null ? action_GetDescription(b.mActionOnHit, ref BUFF_CHANCESTRING_ONHIT) : "Action " + b.mType + " NOT DEF";
            case cBuff.TYPE_SPELL_ATTACK_UP: return "Spell attack +" + cUtil.floatToString2DP(b.mAmount * 100f) + "%";
            case cBuff.TYPE_CRAFT_CHANCE_BUFF: return "Craft success rate +" + cUtil.floatToString2DP(b.mAmount * 100f) + "%";
            case cBuff.TYPE_KILLFRIENDLYNPC: return "Allows you to hit friendly characters.";

            default: return "Action " + b.mType + " NOT DEF";
        }
    }

    /// <summary>
    /// The card game's name is a gold-coloured container. The fields just below read it during
    /// initialisation, so it must stay declared above them.
    /// </summary>
    public static cLanguageContainer CARDGAME_NAME = lang("Fyued", "", cTextCol.gold("Fyued"));
    public static string CARDGAME_PLAY_INTERACTION = "Play " + CARDGAME_NAME.getName_WithColor();
    public static string CARDGAME_CANNOT_PLAY2PLAYERMODE = "No second player detected!\n\nEnter 2 player mode to play " + CARDGAME_NAME.getName_WithColor() + " together.";

    /// <summary>
    /// The quit texts use the plain mName, while the play texts above use the coloured name.
    /// </summary>
    public static string CARDGAME_QUIT_FROMPREGAME = "Are you sure you want to quit playing " + CARDGAME_NAME.mName + "?";
    public static string CARDGAME_QUIT_TITLE = "Quit " + CARDGAME_NAME.mName;
    public static string CARDGAME_CLOSEBUTTON_INGAME = "Quit";
    public static string CARDGAME_CLOSEBUTTON_FROMPLAYERMENU = "Close";

    /// <summary>
    /// The body and the dialog title are returned together, with the title set through out.
    /// </summary>
    public static string CARDGAME_FORFEIT(out string title)
    {
        title = "Forfeit game";
        return "You will lose a card to the opponent if you quit now.\n\nAre you sure you want to forfeit and quit?";
    }

    public static string CARDGAME_GOES_FIRST = " goes first!";
    public static string CARDGAME_HAS_WON = " has won!";
    public static string CARDGAME_DRAW = "Draw!";
    public static string CARDGAME_SCORE = "Score: ";
    public static string CARDGAME_CHOOSEACARD = "Choose a card from the opponent's hand as your reward!";
    public static string CARDGAME_TAKEACARD_CANNOT_YOUROWNDECK = "Please choose a card from the opponent's deck!";
    public static string CARDGAME_TAKEACARD_CANNOT_DIDNTFLIP = "Cannot take card!\nThis card ended up as the opponent's colour!";
    public static string CARDGAME_CARDSELECTION_PICKACARD = cTextCol.grey("Pick a card");
    public static string CARDGAME_DECKSELECTION_CLICKTOASSIGN = "<Click to assign current selection to deck preset>";
    public static string CARDGAME_DECKSELECTION_CANNOTASSIGNDECK = "Cannot assign current card selection to deck preset!\n\nChoose some cards first!";
    /// <summary>
    /// p and card are dereferenced to read their display names, so both must be non-null.
    /// </summary>
    public static string CARDGAME_CHOOSEACARD_AI_CHOSE(cCardGamePlayer p, cCardData card)
    {
        return p.getName() + " has chosen " + card.getName_WithRarity_ColorAndQuotes() + " as their reward!";
    }
    public static string CARDGAME_CHOOSEACARD_PLAYER_CHOSE(cCardGamePlayer p, cCardData card, int quantityOwned, bool originallyBelongedToPlayer, bool isAnNPCUniqueCard)
    {
        // The extra line is added in front only when the card was once the player's own. Otherwise
        // the prefix stays empty.
        string extraString = "";
        if (originallyBelongedToPlayer)
        {
            extraString += cTextCol.goldOrange("This card once belonged to you!\n");
        }

        // An owned quantity of 0 or less gives the "need this card" wording. Anything higher
        // reports the owned count, for example "You already own x3 of these!".
        if (quantityOwned <= 0)
        {
            return extraString + "You have chosen " + card.getName_WithRarity_ColorAndQuotes() + ".\nYou need this card for your collection!\n\nAre you sure you want to take this card?";
        }
        else
        {
            return extraString + "You have chosen " + card.getName_WithRarity_ColorAndQuotes() + ".\nYou already own x" + cUtil.intToFormattedString(quantityOwned) + " of these!\n\nAre you sure you want to take this card?";
        }
    }
    public static string CARDGAME_CHOOSEACARD_COMPLETE(cCardGamePlayer p, cCardData card)
    {
        // The AI check comes first, so a card taken by the AI is reported as a loss even in
        // two-player mode. After that, the cPlayer.m2PlayerModeActive flag chooses between naming
        // the taker and saying "You".
        if (p.isAI())
        {
            return "You have lost " + card.getName_WithRarity_ColorAndQuotes() + "!\nYou may be able to win this back...";
        }
        else if (cPlayer.m2PlayerModeActive)
        {
            return p.getName() + " has taken " + card.getName_WithRarity_ColorAndQuotes() + "!";
        }
        else
        {
            return "You have taken " + card.getName_WithRarity_ColorAndQuotes() + "!";
        }
    }
    public static string CARDGAME_REMATCH(cCardGamePlayer loser)
    {
        return "Would you like to play a rematch?";
    }
    /// <summary>
    /// Sets the title through out with the plain card game name and names the player who is short
    /// of cards in the body.
    /// </summary>
    public static string CARDGAME_NOTENOUGHCARDS(cCardGamePlayer problematicPlayer, out string title)
    {
        title = "Quitting " + CARDGAME_NAME.mName;
        return problematicPlayer.getName() + " does not have enough cards to play!\n\nYou may be able to get more cards from people within.";
    }
    public static string CARDGAME_CARDSELECTION_CARDINFO_GETSTATS(cCardData c, cCardInventory_Player ci, int tiersFound, int totalInPlay_Minus1IfNotInPlay)
    {
        // A total of -1 means the card is not in play, and the In Play line is left out. A total
        // of 0 or more is shown, so 0 gives "In Play: x0".
        return "\nOwned: x" + ci.getQuantityOwned(c) + (totalInPlay_Minus1IfNotInPlay >= 0 ? "\nIn Play: x" + totalInPlay_Minus1IfNotInPlay : "");
    }
    public static string CARDGAME_CARDSELECTION_MAINTITLE(cCardGamePlayer p)
    {
        return "Choose cards";
    }
    public static string CARDGAME_CARDSELECTION_MAINTITLE_FROMPLAYERMENU(cPlayerData p)
    {
        return p.mPlayerName + " card inventory";
    }
    /// <summary>
    /// Button IDs 1 to 5 have captions. Any other ID, for example 7, gives "NULL ID =7". Putting
    /// default first does not change which case matches.
    /// </summary>
    public static string CARDGAME_CARDSELECTION_MENUPANEL_BUTTONNAME(int idIn)
    {
        switch (idIn)
        {
            default: return "NULL ID =" + idIn;

            case 1: return "Pick cards";
            case 2: return "Deck presets";
            case 3: return "Pick random";
            // Reads the mNameWithColor field directly rather than calling a getter, with the "2
            // Player" part on a second line.
            case 4: return "Play " + CARDGAME_NAME.mNameWithColor + "\n2 Player";
            case 5: return "Tutorial";
        }
    }
    public static string CARDGAME_CARDSELECTION_MENUPANEL_GETPLAYERSTATS(cCardInventory_Player ci)
    {
        // A null inventory gives an empty string. Otherwise the games played and games won are
        // shown on alternating lines.
        if (ci != null)
        {
            return "Total games:\n" + ci.mStat_NumberOfGamesPlayed + "\nGames won:\n" + ci.mStat_TotalGamesWon;
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// The prompt body and the window title are returned together, with the title set through out.
    /// </summary>
    public static string COMMAND_PROMPT_DESCRIPTION(out string title)
    {
        title = "Command";
        return "Please enter a game command:";
    }
    public static string COMMAND_WRONG_STATE_NEEDTOBEINGAME = "You need to be in Game for this command to work!";

    public static string SUMMON_ENTITYNAME = "Summon";

    public static string PLAYER_ASSIGN_WINDOWTITLE = "Assign player";
    public static string PLAYER_OTHERPLAYERBUSY = "Other player is busy!";
    public static string PLAYER_OTHERPLAYERISUSINGTHIS = "Other player is using this!";

    public static string COMPANION_PLAYERMNEU_NOTUNLOCKEDYET = "No companion has been unlocked yet.\n\nFind a companion to activate this menu.";
    public static string COMPANION_SWITCH_CANNOT = "Cannot switch to any other characters!";
    public static string COMPANION_SWITCH_CANNOT_OCCUPIED = "Companion character is currently occupied!";
    /// <summary>
    /// The companion's name is read from eIn.mPlayerData and wrapped in gold inside quotes.
    /// </summary>
    public static string COMPANION_SWITCH_SUCCESS(cEntity eIn)
    {
        return "Switched to '" + cTextCol.gold(eIn.mPlayerData.mPlayerName) + "'";
    }

    public static string COMPANION_STATUS_HEADER = "Character status:";
    /// <summary>
    /// Returns one status line for a companion, meant to follow COMPANION_STATUS_HEADER. For active
    /// party members, the line reads Controlling when mControlledByPlayer equals sourcePlayer, and
    /// Alive or Dead otherwise. For other members, Dead is checked first, then Waiting for
    /// characters in the waiting-on-map state, and Inactive for everything else.
    /// </summary>
    public static string COMPANION_STATUS(cEntity e, cPlayer sourcePlayer)
    {
        {
            if (e.mPlayerData.mPlayerState == cPlayerData.STATE_ACTIVE_IN_PARTY)
            {
                if (e.mControlledByPlayer == sourcePlayer)
                {
                    return "\n" + e.mPlayerData.mPlayerName + ": " + cTextCol.gold("Controlling");
                }
                else
                {
                    if (!e.mIsDead)
                    {
                        return "\n" + e.mPlayerData.mPlayerName + ": " + cTextCol.green("Alive");
                    }
                    else
                    {
                        return "\n" + e.mPlayerData.mPlayerName + ": " + cTextCol.red("Dead");
                    }
                }
            }
            else
            {
                if (e.mIsDead)
                {
                    // This branch builds its line without the leading "\n" that the other branches
                    // start with.
                    return e.mPlayerData.mPlayerName + ": " + cTextCol.red("Dead");
                }
                else
                {
                    if (e.mPlayerData.mPlayerState == cPlayerData.STATE_WAITING_ON_MAP)
                    {
                        return "\n" + e.mPlayerData.mPlayerName + ": Waiting";
                    }
                    else
                    {
                        return "\n" + e.mPlayerData.mPlayerName + ": Inactive";
                    }
                }
            }
        }
    }
    /// <summary>
    /// The companion's name and the revival sentence are wrapped together in green.
    /// </summary>
    public static string companion_Revived(cPlayerData p)
    {
        return cTextCol.green(p.mPlayerName + " has been revived!");
    }


    public const string CRAFT_INGREDIENT = "Ingredient";
    public const string CRAFT_ENCHANTMENT_GEMSAVAILABLE = "Enchantment Gems: ";
    public const string CRAFT_ENCHANTMENT_CANNOTADDEQUIPMENT_NOFREESLOTS = "Cannot enchant this item, as it has no enchantment slots available!";
    public const string CRAFT_ENCHANTMENT_CANNOTADDEQUIPMENT_INVALIDITEM = "Cannot use this item during enchantment, please use Power Gems or Equipment items!";
    public const string CRAFT_ENCHANTMENT_HELP = "Place a weapon or piece of equipment here that you want to enchant with Power Gems";
    public const string CRAFT_ENCHANTMENT_HELP_POWERGEM = "Place Power Gems in these slots to apply to the equipment.";
    public const string CRAFT_ENCHANTMENT_ERROR_NOTSELECTEDENCHANTITEM = "Cannot enchant - no target item selected! Please select a piece of equipment to enchant!";
    public const string CRAFT_ENCHANTMENT_ERROR_NOTSELECTEDGEMS = "Cannot enchant - no Power Gems selected! Please add 1 or more Power Gems!";
    public const string CRAFT_ENCHANTMENT_ERROR_TARGETITEMFULL = "Cannot enchant - no empty buff slots on target item! Please choose a different piece of equipment that has available buff slots to enchant.";
    /// <summary>
    /// The free-slot count goes into the text, and the title is set through out. For example, 2
    /// gives "Only the first 2 Power gems will be applied."
    /// </summary>
    public static string CRAFT_ENCHANTMENT_WARNING_TOOMANYGEMS(int totalFreeSlots, out string title)
    {
        title = "Warning";
        return "Warning - You have too many Power Gems selected! Only the first " + totalFreeSlots + " Power gems will be applied.\nDo you wish to proceed with the enchantment?";
    }
    public static string CRAFT_GUI_ENCHANTMENTPANEL_TITLE = "Enchanting";
    public static string CRAFT_RECIPE_POWERUPGEM_CANBEAPPLIEDTO = "Can be applied to:";
    public static string CRAFT_RECIPE_POWERUPGEM_APPLYTO_WEAPON_ONLY = "Weapon only";
    public static string CRAFT_RECIPE_POWERUPGEM_APPLYTO_ARMOUR_ONLY = "Armour only";
    public static string CRAFT_RECIPE_POWERUPGEM_APPLYTO_WEAPON = "Weapon";
    public static string CRAFT_RECIPE_POWERUPGEM_APPLYTO_ARMOUR = "Armour";
    /// <summary>
    /// Maps the numeric craft type codes 0 to 5, 10, 15, 20, 21, 25, 30 to 32 and 100 to a category
    /// label. Buff items get only the category name. Other items get a subtype on a second line,
    /// split with a rich-text &lt;br&gt;. Smithing (25) and Cooking (100) give the same text either
    /// way, and unknown codes give "Null craft type".
    /// </summary>
    public static string craft_GetItemCraftDataType(cItemData_CraftData c)
    {
        switch (c.mCraftTypeIndex)
        {
            case 0: return c.isBuff() ? "Alchemy" : "Alchemy<br>(Health)";
            case 1: return c.isBuff() ? "Alchemy" : "Alchemy<br>(Mana)";
            case 2: return c.isBuff() ? "Alchemy" : "Alchemy<br>(Power)";
            case 3: return c.isBuff() ? "Alchemy" : "Alchemy<br>(Haste)";
            case 4: return c.isBuff() ? "Alchemy" : "Alchemy<br>(Brain)";
            case 5: return c.isBuff() ? "Alchemy" : "Alchemy<br>(Elixer)";
            case 10: return c.isBuff() ? "Alchemy" : "Alchemy<br>(Tea)";
            case 15: return c.isBuff() ? "Alchemy" : "Alchemy<br>(Creature)";
            case 20: return c.isBuff() ? "Alchemy" : "Alchemy<br>(Swift Wing)";
            case 21: return c.isBuff() ? "Alchemy" : "Alchemy<br>(Portal)";
            case 25: return "Smithing";
            case 30: return c.isBuff() ? "Jewelery" : "Jewelery<br>(Soul)";
            case 31: return c.isBuff() ? "Jewelery" : "Jewelery<br>(Knowledge)";
            case 32: return c.isBuff() ? "Jewelery" : "Jewelery<br>(Justice)";
            case 100: return (c.isBuff() ? "Cooking" : "Cooking");
            default: return "Null craft type";
        }
    }
    /// <summary>
    /// The potency is formatted by cUtil.floatTo2DecPlace_ThenPercent, and "%" is added after the
    /// result.
    /// </summary>
    public static string craft_GetItemCraftDataPotency(cItemData_CraftData c) { return "Potency: " + cUtil.floatTo2DecPlace_ThenPercent(c.mPotency) + "%"; }
    public static string craft_GetItemCraftBuffDescription(cItemData_CraftData c)
    {
        // Each buff kind shows its potency through cUtil.floatToPercentInt. The success-rate and
        // yield texts add usage advice after two <br> breaks. Unknown buff kinds give "Null craft
        // buff".
        switch (c.mCraftBuff)
        {
            case DBRecipe.CRAFTBUFF_SUCCESSRATE: return "Multiply your success rate by " + cUtil.floatToPercentInt(c.mPotency) + "%<br><br>When crafting, place this into an item slot to use it.";
            case DBRecipe.CRAFTBUFF_YIELD: return "Gives a " + cUtil.floatToPercentInt(c.mPotency) + "% chance to get two items per every successful item crafted.<br><br>When crafting, place this into an item slot to use it.";
            case DBRecipe.CRAFTBUFF_ELEMENTALBUFF: return "Give the resulting item an elemental buff of " + cUtil.floatToPercentInt(c.mPotency) + "%";
            default: return "Null craft buff";
        }
    }
    public const string CRAFT_ENCHANTING = "Enchanting";
    public const string CRAFT_ENCHANTMENTDOING_TITLE = "Enchanting";
    public const string CRAFT_ENCHANTMENTDOING = "Imbuing the item with the selected Power Gems...";
    public const string CRAFT_ENCHANTMENTCOMPLETE = "Enchanting complete!";
    public const string CRAFT_ENCHANTMENT_INCOMPATIBLE_FROMATTEMPT = "These Power Gems are incompatible with current target item!";
    /// <summary>
    /// From here on, each crafting station has its own window title, start button, mini-game action
    /// button and low, mid and high labels, named by station.
    /// </summary>
    public static string CRAFT_ERROR_PLEASECHOOSEQUANTITY = "Please choose a quantity to craft!";
    public static string CRAFT_ERROR_REQUIRED = "required";
    public static string CRAFT_ERROR_DONTHAVEENOUGHITEMSGENERIC = "You don't have enough items to make this! Please try again!";
    public static string CRAFT_MINIGAME_PROGRESS = "Progress";
    public static string CRAFT_WINDOWTITLE_ALCHEMY = "Alchemy";
    public static string CRAFT_STARTBUTTON_ALCHEMY = "Alchemize";
    public static string CRAFT_MINIGAME_ALCHEMY_ACTIONBUTTON = "Spin";
    public static string CRAFT_MINIGAME_ALCHEMY_LOW = "Slow";
    public static string CRAFT_MINIGAME_ALCHEMY_MID = "Good";
    public static string CRAFT_MINIGAME_ALCHEMY_HIGH = "Fast";
    public static string CRAFT_WINDOWTITLE_ARMOURSMITH = "Armour Craft";
    public static string CRAFT_STARTBUTTON_ARMOURSMITH = "Craft";
    public static string CRAFT_MINIGAME_ARMOURSMITH_ACTIONBUTTON = "Hammer";
    public static string CRAFT_MINIGAME_ARMOURSMITH_LOW = "";
    public static string CRAFT_MINIGAME_ARMOURSMITH_MID = "Good";
    public static string CRAFT_MINIGAME_ARMOURSMITH_HIGH = "";
    public static string CRAFT_WINDOWTITLE_COOKING = "Cooking";
    public static string CRAFT_STARTBUTTON_COOKING = "Cook";
    public static string CRAFT_MINIGAME_COOKING_ACTIONBUTTON = "Heat";
    public static string CRAFT_MINIGAME_COOKING_LOW = "Cold";
    public static string CRAFT_MINIGAME_COOKING_MID = "Good";
    public static string CRAFT_MINIGAME_COOKING_HIGH = "Burn";
    public static string CRAFT_WINDOWTITLE_JEWELCRAFT = "Jewel Craft";
    public static string CRAFT_STARTBUTTON_JEWELCRAFT = "Create";
    public static string CRAFT_MINIGAME_JEWELCRAFT_ACTIONBUTTON = "Poke";
    public static string CRAFT_MINIGAME_JEWELCRAFT_LOW = "Cold";
    public static string CRAFT_MINIGAME_JEWELCRAFT_MID = "Good";
    public static string CRAFT_MINIGAME_JEWELCRAFT_HIGH = "Hot";
    public static string CRAFT_WINDOWTITLE_SMELTING = "Smelting";
    public static string CRAFT_STARTBUTTON_SMELTING = "Smelt";
    public static string CRAFT_MINIGAME_SMELTING_ACTIONBUTTON = "Blow";
    public static string CRAFT_MINIGAME_SMELTING_LOW = "Cold";
    public static string CRAFT_MINIGAME_SMELTING_MID = "Good";
    public static string CRAFT_MINIGAME_SMELTING_HIGH = "Hot";
    public static string CRAFT_WINDOWTITLE_WEAPONSMITH = "Weapon Smith";
    public static string CRAFT_STARTBUTTON_WEAPONSMITH = "Create";
    public static string CRAFT_MINIGAME_WEAPONSMITH_ACTIONBUTTON = "Hammer";
    public static string CRAFT_MINIGAME_WEAPONSMITH_LOW = "Cold";
    public static string CRAFT_MINIGAME_WEAPONSMITH_MID = "Good";
    public static string CRAFT_MINIGAME_WEAPONSMITH_HIGH = "Hot";
    public static string CRAFT_WINDOWTITLE_MAGICWEAVING = "Magic Weaving";
    public static string CRAFT_STARTBUTTON_MAGICWEAVING = "Craft";
    public static string CRAFT_MINIGAME_MAGICWEAVING_ACTIONBUTTON = "Weave";
    public static string CRAFT_MINIGAME_MAGICWEAVING_LOW = "Slow";
    public static string CRAFT_MINIGAME_MAGICWEAVING_MID = "Good";
    public static string CRAFT_MINIGAME_MAGICWEAVING_HIGH = "Fast";
    /// <summary>
    /// Colour markup is applied once when the field is initialised.
    /// </summary>
    public static string CRAFT_ENCHANTMENT_INCOMPATIBLE = cTextCol.red("Incompatible with current target item!");
    public static string CRAFT_SMARTBOX_ITEM_EFFECTIVEFORRECIPE = "Effective for recipe";
    public static string CRAFT_SMARTBOX_ITEM_INEFFECTIVEFORRECIPE = "Ineffective for recipe";
    public static string CRAFT_SMARTBOX_ITEM_INCOMPATIBLEFORRECIPE = "Incompatible for recipe";
    public static string CRAFT_CANNOTSELECTRECIPE_DONTKNOWITYET = "You cannot choose this recipe! <br><br>You do not know how to make it yet!";

    /// <summary>
    /// A const message with no markup.
    /// </summary>
    public const string STEAM_COULDNTINIT = "Could not initialise Steam! Please ensure Steam is running correctly. The game will restart to try again.\n\nIf this problem persists, please contact the Steam forums for help";

    //CREATURE RENAME KEYBOARD INTERACTION
    public static string CREATURE_EDIT_NAME_TITLE = "Creature Name";
    /// <summary>
    /// Prompt text for renaming a creature. The title is in the field just above it.
    /// </summary>
    public static string CREATURE_EDIT_NAME = "Change your creature's name:";

    //CREATURE CANT USE ITEMS MENU
    public static string CREATURE_CANTUSEITEM_NOCREATURESELECTED_WARN = "Please select a creature using the \"Current Party\" menu or \"Creature Storage\" menu before using creature items!";

    /// <summary>
    /// Both capture results use the creature's mName, in red for failure and green for success.
    /// </summary>
    public static string creature_CaptureTrapFailed(cEntityData e) { return cTextCol.red(e.mName + " broke your trap and could not be pacified!"); }
    public static string creature_CaptureTrapSuccess(cEntityData e) { return cTextCol.green(e.mName + " has been pacified!"); }

    /// <summary>
    /// Sets the window title through ref. The creature is named with
    /// getName_CharacterNameIfPossible, and &lt;br&gt; breaks the line.
    /// </summary>
    public static string creature_CapturedFully_AndAddedToParty(cEntity e, ref string windowTitle)
    {
        windowTitle = "Creature captured!";
        return e.getName_CharacterNameIfPossible() + " has joined your party!<br>You can re-name this creature and manage it in your creature sub-menu";
    }

    /// <summary>
    /// Four nature constants have labels. Any other value gives an empty string, so putting default
    /// first does not change which case matches.
    /// </summary>
    public static string creature_Nature(int natureIn)
    {
        switch (natureIn)
        {
            default: return "";

            case cCreatureParty.NATURE_ALLROUNDER: return "All-rounder";
            case cCreatureParty.NATURE_STRBASED: return "Strong";
            case cCreatureParty.NATURE_ENDBASED: return "Defensive";
            case cCreatureParty.NATURE_ITLBASED: return "Clever";
        }
    }

    /// <summary>
    /// One-line creature event texts built from mName. The death text is red and the revival texts
    /// are green.
    /// </summary>
    public static string creature_LeveledUp(cCreatureParty c) { return c.mName + " has reached Level " + c.mLevel; }
    public static string creature_Died(cCreatureParty c) { return cTextCol.red(c.mName + " has died!"); }
    public static string creature_Revived(cCreatureParty c) { return cTextCol.green(c.mName + " has been revived!"); }
    public static string creature_Revived_All() { return cTextCol.green("Fallen party members have been revived!"); }

    /// <summary>
    /// Both party moves set the title "Move Creature" through ref.
    /// </summary>
    public static string creature_AddToPartyConfirmed(cCreatureParty c, ref string titleIn)
    {
        titleIn = "Move Creature";
        return c.mName + " has been added to your current party!";
    }

    public static string creature_RemoveFromParty(cEntity e, ref string titleIn)
    {
        titleIn = "Move Creature";
        // The creature's name comes from the entity's mCreaturePartyData and appears twice in the
        // prompt.
        return "Are you sure you want to move " + e.mCreaturePartyData.mName + " from your current party into storage?<br><br>You can welcome " + e.mCreaturePartyData.mName + " back to your party at any time";
    }

    public static string creature_AddAttributePointFromItem(cCreatureParty c, int attributeIndexIn, ref string titleIn)
    {
        titleIn = "Creature Enhanced";
        // attributeIndexIn indexes the quoted, coloured attribute names, so it must be between 0
        // and 4.
        return c.mName + "'s " + ATTRIBUTE_NAME_LONG_COL_QUOTES[attributeIndexIn] + " has been increased by 1!";
    }

    public static string creature_UseMorphStoneMinLevelNotMet()
    {
        // The minimum level 90 is written into the text at the moment the method builds it.
        return "Cannot use Morph Stone!<br><br>Creatures must be at least Level " + 90 + " to use a Morph Stone on them!";
    }

    public static string creature_UseMorphStonePrompt(cCreatureParty c, cItemData i, float potency, float bonusMultIn, ref string titleIn)
    {
        titleIn = "Morph Stone";
        // Potency is shown as a truncated percent in blue, so 0.4 gives "40%". A bonus multiplier
        // above 1 adds a gold extra: 1.5 gives (int)(0.5 * 100) = 50, which is shown as " +50%". A
        // multiplier of 1 or less adds nothing.
        return "Use " + i.getName() + " on " + c.mName + "?<br><br>This will reset " + c.mName + "'s Level back to 1, but they will inherit " + cTextCol.blue((int)(potency * 100f) + "%") + (bonusMultIn > 1f ? cTextCol.gold(" +" + (int)((bonusMultIn - 1f) * 100f) + "%") : "") + " of Combat Power and earned Attributes points (Attributes from items will remain).";
    }
    public static string creature_UseMorphStoneComplete(cCreatureParty c, ref string titleIn)
    {
        titleIn = "Morph Stone";
        return c.mName + " has been morphed successfully and reset to Level 1!<br><br>Morphing creatures back to Level 1 repeatedly will make them stronger each time.";
    }

    public static string QUEST_STARTED = "Quest started: ";
    public static string LEVEL_UP(int newLevelIn) { return "Reached Level " + newLevelIn + "!"; }

    public static string EXPERIENCE_GAINED = "Experience gained";
    /// <summary>
    /// The lost amount is truncated to an int and the whole sentence is red.
    /// </summary>
    public static string EXPERIENCE_LOST_FROMDEATH(float amountIn)
    {
        return cTextCol.red("You have lost " + (int)amountIn + " Experience!");
    }
    /// <summary>
    /// The amount is cast to int and formatted with cUtil.intToFormattedString. The title is set
    /// through out.
    /// </summary>
    public static string EXPERIENCE_GAINED_MESSAGE(float experienceIn, out string title)
    {
        title = "Experience Gained";
        return "You gained " + cUtil.intToFormattedString((int)experienceIn) + " experience!";
    }
    public static string experience_GetTextFromOrb(float experienceIn) { return "Gained " + cUtil.intToFormattedString((int)experienceIn) + " experience from the Orb"; }
    /// <summary>
    /// Mathf.Max after the int cast means at least 1 is shown. For example, 0.4 is truncated to 0
    /// and then raised to 1.
    /// </summary>
    public static string skill_Experience_GetTextFromOrb(cSkillData skillIn, float experienceIn) { return "Gained " + Mathf.Max((int)experienceIn, 1) + " " + skillIn.getName() + " experience from the Orb"; }
    public static string attribute_GetTextFromGain(int attributeTypeIn, int pointQuantityIn)
    {
        // Only amounts above 1 use "points". An amount of 1, 0 or a negative value gets the
        // singular "point".
        if (pointQuantityIn > 1)
        {
            return "Gained " + pointQuantityIn + " " + ATTRIBUTE_NAME_LONG_COL_QUOTES[attributeTypeIn] + " points";
        }
        else
        {
            return "Gained " + pointQuantityIn + " " + ATTRIBUTE_NAME_LONG_COL_QUOTES[attributeTypeIn] + " point";
        }
    }

    /// <summary>
    /// The text quotes the cost as 2000 of the currency item, formatted by getName_WithQuantity.
    /// The amount actually charged is whatever the caller spends.
    /// </summary>
    public static string fastTravel_Prompt(cPOIData p) { return "Fast travel to " + p.mLanguage.getName_WithColor() + "?<br><br>This will cost " + DBItem.mCurrencyItemData.getName_WithQuantity(2000); }
    /// <summary>
    /// Unlike the builders around it, this method returns nothing. It adds two entries to
    /// cVisualLogManager, first the amount spent and then the destination, so they appear in that
    /// order.
    /// </summary>
    public static void fastTravel_Spent_VisualLog(cItemData itemData, long quantity, cPOIData poiIn)
    {
        cVisualLogManager.addGeneric("You spent " + itemData.getName_WithQuantity(quantity));
        cVisualLogManager.addGeneric("Fast travelling to " + poiIn.mLanguage.getName_WithColor());
    }
    public const string FASTTRAVEL_ALREADYTHERE = "You are already at this location!";
    public const string FASTTRAVEL_ALREADYTHERE_TITLE = "Fast Travel";
    public const string FASTTRAVEL_PROMPT_TITLE = "Fast Travel";

    public const string FISHING_BUTTON_WAITINFORBITE_REEL = "Reel";
    public static string FISHING_BUTTON_WAITINFORBITE_PULL = cTextCol.gold("Pull!");
    /// <summary>
    /// The two flags choose one of four layouts. hasCaughtHugeOne adds a gold "It's HUGE!" before
    /// the size, and newRecordSet adds a gold "New record!" after it. The size is formatted by
    /// cUtil.floatToString1DP with "cm" added.
    /// </summary>
    public static string FISHING_COMPLETE(cItemData itemDataIn, float sizeIn_CM, bool newRecordSet, bool hasCaughtHugeOne)
    {
        if (hasCaughtHugeOne)
        {
            if (newRecordSet)
            {
                return "You have caught " + itemDataIn.getName() + "!\n\n" + cTextCol.gold("It's HUGE!") + " Size: " + cUtil.floatToString1DP(sizeIn_CM) + "cm - " + cTextCol.gold("New record!");
            }
            else
            {
                return "You have caught " + itemDataIn.getName() + "!\n\n" + cTextCol.gold("It's HUGE!") + " Size: " + cUtil.floatToString1DP(sizeIn_CM) + "cm";
            }
        }
        else
        {
            if (newRecordSet)
            {
                return "You have caught " + itemDataIn.getName() + "!\n\nSize: " + cUtil.floatToString1DP(sizeIn_CM) + "cm - " + cTextCol.gold("New record!");
            }
            else
            {
                return "You have caught " + itemDataIn.getName() + "!\n\nSize: " + cUtil.floatToString1DP(sizeIn_CM) + "cm";
            }
        }
    }
    public static string FISHING_AREA = "Fishing Area";
    public static string FISHING_FAILED_NO_BAIT = "You cannot fish without any bait!\n\nEquip some fish bait and try again";
    public static string FISHING_FAILED_NO_BAIT_TITLE = "Fishing failed";
    /// <summary>
    /// The failure texts are coloured red once, when the fields are initialised.
    /// </summary>
    public static string FISHING_FAILED_LURE_HIT_WALL = cTextCol.red("Lure hit wall!");
    public static string FISHING_FAILED_INVALID_TERRAIN = cTextCol.red("Cannot fish here!");
    public static string FISHING_FAILED_CANCELLED = cTextCol.red("Fishing Cancelled.");
    public static string FISHING_FAILED_LURE_HIT_TERRAIN = cTextCol.red("Lure hit terrain!");
    public static string FISHING_CANT_USE_ITEMS_WHILST_FISHING = cTextCol.red("Cannot use items whilst fishing!");
    public static string FISHING_CANT_USE_ABILITIES = cTextCol.red("Cannot use abilities whilst fishing!");
    public static string FISHING_BITE_MISSED = cTextCol.red("It got away!");
    public static string FISHING_FAILED_FISHGOTAWAY = cTextCol.red("It got away!");
    public static string FISHING_FAILED_LINEBROKE = cTextCol.red("Your fishing line broke!");
    public static string FISHING_FAILED_LINEBROKE_TITLE = "Fishing failed";
    public static string FISHING_COMPLETE_TITLE = "Fishing complete";
    public const string FISHING_GIVEUPCATCHING = "Are you sure you want to give up catching this fish?";
    public const string FISHING_GIVEUPCATCHING_TITLE = "Give up";

    #region Frozen Gate
    public static string FROZENGATE_LOCK_TITLE = "Frozen Gate";
    /// <summary>
    /// Returned from a method rather than stored in a field, although the text is fixed.
    /// </summary>
    public static string FROZENGATE_LOCK_DESC() { return "... In the frozen fortress..."; }
    #endregion

    public static string GAMEPAD_NOJOYPADFOUND = "No controller has been found!\n\nPlease connect a controller and try again";

    public static string INTERACTION_TOGGLE = "Toggle";

    /// <summary>
    /// Maps a map object base type to the verb shown on its interaction prompt. Types without a
    /// case leave the switch and get "Interact". Both portal types share "Enter portal", and the
    /// spawn verb adds the plain BLOODSPAWNNAME.
    /// </summary>
    public static string interaction_GetDescription(int mapObjectBaseTypeIn)
    {
        switch (mapObjectBaseTypeIn)
        {
            case DBMapObject.BASETYPE_AUTODOOR: return "Open door";
            case DBMapObject.BASETYPE_SWITCH: return "Activate lever";
            case DBMapObject.BASETYPE_LADDER_U: return "Go up";
            case DBMapObject.BASETYPE_LADDER_D: return "Go down";
            case DBMapObject.BASETYPE_CHEST: return "Open chest";
            case DBMapObject.BASETYPE_SPAWN: return "Set " + BLOODSPAWNNAME;
            case DBMapObject.BASETYPE_GATE: return "Check gate";
            case DBMapObject.BASETYPE_BED: return "Sleep in bed";
            case DBMapObject.BASETYPE_SHOP: return "Shop";
            case DBMapObject.BASETYPE_PORTAL: return "Enter portal";
            case DBMapObject.BASETYPE_ORB: return "Activate orb";
            case DBMapObject.BASETYPE_FASTTRAVEL: return "Travel";
            case DBMapObject.BASETYPE_SIGN: return "Read sign";
            case DBMapObject.BASETYPE_COOKER: return "Cook";
            case DBMapObject.BASETYPE_PORTAL_PERSONAL: return "Enter portal";
            case DBMapObject.BASETYPE_LADDER_FLAG_MAPBASED: return "Enter";
            case DBMapObject.BASETYPE_ALCHEMYBENCH: return "Alchemize";
            case DBMapObject.BASETYPE_SMELTING: return "Smelt ore";
            case DBMapObject.BASETYPE_WEAPONSMITH: return "Weapon smith";
            case DBMapObject.BASETYPE_ARMOURSMITH: return "Armour craft";
            case DBMapObject.BASETYPE_JEWELCRAFT: return "Jewel craft";
            case DBMapObject.BASETYPE_MAGICWEAVING: return "Magic Weave";
            case DBMapObject.BASETYPE_ABILITYCOIN: return "Collect Ability Coin";
            case DBMapObject.BASETYPE_MINECARTMOUNT: return "Ride Minecart";
            case DBMapObject.BASETYPE_APPEARANCECHANGE: return "Change appearance";
        }
        return "Interact";
    }

    #region Error messages
    /// <summary>
    /// The slot index is looked up in EQUIPSLOT_LANGUAGE. With that table's order, 13 gives "No
    /// Arrow ammo!" and 14 gives "No Bolt ammo!". The second overload puts the entity's name in
    /// front.
    /// </summary>
    public static string item_NoAmmo(int ammoEquipSlotIndexIn) { return cTextCol.red("No " + EQUIPSLOT_LANGUAGE[ammoEquipSlotIndexIn].getName() + " ammo!"); }
    public static string item_NoAmmo(cEntity e, int ammoEquipSlotIndexIn) { return cTextCol.red(e.getName_CharacterNameIfPossible() + " has no " + EQUIPSLOT_LANGUAGE[ammoEquipSlotIndexIn].getName() + " ammo!"); }
    #endregion

    public const string item_Identifying_Title = "Identifying";
    /// <summary>
    /// Both identification texts read the item's data name. The completion text starts with a
    /// newline.
    /// </summary>
    public static string item_Identifying_Description(cItem itemIn) { return "Examining " + itemIn.mItemData.getName() + " for unique attributes..."; }
    public static string item_Identifying_Complete(cItem itemIn) { return "\n" + itemIn.mItemData.getName() + "\nhas been identified!"; }

    public const string item_CannotDropDontBelong = "Cannot drop items that don't belong to you!";
    public static string item_DragonWing_GetRequestString(cItemData dragonWingItemDataIn, out string title)
    {
        title = "Use item";
        // If no item data is passed, the literal "Dragon Wing" is used. Otherwise the name is
        // shown with a quantity of 1.
        return "Use " + (dragonWingItemDataIn != null ? dragonWingItemDataIn.getName_WithQuantity(1) : "Dragon Wing") + " to return to your " + BLOODSPAWNNAME + "?";
    }

    public static string item_CrystalBean_Window_Title = "Resoawn";
    public static string item_CrystalBean_CannotUse(cItemData crystalBeanItemDataIn, out string title)
    {
        title = "Cannot use item";
        // The item name falls back to "Crystal Bean" when null is passed, so this works before the
        // item data is loaded.
        return "You cannot use " + (crystalBeanItemDataIn != null ? crystalBeanItemDataIn.getName() : "Crystal Bean") + " whilst you are alive!\n\nYou will be prompted to use one upon death.";
    }
    public static string item_CrystalBean_RequestUse(cItemData crystalBeanItemDataIn, out string title)
    {
        title = "Respawn";
        // Same fallback as above, with the quantity shown as 1 when the item data exists.
        return "Use " + (crystalBeanItemDataIn != null ? crystalBeanItemDataIn.getName_WithQuantity(1) : "Crystal Bean") + " to respawn at full health to this current location?";
    }

    public const string item_UseAsTargetFromInv = "Select character first and try to use the item again.";
    public const string item_CannotUse = "Cannot use item!";

    public static string item_Got(cItem i, long quantityOverrideIn = -1000, bool includeQuantity = true)
    {
        // -1000 is a sentinel meaning no override was given, so i.mQuantity is used. Any other
        // value, for example 5, is shown instead.
        return "Obtained " + i.mItemData.getName_WithQuantity((quantityOverrideIn != -1000 ? quantityOverrideIn : i.mQuantity));
    }

    public static string item_Got_PickedUp(cItem i, long quantityOverrideIn = -1000, bool includeQuantity = true)
    {
        // Same quantity rule as item_Got, with "Picked up" in place of "Obtained".
        return "Picked up " + i.mItemData.getName_WithQuantity((quantityOverrideIn != -1000 ? quantityOverrideIn : i.mQuantity));
    }
    public static string item_PlacedAsTrap(cItemData itemData)
    {
        return "Placed " + itemData.getName() + " on floor";
    }
    public static string item_TotalFreeBuffSlotsLeft(int totalIn)
    {
        // The count and its label are joined and then coloured as one piece of text.
        return cTextCol.pinkStamina(totalIn.ToString() + " empty buff slots");
    }
    /// <summary>
    /// Returns the item's type label and sets the tooltip window colour through ref. Every
    /// equipment path returns inside the first block, so the currency check and the switch below
    /// are reached only by other item types. Paths that do not assign the colour leave the caller's
    /// value unchanged.
    /// </summary>
    public static string item_GetType(cItemData itemDataIn, ref cColor smartBoxWindowCol)
    {
        if (itemDataIn.mBaseType == DBItem.BASETYPE_EQUIPMENT)
        {
            if (itemDataIn.isWeapon())
            {
                smartBoxWindowCol = cColor.mColor_ItemType_Consumable;
                // Weapons are labelled with their skill's name plus a hand marker after two
                // spaces, for example "Long Sword  2H".
                return itemDataIn.mSkillData.mLanguage.getName() + (itemDataIn.mWeapon_Is2H ? cTextCol.weapon2H("  2H") : cTextCol.weapon1H("  1H"));
            }
            else
            {
                if (itemDataIn.isShield_Agile())
                {
                    smartBoxWindowCol = cColor.mColor_ItemType_Shield;
                    return "Agile: Shield";
                }
                else
                {
                    if (itemDataIn.isShield_Heavy())
                    {
                        smartBoxWindowCol = cColor.mColor_ItemType_Shield;
                        return "Heavy: Shield";
                    }
                    else
                    {
                        // Armour class is decided by comparing the item's skill data with the
                        // DBSkillTQ entries, then labelled with its equipment slot name.
                        if (itemDataIn.mSkillData == DBSkillTQ.rArmourAgile)
                        {
                            smartBoxWindowCol = cColor.mColor_ItemType_Consumable;
                            return "Agile: " + EQUIPSLOT_LANGUAGE[itemDataIn.mEquipmentSlot].getName();
                        }
                        else
                        if (itemDataIn.mSkillData == DBSkillTQ.rArmourHeavy)
                        {
                            smartBoxWindowCol = cColor.mColor_ItemType_ArmourHeavy;
                            return "Heavy: " + EQUIPSLOT_LANGUAGE[itemDataIn.mEquipmentSlot].getName();

                        }
                        else
                        if (itemDataIn.mSkillData == DBSkillTQ.rArmourMagic)
                        {
                            smartBoxWindowCol = cColor.mColor_ItemType_ArmourMagic;
                            return "Magic: " + EQUIPSLOT_LANGUAGE[itemDataIn.mEquipmentSlot].getName();

                        }
                        else
                        {
                            // Equipment that matches none of the armour skills gets only the slot
                            // name, and the window colour is left as it was.
                            return EQUIPSLOT_LANGUAGE[itemDataIn.mEquipmentSlot].getName();
                        }
                    }
                }
            }
        }
        // The currency item is checked before the base-type switch, so it gets "Currency" whatever
        // its base type.
        if (itemDataIn == DBItem.mCurrencyItemData)
        {
            smartBoxWindowCol = cColor.mColor_ItemType_Currency;
            return "Currency";
        }
        switch (itemDataIn.mBaseType)
        {
            case DBItem.BASETYPE_CONSUMABLE: smartBoxWindowCol = cColor.mColor_ItemType_Consumable; return "Consumable";
            case DBItem.BASETYPE_AMMO: smartBoxWindowCol = cColor.mColor_ItemType_Consumable; return "Ammo";
            case DBItem.BASETYPE_QUEST: smartBoxWindowCol = cColor.mColor_ItemType_Consumable; return "Quest Item";
            case DBItem.BASETYPE_ITEMTRAP: smartBoxWindowCol = cColor.mColor_ItemType_Consumable; return "Trap";
            case DBItem.BASETYPE_MONSTERDROP: smartBoxWindowCol = cColor.mColor_ItemType_Consumable; return "Craft Item";
            case DBItem.BASETYPE_CRAFTBUFF: smartBoxWindowCol = cColor.mColor_ItemType_Consumable; return "Craft Buff";
            case DBItem.BASETYPE_POWERGEM: smartBoxWindowCol = cColor.mColor_ItemType_Consumable; return "Enchantment";

            // Unknown base types leave the window colour unchanged.
            default: return "Null Item Type";
        }
    }

    public const string JOURNAL_TITLE_ENTITY_HUNTING = "Hunting Journal";
    public const string JOURNAL_TITLE_CHOOSE_RECIPE = "Choose Recipe";
    public const string JOURNAL_TITLE_FISHING = "Fishing Journal";
    public const string JOURNAL_TITLE_ITEMCOLLECTING = "Item Journal";
    public const string JOURNAL_COMPLETE = "Complete";
    public const string JOURNAL_FOUNDITEM = "Found";
    public const string JOURNAL_NOTFOUNDITEM = "Not found";
    public const string JOURNAL_COMPLETE_100 = "100% Complete";
    public const string JOURNAL_MASTERED = "Mastered";
    public const string JOURNAL_MASTERED_100 = "100% Mastered";

    public const string JOURNAL_CRAFT_CREATED = "Created";
    public const string JOURNAL_CRAFT_INGREDIENTS = "Ingredients";
    /// <summary>
    /// A null item, or one not found yet in the current game, shows a red "No". Only a found item
    /// shows a green "Yes".
    /// </summary>
    public static string JOURNAL_HASFOUNDITEM(cItemData itemDataIn) { return "Discovered:\n" + (itemDataIn != null && itemDataIn.mCurrentGame_HasFoundOne ? cTextCol.green("Yes") : cTextCol.red("No")); }

    public const string HUNTINGJOURNAL_UNDISCOVERED = "Undiscovered";
    public const string HUNTINGJOURNAL_UNDISCOVERED_DESCRIPTION = "Kill or capture this creature to unlock information";
    public const string FISHINGJOURNAL_UNDISCOVERED = "Undiscovered";
    public static string FISHINGJOURNAL_RECORD(float cmIn)
    {
        // A record of 0 or less, meaning nothing has been measured, gives "Record: None".
        if (cmIn <= 0)
        {
            return "Record: None";
        }
        else
        {
            return "Record: " + cUtil.floatToString1DP(cmIn) + "cm";
        }
    }

    public const string FISHINGJOURNAL_FISHCAUGHT = "Caught";
    public static string FISHINGJOURNAL_BIGONEFOUND_YES = cTextCol.green("Huge found: Yes");
    public static string FISHINGJOURNAL_BIGONEFOUND_NO = cTextCol.red("Huge found: No");
    public const string HUNTINGJOURNAL_KILLED = "Killed";
    public const string HUNTINGJOURNAL_CAPTURED = "Captured";
    public const string HUNTINGJOURNAL_NOT_CAPTURED = "Not captured";
    public const string HUNTINGJOURNAL_ITEMSFOUND = "Items found";
    public const string HUNTINGJOURNAL_ITEMSDROPSHEADER = "Item drops";

    public static string LOCK_LOCKED = "Locked";
    /// <summary>
    /// Builds the requirement text for a lock from its type. mRequirementInt1 holds the level,
    /// item, stage, skill or attribute index. For skill and attribute locks, mRequirementInt2 holds
    /// the required amount. A null lock gives "".
    /// </summary>
    public static string lock_GetLockString(cLock lockIn)
    {
        if (lockIn == null)
        {
            return "";
        }

        // For an attribute lock with mRequirementInt1 0 and mRequirementInt2 15, the text is "15
        // 'Strength' required", with the name coloured.
        switch (lockIn.mLockType)
        {
            //level
            case cLock.LOCKTYPE_PLAYER_LEVEL: return "Player level " + lockIn.mRequirementInt1 + " required";

            //item
            case cLock.LOCKTYPE_ITEM_REQUIREMENT: return "Item " + DBItem.getNameSafe(lockIn.mRequirementInt1) + " required";

            //quest
            case cLock.LOCKTYPE_STAGE_COMPLETE: return "You must complete Stage " + lockIn.mRequirementInt1;

            //skill
            case cLock.LOCKTYPE_PLAYER_SKILL_LEVEL: return (lockIn.mRequirementInt2) + " " + DBSkill.getNameSafe(lockIn.mRequirementInt1) + " skill required";

            //trial & error:
            case cLock.LOCKTYPE_CRAFT_EXPERIMENT: return "Experiment until you get it";

            //attribute
            case cLock.LOCKTYPE_ATTRIBUTE_REQUIREMENT: return lockIn.mRequirementInt2 + " " + ATTRIBUTE_NAME_LONG_COL_QUOTES[lockIn.mRequirementInt1] + " required";

            // Unknown lock types give a fixed placeholder instead of throwing.
            default: return "Null lock type";
        }
    }

    public static string MINING_FAILED = cTextCol.red("Mining failed!");

    public static string MOUNT_CALL_FAILED_NOTUNLOCKEDYET = cTextCol.red("You do not have a mount yet!");
    public static string MOUNT_CALL_FAILED_NOTONCORRECTMAP = cTextCol.red("Cannot call mount outside world map!");

    public static string OPTIONS_AUDIO_MUSIC = "Music";
    public static string OPTIONS_AUDIO_SFX = "Effects";

    /// <summary>
    /// Reads BLOODSPAWNNAME during initialisation for both the plain name and the green coloured
    /// name.
    /// </summary>
    public static cLanguageContainer poi_LanguageDefault_SpawnPoint = lang(BLOODSPAWNNAME, "", cTextCol.green(BLOODSPAWNNAME));
    public static string poi_Discover(cPOIData p) { return "You have discovered " + p.mLanguage.getName_WithColor(); }
    /// <summary>
    /// Map marker labels by point-of-interest type. Both dungeon types share the red "Dungeon".
    /// Unknown types leave the switch and get an empty string.
    /// </summary>
    public static string poi_TypeString(int typeIn)
    {
        switch (typeIn)
        {
            case DBPOI.BASETYPE_MYLOCATION: return cTextCol.pinkStamina("Me");
            case DBPOI.BASETYPE_DUNGEON: return cTextCol.red("Dungeon");
            case DBPOI.BASETYPE_LADDER: return cTextCol.red("Ladder");
            case DBPOI.BASETYPE_CASTLE: return cTextCol.red("Castle");
            case DBPOI.BASETYPE_FASTTRAVEL: return cTextCol.gold("Fast Travel");
            case DBPOI.BASETYPE_SETTLEMENT: return cTextCol.blue("Settlement");
            case DBPOI.BASETYPE_DUNGEON_COMPLETEABLE: return cTextCol.red("Dungeon");
            case DBPOI.BASETYPE_PORTAL: return cTextCol.blue("Portal");
            case DBPOI.BASETYPE_WEATHERREGION: return cTextCol.blue("Weather");
            case DBPOI.BASETYPE_BLOODSPAWN: return cTextCol.pinkStamina(BLOODSPAWNNAME);
        }
        return "";
    }

    /// <summary>
    /// The three flags are tested as whole combinations in order, and the first full match chooses
    /// the sentence. A combination with no matching line returns "Invalid weapon!".
    /// </summary>
    public static string PROJECTILE_RESOLVEITEM_CANNOT(bool rule_AllowMelee, bool rule_AllowBows, bool rule_AllowWands)
    {
        if (rule_AllowMelee && !rule_AllowBows && !rule_AllowWands) { return "Equip a melee weapon to use this ability!"; }
        if (rule_AllowMelee && rule_AllowBows && !rule_AllowWands) { return "Equip a melee weapon or bow to use this ability!"; }
        if (rule_AllowMelee && rule_AllowBows && rule_AllowWands) { return "Equip a melee weapon, bow or wand to use this ability!"; }
        if (!rule_AllowMelee && rule_AllowBows && !rule_AllowWands) { return "Equip a bow to use this ability!"; }
        if (!rule_AllowMelee && rule_AllowBows && rule_AllowWands) { return "Equip a bow or wand to use this ability!"; }
        if (!rule_AllowMelee && !rule_AllowBows && !rule_AllowWands) { return "Equip a wand to use this ability!"; }
        return "Invalid weapon!";
    }
    public static string PROJECTILE_NO_AMMO_ARROWS = "No arrows";
    public static string PROJECTILE_NO_AMMO_BOLTS = "No crossbow bolts";

    public static string GUI_TREASURE_FOUND = "Treasure Found!";

    /// <summary>
    /// Sets the dialog title through out. timesLeft is quoted at the end of the text, so 3 gives
    /// "\"3\" more times."
    /// </summary>
    public static string REVIEW_BEG(int timesLeft, out string title)
    {
        title = "Sorry to interupt";
        return "The future of the game and sequels relies on your feedback, it would really mean a lot if you could please consider leaving a rating & review for the game.\n\nThank you! This message will show \"" + timesLeft + "\" more times.";
    }

    public static string REWARD = "Reward";
    public static string REWARD_GIVEN = cTextCol.green("Reward given!");
    public static string REWARD_PLEASE_SELECT_A_REWARD = "Please select a reward!";
    public static string REWARD_NAME_RECIPE_MASTERYOF = "Mastery of";
    public static string REWARD_WINDOW_TITLE = "Choose reward";
    public static string REWARD_YOUDONTHAVEANYREWARDS = "You have no rewards to claim!";

    public static string reward_Get(cReward r, ref string titleIn)
    {
        titleIn = "Reward earned!";
        // The reward name sits between <br> breaks, and the title is set through ref.
        return "You have earned a Reward!<br><br>" + r.getName() + "<br><br>Please open the 'Player Menu' to claim your reward";
    }
    public static string reward_GetShort(cReward r) { return "You have earned a Reward!"; }
    public static string SOUL_BIND_COMPLETE(cItemData item) { return "You have earned a reward!"; }
    public static string SOUL_BIND_SMARTBOXPROGRESS_DESC(cItemData item) { return "Progress:"; }
    public static string SOUL_BIND_SMARTBOXPROGRESS_COMPLETE_DESC(cItemData item) { return "Complete!"; }

    /// <summary>
    /// The experience is shown as at least 1 after truncation, and the skill name is wrapped in
    /// single quotes.
    /// </summary>
    public static string skill_Experience_GainGeneric(cSkillData skillIn, float experienceIn) { return "Gained +" + Mathf.Max((int)experienceIn, 1) + " '" + skillIn.getName() + "' experience"; }
    public static string skill_Experience_GainGeneric_OtherPlayer(cEntity e, cSkillData skillIn, float experienceIn)
    {
        // When no entity is given, the sentence drops the name prefix but keeps the same number
        // and skill format.
        if (e != null)
        {
            return e.getName_CharacterNameIfPossible() + " gained +" + Mathf.Max((int)experienceIn, 1) + " '" + skillIn.getName() + "' experience";
        }
        else
        {
            return "Gained +" + Mathf.Max((int)experienceIn, 1) + " '" + skillIn.getName() + "' experience";
        }
    }

    public static string stage_Locked() { return ""; }

    /// <summary>
    /// mIsBeneficial chooses between "Invigorated" and "Weakened". In both cases the plain status
    /// name is wrapped in skillName colour inside quotes.
    /// </summary>
    public static string status_Got(cStatusData statusIn) { return (statusIn.mIsBeneficial ? "Invigorated by status: '" + cTextCol.skillName(statusIn.mLanguage.mName) + "'" : "Weakened by status: '" + cTextCol.skillName(statusIn.mLanguage.mName) + "'"); }

    /// <summary>
    /// Twenty-two slot names, looked up by equipment slot index: 0 is Main Hand, 13 Arrow, 14 Bolt,
    /// 15 to 20 the six Ring slots and 21 Fish Bait. Every Ring entry has the same plain name, so
    /// only the index tells them apart.
    /// </summary>
    public static cLanguageContainer[] EQUIPSLOT_LANGUAGE = new cLanguageContainer[]
    {
        lang ("Main Hand"),
        lang ("Off Hand"),
        lang ("Head"),
        lang ("Torso"),
        lang ("Arms"),
        lang ("Gloves"),
        lang ("Legs"),
        lang ("Boots"),
        lang ("Relic"),
        lang ("Cape"),
        lang ("Belt"),
        lang ("Neck"),
        lang ("Book"),
        lang ("Arrow"),
        lang ("Bolt"),
        lang ("Ring"),
        lang ("Ring", "", ""),
        lang ("Ring", "", ""),
        lang ("Ring", "", ""),
        lang ("Ring", "", ""),
        lang ("Ring", "", ""),
        lang ("Fish Bait")
        
    };

    #region Elements in the weapons/armour etc
    /// <summary>
    /// Seven element labels looked up by element index, from 0 Physical to 6 Light, each with its
    /// own colour. Use element_GetSafe_WithColor when the index might be out of range.
    /// </summary>
    public static cLanguageContainer[] ELEMENT_LANGUAGE = new cLanguageContainer[]
    {
        lang("Physical", "", cTextCol.goldOrange("Physical")),
        lang("Magical", "", cTextCol.blue("Magical")),
        lang("Fire", "", cTextCol.orange("Fire")),
        lang("Ice", "", cTextCol.blueIce("Ice")),
        lang("Earth", "", cTextCol.green("Earth")),
        lang("Dark", "", cTextCol.redDark("Dark")),
        lang("Light", "", cTextCol.white("Light"))
    };
    public static string element_GetSafe_WithColor(int indexIn)
    {
        // The index is range-checked before the lookup. For example, 2 gives the coloured "Fire",
        // while -1 or 7 gives "NO ELEMENT" instead of throwing.
        if (indexIn >= 0 && indexIn < ELEMENT_LANGUAGE.Length)
        {
            return ELEMENT_LANGUAGE[indexIn].getName_WithColor();
        }
        else
        {
            return "NO ELEMENT";
        }
    }
    #endregion

    public static string EQUIP_CANTEQUIP_LOCKED_SHORT = "Can't equip!";
    /// <summary>
    /// Builds the cannot-equip message from the item's name. The short form is the field just
    /// above.
    /// </summary>
    public static string EQUIP_CANTEQUIP_LOCKED_LONG(cItemData itemDataIn) { return "Cannot equip " + itemDataIn.getName() + "!"; }

    /// <summary>
    /// The description slot holds the coloured speed text, for example "Speed: " plus the coloured
    /// "Slow". The constants below must keep matching this array's order.
    /// </summary>
    public static cLanguageContainer[] WEAPONSPEED_LANGUAGE = new cLanguageContainer[]
    {
        lang("Very Slow", "Speed: " + cTextCol.weaponSpeed_VerySlow("Very Slow")),
        lang("Slow", "Speed: " + cTextCol.weaponSpeed_Slow("Slow")),
        lang("Normal", "Speed: " + cTextCol.weaponSpeed_Normal("Normal")),
        lang("Fast", "Speed: " + cTextCol.weaponSpeed_Fast("Fast"))
    };
    /// <summary>
    /// Named indexes into WEAPONSPEED_LANGUAGE, from 0 for Very Slow to 3 for Fast.
    /// </summary>
    public const int WEAPONSPEED_LANGUAGE_INDEX_VERYSLOW = 0;
    public const int WEAPONSPEED_LANGUAGE_INDEX_SLOW = 1;
    public const int WEAPONSPEED_LANGUAGE_INDEX_NORMAL = 2;
    public const int WEAPONSPEED_LANGUAGE_INDEX_FAST = 3;

    public static string TUTORIAL_TITLE_GENERIC = "Tutorial";
    public static string TUTORIAL_HARDMODE_HELP = "Hard difficulty is only recommended for experienced gamers that enjoy a challenge.";
    public static string TUTORIAL_PERMADEATH_HELP = "\nPermanent Death mode is only recommended after completing a normal play-through!\n\nIf you die, it is game over permanently!\n\nCrystal Bean items DO NOT WORK in this mode!";
    /// <summary>
    /// Help texts that start with "\n" begin on a new line, below whatever is shown before them.
    /// </summary>
    public static string TUTORIAL_SPEEDRUN_HELP = "\nSpeedrun mode is only recommended after completing a normal play-through!\n\nDisables tutorials, movement speed bonus, exp/skill bonus, Fyued shiny drop increased.\nCan be combined with Hard Mode and Permanent Death.";
    public static string TUTORIAL_ROGUELIKE_HELP = "\nRogue-like mode is separate from the main campaign, offering a randomly-generated dungeon experience instead.\n\nCan be combined with Hard Mode and Permanent Death.";

    #region Conditions/Status effects
    /// <summary>
    /// Forty-seven status names, where position in the array is what tells entries apart. Player
    /// damage-over-time effects are at 7 to 16 and the creature copies at 17 to 24, so "Bleeding"
    /// appears at both 7 and 17. "Slow Movement" appears at 36 and again at 46. Charm's coloured
    /// name reads "Charmed", unlike its plain name.
    /// </summary>
    public static cLanguageContainer[] STATUS_LANGUAGE = new cLanguageContainer[]
    {
        //HEALTH/MANA REGENS://///////////////////////
        lang("Food HP regen","Recover Health over time","Food " + cTextCol.green("HP") + " regen"),
        lang("Medicine HP regen","Recover Health over time","Medicine " + cTextCol.green("HP") + " regen"),
        lang("Magic HP regen","Recover Health over time","Magic " + cTextCol.green("HP") + " regen"),
        lang("Food MP regen","Recover Mana over time","Food " + cTextCol.blue("MP") + " regen"),
        lang("Magic MP regen","Recover Mana over time","Magic " + cTextCol.blue("MP") + " regen"),
        lang("Drink SP regen","Recover Stamina over time","Drink " + cTextCol.blue("SP") + " regen"),
        lang("Magic SP regen","Recover Stamina over time","Magic " + cTextCol.blue("SP") + " regen"),
    
        //DOT:///////////////////////////////////////
        lang("Bleeding","Lose Health over time",cTextCol.red("Bleeding")),
        lang("Poison","Lose Health over time",cTextCol.green("Poison")),
        lang("Disease","Lose Health and Mana over time",cTextCol.disease("Disease")),
        lang("Mana-Burn","Lose Mana over time",cTextCol.blue("Mana-Burn")),
        lang("Drain","Lose Stamina over time",cTextCol.pinkStamina("Drain")),
        lang("Fire Burn","Take Fire elemental damage over time",cTextCol.orange("Fire Burn")),
        lang("Frost","Take Ice elemental damage over time",cTextCol.blueIce("Frost")),
        lang("Earthly Drain","Take Earth elemental damage over time",cTextCol.green("Earthly Drain")),
        lang("Darkness","Take Dark elemental damage over time",cTextCol.redDark("Darkness")),
        lang("Divine Blight","Take Light elemental damage over time",cTextCol.white("Divine Blight")),

        //DOT: CREATURES
        lang("Bleeding","Lose Health over time",cTextCol.red("Bleeding")),
        lang("Poison","Lose Health over time",cTextCol.green("Poison")),
        lang("Disease","Lose Health and Mana over time",cTextCol.disease("Disease")),
        lang("Fire Burn","Take Fire elemental damage over time",cTextCol.orange("Fire Burn")),
        lang("Frost","Take Ice elemental damage over time",cTextCol.blueIce("Frost")),
        lang("Earthly Drain","Take Earth elemental damage over time",cTextCol.green("Earthly Drain")),
        lang("Darkness","Take Dark elemental damage over time",cTextCol.redDark("Darkness")),
        lang("Divine Blight","Take Light elemental damage over time",cTextCol.white("Divine Blight")),

        //STATS BUFFS:///////////////////////////////
        lang("Physical Strength","Increase Physical Attack",cTextCol.goldOrange("Physical") + " Strength"),
        lang("Physical Weakness","Decrease Physical Attack",cTextCol.goldOrange("Physical") + " Weakness"),
        lang("Magical Strength","Increase Magical Attack",cTextCol.blue("Magical") + " Strength"),
        lang("Magical Weakness","Decrease Magical Attack",cTextCol.blue("Magical") + " Weakness"),
        lang("Physical Fortification","Increase Physical Defence",cTextCol.goldOrange("Physical") + " Fortification"),
        lang("Physical Fragility","Decrease Physical Defence",cTextCol.goldOrange("Physical") + " Fragility"),
        lang("Magical Fortification","Increase Magical Defence",cTextCol.blue("Magical") + " Fortification"),
        lang("Magical Fragility","Decrease Magical Defence",cTextCol.blue("Magical") + " Fragility"),
        lang("Exp Bonus","Receive bonus Experience points",cTextCol.gold("Exp") + " Bonus"),
        lang("Skill Exp Bonus","Receive bonus Skill Experience points",cTextCol.skillName("Skill Exp") + " Bonus"),

        //MOVEMENT/CONTROL:///////////////////////////
        lang("Swift Movement","Move faster for a period of time",cTextCol.pinkStamina("Swift Movement")),
        lang("Slow Movement","Move slower for a period of time",cTextCol.pinkStaminaDarker("Slow Movement")),
        lang("Frozen","Move very slow for a period of time",cTextCol.blueIce("Frozen")),
        lang("Confusion","Movement is reversed for a period of time",cTextCol.gold("Confusion")),
        lang("Level-Up","Temporary strenth boost from leveling up",cTextCol.gold("Level-Up")),
        lang("Champion","Strong boost to attack and defence",cTextCol.gold("Champion")),
        lang("Stealth","Hide in the shadows to sneak around enemies",cTextCol.grey("Stealth")),
        lang("Charm","Creature showing affection",cTextCol.gold("Charmed")),
        lang("Pacified","Creature can be caught",cTextCol.gold("Pacified")),
        lang("Level Up","Heal completely",cTextCol.gold("Level Up")),
        lang("Shadow Kill","Allows you to hit friendly characters.",cTextCol.grey("Shadow Kill")),

        lang("Slow Movement","Move slower for a period of time",cTextCol.pinkStaminaDarker("Slow Movement"))
    };
    #endregion

    /// <summary>
    /// Shown when player one's controller disconnects. The "\n\n" leaves a blank line before the
    /// instruction.
    /// </summary>
    public static string SUPERMESSAGE___MAIN_PLAYER_LOST_JOYPAD___DEFAULT = "Player 1 joypad disconnected!\n\nPlease connect a joypad to continue.";
}
