/*
 * Drives the menu, fail and second-chance UI around GameManager. Awake starts ads, hides the game
 * and fail panel, and begins looping button tweens. Update copies the score, best score and
 * upgrade levels from PlayerPrefs into texts every frame, and runs the second-chance countdown
 * while that panel is active. The play and restart buttons hand off to GameManager's start
 * methods, and the rewarded flag is read and written through the ads object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TheNextFlow.UnityPlugins;

public class menuManager: MonoBehaviour {
    public GameObject menuObj;
    public GameObject gameObj;

    public GameObject failPanel;

    public GameObject upgradePanel;

    public GameObject statsFailPanel;

    public Text failPointText;

    public Text failBestPointText;

    public Text speedLvTxtInGame;

    public Text damageLvTxtInGame;

    public Text speedLvTxtUpgradePanel;

    public Text damageLvTxtUpgradePanel;

    public GameObject secondChancePanel;

    public Text restartText;

    public Text noThanksText;

    public Image secondChanceCounter;

    public Image fingerTutorial;

    public Button upgradeBtnMenu;

    public Button upgradeBtnFail;

    public float rewardedTimer;

    public float rewardedTimerTemp = 3f;

    private GameManager gameManScr;

    private Ads ads = new Ads(60, 100);

    void Awake() {

        //init
        //mediation
        ads.StartMediation();

        ads.ShowBanner();
        Application.targetFrameRate = 300;
        gameObj.SetActive(false);
        failPanel.SetActive(false);

        // GameManager is found by object name, so the scene object must be named gameManager.
        gameManScr = GameObject.Find("gameManager").GetComponent<GameManager>();

        //rewarded timer
        rewardedTimer = rewardedTimerTemp;

        //button animations
        StartUpgradeButtonAnimations();
    }

    void Update() {
        //show point
        failPointText.text = gameManScr.point.ToString();
        //show best
        failBestPointText.text = PlayerPrefs.GetInt("bestPoint").ToString();

        //show speed lv
        speedLvTxtInGame.text = PlayerPrefs.GetInt("fireSpeedLevel").ToString();
        //damage lv
        damageLvTxtInGame.text = PlayerPrefs.GetInt("firePowerLevel").ToString();


        speedLvTxtUpgradePanel.text = PlayerPrefs.GetInt("fireSpeedLevel").ToString();
        //damage lv
        damageLvTxtUpgradePanel.text = PlayerPrefs.GetInt("firePowerLevel").ToString();

        // The countdown only runs while the offer is visible.
        if (secondChancePanel.gameObject.active) {
            secondChance();
        }

    }

    //play button
    public void PlayButton() {
        menuObj.SetActive(false);

        gameObj.SetActive(true);

        gameManScr.GameStart();


    }

    //restart
    public void Restart() {
        // Shows an interstitial, then restarts with the values reset.
        ads.ShowIntersitial();



        gameManScr.GameRestart();
    }

    //restart with rewarded
    public void SecondChanceRestart() {
        ads.ShowRewarded();

        // Marks the second chance as used before resuming, so a later fail in this round goes
        // straight to the restart view.
        ads.SetRewardedControl(true);

        gameManScr.GameStartForSecondChance();
    }

    void secondChance() {

        // The fill shows the remaining share of the countdown: 1.5 s left of 3 s gives 0.5.
        secondChanceCounter.fillAmount = rewardedTimer / rewardedTimerTemp;

        if (rewardedTimer > 0) {
            rewardedTimer -= Time.deltaTime;
            // On timeout the panel switches to stats and restart, as NoThanks does but without an
            // ad. The timer refills for the next offer.
            if (rewardedTimer < 0) {
                secondChancePanel.gameObject.SetActive(false);
                statsFailPanel.SetActive(true);
                restartText.gameObject.SetActive(true);
                failPanel.GetComponent<Image>().raycastTarget = true;
                rewardedTimer = rewardedTimerTemp;
            }
        }
    }


    public void SetRewardedControl (bool r) {
        ads.SetRewardedControl(r);
    }

    public bool GetRewardedControl () {
       return ads.GetRewardedControl();
    }
    

    //upgrade panel to opening an closing

    public void UpgradeButton() {
        upgradePanel.SetActive(true);
    }

    public void UpgradeExitButton() {
        upgradePanel.SetActive(false);
    }

    //start effect function

    void StartUpgradeButtonAnimations() {
        // Pulses both upgrade buttons to 1.05 scale and back forever, and slides the finger
        // tutorial to (180, 116) and back.
        LeanTween.scale(upgradeBtnMenu.GetComponent<RectTransform>(), new Vector3(1.05f, 1.05f, 0), 0.3f).setEase(LeanTweenType.easeInCubic).setLoopPingPong(-1);
        LeanTween.scale(upgradeBtnFail.GetComponent<RectTransform>(), new Vector3(1.05f, 1.05f, 0), 0.3f).setEase(LeanTweenType.easeInCubic).setLoopPingPong(-1);
        LeanTween.move(fingerTutorial.GetComponent<RectTransform>(), new Vector3(180, 116, 0), 1).setLoopPingPong(-1);
    }

    //no thanks button
    public void NoThanks() {
        secondChancePanel.gameObject.SetActive(false);
        statsFailPanel.SetActive(true);
        restartText.gameObject.SetActive(true);
        failPanel.GetComponent<Image>().raycastTarget = true;
        rewardedTimer = rewardedTimerTemp;

        ads.ShowIntersitial();
    }

    public void RateButton() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.melnetix.nonstopballs");
    }

    public void RateUsFunction (string bundleId) {

        
        // The counter starts at 0 and rises on every call, so the dialog appears only once, on the
        // eighth call, when the stored value is 7.
        if (PlayerPrefs.GetInt("rateUs") == 7) {
            // Native alert with three choices: rating opens the store page for bundleId, and the
            // other two only log.
            MobileNativePopups.OpenAlertDialog("Like this game?", "Please rate and support us!", "Rate app", "No, thanks", "Later", () => {
                Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundleId);
            }
           , () => {
               Debug.Log("no");
           }
           , () => {
               Debug.Log("later");
           }
           );
        }
        PlayerPrefs.SetInt("rateUs", PlayerPrefs.GetInt("rateUs") + 1);
    }
}
