/*
 * Fades the restart and no-thanks texts to transparent and back forever with LeanTween ping-pong
 * loops, reaching them through the menuManager object found by name.
 */
using UnityEngine;

public class UIAnimations: MonoBehaviour {

    private menuManager menuManScr;

    void Awake() {
        menuManScr = GameObject.Find("menuManager").GetComponent<menuManager>();
    }

    void Start() {
        LeanTween.alphaText(menuManScr.restartText.GetComponent<RectTransform>(), 0, 0.6f).setEase(LeanTweenType.easeInCubic).setLoopPingPong(-1);

        LeanTween.alphaText(menuManScr.noThanksText.GetComponent<RectTransform>(), 0, 0.5f).setEase(LeanTweenType.easeInCubic).setLoopPingPong(-1);
    }
}
