using UnityEngine;

public class nigella_atk : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Called from an animation event at the end of the attack; the scene needs an object named
	/// OpeningManager or this call fails.
	/// </summary>
	void opening_send_m(){
		GameObject opening_manager = GameObject.Find("OpeningManager");
		Debug.Log("nigella script");
		opening_manager.SendMessage("story_event2b");
	}



}
