/*
 * Tweens a color from red to green over 1 s and logs each update's color with the first element of
 * the attached parameter array.
 */
using UnityEngine;


public class TestingColorTweening : MonoBehaviour {

	// Use this for initialization
	void Start () {		
		LeanTween.value(gameObject, Color.red, Color.green, 1).setOnUpdate( OnTweenUpdate ).setOnUpdateParam(new object[]{""+2});
	}	

	void OnTweenUpdate(Color update, object obj){
		var param = obj as object[];
		Debug.Log("update:"+update+" obj:"+param[0]);
	}
}
