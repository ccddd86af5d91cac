/*
 * Moves this object to x = 5 over 2 s and hands a string to the completion callback, which casts
 * it back.
 */
using UnityEngine;

public class Testing246 : MonoBehaviour {
	float nextElapsed = 0f;
	public GameObject tweenAlpha;
	public float gameScale = 1f;

	// Use this for initialization
	void Start () {
		object myObject = "hi";
		LeanTween.moveX(gameObject, 5, 2).setOnComplete(tweenFinished, myObject);
	}

	void tweenFinished(object obj){
		string str = obj as string;
	}

}
