/*
 * Start applies a screen resolution read from a four-line settings file, or falls back to 1280x720
 * windowed at 60 Hz. Update then hands off to the splash scene: on consoles through an
 * asynchronous load held back until Unity's splash screen finishes, and elsewhere through a plain
 * load after two Update calls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using System.Text;
using System.IO;
public class cAppState_Launcher : MonoBehaviour {
    AsyncOperation loadSceneAsycOp;

    public const string LAUNCHER_SETTINGS_FILENAME = "launcherSettingsnew.txt";

    public void launcher_ReadLaunchSettings() {
        // Expects width, height, refresh rate and fullscreen, one per line. A missing file, a
        // short file or an unparsable line throws and lands in the fallback.
        try {
            StreamReader sr = new StreamReader(LAUNCHER_SETTINGS_FILENAME, Encoding.UTF8);
            if (sr != null) {
                int aWidth = int.Parse(sr.ReadLine());
                int aHeight = int.Parse(sr.ReadLine());
                int aRefreshRate = int.Parse(sr.ReadLine());
                bool aFullScreen = bool.Parse(sr.ReadLine());

                cUtil.log("LAUNCHER 555 - " + aWidth.ToString() + "x" + aHeight.ToString());
                Screen.SetResolution(aWidth, aHeight, aFullScreen, aRefreshRate);
            } else {
                Screen.SetResolution(1280, 720, false, 60);
            }
            sr.Close();
        } catch (System.Exception) {
            Screen.SetResolution(1280, 720, false, 60);
            cUtil.log("LAUNCHER exception");
        }
    }

    void Start() {
        launcher_ReadLaunchSettings();
    }

    int framesLeft = 2;

    void Update() {
        if (cUtil.isConsole()) {
            if (loadSceneAsycOp == null) {
                loadSceneAsycOp = SceneManager.LoadSceneAsync("sceneAppState_Splash");
                // Unity's load progress stops at 0.9 while activation is disallowed, so 0.9 is the
                // point at which the scene can be let through.
                loadSceneAsycOp.allowSceneActivation = false;
            }
            if(SplashScreen.isFinished == false) { return; }
            if (loadSceneAsycOp.progress >= 0.9f) {
                loadSceneAsycOp.allowSceneActivation = true;
            }
        } else {
            // framesLeft goes from 2 to 1 on the first Update and from 1 to 0 on the second, which
            // loads the scene; the early return then stops any further load.
            if (framesLeft <= 0) {
                return;
            }
            framesLeft -= 1;
            if (framesLeft <= 0) {
                cUtil.scene_Load("sceneAppState_Splash");
            }
        }
    }

}
