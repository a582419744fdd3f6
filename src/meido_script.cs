/*
 * Animates a maid character. Update fires one of two idle triggers on this object's Animator after
 * a random wait of 10 to 20 seconds, drawn fresh each time, except on the object named "Meido3".
 * The direction methods set triggers on the child "meido". first_time_instance wires that child's
 * Button to send worker_manage to OperationManager, using a key derived from this object's name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class meido_script : MonoBehaviour {

	float inval_d = 15;
	float timeElapsed = 1;
	string[] idle_triggers = new string[]{"side","work1"};

	void Start () {
		// Starting from Time.time makes the first idle trigger wait a full random interval.
		timeElapsed = Time.time;
		inval_d = UnityEngine.Random.Range(10f,20f);
	}

	void Update () {
	
		if(this.name != "Meido3"){
				if (Time.time - timeElapsed >= inval_d)
				{
					inval_d = UnityEngine.Random.Range(10f,20f);
					// Range(0,2) yields 0 or 1, one index into idle_triggers.
					int j = UnityEngine.Random.Range(0,2);
					this.GetComponent<Animator>().SetTrigger(idle_triggers[j]);
					timeElapsed = Time.time;
				}
		}
	}

	void sidemove(){
			this.GetComponent<Animator>().SetTrigger("side");
	}

	void right_move(){
		GameObject go = transform.FindChild("meido").gameObject;
		go.GetComponent<Animator>().SetTrigger("right");
	}

	void left_move(){
		GameObject go = transform.FindChild("meido").gameObject;
		go.GetComponent<Animator>().SetTrigger("left");
	}

	void back_move(){
		GameObject go = transform.FindChild("meido").gameObject;
		go.GetComponent<Animator>().SetTrigger("rear");
	}

	void front_now(){
		GameObject go = transform.FindChild("meido").gameObject;
		go.GetComponent<Animator>().SetTrigger("front");
	}

	void first_time_instance(){
		GameObject go = transform.FindChild("meido").gameObject;
		Button myButton = go.GetComponent<Button>(); 
		// Any name other than Meido2 or Meido3 keeps key "1".
		string key_worker = "1";
		if(this.name == "Meido2"){
			key_worker = "2";
		}else if(this.name == "Meido3"){
			key_worker = "3";
		}
		GameObject operation_manager = GameObject.Find("OperationManager");
		// Clearing listeners first stops repeated calls from stacking duplicate handlers.
		myButton.onClick.RemoveAllListeners();
		myButton.onClick.AddListener(() => operation_manager.SendMessage("worker_manage",key_worker));
		if(this.name != "Meido3"){
				go.GetComponent<Animator>().SetTrigger("front");
		}
	}



}
