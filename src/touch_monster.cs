/*
 * Handles a click on a reward sprite in the world through OnMouseDown, which needs a collider. It
 * follows tap_alert: it reports the tap by object name to the object found as "DungeonManager",
 * hides the sprite, shows a serialized pop effect with the food or equipment sprite for
 * game_manager.getitem_id, and destroys itself after 1.75 seconds. Unlike tap_alert it has no
 * stamina check and sends nothing during a tap delay.
 */
using UnityEngine;
using System.Collections;

public class touch_monster : MonoBehaviour {

	[SerializeField] private GameObject pop_item_effect;
	[SerializeField] private GameObject pop_equip_effect;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnMouseDown(){
		if(!game_manager.now_event && !game_manager.tap_delay){
			// GameObject.Find searches by name on every click and finds only active objects.
			GameObject dungeon_manager=GameObject.Find("DungeonManager");
			// A full box refuses equipment, as tap_alert does; otherwise the tap is reported.
			if(game_manager.have_equip_box.Count >= 6 && name=="Equip"){
				dungeon_manager.SendMessage("over_equip_box");
			}else{
				dungeon_manager.SendMessage("tap_alert",name);
				SpriteRenderer mons_render=GetComponent<SpriteRenderer>();
				// Only the renderer is turned off, so the child effect and the coroutine keep
				// running until Destroy.
				mons_render.enabled=false;

				if(name == "Item"){
					GameObject pop_ef=Instantiate(pop_item_effect);
					pop_ef.transform.SetParent(this.transform,false);
					pop_ef.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("foods/"+ game_manager.getitem_id);
				}
				if(name == "Equip"){
					GameObject pop_ef=Instantiate(pop_equip_effect);
					pop_ef.transform.SetParent(this.transform,false);
					pop_ef.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("equips/"+ game_manager.getitem_id);
				}
				StartCoroutine("destroy_this");
			}
		}
	}

	IEnumerator destroy_this(){
		yield return new WaitForSeconds (1.75f);
		Destroy(gameObject);
	}
}
