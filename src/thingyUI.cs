/*
 * Logs a cTextCol.green message through cUtil.log during Awake.
 */
using UnityEngine;

public class thingyUI : MonoBehaviour
{
    private void Awake()
    {
        cUtil.log(cTextCol.green("Thingy has called Awake()!"));
    }
}
