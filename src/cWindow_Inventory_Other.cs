/*
 * Sets up the inventory window for another container: Awake records its scale, marks it
 * non-critical and selects the other layout, and Start hides it until opened.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Unity;

public class cWindow_Inventory_Other : cWindow_Inventory
{
    public void Awake()
    {
        mOriginalLocalScale = transform.localScale;
        mWindowType = cWindow.WINDOWTYPE_NONCRITICAL;
        mInventoryWindowType = INVENTORYWINDOWTYPE_OTHER;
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
