/*
 * Offers a once-a-day food bonus. Start shows the bonus panel when game_state[0] is at least 5 and
 * bonus_day differs from today's day of month, and picks one random row of bonus_items. get_bonus
 * grants 10 of that food and get_tweet_bonus grants 15. Either way the amount is capped at
 * game_state[3], today's day is recorded, and data_manager is asked to save. close_bonus_panel
 * only hides the panel, so the offer comes back the next time Start runs.
 */
using UnityEngine;
using System; 
using UnityEngine.UI;

public class lbonus_manager : MonoBehaviour {
	
	/// <summary>
	/// Column 0 is the have_foods index, parsed with int.Parse at each use. Column 1 is the display
	/// name used in the panel and message text.
	/// </summary>
	string[,] bonus_items = new string[,]{{"87","水"},{"93","調味料"},{"94","調理材"},{"88","ミルク"},{"97","ムギ"}};
	int itm_id ;
	string iphone_dl_url = "http://download.example/ios" ;
	string android_dl_url = "http://download.example/android" ;
	[SerializeField] GameObject text_manager;
	[SerializeField] GameObject data_manager;
	[SerializeField] GameObject bonus_panel;
	[SerializeField] Text bonus_panel_bonus;

	void Start () {
		int today = DateTime.Now.Day;
		Debug.Log("day"+today.ToString());
		if(game_manager.game_state[0]>=5 && game_manager.bonus_day != today){
			// The int overload of Range excludes its maximum, so itm_id is 0 to 4, one per row.
			// For example, 2 selects {"94",...}, which means have_foods[94].
			itm_id = UnityEngine.Random.Range(0,5);
			Debug.Log("itm_id" + itm_id.ToString());
			bonus_panel.SetActive(true);
			bonus_panel_bonus.text =  "今日は" + bonus_items[itm_id,1] + "10個をプレゼントするよ。" ;
       }
	}

	void Update () {
	}
	void get_bonus(){
		// Adds 10, then clamps to game_state[3]. For example, with a cap of 99 and 95 held, 105
		// becomes 99.
		game_manager.have_foods[int.Parse(bonus_items[itm_id,0])] += 10;
		if(game_manager.have_foods[int.Parse(bonus_items[itm_id,0])] >= game_manager.game_state[3]){
			game_manager.have_foods[int.Parse(bonus_items[itm_id,0])] = game_manager.game_state[3];
		}
		SoundManager.Instance.PlaySE(33);
		text_manager.SendMessage("message_pop",bonus_items[itm_id,1] + "を10個手に入れた。");
		bonus_panel.SetActive(false);
		// Only the day of month is stored, and Start compares against that same value.
		game_manager.bonus_day = DateTime.Now.Day;
		this.data_manager.SendMessage("data_save");
	}

	void get_tweet_bonus(){
		string txt = bonus_items[itm_id,1] + "を手に入れた！ android: " + android_dl_url + " iphone " + iphone_dl_url +" #ダンジョン食堂";
		Application.OpenURL("http://twitter.com/intent/tweet?text="+WWW.EscapeURL(txt));
		game_manager.have_foods[int.Parse(bonus_items[itm_id,0])] += 15;
		if(game_manager.have_foods[int.Parse(bonus_items[itm_id,0])] >= game_manager.game_state[3]){
			game_manager.have_foods[int.Parse(bonus_items[itm_id,0])] = game_manager.game_state[3];
		}
		SoundManager.Instance.PlaySE(33);
		text_manager.SendMessage("message_pop",bonus_items[itm_id,1] + "を15個手に入れた。");
		bonus_panel.SetActive(false);
		game_manager.bonus_day = DateTime.Now.Day;
		this.data_manager.SendMessage("data_save");
	}

	/// <summary>
	/// bonus_day is left unchanged, so the panel reappears the next time this scene starts.
	/// </summary>
	void close_bonus_panel(){
		SoundManager.Instance.PlaySE(0);
		bonus_panel.SetActive(false);
	}

}
