/*
 * Debug actions: log out with the saved credentials and clear PlayerPrefs, store a test item list,
 * or show the sibling DebugCanvas.
 */
using UnityEngine;

public class ForDebug : MonoBehaviour {

	public void debugDelete()
	{
        // The credentials are read from PlayerPrefs before DeleteAll erases them.
        SingletonMonoBehaviour<UserAuth>.Instance.logOut(PlayerPrefs.GetString(Constants.userNameKey), PlayerPrefs.GetString(Constants.userPasswordKey));
        PlayerPrefs.DeleteAll();
	}

    public void GetDebugItem() {
        ItemList itemList = new ItemList();
        itemList.itemList = new int[16];
        // Fills indices 0 to 13 with 10 to 23; indices 14 and 15 keep 0.
        for(int i = 0; i <= 13; i++) {
            itemList.itemList[i] = i + 10;
        }
        PlayerPrefsUtils.SetObject<ItemList>("itemListKey", itemList);
    }

    public void DebugStatusCanvas() {
        transform.parent.Find("DebugCanvas").gameObject.SetActive(true);
    }
}
