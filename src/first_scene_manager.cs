using UnityEngine;

public class first_scene_manager : MonoBehaviour {

	[SerializeField]
	private GameObject data_manager;

	// Use this for initialization
	void Start () {
		// Loading runs on the first frame of the first scene, so anything reading saved data in
		// its own Start may run before the load.
		data_manager.SendMessage ("first_data_load");	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
