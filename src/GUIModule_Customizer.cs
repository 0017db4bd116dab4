/*
 * Cycles a customizer panel through the item entries in a ScriptableObject container. It shows the
 * current entry with its neighbours on either side and applies the chosen item's look to a Spine
 * preview. The panel keeps an index that ModifyPage steps and wraps; sync then reads the entry at
 * that index and the ones before and after it through GetSafe, which also wraps. Each icon
 * resolves its entry to item data and reports it as locked when the linked entity's inventory
 * lacks that item. fullyInit must run before sync, because sync reads the linked window's player
 * and the buttons fullyInit creates.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;

/// <summary>
/// One icon slot of the panel; it remembers both the container entry it was last given and the item
/// data that entry resolved to.
/// </summary>
public class cGUIModule_Customizer_Icon : MonoBehaviour
{
    public Image m_ImageItem;
    public Image m_ImageLocked;

    [System.NonSerialized]
    public cGUIModule_Customizer_SO_Container_Data m_LinkedCustomizeItemData = null;

    [System.NonSerialized]
    public cItemData m_ResolvedItemData = null;
    
    public void Awake()
    {
        
    }

    /// <summary>
    /// Resolves the entry and shows its sprite. isLocked is true only when an item resolved and the
    /// entity does not hold at least one of it. A null entry, or one based on item none, hides the
    /// image, is never locked and returns null; in that case e is never read.
    /// </summary>
    public cItemData sync ( cGUIModule_Customizer_SO_Container_Data dataIn, cEntity e, out bool isLocked )
    {
        m_LinkedCustomizeItemData = dataIn;
        m_ResolvedItemData = dataIn != null ? dataIn.GetItemData() : null;

        if ( m_ResolvedItemData != null)
        {
            m_ImageItem.sprite = m_ResolvedItemData.mItemNewData.mSprite;
            // An Image with no sprite draws as a plain rectangle, so the image is switched off
            // when the item has no sprite.
            m_ImageItem.enabled = m_ImageItem.sprite != null;
        } else
        {
            m_ImageItem.enabled = false;
        }

        isLocked = m_ResolvedItemData != null ? !e.mInventory.hasItem(m_ResolvedItemData, 1) : false;

        // The lock overlay is optional; without one the locked state is only reported through the
        // out parameter.
        if (m_ImageLocked)
        {
            m_ImageLocked.enabled = isLocked;
        }

        return m_ResolvedItemData;
    }
}

//Other classes

public class cGUIModule_Customizer_Panel : MonoBehaviour
{
    /// <summary>
    /// Animator state names that the animation helper plays when ModifyPage steps by -1 or +1.
    /// </summary>
    public string m_Anim_SwipeLeft = "customizerPanel_SwipeLeft";
    public string m_Anim_SwipeRight = "customizerPanel_SwipeRight";

    public DBEquipSlotTQ.enumEquipSlot m_EquipSlot;

    public TMPro.TextMeshProUGUI m_Text_ItemName;
    public TMPro.TextMeshProUGUI m_Text_ItemNumber;
    public TMPro.TextMeshProUGUI m_Text_ItemDescription;

    public cGUIButton m_Button_Left;
    public Transform m_TButton_Left;

    public cGUIButton m_Button_Right;
    public Transform m_TButton_Right;

    public Animator m_AnimatorForPage;

    [System.NonSerialized]
    public cUnityAnimationHelper m_UnityAnimationHelper;

    public cGUIModule_Customizer_Icon m_Icon_Current;
    public cGUIModule_Customizer_Icon m_Icon_Left;
    public cGUIModule_Customizer_Icon m_Icon_Right;
    
    public cGUIModule_Customizer_SO_Container m_DataContainer;

    public cGUIModule_CanvasGroupFader m_FaderOnPageTurn;

    /// <summary>
    /// Position in m_DataContainer.m_Items; it may be left past the end, since every read goes
    /// through GetSafe.
    /// </summary>
    private int m_CurrentItemIndex = 0; 
    /// <summary>
    /// Starts at 1 so ModifyPage still wraps before the first sync(true) loads the real item count.
    /// </summary>
    private int m_MaxItems = 1;

    private cWindow_Customizer m_LinkedWindow;

    //lock
    public cLockType m_LockedBy;
    public GameObject m_LockImage;

    [System.NonSerialized]
    public bool m_IsLocked = false;
    
    public void Awake()
    {
        m_UnityAnimationHelper = new cUnityAnimationHelper(m_AnimatorForPage);
    }

    public void fullyInit(cWindow_Customizer w)
    {
        m_LinkedWindow = w;

        m_Button_Left = w.button_CreateFromUIImageTransform(m_TButton_Left);

        m_Button_Right = w.button_CreateFromUIImageTransform(m_TButton_Right);
    }

    /// <summary>
    /// Moves the index and wraps it without refreshing the icons or texts; sync must follow. With 4
    /// items, index 3 plus 1 gives 4 and wraps to 0, and index 0 minus 1 wraps to 3. A step that
    /// overshoots is not taken modulo: it lands on 0 or on the last index. Only steps of exactly -1
    /// or +1 play a swipe.
    /// </summary>
    public void ModifyPage( int valIn )
    {
        m_CurrentItemIndex += valIn;

        if( m_CurrentItemIndex >= m_MaxItems)
        {
            m_CurrentItemIndex = 0;
        }else if( m_CurrentItemIndex < 0)
        {
            m_CurrentItemIndex = Mathf.Max( m_MaxItems - 1, 0); 
        }


        if ( valIn == -1)
        {
            m_UnityAnimationHelper.play(m_Anim_SwipeLeft);
        } else if ( valIn == 1)
        {
            m_UnityAnimationHelper.play(m_Anim_SwipeRight);
        }

        if ( m_FaderOnPageTurn != null )
        {
            m_FaderOnPageTurn.requestFade();
        }
    }

    /// <summary>
    /// True only when a window and a player are linked and that player is not the main one; the
    /// result selects which preview the appearance is applied to.
    /// </summary>
    public bool isForPlayer2()
    {
        return m_LinkedWindow != null && m_LinkedWindow.mLinkedPlayer != null && !m_LinkedWindow.mLinkedPlayer.isMainPlayer();
    }


    /// <summary>
    /// sync(true) reloads the item count, keeps the index in range, preselects the entry that
    /// matches the item already equipped in m_EquipSlot, and sets the arrows' lock state. Every
    /// call, first or not, refreshes the counter text, the three icons, the texts and the preview
    /// appearance.
    /// </summary>
    public void sync(bool firstTime)
    {
        if (firstTime)
        {
            m_MaxItems = m_DataContainer.m_Items.Length;

            //clamp in case scriptableobject changed
            if (m_CurrentItemIndex >= m_MaxItems)
            {
                // This moves the index back by one step only; GetSafe wraps any index still past
                // the end.
                m_CurrentItemIndex = Mathf.Max(m_CurrentItemIndex - 1, 0);
            }

            // Preselection is skipped when no player or entity is linked, which leaves the index
            // from earlier use.
            cEntity linkedEntity = m_LinkedWindow.mLinkedPlayer != null ? m_LinkedWindow.mLinkedPlayer.mCurrentlyControllingEntity : null;
            
            if( linkedEntity )
            {
                cMoreIndepthData s = linkedEntity.getMoreIndepthData();
                if( s != null)
                {
                    // The equip slot array is indexed by the enum value; the first container entry
                    // whose m_BasedOnItem equals the equipped item's enum becomes current.
                    if ( s.mEquipSlot[ (int)m_EquipSlot].mItem != null)
                    {
                        for (int i = 0; i < m_MaxItems; i++)
                        {
                            cGUIModule_Customizer_SO_Container_Data dataTemp_I = m_DataContainer.GetSafe(i);
                            if (dataTemp_I != null)
                            {
                                if (dataTemp_I.m_BasedOnItem == s.mEquipSlot[(int)m_EquipSlot].mItem.mItemData.mItemNewData.m_Enum)
                                {
                                    m_CurrentItemIndex = i;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // When the lock type reports locked, both arrows lose mouse clicks and joypad
            // navigation and the lock image is shown; otherwise all of these are restored, so a
            // later sync(true) can unlock the panel.
            if( m_LockedBy != null && m_LockedBy.isLocked( m_LinkedWindow.mLinkedPlayer.mCurrentlyControllingEntity, true ) )
            {
                m_Button_Left.mClickEnabled = false;
                m_Button_Left.mExtension_Joypad.mGUINavEnabled = false;

                m_Button_Right.mClickEnabled = false;
                m_Button_Right.mExtension_Joypad.mGUINavEnabled = false;

                if(m_LockImage)
                {
                    m_LockImage.SetActive(true);
                }
            }else
            {
                m_Button_Left.mClickEnabled = true;
                m_Button_Left.mExtension_Joypad.mGUINavEnabled = true;

                m_Button_Right.mClickEnabled = true;
                m_Button_Right.mExtension_Joypad.mGUINavEnabled = true;

                if (m_LockImage)
                {
                    m_LockImage.SetActive(false);
                }
            }
        }

        // Shown 1-based; with an empty container the count is raised to 1, so it reads "1/1"
        // instead of "1/0".
        m_Text_ItemNumber.text = (m_CurrentItemIndex + 1).ToString() + "/" + Mathf.Max(m_MaxItems, 1).ToString();

        // Only the current icon's lock flag is kept; the side icons still draw their own overlays,
        // but their flags are discarded.
        cItemData item = m_Icon_Current.sync(m_DataContainer.GetSafe(m_CurrentItemIndex), m_LinkedWindow.mLinkedPlayer.mCurrentlyControllingEntity, out bool isLocked);
        m_IsLocked = isLocked;
        m_Icon_Left.sync(m_DataContainer.GetSafe(m_CurrentItemIndex - 1), m_LinkedWindow.mLinkedPlayer.mCurrentlyControllingEntity, out bool dontcare);
        m_Icon_Right.sync(m_DataContainer.GetSafe(m_CurrentItemIndex + 1), m_LinkedWindow.mLinkedPlayer.mCurrentlyControllingEntity, out bool dontcare2);

        // A locked entry shows placeholder text and applies item none, so the preview never wears
        // an item the entity does not have.
        if (isLocked)
        {
            m_Text_ItemName.text = "<Locked>";
            m_Text_ItemDescription.text = "Find this item to unlock!";

            cGameChangerTQ.apply_AppearanceFromItem(
                m_EquipSlot,
                m_LinkedWindow.m_SpineHelper,
                DBItemTQ.item.none,
                isForPlayer2()
            );

        }else if ( item == null)
        {
            m_Text_ItemName.text = "None";
            m_Text_ItemDescription.text = "";

            cGameChangerTQ.apply_AppearanceFromItem(
                m_EquipSlot,
                m_LinkedWindow.m_SpineHelper,
                DBItemTQ.item.none,
                isForPlayer2()
            );
        }else
        {
            m_Text_ItemName.text = item.getName_NoQuotes_NoColor();

            // Bonus text replaces the description only when a bonus is non-zero. With attack 2 and
            // defence 0, only the attack part is written, with its trailing space; with both
            // non-zero, both parts are joined.
            if (item.mItemNewData.m_Equip_AttackBonus != 0 || item.mItemNewData.m_Equip_DefenceBonus != 0 )
            {
                m_Text_ItemDescription.text = "";
                if( item.mItemNewData.m_Equip_AttackBonus != 0 )
                {
                    m_Text_ItemDescription.text += cUtil.intToFormattedString_AddPlusMinusInfront(item.mItemNewData.m_Equip_AttackBonus) + " Attack ";
                }
                if (item.mItemNewData.m_Equip_DefenceBonus != 0)
                {
                    m_Text_ItemDescription.text += cUtil.intToFormattedString_AddPlusMinusInfront(item.mItemNewData.m_Equip_DefenceBonus) + " Defence";
                }
            }
            else
            {
                m_Text_ItemDescription.text = item.mItemNewData.m_Description;
            }

            cGameChangerTQ.apply_AppearanceFromItem(
                m_EquipSlot,
                m_LinkedWindow.m_SpineHelper,
                item.mItemNewData.m_Enum,
                isForPlayer2 ()
            );
        }

       
    }
}

//////////////

[CreateAssetMenu(menuName = "ScriptableObjects/Database/CustomizerData")]
public class cGUIModule_Customizer_SO_Container : ScriptableObject
{
    /// <summary>
    /// Entries the panel pages through, in display order.
    /// </summary>
    public cGUIModule_Customizer_SO_Container_Data[] m_Items;
    /// <summary>
    /// Wraps a single step out of range: with 4 items, -1 gives 3 and 4 gives 0. Larger offsets are
    /// not taken modulo. At least one item is needed, because with an empty array the index becomes
    /// 0 and indexing throws IndexOutOfRangeException.
    /// </summary>
    public cGUIModule_Customizer_SO_Container_Data GetSafe(int indexIn)
    {
        if ( indexIn < 0)
        {
            indexIn = Mathf.Max(m_Items.Length - 1, 0);
        }else if ( indexIn >= m_Items.Length)
        {
            indexIn = 0;
        }

        return m_Items[indexIn];
    }
}
[System.Serializable]
public class cGUIModule_Customizer_SO_Container_Data
{
    public DBItemTQ.item m_BasedOnItem;

    /// <summary>
    /// Item none stands for an empty choice and yields null, which the panel shows as "None"; any
    /// other value is looked up in DBItem.
    /// </summary>
    public cItemData GetItemData()
    {
        if (m_BasedOnItem != DBItemTQ.item.none)
        {
            return DBItem.get(m_BasedOnItem);
        }

        return null;
    }
}
