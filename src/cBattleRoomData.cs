/*
 * Holds a battle room's scene references and exposes the latest awakened room through mInstance.
 * Awake hides the camera-centre and position marker objects, so they serve only as locations.
 */
using UnityEngine;

public class cBattleRoomData : MonoBehaviour
{
    public Transform mT_CameraCentre;
    public Transform mT_EnemyDumpLocation;
    public Transform [] mT_EnemyPositionArray;
    public Transform[] mT_PlayerPositionArray;

    public float mCameraOrthoSize = 10;

    public static cBattleRoomData mInstance;

    public void Awake()
    {
        mInstance = this;

        if (mT_CameraCentre != null)
            mT_CameraCentre.gameObject.SetActive(false);

        // Hide the enemy positions
        if (mT_EnemyPositionArray != null)
        {
            foreach (Transform t in mT_EnemyPositionArray)
                t.gameObject.SetActive(false);
        }

        // Same for the players
        if (mT_PlayerPositionArray != null)
        {
            foreach (Transform t in mT_PlayerPositionArray)
                t.gameObject.SetActive(false);
        }
    }

    public void OnDestroy()
    {
        // Clears the static reference only if no later room has replaced it, so destroying an
        // older room keeps the newer one.
        if (mInstance == this)
            mInstance = null;
    }
}
