/*
 * Locks the title screen to landscape auto-rotation on Awake, logs in a saved user on Start, and
 * GoMenu loads the Loading scene with a one-entry play list.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour {
    private void Awake () {
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.orientation = ScreenOrientation.AutoRotation;
    }

    void Start () {
        string userName = PlayerPrefs.GetString(Constants.userNameKey, null);
        string password = PlayerPrefs.GetString(Constants.userPasswordKey, null);
        // Login is skipped when no user name is stored; the stored password may be null.
        if ( !string.IsNullOrEmpty(userName) ) {
            SingletonMonoBehaviour<UserAuth>.Instance.login(userName, password, false);
        }
    }

    public void GoMenu () {
        AllGameDifinition.playList = new int[1];
        AllGameDifinition.playList[0] = 51;
        SceneManager.LoadScene("Loading");
    }

}
