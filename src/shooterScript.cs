/*
 * Fires a bullet from the first child's position along the shooter's local up each time a
 * countdown ends, then restarts the countdown from GameManager.shootingDelayTime. The countdown
 * pauses while failState is set. The shared timer image fills from 0 to 1 across each interval.
 */
using UnityEngine;

public class shooterScript: MonoBehaviour {
    private GameManager gameManScr;

    public float shootingTimer;

    private float shotTimerTemp;

    private float timer;

    public GameObject aim;

    void Awake() {
        gameManScr = GameObject.Find("gameManager").GetComponent<GameManager>();

        shotTimerTemp = shootingTimer;

        timer = 0;
    }

    void Update() {

        if (gameManScr.failState == false) {
            ShootingTimerControl();
        }


        gameManScr.shotTimerImage.fillAmount = timer / shotTimerTemp;

    }

    //shoot
    void Shoot() {

        GameObject movingBullet = Instantiate(gameManScr.bulletWhite, transform.GetChild(0).position, transform.rotation);

        movingBullet.GetComponent<Rigidbody>().AddRelativeForce(Vector3.up * 1, ForceMode.Impulse);

        movingBullet.transform.SetParent(gameManScr.ballLightClones.transform);
    }

    //when time is end
    void ShootingTimerControl() {
        // At zero or below the countdown stops entirely; GameStart restarts it by writing
        // firstTimeShooterMid.
        if (shootingTimer > 0) {
            timer += Time.deltaTime;
            shootingTimer -= Time.deltaTime;
            if (shootingTimer <= 0) {
                Shoot();
                shootingTimer = gameManScr.shootingDelayTime;
                shotTimerTemp = shootingTimer;
                timer = 0;
            }
        }
    }

}
