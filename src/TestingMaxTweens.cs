/*
 * Caps LeanTween at 20 tweens, then creates one cube per frame for 20 frames, each moving to x =
 * 100 after a 0.1 s delay. Update keeps timeScale at 0, and setUseEstimatedTime times the moves by
 * estimated rather than scaled time.
 */
using System;
using UnityEngine;

public class TestingMaxTweens : MonoBehaviour {

	int tweenIter = 0;
	
	static Action cd;

	void Awake() {
		LeanTween.init(20);
	}

	// Update is called once per frame
	void Update () {

		if(tweenIter < 20){
			var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
			Destroy(go.GetComponent(typeof(BoxCollider)));
			LeanTween.moveX(go, 100, 2).setUseEstimatedTime(true).setOnComplete(()=>{
				UnityEngine.Debug.Log("finishes Time:"+UnityEngine.Time.timeScale);
			}).setDelay(0.1f);
			tweenIter++;
		}
		Time.timeScale = 0;
	}
}
