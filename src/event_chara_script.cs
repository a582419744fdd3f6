/*
 * Drives an explorer character's Animator triggers, spawns and removes an emotion icon under it,
 * and forwards a story step to OpeningManager. Each method works on the explorer reference, and
 * popup_emo and close_emo pair up through the child name "emo".
 */
using UnityEngine;

public class event_chara_script : MonoBehaviour {

	public bool active_on = false;
	public GameObject explorer;
	public GameObject emo;

	/// <summary>
	/// Picks the first animation trigger in first_time_instance: 1 front, 2 rear, 3 left, 4 right;
	/// any other value sets none.
	/// </summary>
	public int suitability = 1;
	/// <summary>
	/// Story step number that opening_send_m passes to OpeningManager's story_event.
	/// </summary>
	public int use_send_m = 1;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void first_time_instance(){
		if (suitability == 1) {
			explorer.GetComponent<Animator> ().SetTrigger ("front");
		} else if (suitability == 2) {
			explorer.GetComponent<Animator> ().SetTrigger ("rear");
		} else if (suitability == 3) {
			explorer.GetComponent<Animator> ().SetTrigger ("left");
			Debug.Log ("left");
		} else if (suitability == 4) {
			explorer.GetComponent<Animator> ().SetTrigger ("right");
		}
	}

	void move_front(){
		explorer.GetComponent<Animator> ().SetTrigger ("front");
	}

	void move_back(){
		explorer.GetComponent<Animator> ().SetTrigger ("back");
	}

	void move_atk(){
		explorer.GetComponent<Animator> ().SetTrigger ("atk");
	}

	void popup_emo(int type){
		// Defaults to emo1, so type 1 and any value outside 2–16 show emo1; for example, type 8
		// loads emo/emo13.
		string emo_name = "emo1";
		if (type == 2) {
			emo_name = "emo1";
		} else if (type == 3) {
			emo_name = "emo11";
		} else if (type == 4) {
			emo_name = "emo10";
		} else if (type == 5) {
			emo_name = "emo11";
		} else if (type == 6) {
			emo_name = "emo11";
		} else if (type == 7) {
			emo_name = "emo11";
		} else if (type == 8) {
			emo_name = "emo13";
		} else if (type == 9) {
			emo_name = "emo5";
		} else if (type == 10) {
			emo_name = "emo9";
		} else if (type == 11) {
			emo_name = "emo18";
		} else if (type == 12) {
			emo_name = "emo18";
		} else if (type == 13) {
			emo_name = "emo19";
		} else if (type == 14) {
			emo_name = "emo26";
		} else if (type == 15) {
			emo_name = "emo12";
		} else if (type == 16) {
			emo_name = "emo21";
		}
		GameObject res = (GameObject)Resources.Load ("emo/" + emo_name);
		GameObject obj = GameObject.Instantiate (res);
		// Instantiate appends "(Clone)" to the name, so renaming the clone lets close_emo find it
		// by the child name "emo".
		obj.name = "emo";
		// Passing false keeps the icon's local position and scale, so it sits relative to the
		// explorer rather than holding its world placement.
		obj.transform.SetParent (explorer.gameObject.transform, false);
		emo = obj;
	}

	void opening_send_m(){
		GameObject opening_manager = GameObject.Find ("OpeningManager");
		opening_manager.SendMessage ("story_event", use_send_m);
	}

	void close_emo(){
		// Needs an "emo" child from an earlier popup_emo; otherwise FindChild returns null and
		// reading .gameObject throws.
		Destroy (explorer.transform.FindChild("emo").gameObject);
		Debug.Log ("close_emo");
	}

	void del_object() {
		Destroy (explorer);
	}

	void del_this() {
		Destroy (this.gameObject);
	}
}
