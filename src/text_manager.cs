using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the messages the other managers send in the message window.
/// </summary>
public class text_manager : MonoBehaviour {

	public Text message_text;

	void Start () {
	}

	void Update () {
	}

	/// <summary>
	/// An empty string clears the window.
	/// </summary>
	void message_pop(string message){
		message_text.text = message;
	}

	void item_pop(string name){
		message_pop(name + "を手に入れた。");
	}

	void equip_pop(string name){
		message_pop(name + "を手に入れた。");
	}

	void move_dungeon(){
		message_pop("次の部屋へ進んだ。");
	}

	void monster_pop(){
		message_pop("モンスターが現れた！");
	}
}
