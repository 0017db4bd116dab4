/*
 * Players are prepared before a scene unloads and resynced after it loads.
 */
using UnityEngine;

public class cSceneChanger {

    public static void unload_PrepareForUnloading() {
        cPlayer.staticContainer_SceneChange_PrepareAllPlayers();
    }



    public static void load_ProcessJustLoaded() {
        cPlayer.staticContainer_SceneChange_ResyncAllPlayers();
    }


}
