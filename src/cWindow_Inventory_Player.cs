/*
 * Sets up the inventory window for the player's own items: Awake records its scale, marks it
 * non-critical, selects the player layout and places smart boxes to its left, and Start hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Unity;

public class cWindow_Inventory_Player : cWindow_Inventory
{
    public void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
        mInventoryWindowType = INVENTORYWINDOWTYPE_PLAYER;

        mSmartBox_ShouldBeToTheLeft = true;
        
    }

    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
    }

    void OnDestroy()
    {

    }


}
