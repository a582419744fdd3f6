using UnityEngine;

public class close_script : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Takes no arguments, so it can be reached by name through SendMessage or an animation event.
	/// </summary>
	void close_this(){

		gameObject.SetActive(false);


	}

}
