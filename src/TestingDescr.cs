/*
 * startTween keeps the id of a 1 s move of go to x = 10. checkTweenDescr looks up that id and logs
 * the descriptor and whether it is still tweening.
 */
using UnityEngine;

public class TestingDescr : MonoBehaviour {
	int tweenId = 0;
	public GameObject go;

	public void startTween(){
		tweenId = LeanTween.moveX(go, 10, 1).id;
		UnityEngine.Debug.Log("tweenId:"+tweenId);
	}

	public void checkTweenDescr(){
		LTDescr descr = LeanTween.descr(tweenId);
		UnityEngine.Debug.Log("descr:"+descr);
		UnityEngine.Debug.Log("isTweening:"+ (LeanTween.isTweening(tweenId)));
	}
}
