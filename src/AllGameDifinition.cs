/*
 * Static fields that any code can read or write, so their values last for the whole run of the
 * game. They hold the current difficulty, total points, the play list of events, the decathlon and
 * item flags, and one pass threshold per event. Each set...Info method reads difficulty and writes
 * that event's threshold: 0, 1 and 2 pick a tier, and any other value takes the default branch.
 * Thresholds start at 999, so set difficulty and then call the matching setter before reading one.
 * The two dictionaries map scene names to indices 0 to 12 and back.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllGameDifinition{

    // ポーズ状態を表す
    public static bool isPlaying = false;
	// ゲームの難易度
	public static int difficulty = 1;
	// トータル得点
	public static int totalPoint = 0;

	// 画面のタイプ　0:通常、1:１画面分縦長
	public static int screenType = 0;
	// 全体の playList 保存用
	public static int playListCount = 0;
	// 現在の playListNum
	public static int playListCurrentNum = 0;
	// 全体の playList
	public static int[] playList;

	// 十種競技として遊んでいるか
	public static bool isDecathlon = false;
    public static string rankingKeyName;

    public static bool isTenCountGacha = false;
	// 表示しているゲームアイテム
	public static int gameItemType = 0;
	// ゲームアイテムの番号（ItemController のアイテム番号）
	public enum gameItemDefine {
		/// <summary>
		/// Only three values are named here. The item types 7 and 8 that
		/// TrippleJumpPlayer.StartAction checks are not members, so gameItemType is compared as a
		/// plain int.
		/// </summary>
		NoItem = 0,
		JavelinPower1 = 3, // やりパワー1
		JavelinPower2 = 4, // やりパワー2
	}

	// ゲームのスコアを１種競技でも使い回すのに使用
    public static Dictionary<string, int> DecathlonScoreDictionary =
	new Dictionary<string, int> ()
        {
            {"RendaBattleScene", 0},
            {"TimingBattleScene", 1},
            {"JumpBattleScene", 2},
            {"JavelinBattleScene", 3},
            {"ArcheryBattleScene", 4},
            {"CurlingBattleScene", 5},
            {"HurdleBattleScene", 6},
            {"TrippleJumpBattleScene", 7},
            {"ShootingBattleScene", 8},
            {"HammerBattleScene", 9},
            {"CanoeBattleScene", 10},
            {"PoleVaultBattleScene", 11},
            {"TrampolineBattleScene", 12}
        };

    //　レーティングするために何の方目をやっているのか識別のために使う
    public static Dictionary<int, string> DecathlonDictionary =
    new Dictionary<int, string> ()
    {
            {0, "RendaBattleScene"},
            {1, "TimingBattleScene"},
            {2, "JumpBattleScene"},
            {3, "JavelinBattleScene"},
            {4, "ArcheryBattleScene"},
            {5, "CurlingBattleScene"},
            {6, "HurdleBattleScene"},
            {7, "TrippleJumpBattleScene"},
            {8, "ShootingBattleScene"},
            {9, "HammerBattleScene"},
            {10, "CanoeBattleScene"},
            {11, "PoleVaultBattleScene"},
            {12, "TrampolineBattleScene"}
        };

    /// <summary>
    /// These three strings have no initializer and are null until they are assigned.
    /// </summary>
    public static string passString;
    public static string resultString;
    public static string pointString;

    public static bool isDebugRendaRunning = false;
    public static bool isDebugTimingRunning = false;
    //---------------------------------------
    //運動ゲーム時間持ち越し用
    public static int runningPassTime = 999;
    /// <summary>
    /// Seconds and milliseconds are kept apart. setRunningInfo always writes 0 milliseconds, so the
    /// running limit is always a whole number of seconds.
    /// </summary>
    public static int runningPassMsecTime = 999;
    // スタートライン
    public static float passDistance = 999f;
    // 槍投げ
    public static float passJavelinDistance = 999f;
    // 弓道得点
    public static float passPoint = 999f;
    // カーリング得点
    public static int curlingPassPoint = 999;
    // ハードル
    public static int hurdlePassTime = 999;
    /// <summary>
    /// setHurdleInfo also writes 0 here in every branch.
    /// </summary>
    public static int hurdlePassMsecTime = 999;
    // 三段跳び
    public static float trippleJumpPassDistance = 999f;
    // シューティング得点
    public static int passShootingPoint = 999;
    // ハンマー投げ
    public static float passHammerPoint = 999f;
    // カヌー得点
    public static int canoePassPoint = 999;
    public static bool isCanoePause;
    // 棒高跳び
    public static int poleVaultPassPoint = 999;
    public static bool isPoleVaultDescription = false;
    // トランポリン
	public static int trampolinePassPoint = 999;
	public static bool isTrampolineDescription = false;

	public static bool trainingFlag = false;

	/// <summary>
	/// Starts at 999, outside the 0 to 2 range the switches below use. No method here writes it.
	/// </summary>
	public static int singlePlayDifficulty = 999;

	/// <summary>
	/// Both fields start at 999, and no method here updates them.
	/// </summary>
	public static int nowStaminaValue = 999;
	public static int restStaminaTime = 999;


    /// <summary>
    /// A higher difficulty gives a shorter time: 0 gives 13 s, 1 gives 10 s and 2 gives 9 s. Any
    /// other value, for example 3 or -1, gives 14 s, which is longer than the easiest tier.
    /// </summary>
    public static void setRunningInfo()
    {
        // RUNING
        switch (difficulty)
        {
            case 0:
                runningPassTime = 13;
                runningPassMsecTime = 0;
                break;
            case 1:
                runningPassTime = 10;
                runningPassMsecTime = 0;
                break;
            case 2:
                runningPassTime = 9;
                runningPassMsecTime = 0;
                break;
            default:
                runningPassTime = 14;
                runningPassMsecTime = 0;
                break;
        }
    }
    /// <summary>
    /// Writes passDistance: 4, 7 or 10 for difficulty 0, 1 or 2, and 5 otherwise.
    /// TrippleJumpPlayer.Start calls this setter, so that call writes passDistance and leaves
    /// trippleJumpPassDistance alone.
    /// </summary>
    public static void setJumpInfo()
    {
        // JUMP
        switch (difficulty)
        {
            case 0:
                passDistance = 4.0f;
                break;
            case 1:
                passDistance = 7.0f;
                break;
            case 2:
                passDistance = 10.0f;
                break;
            default:
                passDistance = 5.0f;
                break;
        }
    }
    /// <summary>
    /// The distances are 35, 65 and 90. The default, 40, falls between the first two tiers.
    /// </summary>
    public static void setJavelinInfo()
    {
        // 槍投げ
        switch (difficulty)
        {
            case 0:
                passJavelinDistance = 35.0f;
                break;
            case 1:
                passJavelinDistance = 65.0f;
                break;
            case 2:
                passJavelinDistance = 90.0f;
                break;
            default:
                passJavelinDistance = 40.0f;
                break;
        }
    }
    /// <summary>
    /// The field is a float, but every value is whole. The default is the same as tier 0, 1500.
    /// </summary>
    public static void setArcheryInfo()
    {
        // 弓道
        switch (difficulty)
        {
            case 0:
                passPoint = 1500f;
                break;
            case 1:
                passPoint = 4000f;
                break;
            case 2:
                passPoint = 5000f;
                break;
            default:
                passPoint = 1500f;
                break;
        }
    }
    /// <summary>
    /// Tiers 1000, 1600 and 2000. The default is the same as tier 0.
    /// </summary>
    public static void setCurlingInfo()
    {
        // カーリング
        switch (difficulty)
        {
            case 0:
                curlingPassPoint = 1000;
                break;
            case 1:
                curlingPassPoint = 1600;
                break;
            case 2:
                curlingPassPoint = 2000;
                break;
            default:
                curlingPassPoint = 1000;
                break;
        }
    }
    /// <summary>
    /// Unlike the distances, times get smaller as difficulty rises: 17, 14 and 12 s. The default is
    /// the same as tier 0.
    /// </summary>
    public static void setHurdleInfo()
    {
        //HURDLE
        switch (difficulty)
        {
            case 0:
                hurdlePassTime = 17;
                hurdlePassMsecTime = 0;
                break;
            case 1:
                hurdlePassTime = 14;
                hurdlePassMsecTime = 0;
                break;
            case 2:
                hurdlePassTime = 12;
                hurdlePassMsecTime = 0;
                break;
            default:
                hurdlePassTime = 17;
                hurdlePassMsecTime = 0;
                break;
        }

    }
    /// <summary>
    /// Tiers 10, 17 and 24. The default is the same as tier 0.
    /// </summary>
    public static void setTrippleJumpInfo()
    {
        // 三段跳び
        switch (difficulty)
        {
            case 0:
                trippleJumpPassDistance = 10.0f;
                break;
            case 1:
                trippleJumpPassDistance = 17.0f;
                break;
            case 2:
                trippleJumpPassDistance = 24.0f;
                break;
            default:
                trippleJumpPassDistance = 10.0f;
                break;
        }
    }
    /// <summary>
    /// The default, 3000, differs from tier 0 (1500) and sits between tiers 0 and 1.
    /// </summary>
    public static void setShootingInfo()
    {
        // シューティング
        switch (difficulty)
        {
            case 0:
                passShootingPoint = 1500;
                break;
            case 1:
                passShootingPoint = 5000;
                break;
            case 2:
                passShootingPoint = 7000;
                break;
            default:
                passShootingPoint = 3000;
                break;
        }
    }
    /// <summary>
    /// Tiers 20, 70 and 90. The default, 40, sits between tiers 0 and 1.
    /// </summary>
    public static void setHammerInfo()
    {
        // ハンマー投げ
        switch (difficulty)
        {
            case 0:
                passHammerPoint = 20.0f;
                break;
            case 1:
                passHammerPoint = 70.0f;
                break;
            case 2:
                passHammerPoint = 90.0f;
                break;
            default:
                passHammerPoint = 40.0f;
                break;
        }
    }
    /// <summary>
    /// Tiers 7000, 11000 and 14000. The default is the same as tier 0.
    /// </summary>
    public static void setCanoeInfo()
    {
        // カヌー
        switch (difficulty)
        {
            case 0:
                canoePassPoint = 7000;
                break;
            case 1:
                canoePassPoint = 11000;
                break;
            case 2:
                canoePassPoint = 14000;
                break;
            default:
                canoePassPoint = 7000;
                break;
        }
    }
    /// <summary>
    /// Tiers 3, 5 and 7. The default, 1, is lower than any tier.
    /// </summary>
    public static void setPoleVaultInfo()
    {
        //　棒高跳
        switch (difficulty)
        {
            case 0:
                poleVaultPassPoint = 3;
                break;
            case 1:
                poleVaultPassPoint = 5;
                break;
            case 2:
                poleVaultPassPoint = 7;
                break;
            default:
                poleVaultPassPoint = 1;
                break;
        }
    }
    /// <summary>
    /// Tiers 4000, 10000 and 13000. The default is the same as tier 0.
    /// </summary>
    public static void setTrampolineInfo()
    {
        // トランポリン
        switch (difficulty)
        {
            case 0:
                trampolinePassPoint = 4000;
                break;
            case 1:
                trampolinePassPoint = 10000;
                break;
            case 2:
                trampolinePassPoint = 13000;
                break;
            default:
                trampolinePassPoint = 4000;
                break;
        }
    }
}
