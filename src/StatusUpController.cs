/*
 * Runs the screen that spends accumulated experience on the speed, power, jump and spirit levels
 * kept in PlayerPrefs. Start finds the object tagged GameController and calls SetLevelInfo, which
 * loads the pool and levels, shows each level with its next cost and disables buttons the pool
 * cannot cover. Raising a level takes two calls: LevelUpDialogEnable records the stat and shows
 * the confirm dialog, then LevelUp reads that choice, deducts the cost, saves the new level, sets
 * milestone mission flags and redraws. The help canvas fills per-event descriptions chosen by stat
 * type and system language.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class StatusUpController : MonoBehaviour {

    public Canvas StatusUpCanvas;

    public Text totalExpText;
    public Text speedLevelText;
    public Text speedLevelUpNeedText;
    public Button speedLevelUpButton;
    public Text powerLevelText;
    public Text powerLevelUpNeedText;
    public Button powerLevelUpButton;
    public Text jumpLevelText;
    public Text jumpLevelUpNeedText;
    public Button jumpLevelUpButton;
    public Text spiritLevelText;
    public Text spiritLevelUpNeedText;
    public Button spiritLevelUpButton;

    // help
    // speed:1, power:2, jump:3, spirit:4
    public Canvas StatusHelpCanvas;
    /// <summary>
    /// Each entry's name, minus its first four characters, is the event key that both labels it and
    /// selects its description; each entry must have children named CompText and DescText.
    /// </summary>
    public GameObject[] helpContentList;
    /// <summary>
    /// Set by LevelUpDialogEnable and read by LevelUp to choose the stat, using the same 1 to 4
    /// numbering as the help types.
    /// </summary>
    private int levelUpType;

    // レベルアップ個数更新ダイアログ
    public Canvas FixedCanvas;

    // エラーダイアログ
    public Canvas ErrorCanvas;

    // レベルアップに使用する累計経験値
    private int totalExp;
    /// <summary>
    /// Copies of the stored levels refreshed by SetLevelInfo; LevelUp reads PlayerPrefs directly
    /// instead of these.
    /// </summary>
    private int speedLevel;
    private int powerLevel;
    private int jumpLevel;
    private int spiritLevel;
    private int speedLevelUpNeedPoint;
    private int powerLevelUpNeedPoint;
    private int jumpLevelUpNeedPoint;
    private int spiritLevelUpNeedPoint;
    /// <summary>
    /// Found by tag in Start; _levelUp needs a StaminaManager on this object to push the new
    /// experience total, so the tagged object must exist when Start runs.
    /// </summary>
    private GameObject gameController;
    
    void Start () {
        gameController = GameObject.FindGameObjectWithTag("GameController");
        SetLevelInfo();
    }

    /// <summary>
    /// Reloads everything from PlayerPrefs, with experience defaulting to 0 and levels to 1, so it
    /// can be called after any change to redraw the whole screen.
    /// </summary>
    public void SetLevelInfo () {
        totalExp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
        totalExpText.text = totalExp.ToString();
        speedLevel = PlayerPrefs.GetInt(Constants.speedLevelKey, 1);
        powerLevel = PlayerPrefs.GetInt(Constants.powerLevelKey, 1);
        jumpLevel = PlayerPrefs.GetInt(Constants.jumpLevelKey, 1);
        spiritLevel = PlayerPrefs.GetInt(Constants.spiritLevelKey, 1);
        _setText (speedLevelText, speedLevelUpNeedText, speedLevel, speedLevel * Constants.levelUpPoint, speedLevelUpButton);
        _setText (powerLevelText, powerLevelUpNeedText, powerLevel, powerLevel * Constants.levelUpPoint, powerLevelUpButton);
        _setText (jumpLevelText, jumpLevelUpNeedText, jumpLevel, jumpLevel * Constants.levelUpPoint, jumpLevelUpButton);
        _setText (spiritLevelText, spiritLevelUpNeedText, spiritLevel, spiritLevel * Constants.levelUpPoint, spiritLevelUpButton);
    }

    /// <summary>
    /// First half of a level-up: it only remembers the stat and shows the confirm dialog, and
    /// nothing is spent until LevelUp runs.
    /// </summary>
    public void LevelUpDialogEnable (int type) {
        levelUpType = type;
        FixedCanvas.gameObject.SetActive (true);
    }

    /// <summary>
    /// Cancels the confirm dialog without spending anything; levelUpType keeps its last value until
    /// the next LevelUpDialogEnable.
    /// </summary>
    public void LevelUpDialogDisable () {
        FixedCanvas.gameObject.SetActive (false);
    }

    public void LevelUp() {
        // The first-level-up mission flag is set on every call, before the type is checked, so
        // even an unmatched type marks it.
        if (PlayerPrefs.GetInt(Constants.missionLevelUp, 0) != 1) {
            PlayerPrefs.SetInt(Constants.missionLevelUp, 1);
        }
        switch (levelUpType) {
            case 1:
                // The current level is read fresh from PlayerPrefs, and _levelUp charges the cost
                // for that level before raising it.
                _levelUp (PlayerPrefs.GetInt(Constants.speedLevelKey, 1), Constants.speedLevelKey, speedLevelText, speedLevelUpNeedText);
                break;
            case 2:
                _levelUp (PlayerPrefs.GetInt(Constants.powerLevelKey, 1), Constants.powerLevelKey, powerLevelText, powerLevelUpNeedText);
                break;
            case 3:
                _levelUp (PlayerPrefs.GetInt(Constants.jumpLevelKey, 1), Constants.jumpLevelKey, jumpLevelText, jumpLevelUpNeedText);
                break;
            case 4:
                _levelUp (PlayerPrefs.GetInt(Constants.spiritLevelKey, 1), Constants.spiritLevelKey, spiritLevelText, spiritLevelUpNeedText);
                break;
            // An unknown type only logs: no experience or level changes, and the dialog stays open
            // because only _levelUp hides it.
            default:
                Debug.Log("error");
                break;
        }
        // Redraws every stat so the labels and button states reflect the new experience total.
        SetLevelInfo();
    }
    public void CloseStatusUpCanvas () {
        // Destroys the canvas object rather than deactivating it, unlike the help and error
        // canvases, which are only hidden.
        Destroy(StatusUpCanvas.gameObject);
    }

    public void WatchVideo () {
    }

    public void CloseErrorDialog () {
        ErrorCanvas.gameObject.SetActive(false);
    }

    public void OpenHelpCanvas (int type) {
        // A ScrollRect verticalNormalizedPosition of 1 is the top, so each opening starts scrolled
        // up.
        StatusHelpCanvas.transform.Find("Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
        StatusHelpCanvas.gameObject.SetActive(true);
        // Types outside 1 to 4 leave the previous title in place but still fill descriptions,
        // which then come back empty from _getCompHelpString.
        switch (type) {
            case 1: 
                StatusHelpCanvas.transform.Find("TitleText").GetComponent<Text>().text = "Speed Level";
                break;
            case 2: 
                StatusHelpCanvas.transform.Find("TitleText").GetComponent<Text>().text = "Power Level";
                break;
            case 3: 
                StatusHelpCanvas.transform.Find("TitleText").GetComponent<Text>().text = "Jump Level";
                break;
            case 4: 
                StatusHelpCanvas.transform.Find("TitleText").GetComponent<Text>().text = "Spirit Level";
                break;
        }
        // The event key is the entry name with its first four characters dropped; a name shorter
        // than four characters makes Substring throw ArgumentOutOfRangeException.
        foreach ( GameObject content in helpContentList ) {
            // compText
            if ( Application.systemLanguage == SystemLanguage.Japanese ) {
                content.GetComponent<RectTransform>().transform.Find("CompText").GetComponent<TextLocalizer>().SetJapaneseString(content.name.Substring(4));
                content.GetComponent<RectTransform>().transform.Find("DescText").GetComponent<TextLocalizer>().SetJapaneseString(_getCompHelpString(type, content.name.Substring(4)));
            } else if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) {
                content.GetComponent<RectTransform>().transform.Find("CompText").GetComponent<TextLocalizer>().SetChineseString(content.name.Substring(4));
                content.GetComponent<RectTransform>().transform.Find("DescText").GetComponent<TextLocalizer>().SetChineseString(_getCompHelpString(type, content.name.Substring(4)));
            } else {
                content.GetComponent<RectTransform>().transform.Find("CompText").GetComponent<Text>().text = content.name.Substring(4);
                content.GetComponent<RectTransform>().transform.Find("DescText").GetComponent<Text>().text = _getCompHelpString(type, content.name.Substring(4));
            }
        }
    }

    /// <summary>
    /// Dispatches on the stat type; a type outside 1 to 4 gives an empty string.
    /// </summary>
    private string _getCompHelpString (int type, string compValue) {
        // すべてのレベルアップ項目で、不要な項目には - を表示する
        switch (type) {
            case 1: 
                return _getSpeedCompHelpString(compValue);
            case 2: 
                return _getPowerCompHelpString(compValue);
            case 3: 
                return _getJumpCompHelpString(compValue);
            case 4: 
                return _getSpiritCompHelpString(compValue);
        }
        return string.Empty;
    }

    /// <summary>
    /// Keys must match the event names taken from helpContentList exactly; any name not listed
    /// returns an empty string, shown as a blank description.
    /// </summary>
    private string _getSpeedCompHelpString (string compValue) {
        switch (compValue) {
            case "100m": 
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "走るスピードが早くなります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "运行速度会更快";}
                return "Running speed gets faster.";
            case "LongJump": 
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "走るスピードが早くなります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "运行速度会更快";}
                return "Running speed gets faster.";
            case "Archery": 
                return " - ";
            case "Javelin": 
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "走るスピードが早くなります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "运行速度会更快";}
                return "Running speed gets faster.";
            case "TrippleJump": 
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "走るスピードが早くなります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "运行速度会更快";}
                return "Running speed gets faster.";
            case "Hammer": 
                return " - ";
            case "Hurdle": 
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "走るスピードが早くなります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "运行速度会更快";}
                return "Running speed gets faster.";
            case "PoleVault": 
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "走るスピードが早くなります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "运行速度会更快";}
                return "Running speed gets faster.";
            case "Curling": 
                return " - ";
            case "Canoe": 
            return " - ";
            case "Shooting":
                return " - ";
            case "Trampoline":
                return " - ";
        }
        return string.Empty;
    }

    /// <summary>
    /// The events with text here are Javelin, Hammer and Canoe, matching the power-level getters in
    /// SetPlayerStatus.
    /// </summary>
    private string _getPowerCompHelpString (string compValue) {
        switch (compValue) {
            case "100m": 
                return " - ";
            case "LongJump": 
                return " - ";
            case "Archery": 
                return " - ";
            case "Javelin": 
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "より遠くまで投げることができるようになります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "我将能够进一步抛弃它";}
                return "You will be able to throw it further.";
            case "TrippleJump": 
                return " - ";
            case "Hammer": 
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "より遠くまで投げることができるようになります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "我将能够进一步抛弃它";}
                return "You will be able to throw it further.";
            case "Hurdle":
                return " - ";
            case "PoleVault":
                return " - ";
            case "Curling":
                return " - ";
            case "Canoe":
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "敵に与えるダメージが増えます";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "对敌人造成的伤害增加";}
                return "The damage to the enemy increases.";
            case "Shooting":
                return " - ";
            case "Trampoline":
                return " - ";
        }
        return string.Empty;
    }

    /// <summary>
    /// LongJump and TrippleJump share one sentence, and PoleVault and Trampoline share another.
    /// </summary>
    private string _getJumpCompHelpString (string compValue) {
        switch (compValue) {
            case "100m": 
                return " - ";
            case "LongJump": 
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "より遠くまで跳べるようになります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "我将能够跳得更远";}
                return "I will be able to jump farther.";
            case "Archery": 
                return " - ";
            case "Javelin": 
                return " - ";
            case "TrippleJump": 
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "より遠くまで跳べるようになります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "我将能够跳得更远";}
                return "I will be able to jump farther.";
            case "Hammer": 
                return " - ";
            case "Hurdle": 
                return " - ";
            case "PoleVault": 
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "より高く跳べるようになります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "它将能够跳得更高";}
                return "It will be able to jump higher.";
            case "Curling": 
                return " - ";
            case "Canoe":
                return " - ";
            case "Shooting":
                return " - ";
            case "Trampoline":
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "より高く跳べるようになります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "它将能够跳得更高";}
                return "It will be able to jump higher.";
        }
        return string.Empty;
    }

    /// <summary>
    /// Archery, Curling, Shooting and Trampoline have text, in line with the spirit-level getters
    /// in SetPlayerStatus.
    /// </summary>
    private string _getSpiritCompHelpString (string compValue) {
        switch (compValue) {
            case "100m": 
                return " - ";
            case "LongJump": 
                return " - ";
            case "Archery": 
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "的を狙いやすくなります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "它可以轻松定位";}
                return "It becomes easy to target the target.";
            case "Javelin": 
                return " - ";
            case "TrippleJump": 
                return " - ";
            case "Hammer": 
                return " - ";
            case "Hurdle": 
                return " - ";
            case "PoleVault": 
                return " - ";
            case "Curling": 
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "ストーンを動かしやすくなります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "它使移动石头变得更容易";}
                return "It makes it easier to move the stone.";
            case "Canoe":
                return " - ";
            case "Shooting":
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "命中する範囲が広くなります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "命中范围更广";}
                return "The range to hit is wider.";
            case "Trampoline":
                if ( Application.systemLanguage == SystemLanguage.Japanese ) { return "着地が成功しやすくなります";}
                if ( Application.systemLanguage == SystemLanguage.ChineseSimplified ) { return "着陆将更容易成功";}
                return "Landing will be easier to succeed.";
        }
        return string.Empty;
    }

    public void CloseHelpCanvas () {
        StatusHelpCanvas.gameObject.SetActive(false);
    }

    // level, label
    private void _setText (Text levelText, Text levelUpNeedText, int level, int levelUpNeedPoint, Button LevelUpButton) {
        // The cost shown comes from _getLevelUpNeedPoint(level), the same value _levelUp later
        // charges.
        levelText.text = "Lv. " + level.ToString();
        levelUpNeedText.text = _getLevelUpNeedPoint (level).ToString();

        // The comparison is strict, so a pool exactly equal to the cost leaves the button as it
        // is.
        if ( totalExp < _getLevelUpNeedPoint (level) ) {
            LevelUpButton.interactable = false;
        }

    }
    

    /// <summary>
    /// Cost grows from 300 at level 1 with a steeper step in each band: level 5 costs 300 + 4 × 180
    /// = 1020, level 9 costs 1740, level 10 jumps to 300 + 9 × 290 = 2910, level 20 costs 8280 and
    /// level 30 costs 17120.
    /// </summary>
    private int _getLevelUpNeedPoint (int level) {
        if ( level < 10 ) {
            return 300 + (int)((level - 1) * 180f);
        } else if ( level < 20 ) {
            return 300 + (int)((level - 1) * 290f);
        } else if ( level < 30 ) {
            return 300 + (int)((level - 1) * 420f);
        }
        return 300 + (int)((level - 1) * 580f);
    }

    private void _levelUp (int level, string key, Text levelText, Text levelUpNeedText) {
        // Charges the cost of the level before the increment, using the totalExp loaded by the
        // last SetLevelInfo; the pool is then updated in StaminaManager, on screen and in
        // PlayerPrefs, in that order.
        totalExp = totalExp - _getLevelUpNeedPoint(level);
        gameController.GetComponent<StaminaManager>().SetTotalExp(totalExp);
        totalExpText.text = totalExp.ToString();
        PlayerPrefs.SetInt(Constants.totalExpRemain, totalExp);

        // The labels are updated here and again by the SetLevelInfo call that follows in LevelUp.
        level ++;
        levelText.text = "Lv. " + level.ToString();
        levelUpNeedText.text = _getLevelUpNeedPoint(level).ToString();
        PlayerPrefs.SetInt(key, level);
        // Only the band of the new level is checked; because levels rise by one, each band's flag
        // is set on the step that enters it (going from 9 to 10 sets the ten-level mission), and
        // each flag is written just once.
        if (level >= 10 && level < 20) {
            if (PlayerPrefs.GetInt(Constants.missionLevelTen, 0) != 1) {
                PlayerPrefs.SetInt(Constants.missionLevelTen, 1);
            }
        } else if (level >= 20 && level < 30) {
            if (PlayerPrefs.GetInt(Constants.missionLevelTwenty, 0) != 1) {
                PlayerPrefs.SetInt(Constants.missionLevelTwenty, 1);
            }
        } else if (level >= 30 && level < 40) {
            if (PlayerPrefs.GetInt(Constants.missionLevelThirty, 0) != 1) {
                PlayerPrefs.SetInt(Constants.missionLevelThirty, 1);
            }
        } else if (level >= 40 && level < 50) {
            if (PlayerPrefs.GetInt(Constants.missionLevelFourty, 0) != 1) {
                PlayerPrefs.SetInt(Constants.missionLevelFourty, 1);
            }
        } else if (level >= 50) {
            if (PlayerPrefs.GetInt(Constants.missionLevelFifty, 0) != 1) {
                PlayerPrefs.SetInt(Constants.missionLevelFifty, 1);
            }
        }

        // Closing the confirm dialog here means it only closes when the type matched a stat.
        FixedCanvas.gameObject.SetActive(false);
    }

}
