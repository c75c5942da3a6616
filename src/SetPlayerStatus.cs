/*
 * Turns the four stored player levels (speed, power, jump, spirit) into event tuning values by
 * scaling base values from Constants, and records game unlocks and earned experience in
 * PlayerPrefs. Every getter reads its level from PlayerPrefs on each call, treating a missing key
 * as level 1, then computes its value, stores it in a private field and returns it. Because of
 * this, call order does not matter and a level change takes effect on the next call. Most getters
 * apply a factor of the form 1 + level / k; a few add or subtract a level-based offset instead.
 * UnlockNextGame and SetExp are the only methods that write PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetPlayerStatus : SingletonMonoBehaviour<SetPlayerStatus> {

    /// <summary>
    /// Maps a game number to the PlayerPrefs key that UnlockNextGame sets; the keys run 1 to 12,
    /// and any other number makes the dictionary indexer in UnlockNextGame throw
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<int, string> nextGame = new Dictionary<int, string>(){
            { 1, "JumpButtonRockStatus" },
            { 2, "ArcheryButtonRockStatus" },
            { 3, "JavelinButtonRockStatus" },
            { 4, "TrippleJumpRockStatus" },
            { 5, "HammerRockStatus" },
            { 6, "HurdleRockStatus" },
            { 7, "PoleVaultRockStatus" },
            { 8, "400mRunRockStatus" },
            { 9, "CanoeRockStatus" },
            { 10, "ShootingRockStatus" },
            { 11, "TrampolineRockStatus" },
            { 12, "AllSingleRockStatus" }
        };

    /// <summary>
    /// Each of these fields only holds the value its getter last computed; every getter re-reads
    /// PlayerPrefs and recomputes, so no field is read back between calls.
    /// </summary>
    private float runBaseSpeed;
    private float hammerBasePower;
    private float hammerFlickSpeed;
    private float jumpPowerUpValue;
    private float javelinPowerUpValue;
    private float poleVaultJumpPower;
    private float poleVaultJumpUpPower;
    private float archeryTargetSpeed;
    private float archeryRemainTime;
    private int baloonDokuroMaxValue;
    private int specialTargetMaxValue;
    private float ojamaCloudAppearTime;
    private float rockOnMoveSpeed;
    private float trippleJumpPowerUpValue;
    private float staminaGainMinSpeed;
    private float staminaGainBaseValue;


    private float canoeAttackPower; 

    private float shootingRockOnImgSize;
    private int shootingSpecialTargetMaxValue;
    private float curlingSweepPower;

    private float trampolineJumpPower;
    private float trampolineSuccessLimitRotation;

    protected override void Awake()
    {
        base.Awake();
    }

    public float GetRunBaseSpeed() {
        int speedLevel = PlayerPrefs.GetInt(Constants.speedLevelKey, 1);
        // Float division keeps the fraction: level 17 gives 1 + 17/85 = 1.2 times the base, and
        // level 1 already adds about 1.2 percent.
        runBaseSpeed = Constants.runBaseSpeed * (1 + speedLevel / 85f);
        return runBaseSpeed;
    }

    public float GetHammerBasePower() {
        int powerLevel = PlayerPrefs.GetInt(Constants.powerLevelKey, 1);
        // Level 10 gives 1 + 10/50 × 0.5 = 1.1 times the base power.
        hammerBasePower = Constants.hammerBasePower * (1 + ((float)powerLevel / 50f * 0.5f));
        return hammerBasePower;
    }

    public float GetHammerFlickSpeed () {
        int powerLevel = PlayerPrefs.GetInt(Constants.powerLevelKey, 1);
        // Level 10 gives 1 + 10/10 × 0.2 = 1.2 times the base flick speed.
        hammerFlickSpeed = Constants.hammerFlickSpeed * ( 1 + ((float)powerLevel / 10f * 0.2f));
        return hammerFlickSpeed;
    }

    public float GetJumpPowerUpValue () {
        int jumpLevel = PlayerPrefs.GetInt (Constants.jumpLevelKey, 1);
        Debug.Log("jumpLevel : " + jumpLevel);
        // Unlike the other factors this one starts from 1.1 rather than 1: level 6 gives 1.1 +
        // 6/60 = 1.2.
        jumpPowerUpValue = Constants.jumpPowerUpValue * (1.1f + jumpLevel / 60f);
        return jumpPowerUpValue;
    }

    public float GetJavelinPowerUpValue () {
        int powerLevel = PlayerPrefs.GetInt (Constants.powerLevelKey, 1);
        // Level 50 gives 1 + 0.5 × 1.4 = 1.7 times the base value.
        javelinPowerUpValue = Constants.javelinPowerUpValue * (1 + ((float)powerLevel / 100f * 1.4f));
        return javelinPowerUpValue;
    }

    public float GetPoleVaultJumpPower () {
        int jumpLevel = PlayerPrefs.GetInt (Constants.jumpLevelKey, 1);
        // Level 90 gives 1 + 0.5 × 2 = 2, doubling the base power.
        poleVaultJumpPower = Constants.poleVaultJumpPower * (1 + ((float)jumpLevel / 180f * 2f));
        return  poleVaultJumpPower;
    }

    public float GetPoleVaultJumpUpPower () {
        int jumpLevel = PlayerPrefs.GetInt (Constants.jumpLevelKey, 1);
        // Level 85 gives 1 + 1 × 0.8 = 1.8 times the base.
        poleVaultJumpUpPower = Constants.poleVaultJumpUpPower * (1 + ((float)jumpLevel / 85f * 0.8f));
        return poleVaultJumpUpPower;
    }

    public float GetArcheryTargetSpeed () {
        int spiritLevel = PlayerPrefs.GetInt(Constants.spiritLevelKey, 1);
        // Higher spirit lowers this speed: level 30 gives 1 - 0.1 = 0.9 times the base, and the
        // factor reaches 0 at level 300.
        archeryTargetSpeed = Constants.archeryTargetSpeed * (1 - spiritLevel / 300f);
        return archeryTargetSpeed;
    }

    public float GetArcheryRemainTime () {
        int spiritLevel = PlayerPrefs.GetInt(Constants.spiritLevelKey, 1);
        // Adds half the level as a flat bonus, so level 5 adds 2.5 to the base time.
        archeryRemainTime = Constants.archeryRemainTime + (spiritLevel / 2f);
        return archeryRemainTime;
    }

    public int GetSpecialTargetMaxValue () {
        int spiritLevel = PlayerPrefs.GetInt(Constants.spiritLevelKey, 1);
        // The int cast truncates: level 7 gives 7 / 2.5 = 2.8, so 2 is subtracted; the result is
        // then held at a floor of 5.
        specialTargetMaxValue = Constants.specialTargetMaxValue - (int)(spiritLevel / 2.5f);
        if ( specialTargetMaxValue <= 5 ) {
            specialTargetMaxValue = 5;
        }
        return specialTargetMaxValue;
    }

    public int GetBaloonDokuroMaxValue () {
        int spiritLevel = PlayerPrefs.GetInt(Constants.spiritLevelKey, 1);
        // Uses the same truncated step as GetSpecialTargetMaxValue but adds it, with no cap.
        baloonDokuroMaxValue = Constants.baloonDokuroMaxValue + (int)(spiritLevel / 2.5f);
        return baloonDokuroMaxValue;
    }

    public float GetOjamaCloudAppearTime () {
        int spiritLevel = PlayerPrefs.GetInt(Constants.spiritLevelKey, 1);
        // Each 15 levels add 1 to the base time, so level 15 adds exactly 1.
        ojamaCloudAppearTime = Constants.ojamaCloudAppearTime + ((float)spiritLevel / 15f);
        return ojamaCloudAppearTime;
    }

    public float GetRockOnMoveSpeed() {
        int spiritLevel = PlayerPrefs.GetInt(Constants.spiritLevelKey, 1);
        // Each 10 levels subtract 1 from the base speed; unlike GetSpecialTargetMaxValue there is
        // no floor here.
        rockOnMoveSpeed = Constants.rockOnMoveSpeed - ((float)spiritLevel / 10f);
        return rockOnMoveSpeed;
    }

    public float GetTrippleJumpPowerUpValue () {
        int jumpLevel = PlayerPrefs.GetInt (Constants.jumpLevelKey, 1);
        Debug.Log("jumpLevel : " + jumpLevel);
        // The trailing × 2 doubles the whole result: level 50 gives (1 + 0.1) × 2 = 2.2 times the
        // base.
        trippleJumpPowerUpValue = Constants.trippleJumpPowerUpValue * ( 1 + ((float)jumpLevel / 100f * 0.2f)) * 2f;
        return trippleJumpPowerUpValue;
    }

    public float GetStaminaGainMinSpeed () {
        int speedLevel = PlayerPrefs.GetInt(Constants.speedLevelKey, 1);
        // Level 10 gives 1 + 0.2 = 1.2 times the base minimum speed.
        staminaGainMinSpeed = Constants.staminaGainMinSpeed * (1 + ((float)speedLevel / 10f * 0.2f));
        return staminaGainMinSpeed;
    }

    public float GetStaminaGainBaseValue () {
        int spiritLevel = PlayerPrefs.GetInt(Constants.spiritLevelKey, 1);
        // Spirit shrinks this value: level 10 gives 1 - 0.2 = 0.8 times the base, and the factor
        // reaches 0 at level 50.
        staminaGainBaseValue = Constants.staminaGainBaseValue * (1 - ((float)spiritLevel / 10f * 0.2f));
        return staminaGainBaseValue;
    }

    public float GetCanoeAttackPower () {
        int powerLevel = PlayerPrefs.GetInt(Constants.powerLevelKey, 1);
        // Level 100 gives 2 times the base attack power.
        canoeAttackPower = Constants.canoeAttackPower * ( 1 + ((float)powerLevel / 100f));
        return canoeAttackPower;
    }

    public float GetShootingRockOnImgSize () {
        int spiritLevel = PlayerPrefs.GetInt(Constants.spiritLevelKey, 1);
        // Level 10 gives 1 + 0.5 = 1.5 times the base image size.
        shootingRockOnImgSize = Constants.shootingRockOnImgSize * ( 1 + ((float)spiritLevel / 10f * 0.5f));
        return shootingRockOnImgSize;
    }

    public int GetShootingSpecialTargetMaxValue () {
        int spiritLevel = PlayerPrefs.GetInt(Constants.spiritLevelKey, 1);
        // Subtracts the level times 1.5, truncated: level 3 removes 4; no floor is applied.
        shootingSpecialTargetMaxValue = Constants.shootingSpecialTargetMaxValue - (int)((float)spiritLevel * 1.5f);
        return shootingSpecialTargetMaxValue;
    }

    public float GetCurlingSweepPower () {
        int spiritLevel = PlayerPrefs.GetInt(Constants.spiritLevelKey, 1);
        // The float cast makes the division exact: level 20 gives 1 + 0.2 × 5 = 2.
        curlingSweepPower = Constants.curlingSweepPower * ( 1 + ((float)spiritLevel / 100 * 5f));
        return curlingSweepPower;
    }

    public float GetTrampolineJumpPower() {
        int jumpLevel = PlayerPrefs.GetInt(Constants.jumpLevelKey, 1);
        // Level 110 gives 2 times the base jump power.
        trampolineJumpPower = Constants.trampolineJumpPower * ( 1 + ((float)jumpLevel / 110f));
        return trampolineJumpPower;
    }

    public float GetTrampolineSuccessLimitRotation () {
        int spiritLevel = PlayerPrefs.GetInt(Constants.spiritLevelKey, 1);
        // Level 30 gives 2 times the base rotation limit.
        trampolineSuccessLimitRotation = Constants.trampolineSuccessLimitRotation * ( 1 + ((float)spiritLevel / 30f));
        return trampolineSuccessLimitRotation;
    }

    /// <summary>
    /// Writes the flag only while it is still 0, so an unlocked game stays at 1 and repeated calls
    /// change nothing.
    /// </summary>
    public void UnlockNextGame (int type) {
        string unlockGame = nextGame[type];
        if (PlayerPrefs.GetInt(unlockGame, 0) == 0) {
            PlayerPrefs.SetInt(unlockGame, 1);
        }
    }

    /// <summary>
    /// Adds point to the stored experience pool that StatusUpController reads and spends from; a
    /// negative point lowers it.
    /// </summary>
    public void SetExp(int point) {
        int totalExp = PlayerPrefs.GetInt(Constants.totalExpRemain, 0);
        totalExp += point;
        PlayerPrefs.SetInt (Constants.totalExpRemain, totalExp);
    }



}
