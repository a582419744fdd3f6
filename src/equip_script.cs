/*
 * On each click of the serialized button, sends this object's name to EquipManager's check_equip,
 * then shows the child image named this_img.
 */
using UnityEngine;
using UnityEngine.UI;

public class equip_script : MonoBehaviour {
		
	[SerializeField]
		private Button button;

	void Start () {
		GameObject equip_manager = GameObject.Find("EquipManager");
		this.button.onClick.AddListener(delegate() {
			equip_manager.SendMessage("check_equip", this.name);
			this.SendMessage("popup_this_img");
		});
	}

	void Update(){
	}

	void popup_this_img(){
		this.gameObject.transform.FindChild("this_img").gameObject.GetComponent<Image> ().enabled = true;
	}
}
