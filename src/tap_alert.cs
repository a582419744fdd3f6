/*
 * Handles a tap on a dungeon reward icon through get_tap. With no event and no tap delay it checks
 * stamina and equipment-box space, then reports the tap to dungeon_manager by object name, hides
 * the icon, shows a pickup effect for "Item" or "Equip", and destroys itself after 2.75 seconds.
 * During a tap delay it only sends delay_now.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class tap_alert : MonoBehaviour {

	public GameObject dungeon_manager;

	// Use this for initialization
	void Start () {	    
	}
	
	// Update is called once per frame
	void Update () {	}

	void get_tap(){
		if(!game_manager.now_event && !game_manager.tap_delay){
			// Stamina in game_state[1] is checked first, so with zero stamina and a full box only
			// the stamina alert is sent.
			if(game_manager.game_state[1]<=0){
				dungeon_manager.SendMessage("no_stamina_alert");
			}else if (game_manager.have_equip_box.Count >= 6 && name=="Equip"){
				dungeon_manager.SendMessage("over_equip_box");
			}else{
				dungeon_manager.SendMessage("tap_alert",name);
				// The icon is hidden rather than destroyed, so the coroutine and the child effect
				// keep running until the delayed Destroy.
				gameObject.GetComponent<Image>().enabled=false;
				gameObject.GetComponent<Animator>().enabled=false;
				
				if(name == "Item"){
					var get_effect=(GameObject)Instantiate(Resources.Load("another/get_item_ui"));
					// The effect is a child of this icon and is destroyed along with it.
					get_effect.transform.SetParent(this.transform, false);
					get_effect.GetComponent <Image>().sprite = Resources.Load<Sprite>("foods/"+ game_manager.getitem_id);
				}
				if(name == "Equip"){
					var get_effect=(GameObject)Instantiate(Resources.Load("another/get_equip_ui"));
					get_effect.transform.SetParent(this.transform, false);
					get_effect.GetComponent <Image>().sprite = Resources.Load<Sprite>("equips/"+ game_manager.getitem_id);
				}
				StartCoroutine("destroy_this");   
			}
		}else if(!game_manager.now_event && game_manager.tap_delay){
			dungeon_manager.SendMessage("delay_now");
		}
	}

	IEnumerator destroy_this(){
		yield return new WaitForSeconds (2.75f);
		Destroy(gameObject);
	}
}
