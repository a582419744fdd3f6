/*
 * Runs the dungeon restaurant. It loads the food table from the rest_foods CSV, spawns the maid
 * workers and walking customers, and turns elapsed real time into served customers. Each served
 * customer uses up one set from the recipe lists in game_manager.workers and raises or lowers
 * gold, reputation and survey points. The same state feeds the operation, worker, fire and
 * collection panels, whose buttons reach these methods through SendMessage by name.
 * first_operation_get has to run before the other methods, because it fills food_dates and
 * greeting_texts and finds now_rest_field. Each worker entry is an int[] of {recipe id, remaining
 * sets, rank}.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Most methods here have no callers in this class. They are reached by string through SendMessage,
/// from button listeners built here or from other managers, so renaming one breaks those links
/// silently.
/// </summary>
public class operation_manager : MonoBehaviour {
	[SerializeField]
	GameObject data_manager;
	[SerializeField]
	GameObject operation_panel;
	[SerializeField]
	Text operation_panel_rank;
	[SerializeField]
	Text operation_panel_complete;
	[SerializeField]
	GameObject worker_panel;
	[SerializeField]
	Text worker_panel_title;
	[SerializeField]
	Text worker_panel_personality;
	[SerializeField]
	Image worker_panel_have_recipe1_img;
	[SerializeField]
	Image worker_panel_have_recipe2_img;
	[SerializeField]
	Image worker_panel_have_recipe3_img;
	[SerializeField]
	Button worker_panel_decision;
	[SerializeField]
	GameObject worker_recipe_panel;
	[SerializeField]
	Text worker_recipe_panel_title;
	[SerializeField]
	GameObject item_manager;
	[SerializeField]
	GameObject text_manager;
	[SerializeField]
	GameObject quest_manager;
	[SerializeField]
	GameObject rest_manager;
	[SerializeField]
	GameObject slime_manager;
	[SerializeField]
	GameObject rest_info_panel;
	[SerializeField]
	GameObject rest_info_get_effect;
	[SerializeField]
	Text customer_rank;
	[SerializeField]
	Text reputation_text;
	[SerializeField]
	Text worker_num;
	[SerializeField]
	Text allcoming_num;
	[SerializeField]
	Text survey_num;
	[SerializeField]
	Text survey_rate;
	[SerializeField]
	Text survey_stratum;
	/// <summary>
	/// worker1, worker2 and worker3 are the three worker slots on the operation panel. The recipe2
	/// and recipe3 objects are shown or hidden depending on how many recipe slots that worker's
	/// rank allows.
	/// </summary>
	[SerializeField]
	GameObject worker1;
	[SerializeField]
	Image worker1_have_recipe1_recipe;

	[SerializeField]
	GameObject worker1_recipe2;
	[SerializeField]
	Image worker1_have_recipe2_recipe;

	[SerializeField]
	GameObject worker1_recipe3;
	[SerializeField]
	Image worker1_have_recipe3_recipe;

	[SerializeField]
	GameObject meido1;

	[SerializeField]
	GameObject worker2;
	[SerializeField]
	Image worker2_have_recipe1_recipe;

	[SerializeField]
	GameObject worker2_recipe2;
	[SerializeField]
	Image worker2_have_recipe2_recipe;

	[SerializeField]
	GameObject worker2_recipe3;
	[SerializeField]
	Image worker2_have_recipe3_recipe;

	[SerializeField]
	GameObject meido2;

	[SerializeField]
	GameObject worker3;
	[SerializeField]
	Image worker3_have_recipe1_recipe;

	[SerializeField]
	GameObject worker3_recipe2;
	[SerializeField]
	Image worker3_have_recipe2_recipe;

	[SerializeField]
	GameObject worker3_recipe3;
	[SerializeField]
	Image worker3_have_recipe3_recipe;

	[SerializeField]
	GameObject meido3;
	[SerializeField]
	GameObject fire_panel;
	[SerializeField]
	GameObject worker_manage_recipe2;
	[SerializeField]
	GameObject worker_manage_recipe3;
	[SerializeField]
	RectTransform recipe_set_button;
	[SerializeField]
	RectTransform workers_recipe;
	[SerializeField]
	GameObject worker_recipe_content;
	/// <summary>
	/// The prefab for the container that walks across the field. custmer_popup places a customer
	/// model chosen from custmers_pref inside it.
	/// </summary>
	[SerializeField]
	GameObject walking_custmer;
	[SerializeField]
	Text Money_text;
	[SerializeField]
	Text Survey_text;
	[SerializeField]
	Text Repute_text;
	[SerializeField]
	GameObject field_panel1;
	[SerializeField]
	GameObject field_panel2;
	[SerializeField]
	GameObject field_panel3;
	[SerializeField]
	GameObject field_panel4;
	[SerializeField]
	GameObject field_panel5;
	[SerializeField]
	GameObject have_food_panel;
	[SerializeField]
	Text have_food_panel_title;
	[SerializeField]
	Text have_food_panel_limit;
	/// <summary>
	/// The prefab for one button row. It is cloned into battle_food_content by the three have_food
	/// panel methods, which first destroy old rows by the "battlefoods" tag.
	/// </summary>
	[SerializeField]
	RectTransform battle_food;
	[SerializeField]
	GameObject battle_food_content;
	[SerializeField]
	GameObject have_food_detail_panel;
	[SerializeField]
	Text have_food_detail_panel_title;
	[SerializeField]
	Image have_food_detail_panel_title_img;
	[SerializeField]
	Text have_food_detail_panel_technique;
	[SerializeField]
	Text have_food_detail_panel_body;
	[SerializeField]
	Text have_food_detail_panel_num;
	[SerializeField]
	Text have_food_detail_panel_result;
	/// <summary>
	/// time_sp is the interval since game_manager.custmer_datetime was last stamped. It is added to
	/// ts, which holds the seconds banked toward the next customer.
	/// </summary>
	TimeSpan time_sp;
	double ts;
	/// <summary>
	/// The total of remaining sets (entry index 1) across every worker, recomputed by
	/// count_up_now_offer_recipe_count. Zero means nothing can be served.
	/// </summary>
	int now_offer_recipe_count;
	/// <summary>
	/// While this is true, Update stops generating customers. worker_manage and open_recipe_panel
	/// set it, and the close methods clear it.
	/// </summary>
	bool set_recipe_now;
	/// <summary>
	/// True from custmer_popup until homing_custmer, that is, while a walking customer is on
	/// screen. Removing sets and firing workers are refused while it is true.
	/// </summary>
	public bool coming_custmer_now;

	/// <summary>
	/// The active field panel, found by the name "FieldPanel" in first_operation_get. Maids and
	/// walking customers are parented to it.
	/// </summary>
	GameObject now_rest_field;
	[SerializeField]
	GameObject greeting;
	[SerializeField]
	GameObject greeting2;
	[SerializeField]
	GameObject greeting3;
	/// <summary>
	/// One row per CSV line, and the row index is the food or recipe id. Columns used here: 1 name,
	/// 3 description, 4 sale price, 7 technique label, 9/11/13/15 material names, 10/12/14/16
	/// material ids into have_foods, 17 result text and 19 a result suffix.
	/// </summary>
	public List<List<string>> food_dates = new List<List<string>>();
	/// <summary>
	/// Indexed by the highest reached stratum minus one and used as the divisor for the survey
	/// percentage. For example, 150 points at stratum 2 gives 150 / 300 * 100 = 50%.
	/// </summary>
	int[] survey_points = { 50, 300, 600, 1000, 1500, 2100, 2800, 3600, 4500, 5500, 6600, 7800, 9100, 10500, 12000 ,13600 };
	/// <summary>
	/// Indexed by a worker's rank value. Ranks 1 to 5 give the displayed rank title.
	/// </summary>
	string[] worker_rank_name = { "None", "見習いメイド", "ドジっ子メイド", "それなりメイド", "てきぱきメイド", "エリートメイド" };
	/// <summary>
	/// Indexed by game_manager.workers_personality values, the same values that select a greeting
	/// list in greeting_texts.
	/// </summary>
	string[] meido_personality_list = { "[あきばの]", "[ていねい]", "[つんでれ]", "[らんぼう]", "[おいどん]", "[かんさい]", "[どすこい]" };
	/// <summary>
	/// The technique page for the recipe panel, kept in 1..4 by previous_now_tech_choice and
	/// next_now_tech_choice. It also indexes tecks_text, whose index 0 is empty.
	/// </summary>
	int now_tech_choice = 1;
	string[] tecks_text = { string.Empty, "調味", "蒸す", "焼く", "煮る" };
	/// <summary>
	/// The current customer's rank, 0..10 after coming_rank_set and at least 1 after
	/// countup_custmer. It selects a row of custmers_pref and is compared with each recipe set's
	/// rank.
	/// </summary>
	int coming_rank = 1;
	/// <summary>
	/// Eleven rows, one per customer rank 0..10. custmer_popup picks one of the two prefab names in
	/// a row at random and loads it from Resources/actpref.
	/// </summary>
	string[,] custmers_pref = {
		{"act79","act204"},
		{"act79","act204"},
		{"act23","act208"},
		{"act57","act20"},
		{"act209","act88"},
		{"act66","act46"},
		{"act84","act10"},
		{"act39","act60"},
		{"act80","act28"},
		{"act71","act131"},
		{"act141","act140"}
	};

	/// <summary>
	/// Used only in Update's paused branch to wrap ts. The open branch in custmer_time_count uses a
	/// fixed 25 seconds instead.
	/// </summary>
	double coming_time = 28; //秒

	bool open_now = true;
	/// <summary>
	/// Stays false from custmer_popup until countup_custmer finishes a customer. While it is false
	/// with a walking customer present, catch-up generation leaves one set in reserve for that
	/// customer.
	/// </summary>
	bool after_order = true;

	/// <summary>
	/// The rank of the maid spawned in each of the three field slots, where 999 marks an empty
	/// slot. worker_pop fills the first empty slot and reset_worker_pop clears all three.
	/// </summary>
	int[] meidos = { 999, 999, 999 };
	/// <summary>
	/// The name of the panel currently opened through open_operation_panel. It lets the same call
	/// toggle the panel closed.
	/// </summary>
	public string now_open_panel = string.Empty;
	/// <summary>
	/// One greeting list per personality. They are added to greeting_texts in order 0..6, so a
	/// personality value picks its list by position.
	/// </summary>
	string[] greeting_text0 ={
		"おかえりなさいませご主人様。",
		"ご主人様、本日は何になさいますか？",
		"ご主人様、お砂糖は何杯入れますか？",
		"美味しくなぁーれ。",
		"ご主人様、お飲み物はいかがいたしますか？",
		"おかえりなさいませー",
		"おかえりなさいませ！",
		"ご一緒にオムライスはいかがですか？",
		"元気になるおまじなぁーい。",
		"ご主人様、ダンジョンはいかがでしたか？"};
	string[] greeting_text1 ={
		"いらっしゃいませ",
		"いらっしゃいませー",
		"いらっしゃいませ！",
		"ご一緒にポテトはいかがですか？",
		"１名様ご案内ー！",
		"おタバコはお吸いになられますか？",
		"お持ち帰りですか？",
		"新商品が入っております。",
		"お飲み物はよろしかったでしょうか",
		"ご来店ありがとうございます"
	};
	string[] greeting_text2 ={
		"ふ、ふん。嬉しくなんてないんだから。",
		"いらっしゃ・・あら、来たのね。",
		"あんただったの、気付かなかったわ。",
		"ちゃんと残さず全部食べなさいよ！",
		"あんたの為に作ったんじゃないんだからね！",
		"そんなにいうなら作ってあげなくもないわよ。",
		"し、仕事だからやるのよ！",
		"来て欲しいなんて言ってないんだから",
		"あんたの為なんかじゃないんだからね",
		"あんたの接客なんて、私しかしないんだから"};
	string[] greeting_text3 ={
		"イカ野郎１名様ご案内ー。",
		"いらっしゃいませイカ野郎",
		"クソありがとうございます!",
		"イカ野郎、ポテトもイカがですか？",
		"お客様、ヘボイモおそれいります",
		"ヘボイモー!!",
		"ヘボイモありがとうございます。",
		"サービスモットー!! お客様は 神様だっ!",
		"クソうめェ料理をそろえてますよ。",
		"クソいらっしゃいませ！"};
	string[] greeting_text4 ={
		"あんたあんま見んお人ね",
		"なーにか",
		"あんた近頃どげんしとるとね？ ",
		"おいどんの料理食べて行ってくれんね",
		"おまんさあようおじゃった。",
		"おじゃったもんせ。",
		"おいどん嬉しかよ。",
		"こん料理ばおいどんの手料理じゃ",
		"なごきゃんさんじゃしたなぁ。",
		"チェスト！"};
	string[] greeting_text5 ={
		"まいどおおきに。",
		"おいでやすー",
		"一緒にポテトも頼まん？",
		"おおきに！また来てやー",
		"持って帰るんか？",
		"飲み物も頼みや。",
		"ほんま、えらかったねー。",
		"美味いもんぎょうさんあんで。",
		"なんでも頼みや。",
		"好きなもん作ったるで。"};
	string[] greeting_text6 ={
		"ごっちゃんです。",
		"ごっつぁんですー。",
		"ご一緒にちゃんこはいかがですか？",
		"エビスコ決めてくださいね。",
		"ご来店、ごっつぁんでーす",
		"あれ？初場所じゃないですか？",
		"力水つけてくださいね。",
		"今日はおっつけは無しですよー",
		"え・・金星って、お世辞が上手ね。",
		"手相撲でお願いしますよー。"};
	/// <summary>
	/// Filled in first_operation_get. pop_greet1 to pop_greet3 index it by each worker's
	/// personality value.
	/// </summary>
	List<string[]> greeting_texts = new List<string[]>();
	// Use this for initialization
	void Start () {
	}
	/// <summary>
	/// Setup for the restaurant scene. It must run before any customer or panel method, since those
	/// read food_dates, greeting_texts and now_rest_field.
	/// </summary>
	void first_operation_get() {
		//まず料理リストを取得
		TextAsset csv = Resources.Load("rest_foods") as TextAsset;
		if (csv != null) {
			//リソースフォルダのcsvファイルから読み込んで、リストに一行ずつ格納する
			string csv_data = csv.text.Replace("\r\n", "\r").Replace("\n", "\r");
			csv_data = csv_data.Trim('\r');
			string[] lines = csv_data.Split('\r');
			foreach (string line in lines) {
				// Fields are split on every comma, so a row's column positions depend on the CSV
				// holding no commas inside a field.
				string[] foodr_date = line.Split(',');
				List<string> temp_list = new List<string>(foodr_date);
				food_dates.Add(temp_list);
			}
		}
		greeting_texts.Add(greeting_text0);
		greeting_texts.Add(greeting_text1);
		greeting_texts.Add(greeting_text2);
		greeting_texts.Add(greeting_text3);
		greeting_texts.Add(greeting_text4);
		greeting_texts.Add(greeting_text5);
		greeting_texts.Add(greeting_text6);


		// rest_size 2 to 5 picks the matching field panel, and any other value keeps field_panel1.
		GameObject rest_size_data = field_panel1;
		if (game_manager.rest_size == 2) {
			rest_size_data = field_panel2;
		} else if (game_manager.rest_size == 3) {
			rest_size_data = field_panel3;
		} else if (game_manager.rest_size == 4) {
			rest_size_data = field_panel4;
		} else if (game_manager.rest_size == 5) {
			rest_size_data = field_panel5;
		}
		rest_size_data.SetActive(true);
		// The rename has to happen before the GameObject.Find below, which locates the panel by
		// this name.
		rest_size_data.name = "FieldPanel";
		quest_manager.SendMessage("first_quest_set");
		slime_manager.SendMessage("first_slime_set");
		rest_info_set();
		now_rest_field = GameObject.Find("Canvas/MainPanel/FieldPanel").gameObject;
		// A first rank of 999 means no worker is hired, so no maids are spawned.
		if (game_manager.workers_rank[0] != 999) {
			reset_worker_pop();
		}
		count_recipe_and_bgm();
		// With nothing on offer, the stored timestamp is reset to now and ts to zero. Time that
		// passed since the saved timestamp therefore does not turn into customers later.
		if (now_offer_recipe_count == 0) {
			game_manager.custmer_datetime = DateTime.Now;
			ts = 0;
		}
	}
	/// <summary>
	/// Recounts the sets on offer and picks the background track: 9 while anything can be served, 5
	/// otherwise.
	/// </summary>
	void count_recipe_and_bgm() {
		count_up_now_offer_recipe_count();
		if (now_offer_recipe_count > 0) {
			SoundManager.Instance.PlayBGM(9);
		} else {//メイドがいない場合
			SoundManager.Instance.PlayBGM(5);
		}
	}
	/// <summary>
	/// The 1.5 second delay lets the previous customer clear. The flag and the count are checked
	/// again after the wait, since either may have changed during it.
	/// </summary>
	IEnumerator next_custmer() {
		yield return new WaitForSeconds(1.5f);
		if (!coming_custmer_now) {
			count_up_now_offer_recipe_count();
			if (now_offer_recipe_count > 0) {
				custmer_popup();
			}
		}
	}
	/// <summary>
	/// Ends the current walking customer. custmer_popup gives that customer's script a reference to
	/// this object. If sets remain, the next walking customer is scheduled; otherwise the shop
	/// reports that no dish is left.
	/// </summary>
	void homing_custmer() {
		coming_custmer_now = false;
		count_up_now_offer_recipe_count();
		if (now_offer_recipe_count > 0) {
			SoundManager.Instance.PlayBGM(9);
			StartCoroutine("next_custmer");
		} else {
			SoundManager.Instance.PlayBGM(5);
			text_manager.SendMessage("message_pop", "提供できる料理がなくなりました。");
		}
	}
	// Update is called once per frame
	void Update() {
		// open_now starts true, and in this class it is only read here and in the branch below.
		if (!open_now) {
			Debug.Log("open now false");
		}

		// No time is banked at all during a recipe battle, and custmer_datetime is not re-stamped
		// then either. The whole gap is therefore counted on the first frame after the battle
		// ends.
		if (!game_manager.recipe_battle_now) {
			if (open_now && now_offer_recipe_count != 0 && !set_recipe_now) {
				custmer_time_count();
			} else {
				// In the paused state the clock keeps running but is capped at 100 and wrapped by
				// coming_time once per frame. For example, ts 10 plus 30 seconds gives 40, which
				// becomes 12; a gap that pushes ts to 150 is capped at 100 and then becomes 72.
				time_sp = DateTime.Now - game_manager.custmer_datetime;
				ts += time_sp.TotalSeconds;
				game_manager.custmer_datetime = DateTime.Now;
				if (ts >= 100) {
					ts = 100;
				}
				if (ts >= coming_time) {
					ts -= coming_time;
				}
			}
		}
	}
	/// <summary>
	/// Refreshes the money, survey and reputation texts in the header. The survey percentage is
	/// current points over the threshold for the highest reached stratum, truncated to an int and
	/// capped at 100.
	/// </summary>
	void rest_info_set() {
		Money_text.text = "所持金 : "+game_manager.golds.ToString()+"R";
		int max_stratum = 1;
		// max_stratum starts at 1, so an empty can_stratum still gives index 0 into survey_points.
		foreach (int stratum in game_manager.can_stratum) {
			if (max_stratum < stratum) {
				max_stratum = stratum;
			}
		}
		int st_rate = (int)(((float)game_manager.now_srv_point / survey_points[max_stratum - 1]) * 100f);
		if (st_rate > 100) {
			st_rate = 100;
		}
		Survey_text.text = "開拓度 : " + st_rate.ToString()+"%";
		Repute_text.text = "評判　 : " + game_manager.reputation.ToString()+"/100";
	}
	/// <summary>
	/// Turns banked real time into customers, one per 25 seconds, with each one served offscreen
	/// through countup_custmer. The 3000 second cap limits one catch-up to 120 customers.
	/// </summary>
	void custmer_time_count() {
		time_sp = DateTime.Now - game_manager.custmer_datetime;
		ts += time_sp.TotalSeconds;
		game_manager.custmer_datetime = DateTime.Now;
		if (ts >= 3000) {
			ts = 3000;
		}
		if (ts >= 25) {
			Debug.Log("ts" + ts.ToString());
			int update_count = 0;
			// A walking customer is present and has not been served yet. The loop stops while one
			// set remains so that this customer still has something to order.
			if (coming_custmer_now && !after_order) {
				while (ts >= 25 && now_offer_recipe_count > 1) {
					ts -= 25;
					// countup_custmer recounts the sets each time, so this loop ends as soon as
					// the stock runs out, even if more time is banked. For example, ts 80 with 5
					// sets gives 3 customers.
					coming_rank_set();
					countup_custmer();
					// The walking customer has still not ordered.
					after_order = false;
					update_count++;
				}
			} else {
				while (ts >= 25 && now_offer_recipe_count > 0) {
					ts -= 25;
					coming_rank_set();
					countup_custmer();
					update_count++;
				}
			}
			if (update_count >= 1) {
				text_manager.SendMessage("message_pop", update_count.ToString() + "人のお客さんがやってきました。");
				// The track is only re-chosen when no walking customer is present; homing_custmer
				// handles the track after a walking customer leaves.
				if (!coming_custmer_now) {
					count_recipe_and_bgm();
				}
				// Any time left over below 25 seconds is dropped once at least one customer was
				// generated.
				ts = 0;
			}
		}
	}
	/// <summary>
	/// Spawns one visible customer. The walker container is parented to the field, and a rank-based
	/// model is chosen at random from the two options in the rank's custmers_pref row, since
	/// Range(0, 2) returns 0 or 1. The script receives this object and the model. ts and the
	/// timestamp restart so that waiting time for this customer is not banked twice.
	/// </summary>
	void custmer_popup() {
		coming_custmer_now = true;
		coming_rank_set();
		GameObject tempCustmerWalk =
				Instantiate(walking_custmer);
		tempCustmerWalk.transform.SetParent(now_rest_field.transform, false);
		tempCustmerWalk.name = "CustmerWalk";
		int tempPrefNum = UnityEngine.Random.Range(0, 2);
		GameObject tempCustmer =
				Instantiate(Resources.Load("actpref/" + custmers_pref[coming_rank, tempPrefNum])) as GameObject;
		tempCustmer.transform.SetParent(tempCustmerWalk.transform, false);
		tempCustmer.name = "Custmer";
		tempCustmerWalk.GetComponent<custmer_script>().operation_manager = gameObject;
		tempCustmerWalk.GetComponent<custmer_script>().custmer = tempCustmer;
		greeting_set();
		ts = 0;
		after_order = false;
		game_manager.custmer_datetime = DateTime.Now;
	}
	/// <summary>
	/// Plays the arrival sound and schedules greetings at random delays. The first maid always
	/// greets. The second and third greet only if their personality slots are filled, and the third
	/// only when the second is also present.
	/// </summary>
	void greeting_set() {
		SoundManager.Instance.PlaySE(39);
		StartCoroutine(pop_greet1(UnityEngine.Random.Range(0f, 3.5f)));
		if (game_manager.workers_personality[1] != 999) {
			StartCoroutine(pop_greet2(UnityEngine.Random.Range(0f, 3.5f)));
			if (game_manager.workers_personality[2] != 999) {
				StartCoroutine(pop_greet3(UnityEngine.Random.Range(0f, 4.5f)));
			}
		}
	}
	/// <summary>
	/// The int overload of Random.Range excludes its upper bound, so any line of the personality's
	/// list can be chosen. The same holds in pop_greet2 and pop_greet3.
	/// </summary>
	IEnumerator pop_greet1(float gr_time) {
		yield return new WaitForSeconds(gr_time);
		greeting.SetActive(true);
		int gt = greeting_texts[game_manager.workers_personality[0]].Length;
		greeting.GetComponent<Text>().text = greeting_texts[game_manager.workers_personality[0]][UnityEngine.Random.Range(0, gt)];
	}
	IEnumerator pop_greet2(float gr_time) {
		yield return new WaitForSeconds(gr_time);
		greeting2.SetActive(true);
		int gt2 = greeting_texts[game_manager.workers_personality[1]].Length;
		greeting2.GetComponent<Text>().text = greeting_texts[game_manager.workers_personality[1]][UnityEngine.Random.Range(0, gt2)];
	}
	IEnumerator pop_greet3(float gr_time) {
		yield return new WaitForSeconds(gr_time);
		greeting3.SetActive(true);
		int gt3 = greeting_texts[game_manager.workers_personality[2]].Length;
		greeting3.GetComponent<Text>().text = greeting_texts[game_manager.workers_personality[2]][UnityEngine.Random.Range(0, gt3)];
	}
	/// <summary>
	/// Derives the customer's rank from reputation: reputation / 10, then a quarter chance of +1, a
	/// quarter chance of -1 and otherwise unchanged, clamped to 0..10. For example, reputation 47
	/// gives 4, then 5, 3 or 4. Reputation 100 gives 10 or 9, since 11 is clamped back.
	/// </summary>
	void coming_rank_set() {
		coming_rank = game_manager.reputation / 10;
		int rnd = UnityEngine.Random.Range(0, 4);
		if (rnd == 0) {
			coming_rank = coming_rank + 1;
		} else if (rnd == 1) {
			coming_rank = coming_rank - 1;
		}
		if (coming_rank <= 0) {
			coming_rank = 0;
		} else if (coming_rank >= 10) {
			coming_rank = 10;
		}
		// survey_ad is indexed 0..9 here, so customers of rank 9 and rank 10 are counted in the
		// same bucket.
		int sur_num = coming_rank;
		if (sur_num == 10) {
			sur_num = 9;
		}
		Debug.Log("custmer_rank" + coming_rank.ToString());
		game_manager.survey_ad[sur_num]++;
	}
	/// <summary>
	/// Serves one customer and applies the results. It counts the visit, adds survey points, takes
	/// one set from a worker, changes reputation and gold, then refreshes the displays and the set
	/// count.
	/// </summary>
	void countup_custmer() {
		game_manager.allcoming++;
		if (game_manager.allcoming >= 9999) {
			game_manager.allcoming = 9999;
		}
		// A rank 0 customer is treated as rank 1 from here on. coming_rank_set has already
		// recorded it in survey_ad before this change.
		if (coming_rank <= 1) {
			coming_rank = 1;
		}
		// Random.Range(3, 8) yields 3..7, so a rank 4 customer adds 12 to 28 survey points.
		game_manager.now_srv_point = game_manager.now_srv_point + coming_rank * UnityEngine.Random.Range(3, 8);
		int served_rank = 999;
		int served_recipe = 999;
		int empty_set = 999;
		int set_index = 0;
		// First pass: scan workers in list order and take the first set whose rank equals the
		// customer's. One set is removed from it. An entry that reaches zero is deleted after the
		// inner foreach, since deleting during enumeration would throw.
		foreach (List<int[]> current_worker in game_manager.workers) {
			if (current_worker.Count != 0) {
				set_index = 0;
				foreach (int[] current_recipe in current_worker) {
					if (current_recipe[2] == coming_rank) {
						current_recipe[1]--;
						served_rank = current_recipe[2];
						served_recipe = current_recipe[0];
						if (current_recipe[1] == 0) {
							empty_set = set_index;
						}
						break;
					}
					set_index++;
				}
				if (empty_set != 999) {
					current_worker.RemoveAt(empty_set);
				}
			}
			if (served_recipe != 999) {
				break;
			}
		}

		// Second pass, used only when no exact match was found: the first set ranked above the
		// customer, in list order, not the closest one.
		if (served_rank == 999) {
			foreach (List<int[]> current_worker in game_manager.workers) {
				if (current_worker.Count != 0) {
					set_index = 0;
					foreach (int[] current_recipe in current_worker) {
						if (current_recipe[2] > coming_rank) {
							current_recipe[1]--;
							served_recipe = current_recipe[0];
							served_rank = current_recipe[2];
							if (current_recipe[1] == 0) {
								empty_set = set_index;
							}
							break;
						}
						set_index++;
					}
					if (empty_set != 999) {
						current_worker.RemoveAt(empty_set);
					}
				}
				if (served_recipe != 999) {
					break;
				}

			}
		}
		// Third pass: the first set ranked below the customer. If all three passes fail,
		// served_rank and served_recipe stay 999.
		if (served_rank == 999) {
			foreach (List<int[]> current_worker in game_manager.workers) {
				if (current_worker.Count != 0) {
					set_index = 0;
					foreach (int[] current_recipe in current_worker) {
						if (current_recipe[2] < coming_rank) {
							current_recipe[1]--;
							served_rank = current_recipe[2];
							served_recipe = current_recipe[0];
							if (current_recipe[1] == 0) {
								empty_set = set_index;
							}
							break;
						}
						set_index++;
					}
					if (empty_set != 999) {
						current_worker.RemoveAt(empty_set);
					}
				}
				if (served_recipe != 999) {
					break;
				}

			}
		}

		Debug.Log("recipe_rank" + served_rank.ToString());
		if (served_recipe == 999)
		{
			Debug.Log("warning");
		}
		//評判の変動
		game_manager.custmer_satisfaction = 0;
		// The customer's rank is compared with the rank of the dish served. Equal ranks give a 50%
		// chance of +1. A dish below the customer's rank gives a 50% chance of -1 and satisfaction
		// 2. A dish above it always gives +1. custmer_satisfaction stays 0 when the coin flip
		// fails.
		if (coming_rank == served_rank) {
			if (UnityEngine.Random.Range(0, 2) == 0) {
				game_manager.reputation++;
				game_manager.custmer_satisfaction = 1;
			}
		} else if (coming_rank > served_rank) {
			if (UnityEngine.Random.Range(0, 2) == 0) {
				game_manager.reputation--;
				game_manager.custmer_satisfaction = 2;
			}
		} else if (coming_rank < served_rank) {
			game_manager.reputation++;
			game_manager.custmer_satisfaction = 1;
		}

		// Reputation is capped at 100 here.
		if (game_manager.reputation > 100) {
			game_manager.reputation = 100;
		}

		// The served dish's sale price. If no set was found served_recipe stays 999 and this
		// lookup needs that row.
		int add_gold = int.Parse(food_dates[served_recipe][4]);//レシピの販売価格
		// Gold is capped at 999999 after each sale.
		game_manager.golds = game_manager.golds + add_gold;
		if (game_manager.golds >= 999999) {
			game_manager.golds = 999999;
		}
		quest_manager.SendMessage("alert_clear_check");
		// The same survey percentage as in rest_info_set is computed here. Money and reputation
		// are refreshed separately in rest_info_move_effect_set.
		int max_stratum = 1;
		foreach (int stratum in game_manager.can_stratum) {
			if (max_stratum < stratum) {
				max_stratum = stratum;
			}
		}
		int st_rate = (int)(((float)game_manager.now_srv_point / survey_points[max_stratum - 1]) * 100f);
		if (st_rate > 100) {
			st_rate = 100;
		}
		Survey_text.text = "開拓度 : " + st_rate.ToString() + "%";
		rest_info_move_effect_set();
		// The set count is recounted before after_order turns true, so the callers' loops see the
		// stock after this sale.
		count_up_now_offer_recipe_count();
		after_order = true;
	}
	/// <summary>
	/// Shows the money and reputation change with an effect object. The effect's AudioSource
	/// follows the mute setting, and enabling the panel's Animator plays the change animation.
	/// </summary>
	void rest_info_move_effect_set() {
		Money_text.text = "所持金 : " + game_manager.golds.ToString() + "R";
		Repute_text.text = "評判　 : " + game_manager.reputation.ToString() + "/100";
		rest_info_get_effect.SetActive(true);
		if (game_manager.sound_mute) {
			rest_info_get_effect.GetComponent<AudioSource>().enabled = false;
		} else {
			rest_info_get_effect.GetComponent<AudioSource>().enabled = true;
		}
		rest_info_panel.GetComponent<Animator>().enabled = true;
	}
	/// <summary>
	/// Toggles the operation summary. When it opens, the worker panel is closed, the game is saved
	/// if any sets are on offer, and the other panels are closed through rest_manager. The summary
	/// itself only appears once game_state[0] is at least 3.
	/// </summary>
	void open_operation_panel() {
		if (now_open_panel == "operation_panel") {
			close_opr_panel();
		} else {
			worker_panel.SetActive(false);
			count_up_now_offer_recipe_count();
			if (now_offer_recipe_count > 0) {
				SoundManager.Instance.PlayBGM(9);
				data_manager.SendMessage("data_save");
			}
			rest_manager.SendMessage("close_all_panel", "operation_panel");
			SoundManager.Instance.PlaySE(0);
			now_open_panel = "operation_panel";
			if (game_manager.game_state[0] >= 3) {
				operation_panel.SetActive(true); //表示
				int rank = 0;
				int rank_sum = 0;
				int ranked_custmer = 0;
				if (game_manager.allcoming >= 1) { //リセット稼働時のエラー防止
					// The average rank weights each survey_ad bucket by its position plus one. For
					// example, buckets {2, 0, 1, 0...} give (2*1 + 1*3) / 3 = 1.67.
					foreach (int custmers in game_manager.survey_ad) {
						rank++;
						rank_sum = rank_sum + rank * custmers;
						ranked_custmer = ranked_custmer + custmers;
					}
					float ave_rank = (float)rank_sum / ranked_custmer;
					operation_panel_rank.text = ave_rank.ToString("F2") + "ランク";
				} else {
					operation_panel_rank.text = "ランク無し";
				}
				// Worker capacity by shop size: sizes 3 and 4 allow 2 workers, size 5 allows 3,
				// and any other size allows 1.
				int max_worker = 1;
				if (game_manager.rest_size == 3 || game_manager.rest_size == 4) {
					max_worker = 2;
				} else if (game_manager.rest_size == 5) {
					max_worker = 3;
				}
				int now_worker = game_manager.workers.Count;
				worker_num.text = "従業員　" + now_worker.ToString() + " / " + max_worker.ToString() + " 人";
				allcoming_num.text = game_manager.allcoming.ToString() + "人";
				int collect_recipes = 0;
				foreach (int recipe in game_manager.can_recipe) {
					if (recipe > 0) {
						collect_recipes++;
					}
				}
				// The total shown is the fixed value 66, not the length of can_recipe.
				operation_panel_complete.text = "レシピ数 : " + collect_recipes.ToString() + "/" + 66;
				//従業員の設定
				worker1.SetActive(true);
				worker1.GetComponent<Image>().sprite = Resources.Load<Sprite>("workerimg/" + game_manager.workers_rank[0].ToString());
				Button tempBtn = worker1.GetComponent<Button>();
				// Listeners are cleared before one is added, so reopening the panel does not stack
				// duplicate handlers. The 1-based slot number passed to worker_manage is turned
				// back into an index there.
				tempBtn.onClick.RemoveAllListeners();
				tempBtn.onClick.AddListener(() => { SendMessage("worker_manage", "1"); });
				worker1_recipe2.SetActive(true);
				worker1_recipe3.SetActive(true);
				if (game_manager.workers_rank[1] == 999) {
					worker2.SetActive(false);
				} else {
					worker2.SetActive(true);
					worker2_recipe2.SetActive(true);
					worker2_recipe3.SetActive(true);
					worker2.GetComponent<Image>().sprite = Resources.Load<Sprite>("workerimg/" + game_manager.workers_rank[1].ToString());
					Button tempBtn2 = worker2.GetComponent<Button>();
					tempBtn2.onClick.RemoveAllListeners();
					tempBtn2.onClick.AddListener(() => { SendMessage("worker_manage", "2"); });
				}
				if (game_manager.workers_rank[2] == 999) {
					worker3.SetActive(false);
				} else {
					worker3.SetActive(true);
					worker3_recipe2.SetActive(true);
					worker3_recipe3.SetActive(true);
					worker3.GetComponent<Image>().sprite = Resources.Load<Sprite>("workerimg/" + game_manager.workers_rank[2].ToString());
					Button tempBtn3 = worker3.GetComponent<Button>();
					tempBtn3.onClick.RemoveAllListeners();
					tempBtn3.onClick.AddListener(() => { SendMessage("worker_manage", "3"); });
				}
				// Walks the workers list and workers_rank in step, so entry i of the list must
				// belong to worker i. agree_fire_worker keeps the two aligned.
				int ref_num = 0;
				foreach (List<int[]> current_worker in game_manager.workers) {
					GameObject opr_panel_info = operation_panel.transform.Find("Worker" + (ref_num + 1).ToString()).gameObject;
					opr_panel_info.transform.Find("name").gameObject.GetComponent<Text>().text = worker_rank_name[game_manager.workers_rank[ref_num]];
					// Ranks 1 and 2 show one recipe slot, ranks 3 and 4 show two and rank 5 shows
					// three. Slots without a set keep the pl3 placeholder sprite.
					if (game_manager.workers_rank[ref_num] <= 2) {
						if (ref_num == 0) {
							worker1_recipe2.SetActive(false);
							worker1_recipe3.SetActive(false);
						} else if (ref_num == 1) {
							worker2_recipe2.SetActive(false);
							worker2_recipe3.SetActive(false);
						} else if (ref_num == 2) {
							worker3_recipe2.SetActive(false);
							worker3_recipe3.SetActive(false);
						}
						if (current_worker.Count == 0) {
							//提供料理を持っていない
							opr_panel_info.transform.Find("have_recipe1/recipe").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/pl3");
						} else {
							opr_panel_info.transform.Find("have_recipe1/recipe").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("foods/" + current_worker[0][0].ToString());
						}
					} else if (game_manager.workers_rank[ref_num] == 3 || game_manager.workers_rank[ref_num] == 4) {
						if (ref_num == 0) {
							worker1_recipe3.SetActive(false);
						} else if (ref_num == 1) {
							worker2_recipe3.SetActive(false);
						} else if (ref_num == 2) {
							worker3_recipe3.SetActive(false);
						}
						opr_panel_info.transform.Find("have_recipe1/recipe").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/pl3");
						opr_panel_info.transform.Find("have_recipe2/recipe").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/pl3");

						// Held sets overwrite the placeholders in order, so a worker's sets fill
						// have_recipe1, then have_recipe2, and so on.
						if (current_worker.Count != 0) {
							int current_num = 1;
							foreach (int[] recipe_set in current_worker) {
								opr_panel_info.transform.Find("have_recipe" + current_num.ToString() + "/recipe").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("foods/" + recipe_set[0].ToString());
								current_num++;
							}
						}
					} else if (game_manager.workers_rank[ref_num] == 5) {
						opr_panel_info.transform.Find("have_recipe1/recipe").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/pl3");
						opr_panel_info.transform.Find("have_recipe2/recipe").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/pl3");
						opr_panel_info.transform.Find("have_recipe3/recipe").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("images/pl3");

						if (current_worker.Count != 0) {
							int current_num = 1;
							foreach (int[] recipe_set in current_worker) {
								opr_panel_info.transform.Find("have_recipe" + current_num.ToString() + "/recipe").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("foods/" + recipe_set[0].ToString());
								current_num++;
							}
						}
					}
					ref_num++;
				}
				reputation_text.text = "評判 :" + game_manager.reputation.ToString() + "/100";
				int max_stratum = 1;
				foreach (int stratum in game_manager.can_stratum) {
					if (max_stratum < stratum) {
						max_stratum = stratum;
					}
				}
				survey_stratum.text = "開拓階層 : " + max_stratum.ToString() + "階";
				int st_rate = (int)(((float)game_manager.now_srv_point / survey_points[max_stratum - 1]) * 100f);
				if (st_rate > 100) {
					st_rate = 100;
				}
				survey_rate.text = "開拓度 : " + st_rate.ToString() + "%";
			} else if (game_manager.game_state[0] < 3) {
				SoundManager.Instance.PlaySE(35);
				text_manager.SendMessage("message_pop", "従業員を雇用するまでお店パネルは開けません。");
			}
		}
	}
	/// <summary>
	/// Rebuilds the worker management panel for a 1-based worker number passed as a string. It
	/// shows the worker's title and personality and one row per held set with its material stock.
	/// It also adds an "add recipe" button while free slots remain and wires the decision button to
	/// fire_worker.
	/// </summary>
	void worker_manage_set(string select_num) {
		int worker_num = int.Parse(select_num) - 1;
		worker_panel_title.text = worker_rank_name[game_manager.workers_rank[worker_num]];//ランクを表示
		worker_panel_personality.text = meido_personality_list[game_manager.workers_personality[worker_num]];
		worker_panel_have_recipe1_img.sprite = Resources.Load<Sprite>("images/pl3");
		worker_manage_recipe2.SetActive(true);
		worker_panel_have_recipe2_img.sprite = Resources.Load<Sprite>("images/pl3");
		worker_manage_recipe3.SetActive(true);
		worker_panel_have_recipe3_img.sprite = Resources.Load<Sprite>("images/pl3");
		worker_panel_decision.onClick.RemoveAllListeners();
		worker_panel_decision.onClick.AddListener(() => { SendMessage("fire_worker", select_num); });
		// Old rows are destroyed by tag before rebuilding. This lets callers re-run this method
		// after each change to the set list.
		GameObject[] reset_worker_recipe = GameObject.FindGameObjectsWithTag("worker_recipe");
		foreach (GameObject worker_contents in reset_worker_recipe) {
			Destroy(worker_contents.gameObject);
		}
		// The per-set cap by rank: 10 for rank 1 and for any rank not listed, 15 for ranks 2 and
		// 3, 20 for ranks 4 and 5. sup_workers_recipe applies the same table.
		int set_num_max = 10;
		if (game_manager.workers_rank[worker_num] == 2) {
			set_num_max = 15;
		} else if (game_manager.workers_rank[worker_num] == 3) {
			set_num_max = 15;
		} else if (game_manager.workers_rank[worker_num] == 4) {
			set_num_max = 20;
		} else if (game_manager.workers_rank[worker_num] == 5) {
			set_num_max = 20;
		}
		int now_set = 0;
		foreach (int[] current_recipe in game_manager.workers[worker_num]) {
			worker_panel.transform.Find("Worker/have_recipe" + (now_set + 1).ToString() + "/recipe").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("foods/" + current_recipe[0].ToString());

			RectTransform set_contents = Instantiate(workers_recipe);
			// The row name and the button payloads share the form "worker.recipe.rank.index". The
			// index is the entry's position at build time, so the rows must be rebuilt after any
			// removal.
			set_contents.name = (select_num + "." + current_recipe[0].ToString() + "." + current_recipe[2].ToString() + "." + (now_set).ToString());
			set_contents.SetParent(worker_recipe_content.transform, false);
			set_contents.transform.Find("Name").gameObject.GetComponent<Text>().text = food_dates[current_recipe[0]][1];
			// Each material line shows its name column and the player's stock for the id in the
			// next column. The third and fourth materials are blank when their name column is
			// empty.
			set_contents.transform.Find("mate1").gameObject.GetComponent<Text>().text = food_dates[current_recipe[0]][9] + " /" + game_manager.have_foods[int.Parse(food_dates[current_recipe[0]][10])].ToString();
			set_contents.transform.Find("mate2").gameObject.GetComponent<Text>().text = food_dates[current_recipe[0]][11] + " /" + game_manager.have_foods[int.Parse(food_dates[current_recipe[0]][12])].ToString();
			if (food_dates[current_recipe[0]][13] == string.Empty) {
				set_contents.transform.Find("mate3").gameObject.GetComponent<Text>().text = string.Empty;
			} else {
				set_contents.transform.Find("mate3").gameObject.GetComponent<Text>().text = food_dates[current_recipe[0]][13] + " /" + game_manager.have_foods[int.Parse(food_dates[current_recipe[0]][14])].ToString();
			}
			if (food_dates[current_recipe[0]][15] == string.Empty) {
				set_contents.transform.Find("mate4").gameObject.GetComponent<Text>().text = string.Empty;
			} else {
				set_contents.transform.Find("mate4").gameObject.GetComponent<Text>().text = food_dates[current_recipe[0]][15] + " /" + game_manager.have_foods[int.Parse(food_dates[current_recipe[0]][16])].ToString();
			}
			set_contents.transform.Find("setnum").gameObject.GetComponent<Text>().text = "セット数 " + current_recipe[1] + "/" + set_num_max.ToString();
			set_contents.transform.Find("have_recipe/recipe").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("foods/" + current_recipe[0].ToString());

			Button tempBtn = set_contents.transform.Find("Del").gameObject.GetComponent<Button>();
			// Copied into a local string made inside the loop body, so each row's closures keep
			// that row's own index.
			string set_num = now_set.ToString();

			tempBtn.onClick.RemoveAllListeners();
			tempBtn.onClick.AddListener(() => { SendMessage("del_workers_recipe", select_num + "." + current_recipe[0].ToString() + "." + current_recipe[2].ToString() + "." + set_num); });
			Button tempBtn2 = set_contents.transform.Find("Supp").gameObject.GetComponent<Button>();

			tempBtn2.onClick.RemoveAllListeners();
			tempBtn2.onClick.AddListener(() => { SendMessage("sup_workers_recipe", select_num + "." + current_recipe[0].ToString() + "." + current_recipe[2].ToString() + "." + set_num); });
			now_set++;
		}
		// The number of recipe slots follows the same rank bands as the operation panel: 1, 2 or
		// 3.
		int now_set_num = 1;
		if (game_manager.workers_rank[worker_num] == 1 || game_manager.workers_rank[worker_num] == 2) {
			worker_manage_recipe2.SetActive(false);
			worker_manage_recipe3.SetActive(false);
		} else if (game_manager.workers_rank[worker_num] == 3 || game_manager.workers_rank[worker_num] == 4) {
			now_set_num = 2;
			worker_manage_recipe3.SetActive(false);
		} else if (game_manager.workers_rank[worker_num] == 5) {
			now_set_num = 3;
		}
		// The add button's name is just the worker number, while the set rows carry the dotted
		// form.
		if (now_set < now_set_num) {
			RectTransform set_contents = Instantiate(recipe_set_button);
			set_contents.name = (select_num);
			set_contents.SetParent(worker_recipe_content.transform, false);
		}
		worker_panel.transform.Find("NowSet").gameObject.GetComponent<Text>().text = "セットレシピ　" + Environment.NewLine + now_set.ToString() + "/" + now_set_num.ToString();
		worker_panel.transform.Find("Maxsetnum").gameObject.GetComponent<Text>().text = "最大料理数 : " + Environment.NewLine + set_num_max.ToString() + "セット";

	}
	/// <summary>
	/// Opens management for one worker. The not-ready message is only informational and the panel
	/// opens anyway. set_recipe_now pauses customer generation until a close method clears it.
	/// </summary>
	void worker_manage(string select_num) {
		SoundManager.Instance.PlaySE(0);
		worker_panel.SetActive(true);
		if (game_manager.game_state[4] != 3) {
			text_manager.SendMessage("message_pop", "開店準備中です。");
		}
		rest_manager.SendMessage("close_all_panel", "worker_panel");
		worker_manage_set(select_num);
		set_recipe_now = true;
	}
	/// <summary>
	/// True when every required material for recipe re has at least one unit in have_foods. The
	/// first two materials are always required. The third and fourth count only when their name
	/// columns 13 and 15 are not empty. Recipes 2 and 3 also need at least 2 of their first
	/// material.
	/// </summary>
	bool material_sufficient(int re) {
		bool material1 = false;
		bool material2 = false;
		bool material3 = false;
		bool material4 = false;
		bool sufficien = false;
		//最初の2つの素材は必須なので、その数が足りているかの判定
		if (game_manager.have_foods[int.Parse(food_dates[re][10])] >= 1) {
			material1 = true;
		}
		if (game_manager.have_foods[int.Parse(food_dates[re][12])] >= 1) {
			material2 = true;
		}
		//第３素材はnullの場合はtrue
		if (food_dates[re][13] == string.Empty) {
			material3 = true;
		} else if (game_manager.have_foods[int.Parse(food_dates[re][14])] >= 1) {
			material3 = true;
		}
		//第４素材はnullの場合はtrue
		if (food_dates[re][15] == string.Empty) {
			material4 = true;
		} else if (game_manager.have_foods[int.Parse(food_dates[re][16])] >= 1) {
			material4 = true;
		}
		//上記判定がtrueならセットできう
		if (material1 && material2 && material3 && material4) {
			sufficien = true;
		}
		if (re == 2 || re == 3) {
			if (game_manager.have_foods[int.Parse(food_dates[re][10])] < 2) {
				sufficien = false;
			}
		}
		return sufficien;
	}
	/// <summary>
	/// Adds one set to an existing entry, using the dotted payload built in worker_manage_set. Each
	/// set consumes one unit of each material. An optional material is deducted only when its id
	/// column 14 or 16 is not empty.
	/// </summary>
	void sup_workers_recipe(string acting) {
		string[] recipe_info = acting.Split('.');
		int re = int.Parse(recipe_info[1]);
		int wor = int.Parse(recipe_info[0]) - 1;
		int rs = int.Parse(recipe_info[3]);
		if (material_sufficient(re)) {
			int set_num_max = 10;
			if (game_manager.workers_rank[wor] == 2) {
				set_num_max = 15;
			} else if (game_manager.workers_rank[wor] == 3) {
				set_num_max = 15;
			} else if (game_manager.workers_rank[wor] == 4) {
				set_num_max = 20;
			} else if (game_manager.workers_rank[wor] == 5) {
				set_num_max = 20;
			}
			// The entry's set count must be below the rank's cap before anything is deducted, so a
			// refused request costs nothing.
			if (game_manager.workers[wor][rs][1] < set_num_max) {
				SoundManager.Instance.PlaySE(0);
				int materi = int.Parse(food_dates[re][10]);
				game_manager.have_foods[materi]--;
				int materi2 = int.Parse(food_dates[re][12]);
				game_manager.have_foods[materi2]--;
				if (food_dates[re][14] != string.Empty) {
					int materi3 = int.Parse(food_dates[re][14]);
					game_manager.have_foods[materi3]--;
				}
				if (food_dates[re][16] != string.Empty) {
					int materi4 = int.Parse(food_dates[re][16]);
					game_manager.have_foods[materi4]--;
				}
				game_manager.workers[wor][rs][1]++;
				worker_manage_set(recipe_info[0]);
			} else {
				SoundManager.Instance.PlaySE(35);
				text_manager.SendMessage("message_pop", "これ以上持てません！");
			}
		} else {
			SoundManager.Instance.PlaySE(35);
			text_manager.SendMessage("message_pop", "素材が足りません。");
		}
	}
	/// <summary>
	/// Removes one set entry and refunds del_num units of each material, one per remaining set. It
	/// is refused while a walking customer is present.
	/// </summary>
	void del_workers_recipe(string acting) {
		if (coming_custmer_now) {
			text_manager.SendMessage("message_pop", "接客中です！");

			SoundManager.Instance.PlaySE(35);
		} else {
			SoundManager.Instance.PlaySE(0);
			string[] recipe_info = acting.Split('.');
			int re = int.Parse(recipe_info[1]);
			int wor = int.Parse(recipe_info[0]) - 1;
			int rs = int.Parse(recipe_info[3]);
			text_manager.SendMessage("message_pop", (food_dates[re][1] + "を外しました。"));
			int del_num = game_manager.workers[wor][rs][1];
			//2品までの食材に関しては、削除したセットの個数分元の素材リストに入れる
			int materi = int.Parse(food_dates[re][10]);
			game_manager.have_foods[materi] = game_manager.have_foods[materi] + del_num;
			int materi2 = int.Parse(food_dates[re][12]);
			game_manager.have_foods[materi2] = game_manager.have_foods[materi2] + del_num;
			//3品以降はnullでなければ
			if (food_dates[re][14] != string.Empty) {
				int materi3 = int.Parse(food_dates[re][14]);
				game_manager.have_foods[materi3] = game_manager.have_foods[materi3] + del_num;
			}
			if (food_dates[re][16] != string.Empty) {
				int materi4 = int.Parse(food_dates[re][16]);
				game_manager.have_foods[materi4] = game_manager.have_foods[materi4] + del_num;
			}
			// RemoveAt shifts later entries down one place. The rebuild below renames the rows so
			// their stored indices match the list again.
			game_manager.workers[wor].RemoveAt(rs);
			worker_manage_set(recipe_info[0]);
			count_up_now_offer_recipe_count();
			// The background track is switched only when the stock reaches zero; it is left as it
			// is otherwise.
			if (now_offer_recipe_count == 0) {
				SoundManager.Instance.PlayBGM(5);
			}
		}
	}

	/// <summary>
	/// Resumes trading after worker management. Resetting ts and the timestamp keeps the time spent
	/// editing from being banked as customers. The game is saved and the next walking customer is
	/// queued if any sets are on offer.
	/// </summary>
	void close_worker_panel() {
		worker_panel.SetActive(false);
		set_recipe_now = false;
		ts = 0;
		game_manager.custmer_datetime = DateTime.Now;
		count_up_now_offer_recipe_count();
		if (now_offer_recipe_count > 0) {
			text_manager.SendMessage("message_pop", "ダンジョン食堂、開店しました。");
			SoundManager.Instance.PlayBGM(9);
			data_manager.SendMessage("data_save");
			StartCoroutine("next_custmer");
		} else {
			text_manager.SendMessage("message_pop", string.Empty);
		}
	}
	void close_opr_panel() {
		SoundManager.Instance.PlaySE(0);
		operation_panel.SetActive(false);
		now_open_panel = string.Empty;
	}
	/// <summary>
	/// acting has the form "worker.recipe.rank". The new entry starts with a set count of 1, and
	/// this method deducts no materials for it. The worker panel is then rebuilt through
	/// worker_manage.
	/// </summary>
	void recipe_agree_add(string acting) {
		string[] sets = acting.Split('.');
		worker_recipe_panel.SetActive(false);
		int[] add_recipe = { int.Parse(sets[1]), 1, int.Parse(sets[2]) };
		game_manager.workers[int.Parse(sets[0]) - 1].Add(add_recipe);
		worker_manage(sets[0]);
		count_up_now_offer_recipe_count();
	}
	/// <summary>
	/// The four fixed technique buttons send numbers 1 to 4 to the item manager and set the title.
	/// They do not change now_tech_choice, so the previous and next arrows continue from their own
	/// last value.
	/// </summary>
	void seasoning_teck_choice() {
		SoundManager.Instance.PlaySE(0);
		item_manager.SendMessage("recipe_plus", "1");
		worker_recipe_panel_title.text = tecks_text[1];
	}
	void steam_teck_choice() {
		SoundManager.Instance.PlaySE(0);
		item_manager.SendMessage("recipe_plus", "2");
		worker_recipe_panel_title.text = tecks_text[2];
	}
	void grill_teck_choice() {
		SoundManager.Instance.PlaySE(0);
		item_manager.SendMessage("recipe_plus", "3");
		worker_recipe_panel_title.text = tecks_text[3];
	}
	void simmer_teck_choice() {
		SoundManager.Instance.PlaySE(0);
		item_manager.SendMessage("recipe_plus", "4");
		worker_recipe_panel_title.text = tecks_text[4];
	}
	/// <summary>
	/// Steps back one technique page, wrapping from 1 to 4.
	/// </summary>
	void previous_now_tech_choice() {
		SoundManager.Instance.PlaySE(0);
		if (now_tech_choice >= 2) {
			now_tech_choice--;
		} else if (now_tech_choice == 1) {
			now_tech_choice = 4;
		}
		item_manager.SendMessage("recipe_plus", now_tech_choice.ToString());
		worker_recipe_panel_title.text = tecks_text[now_tech_choice];
	}
	/// <summary>
	/// Steps forward one technique page, wrapping from 4 to 1.
	/// </summary>
	void next_now_tech_choice() {
		SoundManager.Instance.PlaySE(0);
		if (now_tech_choice >= 1 && now_tech_choice <= 3) {
			now_tech_choice++;
		} else if (now_tech_choice == 4) {
			now_tech_choice = 1;
		}
		item_manager.SendMessage("recipe_plus", now_tech_choice.ToString());
		worker_recipe_panel_title.text = tecks_text[now_tech_choice];
	}
	/// <summary>
	/// Works like close_worker_panel but without saving. The track is chosen through
	/// count_recipe_and_bgm.
	/// </summary>
	void close_recipe_panel() {
		worker_recipe_panel.SetActive(false);
		set_recipe_now = false;
		ts = 0;
		game_manager.custmer_datetime = DateTime.Now;
		count_recipe_and_bgm();
		if (now_offer_recipe_count > 0) {
			text_manager.SendMessage("message_pop", "ダンジョン食堂、開店しました。");
			StartCoroutine("next_custmer");
		} else {
			text_manager.SendMessage("message_pop", string.Empty);
		}
	}
	void open_recipe_panel() {
		worker_panel.SetActive(false);
		set_recipe_now = true;
		worker_recipe_panel.SetActive(true);
	}

	/// <summary>
	/// Sums the remaining sets, entry index 1, of every entry across all workers. Customer
	/// generation is gated on this total.
	/// </summary>
	void count_up_now_offer_recipe_count() {
		now_offer_recipe_count = 0;
		foreach (List<int[]> current_worker in game_manager.workers) {
			if (current_worker.Count != 0) {
				foreach (int[] current_recipe in current_worker) {
					now_offer_recipe_count = now_offer_recipe_count + current_recipe[1];
				}
			}
		}
		Debug.Log("now_offer_recipe_count" + now_offer_recipe_count.ToString());
	}

	/// <summary>
	/// Spawns a maid in the first empty slot of meidos. The container comes from meido1, meido2 or
	/// meido3, with the model "worker/worker" plus the rank as its child, and the container
	/// receives first_time_instance. When all three slots are taken nothing is spawned.
	/// </summary>
	void worker_pop(int rank) {
		if (meidos[0] == 999) {
			GameObject tempMeido1 =
					Instantiate(meido1);
			tempMeido1.transform.SetParent(now_rest_field.transform, false);
			tempMeido1.name = "Meido1";
			GameObject tempMeido =
					Instantiate(Resources.Load("worker/worker" + rank.ToString())) as GameObject;
			tempMeido.transform.SetParent(tempMeido1.transform, false);
			tempMeido.name = "meido";
			tempMeido1.SendMessage("first_time_instance");
			meidos[0] = rank;
		} else if (meidos[1] == 999) {
			GameObject tempMeido1 =
					Instantiate(meido2);
			tempMeido1.transform.SetParent(now_rest_field.transform, false);
			tempMeido1.name = "Meido2";
			GameObject tempMeido =
					Instantiate(Resources.Load("worker/worker" + rank.ToString())) as GameObject;
			tempMeido.transform.SetParent(tempMeido1.transform, false);
			tempMeido.name = "meido";
			meidos[1] = rank;
			tempMeido1.SendMessage("first_time_instance");
		} else if (meidos[2] == 999) {
			GameObject tempMeido1 =
					Instantiate(meido3);
			tempMeido1.transform.SetParent(now_rest_field.transform, false);
			tempMeido1.name = "Meido3";
			GameObject tempMeido =
					Instantiate(Resources.Load("worker/worker" + rank.ToString())) as GameObject;
			tempMeido.transform.SetParent(tempMeido1.transform, false);
			tempMeido.name = "meido";
			meidos[2] = rank;
			tempMeido1.SendMessage("first_time_instance");
		}
	}
	/// <summary>
	/// Destroys every object tagged "meido" and respawns from workers_rank. The first rank is
	/// spawned without a 999 check, so a hired first worker is expected.
	/// </summary>
	void reset_worker_pop() {
		GameObject[] meido = GameObject.FindGameObjectsWithTag("meido");
		foreach (GameObject meido_contents in meido) {
			Destroy(meido_contents.gameObject);
		}
		meidos[0] = 999;
		meidos[1] = 999;
		meidos[2] = 999;
		worker_pop(game_manager.workers_rank[0]);
		if (game_manager.workers_rank[1] != 999) {
			worker_pop(game_manager.workers_rank[1]);
		}
		if (game_manager.workers_rank[2] != 999) {
			worker_pop(game_manager.workers_rank[2]);
		}
	}
	void close_fire_panel() {
		fire_panel.SetActive(false);
	}
	/// <summary>
	/// Opens the firing confirmation. Since ranks are kept packed to the front, an empty second
	/// slot means only one worker is left, and that worker cannot be fired. Firing is also refused
	/// while a walking customer is present.
	/// </summary>
	void fire_worker(string worker) {
		if (game_manager.workers_rank[1] == 999) {
			text_manager.SendMessage("message_pop", "1人はメイドが必要です！");
			SoundManager.Instance.PlaySE(35);
		} else if (coming_custmer_now) {
			text_manager.SendMessage("message_pop", "接客中です！");

			SoundManager.Instance.PlaySE(35);
		} else {
			fire_panel.SetActive(true);
			Button tempBtn = fire_panel.transform.Find("YES").gameObject.GetComponent<Button>();
			tempBtn.onClick.RemoveAllListeners();
			tempBtn.onClick.AddListener(() => { SendMessage("agree_fire_worker", worker); });

		}
	}
	/// <summary>
	/// Fires worker number worker, 1-based. It closes the panels and restarts trading, packs rank
	/// and personality to the front, refunds the worker's held sets as materials, removes their
	/// entry, and respawns the maids.
	/// </summary>
	void agree_fire_worker(string worker) {
		int meido_id = int.Parse(worker) - 1;
		Debug.Log("worerfire_id" + meido_id);
		fire_panel.SetActive(false);
		worker_panel.SetActive(false);
		set_recipe_now = false;
		ts = 0;
		game_manager.custmer_datetime = DateTime.Now;
		count_up_now_offer_recipe_count();
		if (now_offer_recipe_count > 0) {
			text_manager.SendMessage("message_pop", "ダンジョン食堂、開店しました。");
			StartCoroutine("next_custmer");
		} else {
			text_manager.SendMessage("message_pop", string.Empty);
		}
		// The fired worker's title is read from meidos before the slots are reset by
		// reset_worker_pop below.
		text_manager.SendMessage("message_pop", worker_rank_name[meidos[meido_id]] + "を解雇しました。");

		game_manager.workers_rank[meido_id] = 999;
		game_manager.workers_personality[meido_id] = 999;
		// Packs the remaining ranks to the front so the order of slots still matches the workers
		// list. For example, ranks {2, 4, 1} with worker 2 fired become {2, 999, 1} and then {2,
		// 1, 999}.
		int[] rank_list = { 999, 999, 999 };
		int num = 0;
		foreach (int current_rank in game_manager.workers_rank) {
			if (current_rank != 999) {
				rank_list[num] = current_rank;
				num++;
			}
		}
		game_manager.workers_rank[0] = rank_list[0];
		game_manager.workers_rank[1] = rank_list[1];
		game_manager.workers_rank[2] = rank_list[2];
		int[] person_list = { 999, 999, 999 };
		num = 0;
		foreach (int current_person in game_manager.workers_personality) {
			if (current_person != 999) {
				person_list[num] = current_person;
				num++;
			}
		}
		game_manager.workers_personality[0] = person_list[0];
		game_manager.workers_personality[1] = person_list[1];
		game_manager.workers_personality[2] = person_list[2];

		Debug.Log("fire2_" + game_manager.workers_rank[0].ToString() + game_manager.workers_rank[1].ToString() + game_manager.workers_rank[2].ToString());
		// Each held set returns one unit of each material, as in del_workers_recipe.
		if (game_manager.workers[meido_id].Count != 0) {
			foreach (int[] current_recipe in game_manager.workers[meido_id]) {
				//2品までの食材に関しては、削除したセットの個数分元の素材リストに入れる
				int materi = int.Parse(food_dates[current_recipe[0]][10]);
				game_manager.have_foods[materi] = game_manager.have_foods[materi] + current_recipe[1];
				int materi2 = int.Parse(food_dates[current_recipe[0]][12]);
				game_manager.have_foods[materi2] = game_manager.have_foods[materi2] + current_recipe[1];
				//3品以降はnullでなければ
				if (food_dates[current_recipe[0]][14] != string.Empty) {
					int materi3 = int.Parse(food_dates[current_recipe[0]][14]);
					game_manager.have_foods[materi3] = game_manager.have_foods[materi3] + current_recipe[1];
				}
				if (food_dates[current_recipe[0]][16] != string.Empty) {
					int materi4 = int.Parse(food_dates[current_recipe[0]][16]);
					game_manager.have_foods[materi4] = game_manager.have_foods[materi4] + current_recipe[1];
				}
			}
		}
		// Removing the list entry at the same index shifts later workers down by one, which keeps
		// the list aligned with the packed rank and personality arrays.
		game_manager.workers.RemoveAt(meido_id);
		Debug.Log("fire2_" + game_manager.workers_rank[0].ToString() + game_manager.workers_rank[1].ToString() + game_manager.workers_rank[2].ToString());
		reset_worker_pop();
	}
	/// <summary>
	/// Lists collected materials. Position i in collect_mat corresponds to food id 68 + i. The
	/// completion rate counts entries of at least 1 against the array's length.
	/// </summary>
	void collect_mate_panel_open() {
		have_food_panel_title.text = "素材コレクション";
		have_food_panel.SetActive(true);
		SoundManager.Instance.PlaySE(0);
		int got_mate = 0;
		int max_mate = 0;
		foreach (int mate in game_manager.collect_mat) {
			if (mate >= 1) {
				got_mate++;
			}
			max_mate++;
		}
		have_food_panel_limit.text = "コンプリート率 : " + got_mate.ToString() + "/" + max_mate.ToString();
		GameObject[] old_battle_food = GameObject.FindGameObjectsWithTag("battlefoods");
		foreach (GameObject olditem in old_battle_food) {
			Destroy(olditem.gameObject);
		}
		int food_num = 68;//素材は68番から
		foreach (int mate in game_manager.collect_mat) {
			if (mate > 0) {//持ってる数が０以上なら表示
				RectTransform food_button = Instantiate(battle_food);
				food_button.name = food_num.ToString();
				food_button.SetParent(battle_food_content.transform, false);
				Text food_name = food_button.GetComponentInChildren<Text>();
				food_name.text = food_dates[food_num][1];
				food_button.transform.Find("Itemimg").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("foods/" + food_num.ToString());
				food_button.transform.Find("num").gameObject.SetActive(false);
			}
			food_num++;
		}
	}
	/// <summary>
	/// Lists unlocked recipes. Positions in can_recipe are food ids directly, and the completion
	/// rate counts entries of at least 1 against the array's length.
	/// </summary>
	void collect_recipe_panel_open() {
		have_food_panel.SetActive(true);
		SoundManager.Instance.PlaySE(0);
		int got_recipe = 0;
		int max_recipe = 0;
		foreach (int recipe in game_manager.can_recipe) {
			if (recipe >= 1) {
				got_recipe++;
			}
			max_recipe++;
		}
		have_food_panel_title.text = "レシピコレクション";
		have_food_panel_limit.text = "コンプリート率 : " + got_recipe.ToString() + "/" + max_recipe.ToString();
		GameObject[] old_battle_food = GameObject.FindGameObjectsWithTag("battlefoods");
		foreach (GameObject olditem in old_battle_food) {
			Destroy(olditem.gameObject);
		}
		int food_num = 0;
		foreach (int recipe in game_manager.can_recipe) {
			if (recipe > 0) {//持ってる数が０以上なら表示
				RectTransform food_button = Instantiate(battle_food);
				food_button.name = food_num.ToString();
				food_button.SetParent(battle_food_content.transform, false);
				Text food_name = food_button.GetComponentInChildren<Text>();
				food_name.text = food_dates[food_num][1];
				food_button.transform.Find("Itemimg").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("foods/" + food_num.ToString());
				food_button.transform.Find("num").gameObject.SetActive(false);
			}
			food_num++;
		}
	}
	//持ってる素材。
	void have_food_panel_open_set() {
		SoundManager.Instance.PlaySE(0);
		rest_manager.SendMessage("close_all_panel", "have_food_panel");
		have_food_panel.SetActive(true);
		have_food_panel_limit.text = "カバン容量 各" + game_manager.game_state[3] .ToString()+"個まで";
		//現在のオブジェクトを削除
		GameObject[] old_battle_food = GameObject.FindGameObjectsWithTag("battlefoods");
		foreach (GameObject olditem in old_battle_food) {
			Destroy(olditem.gameObject);
		}
		int food_num = 0;
		foreach (int food in game_manager.have_foods) {
			if (food > 0) {//持ってる数が０以上なら表示
				RectTransform food_button = Instantiate(battle_food);
				food_button.name = food_num.ToString();
				food_button.SetParent(battle_food_content.transform, false);
				//Textの方に料理名を入れる
				Text food_name = food_button.GetComponentInChildren<Text>();
				food_name.text = food_dates[food_num][1];
				//料理アイコンの設定
				food_button.transform.Find("Itemimg").gameObject.GetComponent<Image>().sprite =
							Resources.Load<Sprite>("foods/" + food_num.ToString());
				food_button.transform.Find("num").gameObject.GetComponent<Text>().text =food.ToString();
			}
			food_num++;
		}
	}
	/// <summary>
	/// Fills the detail panel for one food id from its CSV row and the held count. A result suffix
	/// from column 19 is appended in brackets unless that column is "0" or empty.
	/// </summary>
	void check_have_food( int food_id) {
		SoundManager.Instance.PlaySE(0);
		have_food_detail_panel.SetActive(true);
		have_food_detail_panel_title.text = food_dates[food_id][1];
		have_food_detail_panel_title_img.sprite = Resources.Load<Sprite>("foods/" + food_id.ToString());
		have_food_detail_panel_technique.text = "["+food_dates[food_id][7]+"] 販売価格" + food_dates[food_id][4] + "R";
		have_food_detail_panel_body.text = food_dates[food_id][3];
		have_food_detail_panel_num.text = game_manager.have_foods[food_id].ToString();
		if (food_dates[food_id][19] == "0") {
			have_food_detail_panel_result.text = food_dates[food_id][17];
		} else if (food_dates[food_id][19] == string.Empty) {
			have_food_detail_panel_result.text = food_dates[food_id][17];
		} else {
			have_food_detail_panel_result.text = food_dates[food_id][17]+" ["+ food_dates[food_id][19]+"]";
		}
	}
	/// <summary>
	/// Closes the item detail panel opened by check_have_food.
	/// </summary>
	void close_have_food_detail_panel() { 
	SoundManager.Instance.PlaySE(0);
		have_food_detail_panel.SetActive(false);
	}
}
