/*
 * Rolls one gacha prize for a given effect tier and records it in PlayerPrefs. Tiers 2 and 3 draw
 * from the gold and rainbow sprite lists and bump counters in a shared 16-slot item list; some of
 * these prizes also add experience or free tickets. Any other tier draws from the normal list,
 * whose own saved counts drive a completion percentage and mission flags. The chosen sprite is
 * returned for display.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaItemManager : SingletonMonoBehaviour<GachaItemManager>
{
    public Sprite[] list;
    public Sprite[] normalImageList;
    public Sprite[] goldImageList;
    public Sprite[] rainbowImageList;

    /// <summary>
    /// effectType follows the tiers rolled by GachaResult: 2 is gold, 3 is rainbow, and anything
    /// else is normal.
    /// </summary>
    public Sprite SetGachaResult (int effectType) {
        ItemList itemList = PlayerPrefsUtils.GetObject<ItemList> ("itemListKey");
        if (itemList == null) {
            itemList = new ItemList ();
        }

        // A saved list shorter than 16 is replaced by a fresh zeroed array, so the counts it held
        // are dropped. Every slot index used below stays under 16.
        if (itemList.itemList == null || itemList.itemList.Length < 16) {
            itemList.itemList = new int[16];
        }

        int value;
        Sprite sprite;
        if (effectType == 2) {
            value = Random.Range (0, goldImageList.Length);
            sprite = goldImageList [value];
            // Gold picks map to the even slots 0 to 10, then to 11, 12 and 14. A pick above 8
            // returns its sprite without changing any counter. For example, a pick of 3 increments
            // slot 6.
            switch (value) {
                case 0:
                    itemList.itemList[0]++;
                    break;
                case 1:
                    itemList.itemList[2]++;
                    break;
                case 2:
                    itemList.itemList[4]++;
                    break;
                case 3:
                    itemList.itemList[6]++;
                    break;
                case 4:
                    itemList.itemList[8]++;
                    break;
                case 5:
                    itemList.itemList[10]++;
                    break;
                case 6:
                    itemList.itemList[11]++;
                    break;
                case 7:
                    // Besides its counter, this prize adds 1000 to the stored remaining experience
                    // total.
                    int totalExpRemain = PlayerPrefs.GetInt (Constants.totalExpRemain, 0);
                    totalExpRemain += 1000;
                    PlayerPrefs.SetInt (Constants.totalExpRemain, totalExpRemain);
                    itemList.itemList[12]++;
                    break;
                case 8:
                    // This prize also adds three free gacha tickets to the saved count.
                    int freeTicketCount = PlayerPrefs.GetInt (Constants.gachaFreeTicketCount, 0);
                    freeTicketCount += 3;
                    PlayerPrefs.SetInt (Constants.gachaFreeTicketCount, freeTicketCount);
                    itemList.itemList[14]++;
                    break;
            }
            PlayerPrefsUtils.SetObject<ItemList>("itemListKey", itemList);
        } else if (effectType == 3) {
            value = Random.Range (0, rainbowImageList.Length);
            sprite = rainbowImageList [value];
            // Rainbow picks fill the odd slots 1 to 9, then slot 13 (plus 3000 experience) and
            // slot 15 (plus 5 free tickets).
            switch (value) {
                case 0:
                    itemList.itemList[1]++;
                    break;
                case 1:
                    itemList.itemList[3]++;
                    break;
                case 2:
                    itemList.itemList[5]++;
                    break;
                case 3:
                    itemList.itemList[7]++;
                    break;
                case 4:
                    itemList.itemList[9]++;
                    break;
                case 5:
                    int totalExpRemain = PlayerPrefs.GetInt (Constants.totalExpRemain, 0);
                    totalExpRemain += 3000;
                    PlayerPrefs.SetInt (Constants.totalExpRemain, totalExpRemain);
                    itemList.itemList[13]++;
                    break;
                case 6:
                    int freeTicketCount = PlayerPrefs.GetInt (Constants.gachaFreeTicketCount, 0);
                    freeTicketCount += 5;
                    PlayerPrefs.SetInt (Constants.gachaFreeTicketCount, freeTicketCount);
                    itemList.itemList[15]++;
                    break;
            }
            PlayerPrefsUtils.SetObject<ItemList>("itemListKey", itemList);
        } else {
            // Normal prizes keep per-sprite counts under a separate key. A missing or shorter
            // saved list is rebuilt with one zeroed slot per sprite, losing its old counts.
            ItemList normalItemList = PlayerPrefsUtils.GetObject<ItemList> ("gachaNormalItemListKey");
            Debug.Log (normalItemList);
            if (normalItemList == null || normalItemList.itemList.Length < normalImageList.Length) {
                normalItemList = new ItemList ();
                normalItemList.itemList = new int[normalImageList.Length];
            }

            value = Random.Range(0, normalImageList.Length);
            normalItemList.itemList[value]++;
            sprite = normalImageList [value];
            PlayerPrefsUtils.SetObject<ItemList> ("gachaNormalItemListKey", normalItemList);
            
            // Completion counts distinct sprites owned, not total pulls: owning 6 of 20 gives 6 /
            // 20 * 100 = 30 percent.
            int normalCount = 0;
            foreach (int count in normalItemList.itemList) {
                if (count > 0) {
                    normalCount++;
                }
            }
            PlayerPrefs.SetInt ("GachaNormal", normalCount);


            Debug.Log ("total " + normalItemList.itemList.Length);
            float normalCompRatio = (float)normalCount / (float)normalItemList.itemList.Length * 100;
            Debug.Log ("normalCompRatio : " + normalCompRatio);
            PlayerPrefs.SetFloat ("GachaNormalCompRatio", normalCompRatio);
            // Only the flag for the band the ratio falls in is set on this call, and a flag
            // already set is not written again. A ratio jumping from below 30 straight to 55 sets
            // the fifty flag but not the thirty one.
            if (normalCompRatio >= 30 && normalCompRatio < 50) {
                if (PlayerPrefs.GetInt (Constants.missionGachaCompThirty, 0) != 1) {
                    PlayerPrefs.SetInt (Constants.missionGachaCompThirty, 1);
                }
            } else if (normalCompRatio >= 50 && normalCompRatio < 80) {
                if (PlayerPrefs.GetInt (Constants.missionGachaCompFifty, 0) != 1) {
                    PlayerPrefs.SetInt (Constants.missionGachaCompFifty, 1);
                }
            } else if (normalCompRatio >= 80 && normalCompRatio < 100) {
                if (PlayerPrefs.GetInt (Constants.missionGachaCompEighty, 0) != 1) {
                    PlayerPrefs.SetInt (Constants.missionGachaCompEighty, 1);
                }
            } else if (normalCompRatio >= 100 && PlayerPrefs.GetInt (Constants.missionGachaComplete, 0) != 1) {
                PlayerPrefs.SetInt (Constants.missionGachaComplete, 1);
            }
        }

        return sprite;
    }
}
