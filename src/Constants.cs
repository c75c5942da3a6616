/*
 * Holds shared values as public static fields: string keys for saved settings, best scores,
 * decathlon progress, user data, button layout, help screens, levels and missions; float and int
 * tuning values for each event; integer ranking type ids; and the field names used for scores in
 * the score API. Nothing here runs, and other code reads the fields directly. The fields are
 * neither const nor readonly, so an assignment anywhere changes the value for every reader until
 * the app restarts.
 */
using UnityEngine;

public class Constants
{
	/// <summary>
	/// The key strings act as storage names: changing a string's text leaves anything saved under
	/// the old text unreachable, while renaming only the field touches code alone.
	/// </summary>
	public static string soundVolumeSe = "SOUND_VOLUME_SE";
	public static string soundVolumeBgm = "SOUND_VOLUME_BGM";

	public static string runSettingType = "RUN_SETTING_TYPE";

	// Review
	public static string reviewCanvasNoDisp = "REVIEW_CANVAS_NO_DISP";

    // -- 陸上競技種目 START --

    // 基本的なやつ
    public static float runBaseSpeed = 4.2f;
    /// <summary>
    /// The run speeds form one set of base, first, second and third values. Their units and how
    /// they combine are set by the code that reads them, so change them as a group and retest the
    /// run events.
    /// </summary>
    public static float runFirstSpeed = 6f;
    public static float runSecondSpeed = 0.8f;
    public static float runThirdSpeed = 0.1f;
    public static float runTimingBasePower = 1f;
    public static float runTimingPowerUpRatio = 1.2f;

    // スタミナバーの値プラスするよ
    public static float staminaBarSpeed = 70f;

    // ハンマー投げ
    public static float hammerBasePower = 100f;
    public static float hammerFlickSpeed = 8f;

    // 幅跳びとかハイジャンプとか
    public static float jumpPowerUpValue = 1.3f;

    // やりなげ
    public static float javelinPowerUpValue = 2f;

    // さおたかとび
    public static float poleVaultJumpPower = 22f;
    public static float poleVaultJumpUpPower = 15f;

    // アーチェリー
    public static float archeryTargetSpeed = 0.3f; //　的の速度
    public static float archeryRemainTime = 5f; // 持続時間
    // バルーン独楽
    public static int baloonDokuroMaxValue = 5; // デッドブローの値
    // オジャマくーん
    public static float ojamaCloudAppearTime = 3f; // 表れる時間
    // スペシャルターゲット
    public static int specialTargetMaxValue = 15; // スペシャル的の値
    // 得点表示
    public static float archeryScoreCountTime = 0.5f; // 合計点のカウントアップ時間（秒）
    public static float archeryScoreShowTime = 1f; // 得点の拡大表示時間（秒）

    // ハードル
    public static float rockOnMoveSpeed = 3.0f; //　ハードル移動スピード

    // トリプルジャンプ
    public static float trippleJumpPowerUpValue = 2.5f; // ジャンプ力の倍率

    // 4×400mリレー
    public static float staminaGainMinSpeed = 11f; // スタミナ回復速度（最低速度）
    /// <summary>
    /// Paired with staminaGainMinSpeed above as the relay's stamina values. Both are floats, so
    /// fractional values can be set without casts.
    /// </summary>
    public static float staminaGainBaseValue = 1.7f;

    // -- 陸上競技種目 END --

    // カヌー
    public static float canoeSpeed = 0.3f; // 的の移動速度
    public static float canoeTimingBasePower = 10f; // 威力の倍率
    public static float canoeAttackPower = 1f; // 威力（ジャスト）

    // ピストル射撃
    public static float shootingRockOnImgSize = 100f; // 照準の半分のサイズ
    /// <summary>
    /// An int, unlike the float aim size above it, so it holds only whole values.
    /// </summary>
    public static int shootingSpecialTargetMaxValue = 100; // 上記が打たれた際の値

    // カーリング
    public static float curlingSweepPower = 1f;

    // トランポリン
    public static float trampolineJumpPower = 7000f;
    public static float trampolineSuccessLimitRotation = 0.2f;

	// -- ランキング関連 START --

    // ベストスコア
    public static string runningBestScoreSecKey = "RUNNING_BEST_SCORE_SEC_KEY"; // 秒数部分
	/// <summary>
	/// The running best time is split across two keys, so both must be written and read together.
	/// Saving only one would pair a new seconds part with an old millisecond part.
	/// </summary>
	public static string runningBestScoreMsecKey = "RUNNING_BEST_SCORE_MSEC_KEY"; //ミリ秒数部分
	public static string jumpBestScoreKey = "JUMP_BEST_SCORE_KEY";
	public static string javelinBestScoreKey = "JAVELIN_BEST_SCORE_KEY";
	public static string archeryBestScoreKey = "ARCHERY_BEST_SCORE_KEY";
	public static string hammerBestScoreKey = "HAMMER_BEST_SCORE_KEY";
    /// <summary>
    /// Despite its field name, hurdleBestScoreKey holds the seconds part and hurdleBestMScoreKey
    /// the millisecond part, as the key strings show. Both are kept in step, as for running.
    /// </summary>
    public static string hurdleBestScoreKey = "HURDLE_BEST_SCORE_SEC_KEY"; //秒数部分
    public static string hurdleBestMScoreKey = "HURDLE_BEST_SCORE_MSEC_KEY"; //ミリ秒数部分
    /// <summary>
    /// The relay best time is split into seconds and milliseconds the same way, under two keys.
    /// </summary>
    public static string fourRunningBestScoreSecKey = "FOUR_RUNNING_BEST_SCORE_SEC_KEY"; //秒数部分
    public static string fourRunningBestScoreMsecKey = "FOUR_RUNNING_BEST_SCORE_MSEC_KEY"; //ミリ秒数部分
    /// <summary>
    /// Events scored as one number each need only a single best-score key.
    /// </summary>
    public static string curlingBestScoreKey = "CURLING_BEST_SCORE_KEY";

    public static string trippleJumpBestScoreKey = "TRIPPLE_JUMP_BEST_SCORE_KEY";

    public static string canoeBestScorePointKey = "CANOE_BEST_SCORE_SEC_KEY"; // スコア部分

    public static string shootingBestScoreKey = "SHOOTING_BEST_SCORE_KEY";

    public static string poleVaultBestScoreKey = "POLE_VAULT_BEST_SCORE_KEY";

    public static string trampolineBestScoreKey = "TRAMPOLINE_BEST_SCORE_KEY";

    // デカスロンベスト記録
    public static string decathlonThreeBestScoreKey = "DECATHLON_THREE_BEST_SCORE_KEY";
    /// <summary>
    /// The three, five and full decathlon bests match the ranking score fields totalThreeScore,
    /// totalFiveScore and totalScore further down.
    /// </summary>
    public static string decathlonFiveBestScoreKey = "DECATHLON_FIVE_BEST_SCORE_KEY";
    public static string decathlonAllBestScoreKey = "DECATHLON_ALL_BEST_SCORE_KEY";

    // 各スコアクエストプレイリスト
    public static string decathlonPlaylistKey = "DECATHLON_PLAYLIST_KEY";
	/// <summary>
	/// Together these keys hold the state of a decathlon in progress. A dictionary can be saved
	/// under a single key through PlayerPrefsDictionaryUtils.SetDictionary, which stores it as one
	/// JSON string.
	/// </summary>
	public static string decathlonDictionary = "DECATHLON_DICTIONARY";
	public static string decathlonScoreDictionary = "DECATHLON_SCORE_DICTIONARY";
	public static string decathlonFlag = "DECATHLON_PLAING";
	public static string decathlonCurrentNum = "DECATHLON_CURRENT_NUMBER";
    public static string decathlonPlayListCount = "DECATHLON_PLAYLIST_COUNT";
    public static string decathlonTotalPoint = "DECATHLON_TOTAL_POINT";

    // ユーザー情報
    public static string userNameKey = "USER_NAME";
    public static string userDisplayNameKey = "USER_DISPLAY_NAME";
	public static string userPasswordKey = "USER_PWD";
    /// <summary>
    /// Story and training keep separate difficulty keys, so changing one leaves the other as it
    /// was.
    /// </summary>
    public static string storyDifficulty = "STORY_DIFFICULTY";
    public static string trainingDifficulty = "TRAINING_DIFFICULTY";

    // ボタン関連
    public static string runButtonPosX = "RUN_BUTTON_POS_X";
    /// <summary>
    /// Each button position takes two keys, one for X and one for Y, because a single key stores
    /// one value.
    /// </summary>
    public static string runButtonPosY = "RUN_BUTTON_POS_Y";
    public static string jumpButtonPosX = "JUMP_BUTTON_POS_X";
    public static string jumpButtonPosY = "JUMP_BUTTON_POS_Y";
    public static string timingButtonPosX = "TIMING_BUTTON_POS_X";
    public static string timingButtonPosY = "TIMING_BUTTON_POS_Y";
    public static string rightLeftButtonPosX = "RIGHT_LEFT_BUTTON_POS_X";
    public static string rightLeftButtonPosY = "RIGHT_LEFT_BUTTON_POS_Y";
    /// <summary>
    /// Run and jump buttons keep separate X and Y scale keys. The right-left control has a single
    /// scale key plus a reverse key.
    /// </summary>
    public static string runButtonScaleX = "RUN_BUTTON_SCALE_X";
    public static string runButtonScaleY = "RUN_BUTTON_SCALE_Y";
    public static string jumpButtonScaleX = "JUMP_BUTTON_SCALE_X";
    public static string jumpButtonScaleY = "JUMP_BUTTON_SCALE_Y";
    public static string rightLeftButtonScale = "RIGHT_LEFT_BUTTON_SCALE";
    public static string rightLeftButtonReverse = "RIGHT_LEFT_BUTTON_REVERSE";

	// -- ランキング関連 END --

	// ランキングタイプ定数
	public static int rankingTypeRunning = 1; // 100m走
	/// <summary>
	/// Ranking type ids run from 1 to 12, one per event in the order listed, starting with running
	/// at 1. The combined total uses 99, which sits apart from them, so more event ids can be added
	/// below it without a clash.
	/// </summary>
	public static int rankingTypeLongJump = 2; // 幅跳び
	public static int rankingTypeArchery = 3; // アーチェリー
	public static int rankingTypeJavelin = 4; // やり投げ
	public static int rankingTypeTrippleJump = 5; // 三段跳び
	public static int rankingTypeHammer = 6; // ハンマー投げ
    public static int rankingTypeHurdle = 7; //ハードル５０m
    public static int rankingTypePoleVault = 8; // 棒高跳び
    public static int rankingTypeCurling = 9; // カーリング
    public static int rankingTypeCanoe = 10; // カヌーフラットパドル
    public static int rankingTypeShooting = 11; // ピストル射撃
    public static int rankingTypeTrampoline = 12; // トランポリン
    public static int rankingTypeTotal = 99; // 合計

	// スコアAPI項目
	public static string rankingScoreKeyRunning = "runScore";
	/// <summary>
	/// Score API field names are matched as exact, case-sensitive strings, so their spelling must
	/// not change on this side alone.
	/// </summary>
	public static string rankingScoreKeyLongJump = "jumpScore";
	public static string rankingScoreKeyArchery = "archeryScore";
	public static string rankingScoreKeyJavelin = "javelinScore";
	public static string rankingScoreKeyTrippleJump = "trippleJumpScore";
	public static string rankingScoreKeyHammer = "hammerScore";
    public static string rankingScoreKeyHurdle = "hurdleScore";
    public static string rankingScoreKeyPoleVault = "highJumpScore";
    public static string rankingScoreKeyCurling = "curlingScore";
    public static string rankingScoreKeyCanoe = "canoeScore";
    public static string rankingScoreKeyShooting = "shootingScore";
    public static string rankingScoreKeyTrampoline = "trampolineScore";
    /// <summary>
    /// The three decathlon totals each have their own field name and are not summed from the event
    /// fields here.
    /// </summary>
    public static string rankingScoreKey3Decathlon = "totalThreeScore";
    public static string rankingScoreKey5Decathlon = "totalFiveScore";
    public static string rankingScoreKeyAllDecathlon = "totalScore";

    // 説明文を表示するかどうかのキー
    public static string descShowKeyRunning = "DESC_SHOW_KEY_RUNNING";
    /// <summary>
    /// The description keys and the How to Play keys cover different sets of events, so check both
    /// lists when adding an event.
    /// </summary>
    public static string descShowKeyLongJump = "DESC_SHOW_KEY_LONGJUMP";
    public static string descShowKeyArchery = "DESC_SHOW_KEY_ARCHERY";
    public static string descShowKeyJavelin = "DESC_SHOW_KEY_JAVELIN";
    public static string descShowKeyHurdle = "DESC_SHOW_KEY_HURDLE";
    public static string descShowKeyHammer = "DESC_SHOW_KEY_HAMMER";
    public static string descShowKeyTrippleJump = "DESC_SHOW_KEY_TRIPPLEJUMP";
    public static string descShowKeyFourRUnning = "DESC_SHOW_KEY_FOURRUNNING";
    public static string descShowKeyHighJump = "DESC_SHOW_KEY_HIGHJUMP";
    public static string descShowKeyCanoe = "DESC_SHOW_KEY_CANOE";
    public static string descShowKeyShooting = "DESC_SHOW_KEY_SHOOTING";
    public static string descShowKeyPoleVault = "DESC_SHOW_KEY_POLEVAULT";

    // How to Play 表示済みか
    public static string howToPlayShownRunning = "HOW_TO_PLAY_SHOWN_RUNNING";
    /// <summary>
    /// Each event has its own flag key, so showing the help for one event leaves the others
    /// unchanged.
    /// </summary>
    public static string howToPlayShownLongJump = "HOW_TO_PLAY_SHOWN_LONGJUMP";
    public static string howToPlayShownArchery = "HOW_TO_PLAY_SHOWN_ARCHERY";
    public static string howToPlayShownJavelin = "HOW_TO_PLAY_SHOWN_JAVELIN";
    public static string howToPlayShownHurdle = "HOW_TO_PLAY_SHOWN_HURDLE";
    public static string howToPlayShownHammer = "HOW_TO_PLAY_SHOWN_HAMMER";
    public static string howToPlayShownTrippleJump = "HOW_TO_PLAY_SHOWN_TRIPPLEJUMP";
    public static string howToPlayShownCurling = "HOW_TO_PLAY_SHOWN_CURLING";
    public static string howToPlayShownPoleVault = "HOW_TO_PLAY_SHOWN_POLEVAULT";
    public static string howToPlayShownCanoe = "HOW_TO_PLAY_SHOWN_CANOE";
    public static string howToPlayShownShooting = "HOW_TO_PLAY_SHOWN_SHOOTING";
    public static string howToPlayShownTrampoline = "HOW_TO_PLAY_SHOWN_TRAMPOLINE";

    // 余剰経験値
    public static string totalExpRemain = "TOTAL_EXP_REMAIN";
    public static string gachaFreeTicketCount = "GACHA_FREE_TICKET_COUNT"; //ガチャ無料チケット（１日１回無料だが、中途に引いていた場合の回数保存用）

    /// <summary>
    /// The only int in this group of keys. The four keys after it store one level each for speed,
    /// power, jump and spirit.
    /// </summary>
    public static int levelUpPoint = 1000;
    public static string speedLevelKey = "SPEED_LEVEL";
    public static string powerLevelKey = "POWER_LEVEL";
    public static string jumpLevelKey = "JUMP_LEVEL";
    public static string spiritLevelKey = "SPIRIT_LEVEL";

    // ミッション関連

    /*
    1.名前をかえた(well) EA1
    2.スタートボタンの場所を変えた(well) EA2
    3.レベルアップ　あげすぎ注意(well) EA3
    4.ガチャ EA4
    5.サッカー一発で成功 EA5
    6.10日連続ログイン EA6
    7.100日連続ログイン EA7
    8.1年連続ログイン EA8
    9.競技を合計10回プレイedit
    10.競技を合計30回プレイ
    11.競技を合計50回プレイ
    12.競技を合計100回プレイ
    13.クエストを合計10回プレイ
    14.クエストを合計30回プレイ
    15.クエストを合計50回プレイ
    16.クエストを合計100回プレイ
    17.レベル10に達する
    18.レベル20に達する
    19.レベル30に達する
    20.レベル40に達する
    21.レベル50に達する
    22.ランキング1位
    23.ガチャのコンプリート率が30%を超える
    24.ガチャのコンプリート率が50%を超える
    25.ガチャのコンプリート率が80%を超える
    26.ガチャのコンプリート率が100%になる
         */
    // 未達状態はキーが無い場合。
    // 達成状態はキーがついて、受け取り済みがfalse
    // 報酬受け取り済みはキーがついて、受け取り済みがtrue
    public static string missionNameChange = "MISSION_NAME_CHANGE";
	/// <summary>
	/// The mission keys follow the numbered list above in the same order, from the name change to
	/// full gacha completion. Each has a matching _FINISHED key further down.
	/// </summary>
	public static string missionButtonPosChange = "MISSION_BUTTON_POS_CHANGE";
	public static string missionLevelUp = "MISSION_LEVEL_UP";
	public static string missionGachaPlay = "MISSION_GACHA_PLAY";
	public static string missionSoccerSuccess = "MISSION_SOCCER_SUCCESS";
	public static string missionLoginTenDays = "MISSION_LOGIN_TEN_DAYS";
	public static string missionLoginHundredDays = "MISSION_LOGIN_HUNDRED_DAYS";
	public static string missionLoginOneYear = "MISSION_LOGIN_ONE_YEAR";

	/// <summary>
	/// Event play-count missions come in four steps of 10, 30, 50 and 100 plays, per the list
	/// above.
	/// </summary>
	public static string missionSinglePlayTen = "MISSION_SINGLE_TEN";
	public static string missionSingleThirty = "MISSION_SINGLE_THIRTY";
	public static string missionSingleFifty = "MISSION_SINGLE_FIFTY";
	public static string missionSingleHundred = "MISSION_SINGLE_HUNDRED";

	/// <summary>
	/// The decathlon keys here match the quest play-count missions in the list, at the same four
	/// steps.
	/// </summary>
	public static string missionDecathlonPlayTen = "MISSION_DECATHLON_TEN";
	public static string missionDecathlonThirty = "MISSION_DECATHLON_THIRTY";
	public static string missionDecathlonFifty = "MISSION_DECATHLON_FIFTY";
	public static string missionDecathlonHundred = "MISSION_DECATHLON_HUNDRED";

	/// <summary>
	/// The level missions are set at levels 10, 20, 30, 40 and 50.
	/// </summary>
	public static string missionLevelTen = "MISSION_LEVEL_TEN";
	public static string missionLevelTwenty = "MISSION_LEVEL_TWENTY";
	public static string missionLevelThirty = "MISSION_LEVEL_THIRTY";
	public static string missionLevelFourty = "MISSION_LEVEL_FOURTY";
	public static string missionLevelFifty = "MISSION_LEVEL_FIFTY";

	public static string missionRankingTop = "MISSION_RANKING_TOP";

	/// <summary>
	/// Gacha completion missions are set at 30, 50, 80 and 100 percent.
	/// </summary>
	public static string missionGachaCompThirty = "MISSION_GACHA_COMP_THIRTY";
	public static string missionGachaCompFifty = "MISSION_GACHA_COMP_FIFTY";
	public static string missionGachaCompEighty = "MISSION_GACHA_COMP_EIGHTY";
	public static string missionGachaComplete = "MISSION_GACHA_COMPLETE";

    // 2017年11月ミッション変更 N0021追加
    public static string missionNameChangeFinished = "MISSION_NAME_CHANGE_FINISHED";
    /// <summary>
    /// Each finished key is its mission key with _FINISHED appended, listed in the same order, so
    /// the two can be matched by position or by suffix.
    /// </summary>
    public static string missionButtonPosChangeFinished = "MISSION_BUTTON_POS_CHANGE_FINISHED";
    public static string missionLevelUpFinished = "MISSION_LEVEL_UP_FINISHED";
    public static string missionGachaPlayFinished = "MISSION_GACHA_PLAY_FINISHED";
    public static string missionSoccerSuccessFinished = "MISSION_SOCCER_SUCCESS_FINISHED";
    public static string missionLoginTenDaysFinished = "MISSION_LOGIN_TEN_DAYS_FINISHED";
    public static string missionLoginHundredDaysFinished = "MISSION_LOGIN_HUNDRED_DAYS_FINISHED";
    public static string missionLoginOneYearFinished = "MISSION_LOGIN_ONE_YEAR_FINISHED";
    public static string missionSinglePlayTenFinished = "MISSION_SINGLE_TEN_FINISHED";
    public static string missionSingleThirtyFinished = "MISSION_SINGLE_THIRTY_FINISHED";
    public static string missionSingleFiftyFinished = "MISSION_SINGLE_FIFTY_FINISHED";
    public static string missionSingleHundredFinished = "MISSION_SINGLE_HUNDRED_FINISHED";
    public static string missionDecathlonPlayTenFinished = "MISSION_DECATHLON_TEN_FINISHED";
    public static string missionDecathlonThirtyFinished = "MISSION_DECATHLON_THIRTY_FINISHED";
    public static string missionDecathlonFiftyFinished = "MISSION_DECATHLON_FIFTY_FINISHED";
    public static string missionDecathlonHundredFinished = "MISSION_DECATHLON_HUNDRED_FINISHED";
    public static string missionLevelTenFinished = "MISSION_LEVEL_TEN_FINISHED";
    public static string missionLevelTwentyFinished = "MISSION_LEVEL_TWENTY_FINISHED";
    public static string missionLevelThirtyFinished = "MISSION_LEVEL_THIRTY_FINISHED";
    public static string missionLevelFourtyFinished = "MISSION_LEVEL_FOURTY_FINISHED";
    public static string missionLevelFiftyFinished = "MISSION_LEVEL_FIFTY_FINISHED";
    public static string missionRankingTopFinished = "MISSION_RANKING_TOP_FINISHED";
    public static string missionGachaCompThirtyFinished = "MISSION_GACHA_COMP_THIRTY_FINISHED";
    public static string missionGachaCompFiftyFinished = "MISSION_GACHA_COMP_FIFTY_FINISHED";
    public static string missionGachaCompEightyFinished = "MISSION_GACHA_COMP_EIGHTY_FINISHED";
    public static string missionGachaCompleteFinished = "MISSION_GACHA_COMPLETE_FINISHED";



}
