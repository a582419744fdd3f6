/*
 * Shows a customer's emote bubbles in sequence and switches its walking animation. Each emote
 * method loads a prefab from Resources, parents it under custmer and stores it in putemo; each
 * later step destroys the bubble stored there first. popup_emo and del_this report the customer's
 * arrival and departure to operation_manager.
 */
using UnityEngine;
using System;

public class custmer_script : MonoBehaviour {

	public GameObject custmer;
	public GameObject operation_manager;

	/// <summary>
	/// Holds the bubble currently shown, so the next step can remove or hide it.
	/// </summary>
	private GameObject putemo;
	private String pop_emo_pref = "emo/emo16";


	// Use this for initialization
	void Start () {

		custmer.GetComponent<Animator> ().SetTrigger ("rear");
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void popup_emo(){
		
		var childPrefab = Resources.Load ("emo/emo14") as GameObject;
		var child = Instantiate (childPrefab);
		child.name = "emo";
		// Passing false keeps the prefab's local layout relative to the customer.
		child.transform.SetParent (custmer.transform,false);
		putemo = child;

		operation_manager.SendMessage ("countup_custmer");

	}


	void next_emo(){
		Destroy(putemo);
		var childPrefab = Resources.Load ("emo/emo5") as GameObject;
		var child = Instantiate (childPrefab);
		child.name = "emo";
		putemo = child;
		child.transform.SetParent (custmer.transform,false);
	}
	void third_emo(){
		Destroy(putemo);
		var childPrefab = Resources.Load ("emo/emo12") as GameObject;
		var child = Instantiate (childPrefab);
		child.name = "emo";
		putemo = child;
		child.transform.SetParent (custmer.transform,false);
	}
	void fourth_emo(){
		Destroy(putemo);
		// Satisfaction values other than 0, 1 or 2 keep the previous pop_emo_pref, initially
		// emo16.
		if (game_manager.custmer_satisfaction == 0) {
			pop_emo_pref = "emo/emo13";
		}else if (game_manager.custmer_satisfaction == 1){
			pop_emo_pref = "emo/emo16";
		} else if (game_manager.custmer_satisfaction == 2) {
			pop_emo_pref = "emo/emo15";
		}
		
		var childPrefab = Resources.Load (pop_emo_pref) as GameObject;
		var child = Instantiate (childPrefab);
		child.name = "emo";
		putemo = child;
		child.transform.SetParent (custmer.transform,false);
	}
	void buck_home(){
		// Hides the bubble without destroying it.
		putemo.SetActive (false);

		custmer.GetComponent<Animator> ().SetTrigger ("front");
		
	}
	void del_this(){
		operation_manager.SendMessage ("homing_custmer");
		Destroy (gameObject);


	}

}
