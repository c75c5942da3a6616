/*
 * Pre-game item picker. On enable it loads the saved item counts from PlayerPrefs and labels each
 * button with its count. A button is enabled only when the count is at least 1 and the current
 * competition allows that item. SelectItem toggles one item's highlight and remembers its number.
 * ApplyItem then spends one item, saves the counts and either restores stamina (items 11 and 12)
 * or registers the item type for the next game. Finally it closes the picker.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemController : MonoBehaviour {

    public Button[] buttonList;
    public Button useButton;
    public Image noUseImage;
    public Button noUseButton;
    public Text noUseText;

    //選択したアイテム
    private int itemType;
    /// <summary>
    /// Filled by _setItemStatus in OnEnable. ApplyItem depends on it being loaded first.
    /// </summary>
    ItemList itemList;

    void Awake()
    {
    }

	// Use this for initialization
	void Start () {
    }

    void OnEnable()
    {
        // アイテムを１つも使わないボタンを追加
        useButton.interactable = false;

        // 0 means no item is chosen. useButton stays disabled until SelectItem highlights an item.
        itemType = 0;

        //アイテムリストを取得して、ボタン状態を設定していく
        _setItemStatus();

        //使うものあるならば、no use flagをONにする
        if (AllGameDifinition.gameItemType != 0)
        {
            // The no-use controls are shown only when an item type is already registered from an
            // earlier ApplyItem.
            noUseImage.gameObject.SetActive(true);
            noUseButton.gameObject.SetActive(true);
            noUseText.gameObject.SetActive(true);
        }
        else
        {
            noUseImage.gameObject.SetActive(false);
            noUseButton.gameObject.SetActive(false);
            noUseText.gameObject.SetActive(false);
        }
    }	
	
    public void SelectItem(Button selectButton)
    {
        // The item number is the part of the button name after its first 9 characters, the length
        // of "itemImage". For example, "itemImage3" gives 3 and "itemImage12" gives 12.
        itemType = int.Parse(selectButton.name.Substring(9));
        GameObject selectObj = selectButton.transform.Find("Image").gameObject;
        // Clicking a highlighted item removes the highlight and disables useButton. itemType keeps
        // the parsed number even then.
        if (selectObj.activeSelf)
        {
            useButton.interactable = false;
            selectObj.SetActive(false);
        }
        else
        {
            useButton.interactable = true;
            selectObj.SetActive(true);
        }

        //他のボタンの白枠を無効にする
        foreach (Button button in buttonList)
        {
            // Clears the highlight frame on every other button, so at most one item is highlighted
            // at a time.
            if (button.name != "itemImage" + itemType)
            {
                button.transform.Find("Image").gameObject.SetActive(false);
            }
        }
    }

    //このcanvasを非表示にします
    public void CloseItemCanvas(){
        // Deactivates the root object, which hides the whole hierarchy that holds this picker.
        transform.root.gameObject.SetActive(false);
    }

    //アイテムを使用ならば、アイテムリストから減らして、GameController.gameItemTypeにタイプを登録する
    //メインシーンに移動する前に実行する
    public void ApplyItem()
    {
        //プレイヤーのアイテムリストを減らす
        Debug.Log(itemType);
        // Item numbers start at 1, so item n is stored at index n - 1. For example, item 11
        // decrements itemList[10].
        itemList.itemList[itemType - 1]--;

        // Saves the decremented counts at once, so the item is spent even if the game never
        // starts.
        PlayerPrefsUtils.SetObject<ItemList>("itemListKey", itemList);

        //体力回復のアイテムの場合、体力を増やして、GameControllerへGameControllerの状態を更新する
        if (itemType == 11 || itemType == 12)
        {
            // Item 11 restores 1 stamina and item 12 restores it to full. Neither is registered as
            // gameItemType.
            if (itemType == 11)
            {
                GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
                gameController.GetComponent<StaminaManager>().recoverStamina(1);
            }
            else if (itemType == 12)
            {
                GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
                gameController.GetComponent<StaminaManager>().recoverMax();
            }
        }
        else
        {
            // Stores the chosen item for the next game. PlayerRun reads it when running starts.
            AllGameDifinition.gameItemType = itemType;
        }

        this.CloseItemCanvas();

    }

    //アイテムの種類を取得する
    public void GetItemType(){

    }

    //アイテムステータスを取得して、ボタンを設定する
    //プレイヤーの保持しているアイイテムリストを取得する処理
    //====================重要==========================
    //PlayerPrefusUtils.GetObject<T>を使う
    //中身をnullチェックして、もしなければ、ItemList()でインスタンスを作る
    //ItemListクラスは足りないものを作る
    private void _setItemStatus()
    {
        Debug.Log("set item status");

        // Loads the saved list and creates an empty one if nothing is stored.
        itemList = PlayerPrefsUtils.GetObject<ItemList>("itemListKey");
        if (itemList == null)
        {
            itemList = new ItemList();
        }

        // A missing array, or one shorter than 16 entries, is replaced by 16 zeros. A shorter
        // saved array's counts are therefore read as zero.
        if (itemList.itemList == null || itemList.itemList.Length < 16)
        {
            itemList.itemList = new int[16];
        }

        foreach(Button itemButton in buttonList){
            //一つも持っていない場合、ボタンをdisableにする
            if (itemList.itemList[int.Parse(itemButton.name.Substring(9)) - 1] < 1)
            {
                itemButton.transform.Find("Text").GetComponent<Text>().text = "x 0";
                itemButton.interactable = false;
            }
            else
            {
                itemButton.transform.Find("Text").GetComponent<Text>().text = "x " + itemList.itemList[int.Parse(itemButton.name.Substring(9)) - 1];
                //アイテムの条件をクリアしている場合、ボタンをoffにして、クリアしていない場合は、ボタンをinteractableする
                if (_checkCompetition(int.Parse(itemButton.name.Substring(9))))
                {
                    itemButton.interactable = true;
                }
                else
                {
                    itemButton.interactable = false;
                }
            }
         }
    }

    //アイテムの使用条件を調べるための関数
    private bool _checkCompetition(int buttonType){
        //playListを取得
        int competitionType = 0;
        // The current competition is the first entry of the play list. An empty or missing list
        // counts as 0.
        if (AllGameDifinition.playList != null && AllGameDifinition.playList.Length > 0)
        {
            competitionType = AllGameDifinition.playList[0];
        }

        //チュートリアル時間の場合は、0にする
        if (competitionType >= 50)
        {
            // Values of 50 or above are treated as 0, the same as having no play list.
            competitionType = 0;
        }

        //buttonType = アイテムタイプなので、
        //競技の種類に応じて利用できるかを判別する
        switch (buttonType)
            {
            case 1:
            case 2:
                if (competitionType == 1 || competitionType == 2 || competitionType == 4 || competitionType == 6 || competitionType == 8 || competitionType == 9)
                {
                    return true;
                }
                break;
            case 3:
            case 4:
                if (competitionType == 4 || competitionType == 7 || competitionType == 10)
                {
                    return true;
                }
                break;
            case 5:
            case 6:
                if (competitionType == 3 || competitionType == 5 || competitionType == 11 || competitionType == 12)
                {
                    return true;
                }
                break;
            case 7:
            case 8:
                if (competitionType == 2 || competitionType == 6 || competitionType == 9 || competitionType == 12)
                {
                    return true;
                }
                break;
            case 9:
            case 10:
                if (competitionType == 10)
                {
                    return true;
                }
                break;
            case 11:
            case 12:
                if (competitionType == 0)
                {
                    return true;
                }
                break;
            default:
                break;
            }//switch
        return false;

    }//private bool　_checkCompetition()


}//ItemController class
