/*
 * Holds difficulty, light and upgrade values set in the inspector, plus the live stage, row and
 * light values that GameManager grows. On the first session, Awake seeds PlayerPrefs with the
 * starting row, level 1 and these prices, then sets firstSession so the seeding isn't repeated.
 * ResetValues restores the row from PlayerPrefs, the light value from its Awake copy, and the
 * stage to 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class valueManager: MonoBehaviour {

    public int stage;

    public List<blockData> blockDataList;

    //rows

    public int rowValue;
    public float rowConstantFactor;

    public float rowConstantFactorForSpeed;

    //light
    public int lightValue;
    public float lightConstantFactor;

    public float lightDestroyTimer;

    //shoot power upgrade
    public int shotDamagePrice;
    public float shotDamagePriceConstantFactor;
    public int shotDamage;

    public int damageIncreasingValuePerLevel;

    //shoot delay upgrade
    public int shotSpeedPrice;
    public float shotSpeedPriceConstantFactor;
    public float shotSpeedDelayTimeConstantFactor;

    public float blockSetSpeed;

    public float initialShootingDelayTime;

    public float blockSetTimeConstant;

    private int lightValueInit;

    void Awake() {

        if (PlayerPrefs.GetInt("firstSession") == 0) {
            PlayerPrefs.SetInt("row", rowValue);

            PlayerPrefs.SetInt("firePowerLevel", 1);
            PlayerPrefs.SetInt("firePowerPrice", shotDamagePrice);

            PlayerPrefs.SetInt("fireSpeedLevel", 1);
            PlayerPrefs.SetInt("fireSpeedPrice", shotSpeedPrice);

            PlayerPrefs.SetInt("firstSession", 1);
        }

        lightValueInit = lightValue;

    }

    public void ResetValues() {
        rowValue = PlayerPrefs.GetInt("row");

        lightValue = lightValueInit;

        stage = 1;
    }

}


/// <summary>
/// Inclusive range of blocks per set; CreateBlocks adds 1 to max for Random.Range.
/// </summary>
[System.Serializable]
public class blockData {
    public int min;
    public int max;
}
