/*
 * Logs a cTextCol.gold message through cUtil.log during Start.
 */
using UnityEngine;

public class thingyWidget : MonoBehaviour
{
    private void Start()
    {
        cUtil.log(cTextCol.gold("WIDGET has called Start()!"));
    }
}
