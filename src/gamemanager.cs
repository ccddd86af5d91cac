/*
 * Runs one round of the shooting game. GameStart or GameStartForSecondChance resets state and
 * spawns a block set. Then, while gameStarted is set, Update turns the shooter from drag input,
 * spawns a new set once the last one has moved far enough, and runs the lightning timer that marks
 * one block as lightning. Block counts and values come from valueManager's blockDataList and row
 * value, which IncreaseStage scales after each full pass through the list. The fail methods run
 * around an animation: the first saves the best score and stops the round, and the second clears
 * the blocks and shows the fail panel, with or without a second-chance offer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager: MonoBehaviour {

    //others script
    private upgradeManager upgradeManScr;

    private valueManager valueManScr;

    private menuManager menuManScr;

    //values
    public List<Sprite> blockSprites;
    public List<Vector3> blockCreatingPositions;

    public List<Color> blockColors;

    //other gameobjects
    public GameObject shooterMid;
    public GameObject bulletWhite;
    public GameObject lightBlock;

    //block
    public GameObject block;

    public GameObject blockSet;

    public GameObject blockSetClones;

    public GameObject ballLightClones;

    public GameObject starPrefab;
    private GameObject lastBlockSet;

    private GameObject currentShooter;
    private Vector3 lastPos = Vector3.zero;
    private Vector3 firstPos;
    private float diff;
    private float rowValueF;
    private float lightValueF;

    /// <summary>
    /// Delay in seconds before the first shot of a round; GameStart writes it into the shooter's
    /// countdown.
    /// </summary>
    public float firstTimeShooterMid;

    /// <summary>
    /// Delay between shots; shooterScript reads it after each shot, and GameStart recomputes it
    /// from the stored speed level.
    /// </summary>
    public float shootingDelayTime;
    /// <summary>
    /// Seconds until the next lightning block is flagged; CreateLightning counts it down.
    /// </summary>
    private float lightBlockTimer;
    /// <summary>
    /// Index into blockDataList for the next set; it wraps to 0 after the last entry.
    /// </summary>
    private int blockSetCounter;

    private float totalTimeForStage;

    public int point;

    /// <summary>
    /// Number of lightning pieces collected by tapping in gameAreaTouchDownImage.
    /// </summary>
    public int light;

    /// <summary>
    /// shooterScript reads this flag; while it is true the shooter's countdown stops.
    /// </summary>
    public bool failState;

    public bool touchDown;

    public bool gameStarted;

    /// <summary>
    /// The lightning timer sets this flag, and the first block spawned afterwards clears it.
    /// </summary>
    public bool isLightBlockReady;

    public Text pointText;

    public Text bestPointText;

    public Text bestPointTextMenu;

    public Text coinTextUpgradePanel;

    public Text coinText;

    public Text shotSpeedLevelText;

    public Text shotSpeedPriceText;

    public Text shotDamageLevelText;

    public Text shotDamagePriceText;

    public Button shotSpeedButton;

    public Button shotDamageButton;

    public Image shotSpeedFilter;

    public Image shotDamageFilter;

    public Image shotTimerImage;

    public Vector3 starGoPos = new Vector3(-2.1f, 3.5f, 0);
    void Awake() {

        upgradeManScr = GameObject.Find("upgradeManager").GetComponent<upgradeManager>();

        valueManScr = gameObject.GetComponent<valueManager>();

        menuManScr = GameObject.Find("menuManager").GetComponent<menuManager>();

        // Gives the shooter a delay before any round starts; GameStart recalculates it.
        shootingDelayTime = valueManScr.initialShootingDelayTime;
    }

    //game init start
    public void GameStart() {

        shooterMid.GetComponent<shooterScript>().shootingTimer = firstTimeShooterMid;

        shooterMid.transform.localEulerAngles = new Vector3(0, 0, 0);

        point = 0;

        blockSetCounter = 0;

        // The row value is loaded from PlayerPrefs first, so the float copy below starts from the
        // stored value that upgrades scale.
        valueManScr.rowValue = PlayerPrefs.GetInt("row");

        // The float copies carry fractional growth between stages, and IncreaseStage rounds them
        // into the int fields.
        rowValueF = valueManScr.rowValue;

        lightValueF = valueManScr.lightValue;

        // Interval = seconds per set × sets per stage ÷ light value. Example: 2 s × 5 entries ÷ 2
        // = 5 s between lightning blocks.
        lightBlockTimer = (valueManScr.blockSetTimeConstant * valueManScr.blockDataList.Count) / lightValueF;

        shootingDelayTime = valueManScr.initialShootingDelayTime;

        menuManScr.fingerTutorial.gameObject.SetActive(true);

        // Applies the speed factor once per level above 1. Level 3 with 1.0 s and factor 0.9 gives
        // 1.0 × 0.9 × 0.9 = 0.81 s. Level 1, or an unset key (0), leaves the initial delay.
        for (int i = 1; i < PlayerPrefs.GetInt("fireSpeedLevel"); i++) {
            shootingDelayTime = shootingDelayTime * valueManScr.shotSpeedDelayTimeConstantFactor;
        }



        failState = false;

        // blockSetCounter must already be reset, because CreateBlocks indexes blockDataList with
        // it.
        CreateBlocks();

        menuManScr.failPanel.SetActive(false);

        // Clears the used flag so the new round can offer one second chance.
        menuManScr.SetRewardedControl(false);

        gameStarted = true;

    }

    /// <summary>
    /// Keeps the score, stage and set counter from the failed round and only spawns a fresh set and
    /// hides the fail UI. Setting the rewarded control to true marks the second chance as used, so
    /// FailStateFunctionAfterAnim won't offer it again this round.
    /// </summary>
    public void GameStartForSecondChance() {

        failState = false;

        CreateBlocks();

        menuManScr.fingerTutorial.gameObject.SetActive(false);

        menuManScr.failPanel.SetActive(false);

        menuManScr.SetRewardedControl(true);

        gameStarted = true;

    }

    void Update() {
        //coin text
        coinText.text = PlayerPrefs.GetInt("coin").ToString();

        coinTextUpgradePanel.text = PlayerPrefs.GetInt("coin").ToString();

        bestPointTextMenu.text = PlayerPrefs.GetInt("bestPoint").ToString();

        if (gameStarted) {
            //bestpoint changer
            pointText.text = point.ToString();
            bestPointText.text = PlayerPrefs.GetInt("bestPoint").ToString();

            //if touched
            if (touchDown) {
                //catch the touch position and transform it to gamespace
                lastPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 0, 10);
                Debug.Log(lastPos);
                // diff = angle(first) − angle(last), so the expression angle(first) − diff below
                // reduces to angle(last). The rotation therefore follows the current touch, not
                // the drag start.
                diff = AngleBetweenPoints(shooterMid.transform.position, firstPos) - AngleBetweenPoints(shooterMid.transform.position, lastPos);
                // The shooter turns only while angle(last) − 90 lies in (−260, −100), meaning
                // angle(last) is in (−170, −10) and the touch is below the shooter.
                if (
                    (AngleBetweenPoints(shooterMid.transform.position, firstPos) - diff - 90) > -260 &&
                    (AngleBetweenPoints(shooterMid.transform.position, firstPos) - diff - 90) < -100
                    ) {
                    // z = angle(last) − 270, which points local up away from the touch. Example: a
                    // touch straight below gives −90 − 270 = −360 and aims straight up; a touch
                    // below-left at −135 gives −405 and aims up-right.
                    shooterMid.transform.localEulerAngles = new Vector3(0, 0, AngleBetweenPoints(shooterMid.transform.position, firstPos) - diff - 90 - 180);
                }

            }
            //create new blocks
            if (lastBlockSet == null || (blockCreatingPositions[0].y - lastBlockSet.transform.position.y) > 0.73f) {
                CreateBlocks();
            }

            CreateLightning();
        }

        // While offline, the second chance is marked used every frame, so the fail panel won't
        // offer it.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            Debug.Log("Error, connection problem!");
            menuManScr.SetRewardedControl(true);
        }


    }

    //create blocks
    void CreateBlocks() {

        // Each set is parented under blockSetClones, so the fail handler can destroy every block
        // at once.
        GameObject movingBlockSet = Instantiate(blockSet, new Vector3(0, blockCreatingPositions[0].y, 0), blockSet.transform.rotation);

        movingBlockSet.transform.SetParent(blockSetClones.transform);

        lastBlockSet = movingBlockSet;

        int value = valueManScr.rowValue;

        // The int overload of Random.Range excludes its max, hence the + 1: min 2 and max 4 give
        // 2, 3 or 4 blocks.
        int rowBlockCount = Random.Range(valueManScr.blockDataList[blockSetCounter].min, valueManScr.blockDataList[blockSetCounter].max + 1);
        int positionIndex;
        RaycastHit hit;
        // create blocks according to row value
        for (int i = 0; i < rowBlockCount; i++) {
            // Keeps drawing random slots until a ray cast forward from 9.7 units in front of the
            // slot hits nothing on the block layer, so no block lands in an occupied slot.
            // positionIndex ends as that free slot.
            while (Physics.Raycast(blockCreatingPositions[positionIndex = Random.Range(0, blockCreatingPositions.Count)] - new Vector3(0, 0, 9.7f), Vector3.forward, out hit, 1000f, LayerMask.GetMask("block"))) { }
            GameObject movingBlock = Instantiate(block, blockCreatingPositions[positionIndex], transform.rotation);

            // Splits the row value evenly across the set with a spread of ±1. Example: value 10
            // with 3 blocks gives 10 / 3 = 3, then Range(2, 5) picks 2 to 4. This only runs when
            // rowBlockCount is above 0.
            movingBlock.GetComponent<blockScript>().blockValue = Random.Range((value / rowBlockCount) - 1, ((value / rowBlockCount) + 1) + 1);

            movingBlock.transform.SetParent(movingBlockSet.transform);

            // Only one block per flag becomes lightning, because the flag is cleared after the
            // first.
            if (isLightBlockReady) {
                movingBlock.GetComponent<blockScript>().lightningBlock.SetActive(true);
                isLightBlockReady = false;
            }


        }

        //blockDataList

        if (blockSetCounter < (valueManScr.blockDataList.Count - 1)) {
            blockSetCounter++;
        } else {
            IncreaseStage();
            blockSetCounter = 0;
        }

    }

    //increase stage value
    void IncreaseStage() {
        valueManScr.stage++;
        // Scaling the float and rounding afterwards keeps small growth. Scaling the rounded int
        // could stall: 10 × 1.04 rounds back to 10, whereas the float reaches 10.4, then 10.8 →
        // 11.
        rowValueF *= valueManScr.rowConstantFactor;
        valueManScr.rowValue = (int)Mathf.Round(rowValueF);

        // A larger light value shortens the lightning interval, since the timer divides by
        // lightValueF.
        lightValueF *= valueManScr.lightConstantFactor;
        valueManScr.lightValue = (int)Mathf.Round(lightValueF);

    }

    //create lightning blocks
    void CreateLightning() {
        // The timer restarts only when it crosses zero, so each interval raises one lightning
        // flag.
        if (lightBlockTimer > 0) {
            lightBlockTimer -= Time.deltaTime;
            if (lightBlockTimer < 0) {
                isLightBlockReady = true;
                //restart timer
                lightBlockTimer = (valueManScr.blockSetTimeConstant * valueManScr.blockDataList.Count) / lightValueF;
            }
        }
    }

    public void FailStateFunctionBeforeAnim() {
        // Destroy takes effect at the end of the frame, so the children keep their indices and the
        // loop reaches each one.
        for (int i = 0; i < ballLightClones.transform.childCount; i++) {
            Destroy(ballLightClones.transform.GetChild(i).gameObject);
        }
        if (point > PlayerPrefs.GetInt("bestPoint")) {
            PlayerPrefs.SetInt("bestPoint", point);
        }

        failState = true;
        gameStarted = false;
        // Counts this fail toward the rate prompt.
        menuManScr.RateUsFunction("com.melnetix.nonstopballs");

    }

    //falied
    public void FailStateFunctionAfterAnim() {

        for (int i = 0; i < blockSetClones.transform.childCount; i++) {
            Destroy(blockSetClones.transform.GetChild(i).gameObject);
        }

        // The two conditions are complements, so exactly one branch runs. The offer appears only
        // if the second chance is unused this round and the score is above 0. It refills the
        // countdown, and the panel image stops catching taps.
        if (menuManScr.GetRewardedControl() == false && point > 0) {
            menuManScr.secondChancePanel.gameObject.SetActive(true);
            menuManScr.statsFailPanel.SetActive(false);
            menuManScr.restartText.gameObject.SetActive(false);
            menuManScr.rewardedTimer = menuManScr.rewardedTimerTemp;
            menuManScr.failPanel.GetComponent<Image>().raycastTarget = false;
        }
        if (menuManScr.GetRewardedControl() == true || point <= 0) {
            menuManScr.secondChancePanel.gameObject.SetActive(false);
            menuManScr.restartText.gameObject.SetActive(true);
            menuManScr.failPanel.GetComponent<Image>().raycastTarget = true;
            menuManScr.statsFailPanel.SetActive(true);
        }


        // Shown last, after the branches above have chosen which parts it contains.
        menuManScr.failPanel.SetActive(true);
    }

    //restart
    public void GameRestart() {
        // Restores the stage, row and light values that grew during the previous run before
        // GameStart copies them.
        valueManScr.ResetValues();
        GameStart();
    }

    //screen touch down
    public void gameAreaTouchDownImage() {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Only objects on the lightning layer count, and each tap collects at most one.
        if (Physics.Raycast(ray, out hit, 1000f, LayerMask.GetMask("lightning"))) {
            light++;
            LeanTween.alpha(hit.collider.gameObject, 0.8f, 0.5f).setEase(LeanTweenType.easeOutExpo);
            LeanTween.scale(hit.collider.gameObject, new Vector3(0.05f, 0.05f, 0), 0.5f).setEase(LeanTweenType.easeOutExpo);
            // The piece is destroyed when its move ends; the alpha and scale tweens run over the
            // same 0.5 s.
            LeanTween.move(hit.collider.gameObject, starGoPos, 0.5f).setEase(LeanTweenType.easeOutExpo).setOnComplete(() => {
                Destroy(hit.collider.gameObject);
            });
        }
    }

    //if touch down
    public void touchDownImage() {
        //get touch position and transform to gamespace
        firstPos = Camera.main.ScreenToWorldPoint(Input.mousePosition) + new Vector3(0, 0, 10);

        // Enables the drag aiming in Update until touchUpImage clears it.
        touchDown = true;

        shooterMid.GetComponent<shooterScript>().aim.SetActive(true);

        menuManScr.fingerTutorial.gameObject.SetActive(false);
    }

    //if touch up
    public void touchUpImage() {

        touchDown = false;

        shooterMid.GetComponent<shooterScript>().aim.SetActive(false);

    }

    //angle calculation 
    public float AngleBetweenPoints(Vector3 currentPoint, Vector3 nextPoint) {
        // Returns the direction from currentPoint to nextPoint in degrees, from −180 to 180,
        // measured from the +x axis. Example: (0,0) to (0,−1) gives −90.
        return Mathf.Atan2(nextPoint.y - currentPoint.y, nextPoint.x - currentPoint.x) * 180 / Mathf.PI;
    }

}
