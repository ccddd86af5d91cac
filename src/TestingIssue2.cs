/*
 * Starts a 10 s move of go, jumps it halfway by setting passed to 5 and applying it with
 * updateNow, and then pauses it. Update resumes it once, after 5 s of unscaled time, and set keeps
 * it from resuming again. go2 gets 15 s punch-eased scales toward 1.5 times its size on each axis.
 */
using UnityEngine;

public class TestingIssue2 : MonoBehaviour {
	public RectTransform rect;
	public GameObject go;
	public GameObject go2;
	LTDescr descr;
	bool set = false;

	// Use this for initialization
	void Start () {
		descr = LeanTween.move(go, new Vector3(0,0,100),10);
		descr.passed = 5;
		descr.updateNow();
		descr.pause();

		LeanTween.scaleX(go2, (go2.transform.localScale * 1.5f).x,15).setEase(LeanTweenType.punch);
		LeanTween.scaleY(go2, (go2.transform.localScale * 1.5f).y,15).setEase(LeanTweenType.punch);
		LeanTween.scaleZ(go2, (go2.transform.localScale * 1.5f).z,15).setEase(LeanTweenType.punch);
	}

	

	// Update is called once per frame
	void Update () {
		if(UnityEngine.Time.unscaledTime > 5 && !set){
			set = true;
			descr.resume();
			Debug.Log("resuming");
		}
	}
}
