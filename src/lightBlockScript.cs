/*
 * Pops a spawned light piece to half scale in 0.1 s, shrinks it to zero over timer seconds and
 * then destroys it. Meanwhile a random impulse flings it away.
 */
using UnityEngine;

public class lightBlockScript: MonoBehaviour {
    public float timer;

    void Awake() {
        LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0), 0.1f).setEase(LeanTweenType.easeInExpo).setOnComplete(() => {
            LeanTween.scale(gameObject, new Vector3(0, 0, 0), timer).setEase(LeanTweenType.easeInExpo).setOnComplete(() => {
                Destroy(gameObject);
            });
        });

        GetComponent<Rigidbody>().AddRelativeForce(new Vector3(Random.Range(-1.74f, 1.74f), Random.Range(2.82f, -2.25f), 0) * 1.2f, ForceMode.Impulse);
    }

}
