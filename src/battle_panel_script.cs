using UnityEngine;
using UnityEngine.UI;

public class battle_panel_script : MonoBehaviour {
		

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
