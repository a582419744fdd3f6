/*
 * Runs the credits scene for both the opening and the ending. Start attaches the explorer object
 * to the character and plays BGM. When game_state[0] is not 0, Start also replaces the headline
 * with the ending greeting. Each opening_movieN or ending_movieN sets the title and body text and
 * may pop a message through text_manager; map_moving sends these by name. change_map reveals the
 * map images one by one. move_chara arms a click that shows back_panel, and return_rest fades back
 * to the Restaurant scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class movie_manager : MonoBehaviour {
	
	[SerializeField] GameObject nigella_object;
	[SerializeField] GameObject nigella_object_explorer;
	[SerializeField] GameObject text_manager;
	[SerializeField] GameObject back_panel;
	[SerializeField] Image mapimage1;
	[SerializeField] Image mapimage2;
	[SerializeField] Image mapimage3;
	[SerializeField] Image mapimage4;
	[SerializeField] Text title_text;
	[SerializeField] Text body_text;
	[SerializeField] Text comand_panel_text1;
	[SerializeField] Text comand_panel_text2;
	public int select_movie;
	/// <summary>
	/// Set only by move_chara and cleared on the first click after that, so back_panel is shown
	/// once per arming.
	/// </summary>
	private bool fin_ending = false;

	/// <summary>
	/// Incremented before it is tested, so the first change_map call shows mapimage2.
	/// </summary>
	private int map_id = 1;

	void Start () {
		nigella_object.GetComponent<event_chara_script>().explorer = nigella_object_explorer;
		nigella_object.SendMessage("first_time_instance");
		SoundManager.Instance.PlayBGM(8);
		if(game_manager.game_state[0] == 0){
		}else{
			title_text.text = "Congratulations";
			body_text.text =  "How was your adventure";
		}
	}

	void Update () {
		// GetMouseButtonDown is true only on the frame the press begins, so holding the button
		// does not repeat this.
		if(fin_ending == true && Input.GetMouseButtonDown(0)){
			SoundManager.Instance.PlaySE(0);
			fin_ending = false;
			back_panel.SetActive(true);	
		}
	}

	void opening_movie1(){
		title_text.text = "Producer * Programmer";
		body_text.text =  "ALMEVIK";
		text_manager.SendMessage("message_pop","かくして、強引に旅に出ることとなった宮廷料理人 バーネット。");
	}

	void opening_movie2(){
		title_text.text = "Scenario";
		body_text.text =  "HANA SORA";
		text_manager.SendMessage("message_pop","旅の目的地は、辺境の地にそびえる難攻不落のラディッシュダンジョン。");
	}

	void opening_movie3(){
		title_text.text = "Character";
		body_text.text =  "TAKU YAMA";
		text_manager.SendMessage("message_pop","ダンジョンで採れる食材で料理を作ってレストランを経営しよう。");
	}


	void opening_movie4(){
		title_text.text = "Monster";
		body_text.text =  "MIKAN TORI";
		text_manager.SendMessage("message_pop","異色の冒険譚がここに始まるのである。");
	}

	void opening_movie5(){
		title_text.text = "Map image";
		body_text.text =  "KUMO HASHI";
	}

	void opening_movie6(){
		title_text.text = "Icon AND Another";
		body_text.text =  "AOI KAZE" + System.Environment.NewLine + "RIN NAGI"  + System.Environment.NewLine + "SORA MINE"  + System.Environment.NewLine + "YUKI TANE"  + System.Environment.NewLine + "KOU SAKA";
	}

	void opening_movie7(){
		title_text.text = "Produced at";
		body_text.text =  " DRADAVO CREATORS";
	}

	/// <summary>
	/// Loads Restaurant only when select_movie is 0; any other value leaves this step with no
	/// effect.
	/// </summary>
	void opening_movie8(){
		if(select_movie == 0){
			FadeManager.Instance.LoadLevel("Restaurant",0.5f);
		}
	}

	void change_map(){
		// For example, calls one to three show images 2, 3 and 4, the fourth call only logs, and
		// later calls match no branch.
		map_id++;
		if(map_id == 2){
			mapimage2.gameObject.SetActive(true);
		}else if(map_id == 3){
			mapimage3.gameObject.SetActive(true);
		}else if(map_id == 4){
			mapimage4.gameObject.SetActive(true);
			// Image 4 also receives an "over" trigger on its Animator.
			mapimage4.GetComponent<Animator>().SetTrigger("over");
		}else if(map_id == 5){
			Debug.Log("owari");
		}
	}

	void ending_movie1(){
		title_text.text = "Producer * Programmer";
		body_text.text =  "ALMEVIK";
		text_manager.SendMessage("message_pop","かくして、またもや強引に旅に出る事となってしまった宮廷料理人　バーネット。");
	}

	void ending_movie2(){
		title_text.text = "Scenario";
		body_text.text =  "HANA SORA";
		text_manager.SendMessage("message_pop","次のダンジョンでもきっと新たな冒険が待ち受けている事でしょう。");
	}

	void ending_movie3(){
		title_text.text = "Character";
		body_text.text =  "TAKU YAMA";
		text_manager.SendMessage("message_pop","彼の無事を祈りつつ、この話の幕を閉じる事といたします。");
	}


	void ending_movie4(){
		title_text.text = "Monster";
		body_text.text =  "MIKAN TORI";
		text_manager.SendMessage("message_pop","それではまたお会いするその日まで。");
	}

	void ending_movie5(){
		title_text.text = "Map image";
		body_text.text =  "KUMO HASHI";
		text_manager.SendMessage("message_pop","Thank you for playing.");
	}

	void ending_movie6(){
		title_text.text = "Icon AND Another";
		body_text.text =  "AOI KAZE" + System.Environment.NewLine + "RIN NAGI"  + System.Environment.NewLine + "SORA MINE"  + System.Environment.NewLine + "YUKI TANE"  + System.Environment.NewLine + "KOU SAKA";
	}

	void ending_movie7(){
		title_text.text = "Produced at";
		body_text.text =  " DRADAVO CREATORS";
		// Enabling the Animator here starts the character's animation at this credits step.
		nigella_object.GetComponent<Animator>().enabled = true;
		
		text_manager.SendMessage("message_pop","See you next time. Bye Bye");
	}

	void ending_movie8(){
		// The title is cleared, so only the body line remains visible.
		title_text.text = string.Empty;
		body_text.text =  "FIN";
	}

	void return_rest(){
		SoundManager.Instance.PlaySE(0);
		FadeManager.Instance.LoadLevel("Restaurant", 2f);
	}
	void move_chara(){
		fin_ending = true;
	}
}
