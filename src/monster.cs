using UnityEngine;

public class monster : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The parameter name must match the Animator parameter exactly as written.
	/// </summary>
	void damage(){
		this.GetComponent<Animator>().SetBool("damate", true);
	}
}
