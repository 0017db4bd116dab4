/*
 * Builds a static set of HTML guide pages from the game databases in two phases: load passes tally
 * enemies per region, item sources and journal totals into shared static arrays, then page writers
 * turn those tallies into tables. Every writer opens one file through file_Open, writes through
 * the html_ helpers, and closes it, all through the single shared StreamWriter, so only one page
 * can be written at a time. file_Open also records how deep the page sits in the folder tree, and
 * every path helper reads that level to build relative links and image paths. request_All runs the
 * whole sequence in the order the pages need.
 */
using System.IO;
using System.Text;

public class cGuideMaker
{
	private const int IMAGE_PIXELSIZE_ENTITY_DURINGMAP_W = 40;
	private const int IMAGE_PIXELSIZE_ENTITY_DURINGMAP_H = 36;
	private const int IMAGE_PIXELSIZE_ITEM_DURINGMAP_W = 32;
	private const int IMAGE_PIXELSIZE_ITEM_DURINGMAP_H = 26;
	private const int IMAGE_PIXELSIZE_CARD_W = 52;
	private const int IMAGE_PIXELSIZE_CARD_H = 60;
	private const string PATHNAME_SUBPAGES = "subPages";
	private const string PAGENAME_LOCATIONLIST = "_locationList";
	private const string PAGENAME_FEATURESLIST = "_9thDawnIII_Guide";
	private const string PAGENAME_CHARACTERLIST = "_characterList";
	private const string PAGENAME_ITEMLIST = "_itemList";
	private const string PAGENAME_ENEMYLIST = "_enemyList";
	private const string PAGENAME_CARDLIST = "_cardList";
	private const string PAGETITLE_FEATURES = "Features";
	private const string PAGETITLE_LOCATIONS = "Locations";
	private const string PAGETITLE_CHARACTERS = "Characters";
	private const string PAGETITLE_ITEMS = "Items";
	private const string PAGETITLE_ENEMIES = "Enemies";
	private const string PAGETITLE_CARDS = "Cards";

	/// <summary>
	/// Guards the one-time allocation in fullyInit_AndReset; later calls only reset the arrays
	/// built then.
	/// </summary>
	private static bool mHasFullyInit;
	/// <summary>
	/// The one output file shared by all writers; null means nothing is open and file_WriteLine
	/// drops its text.
	/// </summary>
	private static StreamWriter mStreamWriter;
	/// <summary>
	/// One region entry per DBPOI record, indexed by the POI's mIndexInDatabase, holding per-region
	/// enemy tallies.
	/// </summary>
	public static cGuideMaker_RegionEntry[] mPOIDataArray;
	/// <summary>
	/// One entry per DBItem record, built so that mItemEntryArray[i] matches DBItem index i, and
	/// indexed by mIndexInDatabase by the loaders.
	/// </summary>
	public static cGuideMaker_ItemEntry[] mItemEntryArray;
	/// <summary>
	/// Folder depth of the page being written, set by file_Open: 0 for pages in the export root, 1
	/// for pages in subPages.
	/// </summary>
	private static int mFile_CurrentFolderNextLevel;

	/// <summary>
	/// The first call allocates the region entries, item entries and one guide extension per
	/// entity, so the databases must already be filled. Later calls reset those same objects in
	/// place when asked, or do nothing, so counts from an earlier run never carry over when
	/// request_All passes true.
	/// </summary>
	public static void fullyInit_AndReset(bool resetNowIfAlreadyInit)
	{
		if (mHasFullyInit)
		{
			if (resetNowIfAlreadyInit)
			{
				for (int i = 0; i < mPOIDataArray.Length; i++)
				{
					mPOIDataArray[i].reset();
				}
				for (int i = 0; i < DBEntity.mTotal; i++)
				{
					DBEntity.mData[i].mExtension_GuideMaker.reset();
				}
				for (int i = 0; i < mItemEntryArray.Length; i++)
				{
					mItemEntryArray[i].reset();
				}
			}
			return;
		}
		mHasFullyInit = true;
		mPOIDataArray = new cGuideMaker_RegionEntry[DBPOI.mTotal];
		for (int i = 0; i < mPOIDataArray.Length; i++)
		{
			mPOIDataArray[i] = new cGuideMaker_RegionEntry(DBPOI.get(i));
		}
		for (int i = 0; i < DBEntity.mTotal; i++)
		{
			// Each entity gets its extension attached directly, so per-entity totals such as
			// mTotalInGame live on the entity data and not in an array here.
			DBEntity.mData[i].mExtension_GuideMaker = new cEntityExtension_GuideMaker();
			DBEntity.mData[i].mExtension_GuideMaker.reset();
		}
		mItemEntryArray = new cGuideMaker_ItemEntry[DBItem.mTotal];
		for (int i = 0; i < mItemEntryArray.Length; i++)
		{
			mItemEntryArray[i] = new cGuideMaker_ItemEntry(DBItem.get(i));
		}
	}

	/// <summary>
	/// All pages and folders are written under this fixed root, and page names passed to file_Open
	/// are relative to it.
	/// </summary>
	private static string getExportPath()
	{
		return "C:\\Dropbox\\_9thDawnIII\\DevFiles\\_HTMLGuideMaker\\";
	}

	private static string getPath_ImageEntity()
	{
		return getPath_NestPrefix() + "images\\entity\\";
	}

	private static string getPath_ImageItem()
	{
		return getPath_NestPrefix() + "images\\item\\";
	}

	private static string getPath_ImageCard()
	{
		return getPath_NestPrefix() + "images\\card\\";
	}

	private static string getPath_ImageLogo_9d3Small()
	{
		return getPath_NestPrefix() + "images\\logos\\9d3_small.png";
	}

	private static string getPath_ImageTownLayout()
	{
		return getPath_NestPrefix() + "images\\townLayouts\\";
	}

	private static string getPath_ImageTransparent()
	{
		return getPath_NestPrefix() + "images\\transparent.png";
	}

	private static string getPath_HtmlPage(string fileNameIn)
	{
		return getPath_NestPrefix() + fileNameIn + ".html";
	}

	/// <summary>
	/// Turns the current depth into a relative prefix: a page in subPages gets "..\\" so that a
	/// link to "subPages\\_cardList.html" becomes "..\\subPages\\_cardList.html", reaching the same
	/// file from inside that folder. Any depth other than 1 gets no prefix.
	/// </summary>
	private static string getPath_NestPrefix()
	{
		switch (mFile_CurrentFolderNextLevel)
		{
			case 0:
				return "";
			case 1:
				return "..\\";
			default:
				return "";
		}
	}

	/// <summary>
	/// Turns a fraction into a whole percentage for HTML widths, cutting off rather than rounding:
	/// 0.5 gives "50%", 0.125 gives "12%".
	/// </summary>
	private static string percFromFloat(float f)
	{
		return ((int)(f * 100f)).ToString() + "%";
	}

	/// <summary>
	/// Returns null when the map has no region in DBPOI; otherwise returns the entry at the
	/// region's database index.
	/// </summary>
	private static cGuideMaker_RegionEntry resolveRegionRentryFromMapIndex(int mapIndexIn)
	{
		cPOIData region = DBPOI.getRegionFromMapIndex_ForGuideMaker(mapIndexIn);
		if (region == null)
		{
			return null;
		}
		return mPOIDataArray[region.mIndexInDatabase];
	}

	/// <summary>
	/// The load passes must all finish before any page is written, because the pages read the
	/// tallies and static journal totals they fill. Map 0 is handled as the world map, where
	/// enemies are sorted into regions by position rather than by map.
	/// </summary>
	public static void request_All()
	{
		fullyInit_AndReset(true);
		for (int mapIndex = 0; mapIndex < DBMap.mTotal; mapIndex++)
		{
			cGuideMaker_RegionEntry region = resolveRegionRentryFromMapIndex(mapIndex);
			request_Sub_Enemies_Load(mapIndex, region, mapIndex == 0);
		}
		for (int i = 0; i < DBTreasure.mTotal; i++)
		{
			request_Sub_Treasure_Load(DBTreasure.get(i));
		}
		request_Sub_Entity_Load();
		request_Sub_Shop_Load();
		request_Sub_Recipe_Load();
		request_Sub_FishingArea_Load();
		request_Sub_ItemData_Load();
		makePage_FeaturesList();
		makePage_POI_MasterList();
		makePage_POI_LocationList();
		makePage_POI_IndividualPages();
		makePage_EntityList();
		makePage_ItemList();
		makePage_CharacterList();
		makePage_CardList();
	}

	/// <summary>
	/// Loads the map and reads cEntityPlaceholder's static array right after the load, so the
	/// tallies come from whatever that call leaves there. Every placeholder with entity data adds
	/// one to that entity's game-wide total. On an ordinary map the whole map counts toward region
	/// r; on the world map each placeholder is matched to a region by its map position.
	/// </summary>
	private static void request_Sub_Enemies_Load(int mapIndexIn, cGuideMaker_RegionEntry r, bool isWorldMap)
	{
		// Only the world map may arrive without a region; any other map without one is logged and
		// skipped before loading.
		if (r == null && !isWorldMap)
		{
			cUtil.log("No associated region with map#" + mapIndexIn.ToString() + "! Skipping this map...");
			return;
		}
		if (r != null)
		{
			cUtil.log("Writing map, resolved Region=" + r.mRegion.mLanguage.getName());
		}
		cMapManager.loadMap(mapIndexIn, false, -1000f, -1000f);
		if (!isWorldMap)
		{
			// For ordinary maps the region total counts every placeholder, including ones without
			// entity data, while the level sum below only counts placeholders with entity data.
			r.mEntity_Total += cEntityPlaceholder.mStaticArrayTotal;
		}
		cEntityPlaceholder placeholder = null;
		if (isWorldMap)
		{
			for (int i = 0; i < cEntityPlaceholder.mStaticArrayTotal; i++)
			{
				placeholder = cEntityPlaceholder.mStaticArray[i];
				if (placeholder.mEntityData != null)
				{
					placeholder.mEntityData.mExtension_GuideMaker.mTotalInGame += 1;
				}
				// Placeholders outside any region, or without entity data, still add to the
				// entity's game-wide total above but are left out of every region tally.
				cPOIData regionData = DBPOI.getRegionFrom_ForGuideMaker_WorldMapSpecific_MapPosition(placeholder.mMapPosition, false);
				if (regionData != null && placeholder.mEntityData != null)
				{
					// r is replaced for each placeholder, so each enemy is charged to the region
					// its own position falls in, not to a single region for the map.
					r = mPOIDataArray[regionData.mIndexInDatabase];
					if (r != null)
					{
						r.mEntityDataArray[placeholder.mEntityData.mIndexInContainer].mTotalFound++;
						// A negative lowest or highest level marks a region with no enemy seen
						// yet, so the first enemy sets both bounds.
						if (r.mEntity_LevelLowest < 0 || placeholder.mEntityData.mLevel < r.mEntity_LevelLowest)
						{
							r.mEntity_LevelLowest = placeholder.mEntityData.mLevel;
						}
						if (r.mEntity_LevelHighest < 0 || placeholder.mEntityData.mLevel > r.mEntity_LevelHighest)
						{
							r.mEntity_LevelHighest = placeholder.mEntityData.mLevel;
						}
						// Sums levels only; makePage_POI_EntityList divides by mEntity_Total later
						// to get the average.
						r.mEntity_LevelAverage += placeholder.mEntityData.mLevel;
						r.mEntity_Total++;
					}
				}
			}
			return;
		}
		for (int i = 0; i < cEntityPlaceholder.mStaticArrayTotal; i++)
		{
			placeholder = cEntityPlaceholder.mStaticArray[i];
			if (placeholder.mEntityData != null)
			{
				placeholder.mEntityData.mExtension_GuideMaker.mTotalInGame += 1;
			}
			if (placeholder.mEntityData == null)
			{
				continue;
			}
			r.mEntityDataArray[placeholder.mEntityData.mIndexInContainer].mTotalFound++;
			if (r.mEntity_LevelLowest < 0 || placeholder.mEntityData.mLevel < r.mEntity_LevelLowest)
			{
				r.mEntity_LevelLowest = placeholder.mEntityData.mLevel;
			}
			if (r.mEntity_LevelHighest < 0 || placeholder.mEntityData.mLevel > r.mEntity_LevelHighest)
			{
				r.mEntity_LevelHighest = placeholder.mEntityData.mLevel;
			}
			r.mEntity_LevelAverage += placeholder.mEntityData.mLevel;
		}
	}

	/// <summary>
	/// Counts the entities in the hunting journal and records each of their drops as a source of
	/// the dropped item; entities outside the journal add no drop sources.
	/// </summary>
	private static void request_Sub_Entity_Load()
	{
		cEntityData entity = null;
		for (int i = 0; i < DBEntity.mTotal; i++)
		{
			entity = DBEntity.mData[i];
			if (entity != null && entity.mHuntingJournal_IncludedInHuntingJournal)
			{
				cGuideMaker_EntityEntry.mTotalEntityInHuntingJournal++;
				if (entity.mDropData != null)
				{
					for (int j = 0; j < entity.mDropData.Length; j++)
					{
						mItemEntryArray[entity.mDropData[j].mItemData.mIndexInDatabase].addFoundFromEntityDrop(entity);
					}
				}
			}
		}
	}

	/// <summary>
	/// Records each shop as a source for every item it stocks, reading only the first mTotalItems
	/// slots of the shop's item array.
	/// </summary>
	private static void request_Sub_Shop_Load()
	{
		cShopData shop = null;
		for (int i = 0; i < DBShop.mTotal; i++)
		{
			shop = DBShop.mData[i];
			if (shop != null)
			{
				for (int j = 0; j < shop.mTotalItems; j++)
				{
					mItemEntryArray[shop.mItemArray[j].mItemData.mIndexInDatabase].addFoundFromShop(shop);
				}
			}
		}
	}

	/// <summary>
	/// Marks each recipe's result item as craftable; the item list only checks whether any recipe
	/// was recorded, not which one.
	/// </summary>
	private static void request_Sub_Recipe_Load()
	{
		cRecipeData recipe = null;
		for (int i = 0; i < DBRecipe.mTotal; i++)
		{
			recipe = DBRecipe.mData[i];
			if (recipe != null)
			{
				mItemEntryArray[recipe.mResult.mIndexInDatabase].addFoundFromRecipe(recipe);
			}
		}
	}

	/// <summary>
	/// Records every fish listed by each fishing area as obtainable there.
	/// </summary>
	private static void request_Sub_FishingArea_Load()
	{
		cFishingAreaData fishingArea = null;
		for (int i = 0; i < DBFishingArea.mTotal; i++)
		{
			fishingArea = DBFishingArea.mData[i];
			for (int j = 0; j < fishingArea.mFishItemDataArray.Length; j++)
			{
				mItemEntryArray[fishingArea.mFishItemDataArray[j].mIndexInDatabase].addFoundFromFishingArea(fishingArea);
			}
		}
	}

	/// <summary>
	/// Counts the items that appear in the collecting journal and stores that count for the item
	/// and features pages. Journal items whose crafting skills include DBSkillTQ.rCraft_Smelting
	/// get the manual source text "Mining".
	/// </summary>
	private static void request_Sub_ItemData_Load()
	{
		cItemData item = null;
		int totalInJournal = 0;
		for (int i = 0; i < DBItem.mTotal; i++)
		{
			item = DBItem.mData[i];
			if (item.mIncludeInItemCollectingJournal)
			{
				totalInJournal++;
				if (item.skill_Crafting_Contains(DBSkillTQ.rCraft_Smelting))
				{
					mItemEntryArray[item.mIndexInDatabase].addFoundFrom_ManualString("Mining");
				}
			}
		}
		cGuideMaker_ItemEntry.mTotalItemsInJournal = totalInJournal;
	}

	/// <summary>
	/// Only the chest's default new-game contents are read. Each item adds its quantity to the
	/// item's found total and records the chest as a source, so a stack of 3 adds 3 to the total
	/// but lists the chest once per stack.
	/// </summary>
	private static void request_Sub_Treasure_Load(cTreasureData t)
	{
		cItem item = null;
		if (t.mReward_Inventory_DefaultNewGame != null)
		{
			for (int i = 0; i < t.mReward_Inventory_DefaultNewGame.mTotalInArray; i++)
			{
				item = t.mReward_Inventory_DefaultNewGame.mItem[i];
				if (item != null && item.mItemData != null)
				{
					cGuideMaker_ItemEntry entry = mItemEntryArray[item.mItemData.mIndexInDatabase];
					entry.mTotalFound += item.mQuantity;
					entry.addFoundInTreasureChest(t);
				}
			}
		}
	}

	/// <summary>
	/// Written at depth 0 in the export root, so links into subPages get no "..\\" prefix. The
	/// statistics lines use live database counts, each minus a fixed number written here, so a
	/// change to a database changes these figures.
	/// </summary>
	public static void makePage_FeaturesList()
	{
		if (!file_Open(PAGENAME_FEATURESLIST, 0, true))
		{
			return;
		}
		html_AddPageHeader();
		html_AddHeading_Main("Statistics");
		html_Text(" - <b>" + DBCard.mTotal.ToString() + "</b> unique " + html_AddLink_GetText(getPath_HtmlPage(PATHNAME_SUBPAGES + "\\" + PAGENAME_CARDLIST), "playing cards") + " to collect.", true);
		html_Text(" - over <b>" + (cGuideMaker_ItemEntry.mTotalItemsInJournal - 44).ToString() + "</b> uniquely drawn " + html_AddLink_GetText(getPath_HtmlPage(PATHNAME_SUBPAGES + "\\" + PAGENAME_ITEMLIST), "items") + " to collect, including over 300 weapons, and over 550 armour & accessories!", true);
		html_Text(" - over <b> " + (cGuideMaker_EntityEntry.mTotalEntityInHuntingJournal - 1).ToString() + "</b> different " + html_AddLink_GetText(getPath_HtmlPage(PATHNAME_SUBPAGES + "\\" + PAGENAME_ENEMYLIST), "enemies") + " to capture, train and hunt.", true);
		html_Text(" - over <b>50</b> hand-crafted " + html_AddLink_GetText(getPath_HtmlPage(PATHNAME_SUBPAGES + "\\" + PAGENAME_LOCATIONLIST), "dungeons") + " to explore and complete, including some very large mega dungeons.", true);
		html_Text(" - over <b>" + (DBRecipe.mTotal - 7).ToString() + "</b> crafting recipes to master.", true);
		html_Text(" - over <b>" + (DBAbility.mTotal - 8).ToString() + "</b> spells and abilities to unlock.", true);
		html_Text(" - over <b>" + (DBTreasure.mTotal - 18).ToString() + "</b> treasure chests scattered around the world!", true);
		html_AddHeading_Main(PAGETITLE_FEATURES);
		html_Text(" - Multi-class system, develop your character using a combination of melee, ranged and magic attacks.", true);
		html_Text(" - 2 Player drop-in co-op for the entire main campaign (PC and Console versions only).", true);
		html_Text(" - Robust, playable companion (companion has all the same systems as a playable character, and can switch control to/from on the fly.", true);
		html_Text(" - Unique card game \"Fyued\" that can be played against almost every Non-playable character, with card quests.", true);
		html_Text(" - Capturing and raising creatures, having up to 10 creatures with you at the same time for each playable character.", true);
		html_Text(" - Crafting mini-games.", true);
		html_Text(" - Fishing mini game and journal to complete, by fishing in different and secret areas.", true);
		html_Text(" - Plenty of side-quests.", true);
		html_Text(" - Hunting Journal", true);
		html_Text(" - Item collecting Journal", true);
		html_Text(" - Stealth skill and sneak attack", true);
		html_Text(" - Random Mini-bosses that drop rare equipment with enchantments", true);
		html_Text(" - Identifying items", true);
		html_Text(" - Full orchestral original soundtrack.", true);
		html_Text(" - Ride-able camel mount", true);
		html_Text(" - Ride-able mine carts", true);
		html_Text(" - Book reading - Affected by Intelligence attribute - Fully readable by players", true);
		// The three coin totals are computed fresh from the switch, entity and ability databases
		// each time this page is written.
		int coinsFromMap, coinsFromHuntingJournal, coinsNeeded;
		util_CalcAbilityCoins(out coinsFromMap, out coinsFromHuntingJournal, out coinsNeeded);
		html_AddHeading_Main("Ability Coins");
		html_Text(" - Ability Coins are needed to unlock player Abilities and Spells. These can be found by exploring the world map, dungeons, and completing some Hunting Journal entries", true);
		html_Text(" - " + coinsFromMap.ToString() + " Ability Coins available from exploring", true);
		html_Text(" - " + coinsFromHuntingJournal.ToString() + " Ability Coins available from the Hunting Journal", true);
		html_Text(" - " + (coinsFromMap + coinsFromHuntingJournal).ToString() + " Ability Coins total", true);
		html_Text(" - " + coinsNeeded.ToString() + " Ability Coins needed to unlock all Abilities and Spells", true);
		html_AddPageFooter();
		file_Close();
	}

	/// <summary>
	/// Writes one combined page of every discoverable region at depth 0, repeating for each region
	/// the heading, layout image and enemy tables that the per-region pages show.
	/// </summary>
	public static void makePage_POI_MasterList()
	{
		if (!file_Open("locactions_All", 0, true))
		{
			return;
		}
		html_AddPageHeader();
		cGuideMaker_RegionEntry regionEntry = null;
		for (int i = 0; i < mPOIDataArray.Length; i++)
		{
			regionEntry = mPOIDataArray[i];
			if (regionEntry.mRegion.mDiscovery_Enabled)
			{
				if (regionEntry.mRegion.mLanguage != null)
				{
					// Only the two dungeon types show a dungeon level in their heading.
					if (regionEntry.mRegion.mType == DBPOI.BASETYPE_DUNGEON || regionEntry.mRegion.mType == DBPOI.BASETYPE_DUNGEON_COMPLETEABLE)
					{
						html_AddHeading_Main(regionEntry.mRegion.mLanguage.getName() + " - Level: " + regionEntry.mRegion.mDungeonLevel.ToString());
					}
					else
					{
						html_AddHeading_Main(regionEntry.mRegion.mLanguage.getName());
					}
				}
				else
				{
					// A region without language data still gets a section, headed with its array
					// index so it can be found.
					html_AddHeading_Main("region null name, index=" + i.ToString());
				}
				// Settlement layout images are looked up by the region's guide file name with
				// ".png" added.
				if (regionEntry.mRegion.mType == DBPOI.BASETYPE_SETTLEMENT)
				{
					html_ImageSimple(getPath_ImageTownLayout() + regionEntry.mRegion.getFileName_ForGuideMaker() + ".png");
				}
				makePage_POI_EntityList(regionEntry);
			}
		}
		html_AddPageFooter();
		file_Close();
	}

	/// <summary>
	/// Lists discoverable, named regions that are not spawn points, numbered from 0, each linked to
	/// its location_ page in subPages.
	/// </summary>
	public static void makePage_POI_LocationList()
	{
		if (!file_Open(PATHNAME_SUBPAGES + "\\" + PAGENAME_LOCATIONLIST, 1, true))
		{
			return;
		}
		html_AddPageHeader();
		cGuideMaker_RegionEntry regionEntry = null;
		int listNumber = 0;
		for (int i = 0; i < mPOIDataArray.Length; i++)
		{
			regionEntry = mPOIDataArray[i];
			if (regionEntry.mRegion.mDiscovery_Enabled && regionEntry.mRegion.mLanguage != null && !regionEntry.mRegion.mIsSpawnPoint)
			{
				// The number only goes up for regions that are listed, so the numbers have no gaps
				// even when regions are skipped.
				file_WriteLine(listNumber.ToString() + ") ");
				html_AddLink(getPath_HtmlPage(PATHNAME_SUBPAGES + "\\location_" + regionEntry.mRegion.getFileName_ForGuideMaker()), regionEntry.mRegion.mLanguage.getName() + "<br>");
				listNumber++;
			}
		}
		html_AddPageFooter();
		file_Close();
	}

	/// <summary>
	/// Writes one page per discoverable region, except fast-travel points. If a page fails to open, the whole
	/// loop stops and no later region page is written.
	/// </summary>
	public static void makePage_POI_IndividualPages()
	{
		cGuideMaker_RegionEntry regionEntry = null;
		for (int i = 0; i < mPOIDataArray.Length; i++)
		{
			regionEntry = mPOIDataArray[i];
			if (regionEntry.mRegion.mDiscovery_Enabled && regionEntry.mRegion.mType != DBPOI.BASETYPE_FASTTRAVEL)
			{
				// The file name here must match the link built in makePage_POI_LocationList, or
				// the list links to a page that was never written.
				if (!file_Open(PATHNAME_SUBPAGES + "\\location_" + regionEntry.mRegion.getFileName_ForGuideMaker(), 1, true))
				{
					return;
				}
				html_AddPageHeader();
				html_AddLink_ReturnButton(getPath_HtmlPage(PATHNAME_SUBPAGES + "\\" + PAGENAME_LOCATIONLIST), PAGETITLE_LOCATIONS);
				html_AddHeading_Main(regionEntry.mRegion.mLanguage != null ? regionEntry.mRegion.mLanguage.getName() : "region null name, index=" + i.ToString());
				if (regionEntry.mRegion.mType == DBPOI.BASETYPE_SETTLEMENT)
				{
					html_ImageSimple(getPath_ImageTownLayout() + regionEntry.mRegion.getFileName_ForGuideMaker() + ".png");
				}
				makePage_POI_EntityList(regionEntry);
				html_AddLink_ReturnButton(getPath_HtmlPage(PATHNAME_SUBPAGES + "\\" + PAGENAME_LOCATIONLIST), PAGETITLE_LOCATIONS);
				html_AddPageFooter();
				file_Close();
			}
		}
	}

	/// <summary>
	/// Writes a summary table of enemy count and levels, then one row per entity kind seen in the
	/// region. Levels of zero or below show as "-", which covers regions where no enemy was
	/// counted. Example: levels 5, 8, 8 and 9 give a sum of 30 over a total of 4, shown as an
	/// average of 7 after the cast to int.
	/// </summary>
	private static void makePage_POI_EntityList(cGuideMaker_RegionEntry r)
	{
		if (r == null)
		{
			return;
		}
		var levelAverage = r.mEntity_LevelAverage;
		// A region with no enemies keeps the raw sum rather than dividing by zero.
		if (r.mEntity_Total > 0)
		{
			levelAverage /= r.mEntity_Total;
		}
		html_AddHeading_Sub(PAGETITLE_ENEMIES);
		html_Table_Setup(300);
		html_Table_AddItem("Total Enemies:", 0.7f);
		html_Table_AddItem(r.mEntity_Total);
		html_Table_NextRow();
		html_Table_AddItem("Min Level:", 0.5f);
		string minLevel;
		if (r.mEntity_LevelLowest <= 0)
		{
			minLevel = "-";
		}
		else
		{
			minLevel = r.mEntity_LevelLowest.ToString();
		}
		html_Table_AddItem(minLevel);
		html_Table_NextRow();
		html_Table_AddItem("Max Level:", 0.5f);
		string maxLevel;
		if (r.mEntity_LevelHighest <= 0)
		{
			maxLevel = "-";
		}
		else
		{
			maxLevel = r.mEntity_LevelHighest.ToString();
		}
		html_Table_AddItem(maxLevel);
		html_Table_NextRow();
		html_Table_AddItem("Average Level:", 0.5f);
		string averageLevel;
		if ((int)levelAverage <= 0)
		{
			averageLevel = "-";
		}
		else
		{
			averageLevel = ((int)levelAverage).ToString();
		}
		html_Table_AddItem(averageLevel);
		html_Table_NextRow();
		html_Table_Complete(true);
		html_Table_Setup(700);
		html_Table_AddHeader("Name:", 0.34f);
		html_Table_AddHeader("Img:", 0.12f);
		html_Table_AddHeader("Level:", 0.3f);
		html_Table_AddHeader("Total:");
		cGuideMaker_EntityEntry entityEntry = null;
		for (int i = 0; i < r.mEntityDataArray.Length; i++)
		{
			entityEntry = r.mEntityDataArray[i];
			// Only entity kinds that appeared at least once in this region get a row, even though
			// the region entry holds a slot for every kind.
			if (entityEntry.mTotalFound > 0)
			{
				html_Table_NextRow();
				html_Table_AddItem(entityEntry.mEntityData.mName);
				html_Table_AddItem(html_Image_Entity_AS_STRING(entityEntry.mEntityData, IMAGE_PIXELSIZE_ENTITY_DURINGMAP_W, IMAGE_PIXELSIZE_ENTITY_DURINGMAP_H, true, true));
				html_Table_AddItem(entityEntry.mEntityData.mLevel);
				html_Table_AddItem(entityEntry.mTotalFound);
			}
		}
		html_Table_Complete(true);
	}

	/// <summary>
	/// Lists every hunting-journal entity in database order; the "Total in game" column comes from
	/// the per-entity counts filled while maps were loaded.
	/// </summary>
	public static void makePage_EntityList()
	{
		if (!file_Open(PATHNAME_SUBPAGES + "\\" + PAGENAME_ENEMYLIST, 1, true))
		{
			return;
		}
		html_AddPageHeader();
		file_WriteLine("<br><br>");
		html_Table_Setup(700);
		html_Table_AddHeader("Name:", 0.34f);
		html_Table_AddHeader("Img:", 0.12f);
		html_Table_AddHeader("Level:", 0.3f);
		html_Table_AddHeader("HP:", 0.3f);
		html_Table_AddHeader("Total in game:");
		for (int i = 0; i < DBEntity.mTotal; i++)
		{
			cEntityData entity = DBEntity.mData[i];
			cEntityExtension_GuideMaker extension = entity.mExtension_GuideMaker;
			if (entity.mHuntingJournal_IncludedInHuntingJournal)
			{
				html_Table_NextRow();
				html_Table_AddItem(entity.mName);
				html_Table_AddItem(html_Image_Entity_AS_STRING(entity, IMAGE_PIXELSIZE_ENTITY_DURINGMAP_W, IMAGE_PIXELSIZE_ENTITY_DURINGMAP_H, true, true));
				html_Table_AddItem(entity.mLevel);
				html_Table_AddItem(cUtil.intToFormattedString(entity.mStatTHP));
				html_Table_AddItem(extension.mTotalInGame);
			}
		}
		html_Table_Complete(true);
		html_AddPageFooter();
		file_Close();
	}

	/// <summary>
	/// Rows use the DBItem index as the item ID, so IDs skip over items left out of the collecting
	/// journal, and the location text comes from the sources gathered by the load passes.
	/// </summary>
	public static void makePage_ItemList()
	{
		if (!file_Open(PATHNAME_SUBPAGES + "\\" + PAGENAME_ITEMLIST, 1, true))
		{
			return;
		}
		html_AddPageHeader();
		html_AddHeading_Main("<b>" + cGuideMaker_ItemEntry.mTotalItemsInJournal.ToString() + "</b> Unique collectable items");
		makePage_ItemList_SetupTable("Items:", true);
		for (int i = 0; i < DBItem.mTotal; i++)
		{
			cItemData item = DBItem.mData[i];
			cGuideMaker_ItemEntry itemEntry = mItemEntryArray[i];
			if (item.mIncludeInItemCollectingJournal)
			{
				html_Table_NextRow();
				html_Table_AddItem("#" + i.ToString());
				html_Table_AddItem(item.getName_NoQuotes_NoColor());
				html_Table_AddItem(html_Image_Item_AS_STRING(item, IMAGE_PIXELSIZE_ITEM_DURINGMAP_W, IMAGE_PIXELSIZE_ITEM_DURINGMAP_H, true, true));
				html_Table_AddItem(makePage_ItemList_GetLocationString(itemEntry));
			}
		}
		html_Table_Complete(true);
		file_WriteLine("<br><br>");
		html_AddPageFooter();
		file_Close();
	}

	/// <summary>
	/// Writes a sub-heading and the four column headers; the header cells sit in the row opened by
	/// html_Table_Setup, so rows added later must each start with html_Table_NextRow.
	/// </summary>
	private static void makePage_ItemList_SetupTable(string header, bool isArmour)
	{
		html_AddHeading_Sub(header);
		html_Table_Setup(700);
		html_Table_AddHeader("ID:", 0.12f);
		html_Table_AddHeader("Name:", 0.3f);
		html_Table_AddHeader("Img:", 0.12f);
		html_Table_AddHeader("Location:");
	}

	/// <summary>
	/// Builds the Location cell from each recorded source in a fixed order: chests, enemies, shops,
	/// recipe, fishing, then the manual text, with "&lt;br&gt;" after each source type that added
	/// something. When a count has reached the capacity of its array, one "many" line replaces the
	/// list. Example: chests #3 and #9 give "Found in chest: #3, #9&lt;br&gt;". With no source at
	/// all, a red "???" is returned.
	/// </summary>
	private static string makePage_ItemList_GetLocationString(cGuideMaker_ItemEntry g)
	{
		string result = "";
		bool addedLine = false;
		if (g.mFoundInTreasureChests_Total >= g.mFoundInTreasureChests.Length)
		{
			result += "Found in many chests";
			addedLine = true;
		}
		else if (g.mFoundInTreasureChests_Total > 0)
		{
			result += "Found in chest: ";
			for (int i = 0; i < g.mFoundInTreasureChests_Total; i++)
			{
				// The comma is left off after the last entry, so three chests read "#1, #4, #7".
				result = result + "#" + g.mFoundInTreasureChests[i].mIndexInDatabase.ToString() + (i >= g.mFoundInTreasureChests_Total - 1 ? "" : ", ");
				addedLine = true;
			}
		}
		if (addedLine)
		{
			result += "<br>";
		}
		addedLine = false;
		if (g.mFoundFromEntityDrop_Total >= g.mFoundFromEntityDrop.Length)
		{
			result += "Found from many enemies";
			addedLine = true;
		}
		else if (g.mFoundFromEntityDrop_Total > 0)
		{
			result += "Found from enemy: ";
			for (int i = 0; i < g.mFoundFromEntityDrop_Total; i++)
			{
				result = result + g.mFoundFromEntityDrop[i].mName + (i >= g.mFoundFromEntityDrop_Total - 1 ? "" : ", ");
				addedLine = true;
			}
		}
		if (addedLine)
		{
			result += "<br>";
		}
		addedLine = false;
		if (g.mFoundFromShop_Total >= g.mFoundFromShop.Length)
		{
			result += "Found in many shops";
			addedLine = true;
		}
		else if (g.mFoundFromShop_Total > 0)
		{
			result += "Found in shop: ";
			for (int i = 0; i < g.mFoundFromShop_Total; i++)
			{
				result = result + "#" + g.mFoundFromShop[i].mIndexInDatabase.ToString() + (i >= g.mFoundFromShop_Total - 1 ? "" : ", ");
				addedLine = true;
			}
		}
		if (addedLine)
		{
			result += "<br>";
		}
		addedLine = false;
		if (g.mFoundFromRecipe != null)
		{
			result += "Crafted by recipe";
			addedLine = true;
		}
		if (addedLine)
		{
			result += "<br>";
		}
		addedLine = false;
		if (g.mFoundFromFishingArea != null)
		{
			result += "Fishing";
			addedLine = true;
		}
		if (addedLine)
		{
			result += "<br>";
		}
		// The manual text is added last with no "<br>" after it.
		if (g.mFoundFromManualString != "")
		{
			result += g.mFoundFromManualString;
		}
		if (result != "")
		{
			return result;
		}
		return "<font color=\"red\">???</font>";
	}

	/// <summary>
	/// Cards are read from DBCard in groups of three (normal, framed, shiny) and each group becomes
	/// one row showing the normal card's art, name, element and level plus the stats of all three.
	/// Shiny cards with no character source are collected and listed below the table.
	/// </summary>
	public static void makePage_CardList()
	{
		if (!file_Open(PATHNAME_SUBPAGES + "\\" + PAGENAME_CARDLIST, 1, true))
		{
			return;
		}
		html_AddPageHeader();
		html_Text("Total cards in game: " + DBCard.getTotalUniqueCards().ToString() + "<br><br>", true);
		cCardData normalCard, framedCard, shinyCard;
		string missingShinyCards = "";
		html_Table_Setup(1000);
		html_Table_AddHeader("#:", 0.03f);
		html_Table_AddHeader("Art:", 0.1f);
		html_Table_AddHeader("Name:", 0.2f);
		html_Table_AddHeader("Element:", 0.08f);
		html_Table_AddHeader("Level:", 0.05f);
		html_Table_AddHeader("Stats:", 0.08f);
		html_Table_AddHeader("Framed:", 0.08f);
		html_Table_AddHeader("Shiny:", 0.08f);
		html_Table_AddHeader("Shiny Location:");
		// The i + 2 check keeps every row inside a whole group of three; a final group with fewer
		// than three cards is not shown.
		for (int i = 0; i + 2 < DBCard.mTotal; i += 3)
		{
			normalCard = DBCard.mData[i];
			framedCard = DBCard.mData[i + 1];
			shinyCard = DBCard.mData[i + 2];
			html_Table_NextRow();
			// The row number is the first card's index plus one, so rows read #1, #4, #7 and so
			// on.
			html_Table_AddItem("#" + (i + 1).ToString());
			html_Table_AddItem(html_Image_Card_AS_STRING(normalCard, IMAGE_PIXELSIZE_CARD_W, IMAGE_PIXELSIZE_CARD_H, true, true));
			html_Table_AddItem(normalCard.getName());
			// Cards without an element show "-"; an element whose language name is null shows an
			// empty cell.
			string elementName = normalCard.mElement != null ? normalCard.mElement.mLanguage.mName : "-";
			if (elementName == null)
			{
				elementName = "";
			}
			html_Table_AddItem(elementName);
			html_Table_AddItem(normalCard.mBaseLevel.ToString());
			html_Table_AddItem(normalCard.mStat[0].ToString() + "-" + normalCard.mStat[1].ToString() + "-" + normalCard.mStat[2].ToString());
			html_Table_AddItem(framedCard.mStat[0].ToString() + "-" + framedCard.mStat[1].ToString() + "-" + framedCard.mStat[2].ToString());
			html_Table_AddItem(shinyCard.mStat[0].ToString() + "-" + shinyCard.mStat[1].ToString() + "-" + shinyCard.mStat[2].ToString());
			html_Table_AddItem(makePage_CardList_GetCharacterCardCanBeObtainedFrom_AsHTMLString(shinyCard, ref missingShinyCards));
		}
		html_Table_Complete(true);
		file_WriteLine("<br><br>");
		if (missingShinyCards != "")
		{
			html_Text("Shiny cards not found in game:<br><br>" + missingShinyCards, true);
		}
		html_AddPageFooter();
		file_Close();
	}

	/// <summary>
	/// Searches every character's default card inventory for this exact card object and joins the
	/// names of the holders with ", ", adding the region name after each holder that has one. If no
	/// holder is found, the card's name and "&lt;br&gt;" are added to the shared error text and a
	/// warning is returned for the table cell.
	/// </summary>
	private static string makePage_CardList_GetCharacterCardCanBeObtainedFrom_AsHTMLString(cCardData card, ref string errorStringForShinyCardNotFound)
	{
		string result = "";
		cCharacterData character = null;
		for (int i = 0; i < DBCharacter.mTotal; i++)
		{
			character = DBCharacter.mData[i];
			if (character != null && character.mCardInventory != null)
			{
				for (int j = 0; j < character.mCardInventory.mContainer_Card_CharacterOnly_NewGameDefault.Length; j++)
				{
					if (character.mCardInventory.mContainer_Card_CharacterOnly_NewGameDefault[j] == card)
					{
						result += result == "" ? character.getName_NoColor() : ", " + character.getName_NoColor();
						if (character.mBelongsToRegion != null)
						{
							result = result + " - " + character.mBelongsToRegion.mLanguage.mName;
						}
					}
				}
			}
		}
		if (result == "")
		{
			result = "NO SOURCE FOR SHINY CARD!";
			errorStringForShinyCardNotFound = errorStringForShinyCardNotFound + card.getName() + "<br>";
		}
		return result;
	}

	/// <summary>
	/// Every character is counted in the heading, but rows are left out for mounts and bosses, so the
	/// heading can be higher than the number of rows.
	/// </summary>
	public static void makePage_CharacterList()
	{
		if (!file_Open(PATHNAME_SUBPAGES + "\\" + PAGENAME_CHARACTERLIST, 1, true))
		{
			return;
		}
		html_AddPageHeader();
		html_AddHeading_Main("<b>" + DBCharacter.mTotal.ToString() + "</b> total characters including bosses");
		html_Table_Setup(1000);
		html_Table_AddHeader("#:", 0.03f);
		html_Table_AddHeader("Name:", 0.2f);
		html_Table_AddHeader("Location:", 0.08f);
		for (int i = 0; i < DBCharacter.mTotal; i++)
		{
			cCharacterData character = DBCharacter.mData[i];
			// Null entries are skipped along with bosses and mounts, and the row number is the
			// database index, so numbers skip over the rows left out.
			if (character != null && character.mType != DBCharacter.BASETYPE_BOSS && character.mType != DBCharacter.BASETYPE_MOUNT)
			{
				html_Table_NextRow();
				html_Table_AddItem("#" + i.ToString());
				html_Table_AddItem(character.getName());
				html_Table_AddItem(character.mBelongsToRegion != null ? character.mBelongsToRegion.getNameForDialogue() : " - ");
			}
		}
		html_Table_Complete(true);
		file_WriteLine("<br><br>");
		html_AddPageFooter();
		file_Close();
	}

	/// <summary>
	/// Adds up ability coins from every switch that gives some, then from hunting-journal rewards,
	/// then the cost of every ability. Only the first action of each generated journal reward is
	/// checked, and it counts only when that action gives coins.
	/// </summary>
	private static void util_CalcAbilityCoins(out int coins_FromMap, out int coins_FromHuntingJournal, out int coins_Needed_ToUnlockAllAbilities)
	{
		coins_FromMap = 0;
		for (int i = 0; i < DBSwitch.mTotal; i++)
		{
			if (DBSwitch.mData[i].mAbilityCoinsToGive > 0)
			{
				coins_FromMap += DBSwitch.mData[i].mAbilityCoinsToGive;
			}
		}
		coins_FromHuntingJournal = 0;
		for (int i = 0; i < DBEntity.mTotal; i++)
		{
			if (DBEntity.mData[i].mHuntingJournal_IncludedInHuntingJournal)
			{
				cReward reward = cGameChangerTQ.reward_GenerateHuntingJournalRewardBasedOnEntityData(DBEntity.mData[i]);
				if (reward.mRewardActionArray[0].mActionIndex == cActionManager.GAME_ABILITY_GIVECOIN)
				{
					coins_FromHuntingJournal += reward.mRewardActionArray[0].mCustomInt1;
				}
			}
		}
		coins_Needed_ToUnlockAllAbilities = 0;
		for (int i = 0; i < DBAbility.mTotal; i++)
		{
			coins_Needed_ToUnlockAllAbilities += DBAbility.mData[i].getAbilityCoinsRequired();
		}
	}

	/// <summary>
	/// Sets the depth first so every path built while writing this page uses the right prefix, then
	/// closes any page still open. Files are overwritten, not appended, and written as UTF-8, with
	/// ".html" added when asHTML is true.
	/// </summary>
	private static bool file_Open(string filenameIn, int htmlFolder_NestLevel, bool asHTML = true)
	{
		mFile_CurrentFolderNextLevel = htmlFolder_NestLevel;
		file_Close();
		cFile.path_EnsureExists(getExportPath());
		string path = getExportPath() + filenameIn + (asHTML ? ".html" : "");
		mStreamWriter = new StreamWriter(path, false, Encoding.UTF8);
		if (mStreamWriter == null)
		{
			cUtil.log("ERROR: Could NOT open file! Path=" + path);
			return false;
		}
		return mStreamWriter != null;
	}

	/// <summary>
	/// Setting the writer to null after closing makes a second call harmless, which file_Open
	/// relies on when no page is open.
	/// </summary>
	private static void file_Close()
	{
		if (mStreamWriter != null)
		{
			mStreamWriter.Close();
			mStreamWriter = null;
		}
	}

	private static void file_WriteLine(string s)
	{
		if (mStreamWriter != null)
		{
			mStreamWriter.WriteLine(s);
		}
	}

	/// <summary>
	/// The navigation links are built with the current depth, so this must be called after
	/// file_Open for that page; written at depth 0 and 1 they lead to the same six pages.
	/// </summary>
	private static void html_AddPageHeader()
	{
		file_WriteLine("<html><head><style>table, tbh, td { border: 1px solid black } </style></head>");
		file_WriteLine("<body style=\"background-color: #CCCCCC;\">");
		file_WriteLine("<br>");
		file_WriteLine("<center>");
		html_ImageSimple(getPath_ImageLogo_9d3Small());
		file_WriteLine("<br><h2>9th Dawn III - Guide</h2>");
		file_WriteLine("<hr>");
		file_WriteLine("<a href=\"" + getPath_HtmlPage(PAGENAME_FEATURESLIST) + "\">" + PAGETITLE_FEATURES + "</a> - <a href=\"" + getPath_HtmlPage(PATHNAME_SUBPAGES + "\\" + PAGENAME_LOCATIONLIST) + "\">" + PAGETITLE_LOCATIONS + "</a> - <a href=\"" + getPath_HtmlPage(PATHNAME_SUBPAGES + "\\" + PAGENAME_CHARACTERLIST) + "\">" + PAGETITLE_CHARACTERS + "</a> - <a href=\"" + getPath_HtmlPage(PATHNAME_SUBPAGES + "\\" + PAGENAME_ENEMYLIST) + "\">" + PAGETITLE_ENEMIES + "</a> - <a href=\"" + getPath_HtmlPage(PATHNAME_SUBPAGES + "\\" + PAGENAME_ITEMLIST) + "\">" + PAGETITLE_ITEMS + "</a> - <a href=\"" + getPath_HtmlPage(PATHNAME_SUBPAGES + "\\" + PAGENAME_CARDLIST) + "\">" + PAGETITLE_CARDS + "</a>");
		file_WriteLine("<hr>");
		file_WriteLine("</center>");
		file_WriteLine("<br>");
	}

	private static void html_AddPageFooter()
	{
		file_WriteLine("</body></html>");
	}

	private static void html_AddHeading_Main(string s)
	{
		file_WriteLine("<h3>" + s + "</h3>");
	}

	private static void html_AddHeading_Sub(string s)
	{
		file_WriteLine("<h4>" + s + "</h4>");
	}

	private static void html_AddLink(string filePathIn, string descriptionIn)
	{
		file_WriteLine("<a href=\"" + filePathIn + "\">" + descriptionIn + "</a>");
	}

	private static string html_AddLink_GetText(string filePathIn, string descriptionIn)
	{
		return "<a href=\"" + filePathIn + "\">" + descriptionIn + "</a>";
	}

	private static void html_AddLink_ReturnButton(string filePathIn, string descriptionIn)
	{
		file_WriteLine("<br><a href=\"" + filePathIn + "\"><--- Return to: " + descriptionIn + "</a><br>");
	}

	/// <summary>
	/// Opens the table together with its first row; html_Table_NextRow closes a row and opens the
	/// next, and html_Table_Complete closes the last row and the table, so calls must follow that
	/// order.
	/// </summary>
	private static void html_Table_Setup(int pixelWidthIn)
	{
		file_WriteLine("<table style=\"width:" + pixelWidthIn.ToString() + "px\"><tr>");
	}

	private static void html_Table_NextRow()
	{
		file_WriteLine("</tr><tr>");
	}

	private static void html_Table_AddHeader(string s, float widthPercIn)
	{
		file_WriteLine("<th width=" + percFromFloat(widthPercIn) + ">" + s + "</th>");
	}

	private static void html_Table_AddHeader(string s)
	{
		file_WriteLine("<th>" + s + "</th>");
	}

	private static void html_Table_AddItem(string s)
	{
		file_WriteLine("<td align=\"center\" valign=\"middle\">" + s + "</td>");
	}

	private static void html_Table_AddItem(string s, float widthPercIn)
	{
		file_WriteLine("<td align=\"center\" valign=\"middle\" width=" + percFromFloat(widthPercIn) + ">" + s + "</td>");
	}

	private static void html_Table_AddItem(int s)
	{
		file_WriteLine("<td align=\"center\" valign=\"middle\">" + s.ToString() + "</td>");
	}

	private static void html_Table_AddItem(long s)
	{
		file_WriteLine("<td align=\"center\" valign=\"middle\">" + s.ToString() + "</td>");
	}

	private static void html_Table_Complete(bool addNewLineAfter)
	{
		file_WriteLine("</tr></table>" + (addNewLineAfter ? "<br>" : ""));
	}

	private static void html_ImageSimple(string pathIn)
	{
		file_WriteLine("<img src=\"" + pathIn + "\" >");
	}

	/// <summary>
	/// A 1-pixel-wide transparent image at the given height, used as a spacer so rows keep their
	/// height when an image is shrunk or missing.
	/// </summary>
	private static string html_Image_Transparent_AS_STRING(int pixelsSizeW, int pixelsSizeH)
	{
		return "<img src=\"" + getPath_ImageTransparent() + "\" width=\"" + pixelsSizeW.ToString() + "\" height=\"" + pixelsSizeH.ToString() + "\" >";
	}

	/// <summary>
	/// Fits the sprite inside the given box while keeping its shape. Example: a 2×1 sprite in a
	/// 40×36 box gives scaleW 20 below scaleH 36, so the width stays 40, the height becomes 20, and
	/// a 36-pixel spacer comes first. A 1×2 sprite gives scaleW 40 above scaleH 18, so the width
	/// becomes 18 and the height stays 36.
	/// </summary>
	private static string html_Image_Entity_AS_STRING(cEntityData e, int pixelsSizeW = -1, int pixelsSizeH = -1, bool preserveAspect = true, bool addTransparentImageIfHAdjusted = true)
	{
		// An entity without a GUI sprite gets just a spacer and " - ", so the cell keeps its
		// height.
		if (e.mSprite_GUIOnly == null)
		{
			return html_Image_Transparent_AS_STRING(1, pixelsSizeH) + " - ";
		}
		string result = "";
		if (preserveAspect && e.mSprite_GUIOnly != null && pixelsSizeW > 0 && pixelsSizeH > 0)
		{
			float aspect = e.mSprite_GUIOnly.bounds.size.x / e.mSprite_GUIOnly.bounds.size.y;
			float scaleW = pixelsSizeW / e.mSprite_GUIOnly.bounds.size.x;
			float scaleH = pixelsSizeH / e.mSprite_GUIOnly.bounds.size.y;
			if (scaleW > scaleH)
			{
				pixelsSizeW = (int)(pixelsSizeH * aspect);
			}
			else
			{
				if (addTransparentImageIfHAdjusted)
				{
					result += html_Image_Transparent_AS_STRING(1, pixelsSizeH);
				}
				pixelsSizeH = (int)(pixelsSizeW / aspect);
			}
		}
		// The width and height attributes are left out when not positive, so the default size of
		// -1 lets the browser use the image's own size.
		result = result + "<img src=\"" + getPath_ImageEntity() + (e != null ? e.mSpriteNameGUIOnly : "_NULLENTITY") + ".png\"" + (pixelsSizeW > 0 ? " width=\"" + pixelsSizeW.ToString() + "\"" : "") + (pixelsSizeH > 0 ? " height=\"" + pixelsSizeH.ToString() + "\"" : "") + ">";
		return result;
	}

	/// <summary>
	/// Same fitting as the entity version, using the item's sprite bounds and its sprite name under
	/// the item image folder.
	/// </summary>
	private static string html_Image_Item_AS_STRING(cItemData iTemp, int pixelsSizeW = -1, int pixelsSizeH = -1, bool preserveAspect = true, bool addTransparentImageIfHAdjusted = true)
	{
		if (iTemp.mItemNewData.mSprite == null)
		{
			return html_Image_Transparent_AS_STRING(1, pixelsSizeH) + " - ";
		}
		string result = "";
		if (preserveAspect && iTemp.mItemNewData.mSprite != null && pixelsSizeW > 0 && pixelsSizeH > 0)
		{
			float aspect = iTemp.mItemNewData.mSprite.bounds.size.x / iTemp.mItemNewData.mSprite.bounds.size.y;
			float scaleW = pixelsSizeW / iTemp.mItemNewData.mSprite.bounds.size.x;
			float scaleH = pixelsSizeH / iTemp.mItemNewData.mSprite.bounds.size.y;
			if (scaleW > scaleH)
			{
				pixelsSizeW = (int)(pixelsSizeH * aspect);
			}
			else
			{
				if (addTransparentImageIfHAdjusted)
				{
					result += html_Image_Transparent_AS_STRING(1, pixelsSizeH);
				}
				pixelsSizeH = (int)(pixelsSizeW / aspect);
			}
		}
		result = result + "<img src=\"" + getPath_ImageItem() + (iTemp != null ? iTemp.mSpriteName : "_NULLENTITY") + ".png\"" + (pixelsSizeW > 0 ? " width=\"" + pixelsSizeW.ToString() + "\"" : "") + (pixelsSizeH > 0 ? " height=\"" + pixelsSizeH.ToString() + "\"" : "") + ">";
		return result;
	}

	/// <summary>
	/// Card art gets no fitting: the given width and height are written as they are, and each is
	/// left out when not positive.
	/// </summary>
	private static string html_Image_Card_AS_STRING(cCardData cTemp, int pixelsSizeW = -1, int pixelsSizeH = -1, bool preserveAspect = true, bool addTransparentImageIfHAdjusted = true)
	{
		string result = "";
		result = result + "<img src=\"" + getPath_ImageCard() + cTemp.mSprite_ArtworkName_ToLoad + ".png\"" + (pixelsSizeW > 0 ? " width=\"" + pixelsSizeW.ToString() + "\"" : "") + (pixelsSizeH > 0 ? " height=\"" + pixelsSizeH.ToString() + "\"" : "") + ">";
		return result;
	}

	/// <summary>
	/// Lines end with "&lt;br&gt;" by default, since plain text is written straight into the body
	/// without paragraph tags.
	/// </summary>
	private static void html_Text(string textIn, bool newLineAfter = true)
	{
		file_WriteLine(textIn + (newLineAfter ? "<br>" : ""));
	}
}
