/*
 * Runs the shot speed and damage upgrade shop against coin, level and price values in PlayerPrefs.
 * Each frame, Update enables each buy button by affordability, shows the stored levels and prices,
 * and syncs local counters and valueManager prices with PlayerPrefs: a higher local value is
 * saved, otherwise the stored one is loaded. The buy methods only raise the local level and price,
 * subtract coin and scale the stored row; the next Update persists them.
 */
using UnityEngine;
using UnityEngine.UI;

public class upgradeManager: MonoBehaviour {
    private GameManager gameManScr;

    private valueManager valueManScr;

    //first start values
    private int shotDamageLevel = 1;
    private int shotSpeedLevel = 1;

    /// <summary>
    /// Float prices keep fractional growth between purchases; Update loads them from the stored
    /// prices.
    /// </summary>
    private float speedPriceF;
    private float damagePriceF;
    public Color enableColor;
    public Color notEnableColor;

    void Awake() {

        gameManScr = GameObject.Find("gameManager").GetComponent<GameManager>();

        valueManScr = GameObject.Find("gameManager").GetComponent<valueManager>();
    }

    void Update() {

        //check buttons enable or disable
        if (PlayerPrefs.GetInt("coin") >= valueManScr.shotSpeedPrice) {
            gameManScr.shotSpeedButton.GetComponent<Image>().color = enableColor;
            gameManScr.shotSpeedButton.enabled = true;
        } else {
            gameManScr.shotSpeedButton.GetComponent<Image>().color = notEnableColor;
            gameManScr.shotSpeedButton.enabled = false;
        }


        if (PlayerPrefs.GetInt("coin") >= valueManScr.shotDamagePrice) {
            gameManScr.shotDamageButton.GetComponent<Image>().color = enableColor;
            gameManScr.shotDamageButton.enabled = true;
        } else {
            gameManScr.shotDamageButton.GetComponent<Image>().color = notEnableColor;
            gameManScr.shotDamageButton.enabled = false;
        }

        //show levels and prices
        gameManScr.shotSpeedLevelText.text = PlayerPrefs.GetInt("fireSpeedLevel").ToString();
        gameManScr.shotSpeedPriceText.text = PlayerPrefs.GetInt("fireSpeedPrice").ToString();
        gameManScr.shotDamageLevelText.text = PlayerPrefs.GetInt("firePowerLevel").ToString();
        gameManScr.shotDamagePriceText.text = PlayerPrefs.GetInt("firePowerPrice").ToString();

        //writing values
        //speed
        if (shotSpeedLevel > PlayerPrefs.GetInt("fireSpeedLevel")) {
            PlayerPrefs.SetInt("fireSpeedLevel", shotSpeedLevel);

        } else {
            shotSpeedLevel = PlayerPrefs.GetInt("fireSpeedLevel");
        }
        //damage
        if (shotDamageLevel > PlayerPrefs.GetInt("firePowerLevel")) {
            PlayerPrefs.SetInt("firePowerLevel", shotDamageLevel);

        } else {
            shotDamageLevel = PlayerPrefs.GetInt("firePowerLevel");
        }

        //price
        if (valueManScr.shotSpeedPrice > PlayerPrefs.GetInt("fireSpeedPrice")) {
            PlayerPrefs.SetInt("fireSpeedPrice", valueManScr.shotSpeedPrice);
        } else {
            valueManScr.shotSpeedPrice = PlayerPrefs.GetInt("fireSpeedPrice");
            speedPriceF = valueManScr.shotSpeedPrice;
        }

        //damage
        if (valueManScr.shotDamagePrice > PlayerPrefs.GetInt("firePowerPrice")) {
            PlayerPrefs.SetInt("firePowerPrice", valueManScr.shotDamagePrice);
        } else {
            valueManScr.shotDamagePrice = PlayerPrefs.GetInt("firePowerPrice");
            damagePriceF = valueManScr.shotDamagePrice;
        }

    }

    //shotspeed button
    public void shotSpeedUpgrade() {
        shotSpeedLevel++;
        //subtract from coin
        PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") - PlayerPrefs.GetInt("fireSpeedPrice"));

        //increase price
        speedPriceF = speedPriceF * valueManScr.shotSpeedPriceConstantFactor;
        valueManScr.shotSpeedPrice = (int)Mathf.Round(speedPriceF);

        //rows at speed increase
        PlayerPrefs.SetInt("row", Mathf.RoundToInt(PlayerPrefs.GetInt("row") * valueManScr.rowConstantFactorForSpeed));
    }

    //shotdamage button
    public void shotDamageUpgrade() {
        shotDamageLevel++;
        //subtract from coin
        PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") - PlayerPrefs.GetInt("firePowerPrice"));

        //increase price
        damagePriceF = damagePriceF * valueManScr.shotDamagePriceConstantFactor;
        valueManScr.shotDamagePrice = (int)Mathf.Round(damagePriceF);

        //rows at damage increase
        PlayerPrefs.SetInt("row", Mathf.RoundToInt(PlayerPrefs.GetInt("row") * valueManScr.rowConstantFactorForSpeed));
    }
}
