/*
 * Creates two opposing 2 s moves of this object, one to 100 on every axis and one back to the
 * origin. It pauses both at once, then resumes the first on A and the second on D.
 */
using UnityEngine;

public class TestingIssue : MonoBehaviour {
	LTDescr lt;
	LTDescr ff;

	int id = 0;
	int fid = 0;

	// Use this for initialization
	void Start () {	
		LeanTween.init();

		lt = LeanTween.move(gameObject, 100*Vector3.one, 2f);
		id = lt.id;
		LeanTween.pause(id);
		ff = LeanTween.move(gameObject, Vector3.zero, 2f);
		fid = ff.id;
		LeanTween.pause(fid);
	}

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.A)){
			LeanTween.resume(id);
		}
		if(Input.GetKeyDown(KeyCode.D)){
			LeanTween.resume(fid);
		}
	}
}
