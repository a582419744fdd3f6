/*
 * Runs the cooking screens of the game from a comma-separated food table that Start loads once
 * into food_dates, where each row is looked up by food id. A player opens a recipe with
 * recipe_check and then either develops it with a random success roll (enforcement_it) or cooks a
 * recipe that is already developed (cooking_it). Both paths take materials from the static
 * game_manager.have_foods counts, add technique experience and hand a progress animation to
 * Update. Update uses one pair of timer fields for both the two-second development bar and the
 * 1.5-second cooking bar, then plays a half-second success or failure fill. The other methods
 * build item lists for the battle, adventure, material storage and worker recipe panels, and they
 * reach other managers through SendMessage with method-name strings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class item_manager : MonoBehaviour {
	public GameObject battle_food_info_panel;
	public GameObject battle_food_panel;
	public GameObject battle_manager;
	public GameObject text_manager;
	public GameObject adventure_manager;
	public GameObject enf_panel;

	[SerializeField]
	private GameObject data_manager;
	[SerializeField]
	private Text enf_panel_successrate;
	[SerializeField]
	private Text enf_panel_star;
	[SerializeField]
	private GameObject quest_manager;
	//現在選んでるレシピ
	private int now_choice_recipe;

	[SerializeField]
	private GameObject single_word_panel;//1文を表示してる裏で作動させるため
	[SerializeField]
	private GameObject single_word_manager;

	[SerializeField]
	private RectTransform battle_food;
	[SerializeField]
	private GameObject battle_food_content;
	[SerializeField]
	private RectTransform recipe_pref;
	[SerializeField]
	private GameObject recipe_content;
	[SerializeField]
	private RectTransform worker_recipe_agree;
	[SerializeField]
	private GameObject worker_recipe_content;

	[SerializeField]
	private GameObject decision_button;
	[SerializeField]
	private GameObject cooking_button;
	[SerializeField]
	private GameObject seald_button;
	[SerializeField]
	private Image suc_img;
	[SerializeField]
	private Image fail_img;
	[SerializeField]
	private GameObject progress;
	[SerializeField]
	private Image prog_in;

	/// <summary>
	/// True while the two-second development bar fills in Update. Update then sets dev_fin to run
	/// the result phase, and dev_mes lets that phase's message, sound and save happen only on its
	/// first frame.
	/// </summary>
	bool dev_now =false;
	bool dev_fin = false;
	bool dev_mes = false;
	/// <summary>
	/// True while the cooking bar fills. It uses the same timeElapsed and dev_timecount fields as
	/// the development bar.
	/// </summary>
	bool cooking_now = false;
	/// <summary>
	/// Outcome set by enforcement_it: 1 is success and 2 is failure. Update resets it to 0 when the
	/// result phase ends.
	/// </summary>
	int dev_type;
	//プログレス周辺
	private float timeElapsed;
	/// <summary>
	/// Seconds gathered so far for the current bar. timeElapsed holds the previous frame's
	/// Time.time, and a timeElapsed of 0 means the bar has not started.
	/// </summary>
	private float dev_timecount;
	/// <summary>
	/// Timer pair for the half-second result phase, using the same scheme as timeElapsed and
	/// dev_timecount.
	/// </summary>
	private float timeElapsed2;
	private float dev_timecount2;
	[SerializeField]
	private GameObject gmane_object;//game_managerのobject
	[SerializeField]
	private GameObject rest_manager;
	[SerializeField]
	private GameObject operation_manager;
	[SerializeField]
	private GameObject material_panel;
	[SerializeField]
	private Text material_panel_size;
	[SerializeField]
	private RectTransform material_pref;
	[SerializeField]
	private GameObject material_content;

	/// <summary>
	/// One list of cells per row of rest_foods. Columns read here: 0 id, 1 name, 3 description, 6
	/// difficulty, 7 technique label, 8 technique number 1 to 4, 9 to 16 name and id pairs for up
	/// to four materials, 17 and 19 Result text, 18 and 21 passed on when a food is used, 20 seal
	/// battle data and 22 sealed text.
	/// </summary>
	List<List<string>> food_dates = new List<List<string>>();
	/// <summary>
	/// Worker id taken from the last dotted argument of recipe_plus and put in front of the worker
	/// recipe entry names. It keeps its value when recipe_plus gets a bare technique.
	/// </summary>
	string now_worker_id = "1";
	/// <summary>
	/// Blocks enforcement_it while a run is active. The single_word_panel_close coroutine sets it
	/// back to true after a development, and Update does so after cooking.
	/// </summary>
	bool can_next = true;

	/// <summary>
	/// Experience needed to leave each cooking level, indexed by the current level. For example, at
	/// level 2 a technique levels up once its experience reaches 20. The level stops at 10, so
	/// index 9 (700) is the last one read.
	/// </summary>
	int[] recipe_exp = new int[]{
		0,
		5,
		20,
		50,
		100,
		160,
		230,
		350,
		550,
		700
	};

	// Use this for initialization
	void Start () {
		// Rows go into food_dates in file order, and the other methods index food_dates by food
		// id, so row n has to describe food n.
		TextAsset text = Resources.Load("rest_foods") as TextAsset;
		if (text != null) {
			// Every line break (\r\n or \n) is turned into a single \r so that one Split handles every row,
			// and the Trim keeps a leading or trailing newline from producing an empty row.
			string replaceLineEndText = text.text.Replace("\r\n", "\r").Replace("\n", "\r"); //改行文字の統一
			replaceLineEndText = replaceLineEndText.Trim('\r'); //前後の改行を削除
			string[] date = replaceLineEndText.Split('\r'); // \rでSplit（改行文字の統一で\rのみになっている）
			foreach (string line in date) {
				// Every comma starts a new cell, so a cell cannot hold a comma. An empty cell
				// stays an empty string, which the optional material and Result checks depend on.
				string[] cells = line.Split(new [] { ',' });
				List<string> foody = new List<string>(cells);
				food_dates.Add(foody);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		// Development bar. The first frame only records the start time. Later frames add each
		// frame's elapsed time until 2 seconds have passed, and then the result phase starts.
		if (dev_now == true) {
			if (this.timeElapsed == 0) {
				this.timeElapsed = Time.time;
			}
			if (dev_timecount < 2f) {
				dev_timecount += Time.time - this.timeElapsed;
				this.timeElapsed = Time.time;
				prog_in.fillAmount = dev_timecount / 2f;
			} else {
				// Both timer fields are reset so that the next bar, possibly the cooking bar using
				// the same fields, starts from zero.
				dev_now = false;
				dev_timecount = 0f;
				this.timeElapsed = 0f;
				dev_fin = true;
				dev_mes = true;
			}
		}
		// Result phase. Over 0.5 seconds the success or failure image fills, while the panel,
		// message, save and sound run once on its first frame through dev_mes.
		if (dev_fin == true) {
			if (this.timeElapsed2 == 0) {
				this.timeElapsed2 = Time.time;
			}
			if (dev_timecount2 < 0.5f) {
				dev_timecount2 += Time.time - this.timeElapsed2;
				this.timeElapsed2 = Time.time;

				if (dev_type == 1) {
					suc_img.fillAmount = dev_timecount2 / 0.5f;
					if (dev_mes == true) {
						single_word_panel.SetActive (true);
						single_word_manager.SendMessage ("receive_type", "13");
						// The coroutine hides the one-line panel after one second, then turns
						// can_next back on and clears both fill images.
						StartCoroutine ("single_word_panel_close");
						dev_mes = false;
						// A successful roll has already added the developed food, so the count
						// shown includes it.
						enf_panel_successrate.text = "所持数:" + game_manager.have_foods [now_choice_recipe].ToString () + "個";
						text_manager.SendMessage ("message_pop", "開発に成功しました。");
						data_manager.SendMessage ("data_save");
						cooking_button.SetActive (true);
						enf_panel_star.text = "開発済み";
						SoundManager.Instance.PlaySE (33);
						Debug.Log ("alert");
						this.quest_manager.SendMessage ("alert_clear_check");
					}
					progress.SetActive (false);
				} else if (dev_type == 2) {
					fail_img.fillAmount = dev_timecount2 / 0.5f;
					if (dev_mes == true) {
						single_word_panel.SetActive (true);
						single_word_manager.SendMessage ("receive_type", "14");
						StartCoroutine ("single_word_panel_close");
						dev_mes = false;
						text_manager.SendMessage ("message_pop", "開発に失敗しました。");
						data_manager.SendMessage ("data_save");
						SoundManager.Instance.PlaySE (32);
					}
					// After a failure the decision button comes back, so development can be tried
					// again.
					decision_button.SetActive (true);
					progress.SetActive (false);
				}
			} else {
				// After 0.5 seconds everything, including dev_type, is reset, so later frames skip
				// this block.
				dev_fin = false;
				dev_timecount2 = 0f;
				this.timeElapsed2 = 0f;
				dev_type = 0;
			}
		}

		// Cooking bar, using the same timing scheme over 1.5 seconds. cooking_it has already
		// granted the food and experience, so the end of the bar only restores the button,
		// reports, saves and frees can_next.
		if (cooking_now == true) {
			if (this.timeElapsed == 0) {
				this.timeElapsed = Time.time;
			}
			if (dev_timecount < 1.5f) {
				dev_timecount += Time.time - this.timeElapsed;
				this.timeElapsed = Time.time;
				prog_in.fillAmount = dev_timecount / 1.5f;
			} else {
				cooking_now = false;
				progress.SetActive (false);
				dev_timecount = 0f;
				this.timeElapsed = 0f;
				cooking_button.SetActive (true);
				text_manager.SendMessage ("message_pop", food_dates [now_choice_recipe] [1] + "を作りました。");
				can_next = true;
				enf_panel.transform.Find ("SuccessRate").gameObject.GetComponent<Text> ().text = "所持数:" + game_manager.have_foods [now_choice_recipe].ToString () + "個";
				data_manager.SendMessage ("data_save");
				SoundManager.Instance.PlaySE (34);
			}
		}
	}

	//所持素材開く
	void material_box_open(){
		SoundManager.Instance.PlaySE (0);
		material_panel.SetActive (true);
		// game_state[3] is the holding cap, the same value the add methods clamp to.
		material_panel_size.text = "所持上限　" + game_manager.game_state [3];

		// Old entries are destroyed by tag before the list is rebuilt, so the prefab must carry
		// the "material" tag or entries would pile up.
		GameObject[] goTag = GameObject.FindGameObjectsWithTag("material");

		foreach (GameObject childObject in goTag)
		{
			GameObject.Destroy(childObject.gameObject);
		}
		// k counts alongside have_foods, so it is the food id. Only held foods with id 68 or
		// higher appear here; ids of 67 or lower are listed by put_battle_foods.
		int k = 0;
		foreach (int have in game_manager.have_foods) {

			if (have > 0 && k >= 68) {
				//			Instantiateでゲームオブジェクトをシーンに出現させます。
				//			初期化したいゲームオブジェクトprefabをしてしたい場所にコピーを追加できます。つまり複製です。
				var material = Instantiate (material_pref);
				material.name = k.ToString ();
				material.transform.SetParent (material_content.transform, false);
				var name2 = material.GetComponentInChildren<Text> ( );
				//			foodsから名前を指定し表示
				name2.text = food_dates [k] [1];
				material.transform.Find ("Itemimg").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + k);
				material.transform.Find ("num").gameObject.GetComponent<Text> ().text = have.ToString ();

			}
			k++;
		}

	}

	void close_material_box(){
		SoundManager.Instance.PlaySE (0);
		material_panel.SetActive (false);
	}

	/// <summary>
	/// Column 8 minus 1 gives the zero-based technique index; for example "3" becomes index 2,
	/// shown as 焼く. Column 6, the recipe's difficulty, is also the experience gained.
	/// </summary>
	void calculation_cook_exp(int food_id){
		int teck_sort = int.Parse(food_dates[food_id][8]) - 1;
		int get_exp =  int.Parse(food_dates [food_id] [6]);
		// At level 10 no experience is added and the level stays the same.
		if (game_manager.cook_lv [teck_sort] < 10) {
			game_manager.cook_exp [teck_sort] += get_exp;
			// Example: level 3 with 45 experience cooking a difficulty-5 recipe reaches 50 =
			// recipe_exp[3], so the level becomes 4 and experience restarts at 0. Any amount over
			// the threshold is dropped.
			if (game_manager.cook_exp [teck_sort] >= recipe_exp [game_manager.cook_lv [teck_sort]]) {
				string[] teck_words = {
					"調味",
					"蒸す",
					"焼く",
					"煮る",
				};
				text_manager.SendMessage ("message_pop", teck_words[teck_sort] + "のレベルが上がりました。");
				SoundManager.Instance.PlaySE (24);
				game_manager.cook_lv [teck_sort]++;
				game_manager.cook_exp [teck_sort] = 0;
				// The recipe list is rebuilt because put_food_recipe only shows recipes whose
				// difficulty fits the new level.
				put_food_recipe (food_dates[food_id][8]);
			}
			get_cook_panel_exp (food_dates[food_id][8]);
		}
	}

	/// <summary>
	/// Each array is {food id, amount}. The holding is clamped to game_state[3], but the message
	/// still reports the full amount; with a cap of 99, holding 98 and gaining 3 stores 99 and says
	/// 3.
	/// </summary>
	void get_drop_item_set(List<int[]> get_drops){
		foreach (int[] get_drop in get_drops) {
			game_manager.have_foods [get_drop[0]] += get_drop [1];
			if (game_manager.have_foods [get_drop[0]] > game_manager.game_state[3]) {
				game_manager.have_foods [get_drop[0]] = game_manager.game_state[3];
			}
			string[] arg = new string[] {
				food_dates [get_drop [0]] [1] + "を" + get_drop [1].ToString () + "個手に入れた",
				"0",
				"0",
				"99",
				"0",
			};
			this.battle_manager.SendMessage ("mass_count", arg);
		}
	}

	/// <summary>
	/// Fills the detail panel for a food id given as text and binds the Use button to battle or
	/// adventure use, chosen by game_manager.where_use_food.
	/// </summary>
	void use_battle_food(string food){
		battle_food_info_panel.SetActive (true);
		battle_food_info_panel.GetComponentInChildren<Text> ().text = food_dates [int.Parse (food)] [1];
		battle_food_info_panel.transform.Find ("Body").gameObject.GetComponent<Text> ().text = food_dates [int.Parse (food)] [3];
		// A column 19 of "0" shows only column 17; any other value is added in brackets after it.
		if (food_dates [int.Parse (food)] [19] == "0") {
			battle_food_info_panel.transform.Find ("Result").gameObject.GetComponent<Text> ().text = food_dates [int.Parse (food)] [17];
		} else {
			battle_food_info_panel.transform.Find ("Result").gameObject.GetComponent<Text> ().text = food_dates [int.Parse (food)] [17] +" [" + food_dates [int.Parse (food)] [19] + "]";
		}
		battle_food_info_panel.transform.Find ("Itemimg").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + food);
		battle_food_info_panel.transform.Find ("num").gameObject.GetComponent<Text> ().text = game_manager.have_foods [int.Parse (food)].ToString ();
		var usebutton = battle_food_info_panel.transform.Find("Use").gameObject.GetComponent<Button>();
		// Listeners are cleared first so that earlier openings of the panel cannot stack handlers
		// that would use the food several times per click.
		usebutton.onClick.RemoveAllListeners();
		if (game_manager.where_use_food == 0) {
			// This SendMessage targets this GameObject, so the click reaches result_battle_food or
			// result_adventure_food. For any other where_use_food value the button does nothing.
			usebutton.onClick.AddListener(delegate () {
				//クリックした時に動作する処理
				SendMessage("result_battle_food", food);
			});
		} else if (game_manager.where_use_food == 1) {
			usebutton.onClick.AddListener(delegate () {
				//クリックした時に動作する処理
				SendMessage("result_adventure_food", food);
			});
		}
				
	}

	/// <summary>
	/// Uses one of the food, refreshes its count and passes its name and columns 19, 18 and 21 to
	/// battle_manager's use_food before closing both panels.
	/// </summary>
	void result_battle_food(string food){
		int food_num = int.Parse (food);
		game_manager.have_foods [food_num]--;
		battle_food_info_panel.transform.Find ("num").gameObject.GetComponent<Text> ().text = game_manager.have_foods [food_num].ToString ();
		string[] foods = { 
			food_dates [food_num] [1],
			food_dates [food_num] [19],
			food_dates [food_num] [18],
			food_dates [food_num] [21],
		};
		battle_manager.SendMessage ("use_food", foods);
		battle_food_info_panel.SetActive (false);
		battle_food_panel.SetActive (false);
	}

	/// <summary>
	/// Same steps as result_battle_food, but the food data goes to adventure_manager.
	/// </summary>
	void result_adventure_food(string food){
		int food_num = int.Parse (food);
		game_manager.have_foods [food_num]--;
		battle_food_info_panel.transform.Find ("num").gameObject.GetComponent<Text> ().text = game_manager.have_foods [food_num].ToString ();
		string[] foods = { 
			food_dates [food_num] [1],
			food_dates [food_num] [19],
			food_dates [food_num] [18],
			food_dates [food_num] [21],
		};
		adventure_manager.SendMessage ("use_food", foods);
		battle_food_info_panel.SetActive (false);
		battle_food_panel.SetActive (false);
	}

	void close_food_panel(){
		SoundManager.Instance.PlaySE (0);
		battle_food_panel.SetActive (false);
		battle_food_info_panel.SetActive (false);
		battle_manager.SendMessage ("now_battle_check_and_event");
	}

	/// <summary>
	/// Same as close_food_panel without the click sound.
	/// </summary>
	void close_food_panel_non_sound(){
		battle_food_panel.SetActive (false);
		battle_food_info_panel.SetActive (false);
		battle_manager.SendMessage ("now_battle_check_and_event");
	}

	void close_battle_food(){
		SoundManager.Instance.PlaySE (0);
		battle_food_info_panel.SetActive (false);
	}

	/// <summary>
	/// Rebuilds the battle item list from held foods with id 67 or lower, which is the range
	/// material_box_open leaves out.
	/// </summary>
	void put_battle_foods(){
		GameObject[] goTag = GameObject.FindGameObjectsWithTag("battlefoods");

		foreach (GameObject childObject in goTag)
		{
			GameObject.Destroy(childObject.gameObject);
		}
		int k = 0;
		foreach (int have in game_manager.have_foods) {

			if (have > 0 && k <= 67) {
				//			Instantiateでゲームオブジェクトをシーンに出現させます。
				//			初期化したいゲームオブジェクトprefabをしてしたい場所にコピーを追加できます。つまり複製です。
				var recipe = Instantiate (battle_food);
				// Each entry is named after its food id.
				recipe.name = k.ToString ();
				recipe.transform.SetParent (battle_food_content.transform, false);
				var name = recipe.GetComponentInChildren<Text> ( );
				//			foodsから名前を指定し表示
				name.text = food_dates [k] [1];
				recipe.transform.Find ("Itemimg").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + k);
				recipe.transform.Find ("num").gameObject.GetComponent<Text> ().text = have.ToString ();

			}
			k++;
		}
	}

	/// <summary>
	/// Passes the whole table row for food gi to the adventure manager.
	/// </summary>
	void get_item_send_text(int gi){
		adventure_manager.SendMessage ("get_item_receive", food_dates[gi]);
	}

	/// <summary>
	/// Counts the rows whose column 8 equals tech, and how many of those have can_recipe of at
	/// least 1, indexed by column 0. For example, 4 developed out of 10 gives "レシピ 4/10 ". A tech
	/// outside "1" to "4" sends nothing.
	/// </summary>
	void get_cook_panel_exp (string tech){
		int recipe_num = 0;
		int getted_recipe_num = 0;
		foreach (List<string> foods in food_dates) {
			if (foods [8] == tech) {
				recipe_num++;
				if (game_manager.can_recipe [int.Parse (foods [0])] >= 1) {
					getted_recipe_num++;
				}
			}
		}
		string key_words = "レシピ " + getted_recipe_num.ToString () + "/" + recipe_num.ToString () + " ";
		if (tech == "1") {
			rest_manager.SendMessage ("seasoning_teck_choice_exp", key_words);
		} else if (tech == "2") {
			rest_manager.SendMessage ("steam_teck_choice_exp", key_words);
		} else if (tech == "3") {
			rest_manager.SendMessage ("grill_teck_choice_exp", key_words);
		} else if (tech == "4") {
			rest_manager.SendMessage ("simmer_teck_choice_exp", key_words);
		}

	}

	/// <summary>
	/// Lists recipes of one technique with id 67 or lower whose difficulty (column 6) is at most
	/// that technique's level, sorted by difficulty.
	/// </summary>
	private void put_food_recipe (string tech){
		GameObject[] goTag = GameObject.FindGameObjectsWithTag("recipe");

		foreach (GameObject childObject in goTag)
		{
			GameObject.Destroy(childObject.gameObject);
		}
		List<List<string>> canrecipe = new List<List<string>>();
		List<List<string>> sortrecipe = new List<List<string>>();
		foreach (List<string> foods in food_dates) {
			if (foods [8] == tech && int.Parse (foods [0]) <= 67 && int.Parse(foods [6]) <= game_manager.cook_lv[int.Parse (tech)-1]) {
				canrecipe.Add (foods);
			}
		}
		// Insertion sort: each recipe goes before the first listed one of equal or higher
		// difficulty. Difficulties 2a, 1, 2b end up as 1, 2b, 2a, so a later tie lands ahead of an
		// earlier one.
		int j = 0;
		foreach (List<string> candata in canrecipe) {
			// 99 marks that no position has been found yet, so only the first matching position is
			// kept.
			int k = 99;
			if (j == 0) {
				sortrecipe.Add (candata);
			} else {
				int l = 0;
				foreach (List<string> sortreci in sortrecipe) {
					if (int.Parse (candata [6]) <= int.Parse (sortreci [6]) && k == 99) {
						k = l;
					}
					l++;
				}
				if (k == 99) {
					sortrecipe.Add (candata);
				} else {
					sortrecipe.Insert (k, candata);
				}
			}
			j++;
		}
		foreach (List<string> sortdata in sortrecipe) {
			var recipe = Instantiate (recipe_pref);

			recipe.name = sortdata [0];
			recipe.GetComponent<resipe_script>().item_manager=this.gameObject;

			recipe.transform.SetParent (recipe_content.transform, false);
			recipe.transform.Find ("Name").gameObject.GetComponent<Text> ().text = sortdata [1];
			recipe.transform.Find ("Itemimg").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + sortdata [0]);
			recipe.transform.Find ("Body").gameObject.GetComponent<Text> ().text = sortdata [3];
			string success_rate_key = "";
			// One star per point of difficulty; difficulty 3 gives ★★★.
			for (int p = 1; p <= int.Parse (sortdata [6]); p++) {
				success_rate_key = success_rate_key + "★";
			}
			recipe.transform.Find ("Star").gameObject.GetComponent<Text> ().text =  "難易度 " + success_rate_key;
		}
	}

	//作るコンテンツで素材の表記を変更する
	void material_set(int re){
		enf_panel.transform.Find ("Material1").gameObject.GetComponent<Text> ().text = food_dates [re] [9] + " /" + game_manager.have_foods [int.Parse (food_dates [re] [10])];
		enf_panel.transform.Find ("Material1/Image").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + food_dates [re] [10]);
		enf_panel.transform.Find ("Material2").gameObject.GetComponent<Text> ().text = food_dates [re] [11] + " /" + game_manager.have_foods [int.Parse (food_dates [re] [12])];
		enf_panel.transform.Find ("Material2/Image").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + food_dates [re] [12]);
		if (food_dates [re] [13] == "") {
			enf_panel.transform.Find ("Material3").gameObject.SetActive (false);
		} else {
			GameObject material3 = enf_panel.transform.Find ("Material3").gameObject;
			material3.SetActive (true);
			material3.GetComponent<Text> ().text = food_dates [re] [13] + " /" + game_manager.have_foods [int.Parse (food_dates [re] [14])];
			enf_panel.transform.Find ("Material3/Image").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + food_dates [re] [14]);
		}
		if (food_dates [re] [15] == "") {
			enf_panel.transform.Find ("Material4").gameObject.SetActive (false);
		} else {
			GameObject material4 = enf_panel.transform.Find ("Material4").gameObject;
			material4.SetActive (true);
			material4.GetComponent<Text> ().text = food_dates [re] [15] + " /" + game_manager.have_foods [int.Parse (food_dates [re] [16])];
			enf_panel.transform.Find ("Material4/Image").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + food_dates [re] [16]);
		}
	}

	/// <summary>
	/// Each material that is present needs at least one held. An empty name cell in slot 3 or 4
	/// counts as met.
	/// </summary>
	bool material_sufficient(int re){
		bool mat1_ok = false;
		bool mat2_ok = false;
		bool mat3_ok = false;
		bool mat4_ok = false;
		bool mat_ok = false;
		if (game_manager.have_foods [int.Parse (food_dates [re] [10])] >= 1) {
			mat1_ok = true;
		} 
		if (game_manager.have_foods [int.Parse (food_dates [re] [12])] >= 1) {
			mat2_ok = true;
		}
		if (food_dates [re] [13] == "") {
			mat3_ok = true;
		}else  if (game_manager.have_foods [int.Parse (food_dates [re] [14])] >= 1) {
			mat3_ok = true;
		}
		if (food_dates [re] [15] == "") {
			mat4_ok = true;
		}else  if (game_manager.have_foods [int.Parse (food_dates [re] [16])] >= 1) {
			mat4_ok = true;
		}
		if (mat1_ok && mat2_ok && mat3_ok && mat4_ok) {
			mat_ok = true;
		}
		// Recipes 2 and 3 also need at least two of the first material.
		if (re == 2 || re == 3) {
			if (game_manager.have_foods [int.Parse (food_dates [re] [10])] < 2) {
				mat_ok = false;
			}
		}
		return mat_ok;
	}

	/// <summary>
	/// Takes one of each material without checking stock, so callers run material_sufficient first.
	/// </summary>
	void material_cut_buck(int re){
		game_manager.have_foods [int.Parse (food_dates [re] [10])]--;
		game_manager.have_foods [int.Parse (food_dates [re] [12])]--;
		if (food_dates [re] [13] != "") {
			game_manager.have_foods [int.Parse (food_dates [re] [14])]--;
		}
		if (food_dates [re] [15] != "") {
			game_manager.have_foods [int.Parse (food_dates [re] [16])]--;
		}
	}

	/// <summary>
	/// Needs game_state[1], which the message calls stamina, to be at least 15, and sends column 20
	/// of the chosen recipe to battle_manager. The 15 is taken off only when player[1] is at least
	/// 10.
	/// </summary>
	void seald_battle_it (){
		if (game_manager.game_state [1] >= 15) {
			battle_manager.SendMessage ("seald_battle", food_dates [now_choice_recipe] [20]);
			if (game_manager.player [1] >= 10) {
				game_manager.game_state [1] -= 15;
			}
		} else {
			text_manager.SendMessage ("message_pop", "封印解除にはスタミナが15必要ですが、現在は" + game_manager.game_state [1].ToString () + "しかありません。");
		}
	}

	void seald_battle_end (){
		game_manager.recipe_battle_now = false;
		operation_manager.SendMessage ("count_recipe_and_bgm");
	}

	/// <summary>
	/// Removes the seal on the chosen recipe and brings back the development button, showing the
	/// success rate for its difficulty.
	/// </summary>
	void seald_battle_win(){
		game_manager.seald_recipe [now_choice_recipe] = 0;
		text_manager.SendMessage ("message_pop", food_dates[now_choice_recipe][1] + "の封印を解除しました。");
		seald_button.SetActive (false);
		decision_button.SetActive (true);
		// Success rate by difficulty: 1 gives 100%, each step takes off 10 down to 40% at 7, then
		// 5 per step to 25% at 10. A difficulty of 0 would read 0%.
		int[] success_rate = new int[]{
			0,
			100,
			90,
			80,
			70,
			60,
			50,
			40,
			35,
			30,
			25,
		};
		enf_panel_successrate.text = "成功率 " + success_rate [int.Parse (food_dates[now_choice_recipe][6])].ToString ()+ "%";
	}

	/// <summary>
	/// Opens the detail panel for a recipe id given as text and stores it in now_choice_recipe,
	/// which the development, cooking and seal methods read.
	/// </summary>
	void recipe_check(string reci){
		SoundManager.Instance.PlaySE (0);
		int recipe_num = int.Parse (reci);
		now_choice_recipe = recipe_num;
		enf_panel.SetActive (true);
		suc_img.fillAmount = 0f;
		fail_img.fillAmount = 0f;
		enf_panel.transform.Find ("Title").gameObject.GetComponent<Text> ().text = food_dates [recipe_num] [1];
		enf_panel.transform.Find ("Title/Itemimg").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + reci);
		enf_panel.transform.Find ("Technique").gameObject.GetComponent<Text> ().text = "調理技術：" + food_dates [recipe_num] [7];
		material_set ( recipe_num );
		enf_panel.transform.Find ("Body").gameObject.GetComponent<Text> ().text = food_dates [recipe_num] [3];
		// An empty or "0" column 19 shows only column 17.
		if(food_dates [recipe_num] [19] == ""){
			enf_panel.transform.Find ("Result").gameObject.GetComponent<Text> ().text = food_dates [recipe_num] [17];
		} else if (food_dates [recipe_num] [19] == "0") {
			enf_panel.transform.Find ("Result").gameObject.GetComponent<Text> ().text = food_dates [recipe_num] [17];
		} else {
			enf_panel.transform.Find ("Result").gameObject.GetComponent<Text> ().text = food_dates [recipe_num] [17] +"[" + food_dates [recipe_num] [19] + "]";
		}

		// A can_recipe of 0 means not yet developed. In that case the rate and stars are shown,
		// along with either the seal button (seald_recipe 1, with column 22 replacing the rate
		// text) or the development button. A developed recipe offers only cooking and shows the
		// held count.
		if(game_manager.can_recipe[recipe_num] == 0){
		int[] success_rate = new int[]{
			0,
			100,
			90,
			80,
			70,
			60,
			50,
			40,
			35,
			30,
			25,
		};

			enf_panel_successrate.text = "成功率 " + success_rate [int.Parse (food_dates[recipe_num][6])].ToString ()+ "%";

		string success_rate_key = "";
		for (int i = 1; i <= int.Parse (food_dates[recipe_num][6]); i++) {
			success_rate_key = success_rate_key + "★";
		}
			enf_panel_star.text = "難易度 " + success_rate_key;

			if (game_manager.seald_recipe [recipe_num] == 1) {
				decision_button.SetActive (false);
				cooking_button.SetActive (false);
				seald_button.SetActive (true);
				enf_panel_successrate.text = food_dates [recipe_num] [22];
			} else {
				decision_button.SetActive (true);
				cooking_button.SetActive (false);
				seald_button.SetActive (false);
			}
		} else {
			decision_button.SetActive (false);
			cooking_button.SetActive (true);
			seald_button.SetActive (false);
			enf_panel_successrate.text = "所持数:" + game_manager.have_foods [now_choice_recipe].ToString () + "個";
			enf_panel_star.text = "開発済み";
		}

	}

	/// <summary>
	/// Starts developing the chosen recipe when no run is active and the materials are enough.
	/// </summary>
	void enforcement_it(){
		if (can_next == true) {
			int choice_re = now_choice_recipe;
			if (material_sufficient (choice_re)) {
				SoundManager.Instance.PlaySE (0);
				decision_button.SetActive (false);
				progress.SetActive (true);
				int[] success_rate = new int[]{
					0,
					100,
					90,
					80,
					70,
					60,
					50,
					40,
					35,
					30,
					25,
				};
				dev_now = true;
				can_next = false;
				suc_img.fillAmount = 0f;
				fail_img.fillAmount = 0f;
				// Experience is added before the roll, so it is gained on failure too.
				calculation_cook_exp (choice_re);
				text_manager.SendMessage ("message_pop", food_dates [choice_re] [1] + "のレシピを開発します。");
				// Range(1, 101) returns 1 to 100, so at difficulty 3 (80%) rolls of 1 to 80
				// succeed, 80 out of 100.
				if (UnityEngine.Random.Range (1, 101) <= success_rate [int.Parse (food_dates [choice_re] [6])]) {
					game_manager.can_recipe [choice_re] = 1;
					dev_type = 1;
					game_manager.have_foods [choice_re]++;
					if (game_manager.have_foods [choice_re] > game_manager.game_state[3]) {
						game_manager.have_foods [choice_re] = game_manager.game_state[3];
					}
				} else {
					dev_type = 2;
				}
				// Materials are used up on both outcomes. material_set runs afterwards, so the
				// panel shows the reduced stock.
				material_cut_buck (choice_re);
				material_set (choice_re);
			} else {
				SoundManager.Instance.PlaySE (35);
				text_manager.SendMessage ("message_pop", "素材が足りません。");
			}
		}
	}

	/// <summary>
	/// Grants the food, the experience and the material cost all at once. Update only runs the
	/// 1.5-second bar and the completion message.
	/// </summary>
	void cooking_it(){
		int choice_re = now_choice_recipe;
		if (material_sufficient (choice_re)) {
			SoundManager.Instance.PlaySE (0);
			can_next = false;
			cooking_now = true;
			cooking_button.SetActive (false);
			progress.SetActive (true);
			text_manager.SendMessage ("message_pop", food_dates [choice_re] [1] + "を作ります。");
			calculation_cook_exp (choice_re);
			game_manager.have_foods [choice_re]++;
			if (game_manager.have_foods [choice_re] > game_manager.game_state[3]) {
				game_manager.have_foods [choice_re] = game_manager.game_state[3];
			}
			material_cut_buck (choice_re);
			material_set (choice_re);
			this.quest_manager.SendMessage ("alert_clear_check");
		} else {
			SoundManager.Instance.PlaySE (35);
			text_manager.SendMessage ("message_pop", "素材が足りません。");
		}
	}

	void close_enf_panel(){
		SoundManager.Instance.PlaySE (0);
		enf_panel.SetActive (false);
	}

	/// <summary>
	/// Started by name from Update. One second after the result message it hides the panel and
	/// allows the next development.
	/// </summary>
	private IEnumerator single_word_panel_close()
	{
		yield return new WaitForSeconds (1f);
		single_word_panel.SetActive (false);
		can_next = true;
		suc_img.fillAmount = 0f;
		fail_img.fillAmount = 0f;
	}

	/// <summary>
	/// acting is either "workerId.technique" or a bare technique number. With a dot, game_state[4]
	/// equal to 3 forces technique 4; for example "2.1" sets worker 2 and technique 1, or technique
	/// 4 when game_state[4] is 3.
	/// </summary>
	void recipe_plus (string acting){
		string teck = "1";
		if (acting.Contains (".")) {
			string[] key = acting.Split (new [] { '.' });
			teck = key [1];
			if (game_manager.game_state [4] == 3) {
				teck = "4";
			}
			now_worker_id = key [0];
		} else {
			teck = acting;
		}
		// Destroys entries tagged "recipe", the same tag put_food_recipe clears.
		GameObject[] goTag = GameObject.FindGameObjectsWithTag ("recipe");
		foreach (GameObject childObject in goTag) {
			GameObject.Destroy (childObject.gameObject);
		}
		List<List<string>> canrecipe = new List<List<string>> ();
		List<List<string>> sortrecipe = new List<List<string>> ();
		int i = 0;
		foreach (List<string> foods in food_dates) {
			// Keeps only developed recipes (can_recipe not 0) of this technique with id 67 or
			// lower. i is the row position, used as the food id.
			if (foods [8] == teck && int.Parse (foods [0]) <= 67 && game_manager.can_recipe [i] != 0) {
				canrecipe.Add (foods);
			}
			i++;
		}
		i = 0;
		// Same insertion sort by difficulty as put_food_recipe.
		foreach (List<string> candata in canrecipe) {
			int k = 99;
			if (i == 0) {
				sortrecipe.Add (candata);
			} else {
				int l = 0;
				foreach (List<string> sortreci in sortrecipe) {
					if (int.Parse (candata [6]) <= int.Parse (sortreci [6]) && k == 99) {
						k = l;
					}
					l++;
				}
				if (k == 99) {
					sortrecipe.Add (candata);
				} else {
					sortrecipe.Insert (k, candata);
				}
			}
			i++;
		}
		if (sortrecipe.Count > 0) {
			foreach (List<string> sortdata in sortrecipe) {
				var recipe = Instantiate (worker_recipe_agree);

				// Named "workerId.foodId", the form worker_recipe_add splits apart.
				recipe.name = now_worker_id + "." + sortdata [0];
				recipe.transform.SetParent (worker_recipe_content.transform, false);
				recipe.transform.Find ("Name").gameObject.GetComponent<Text> ().text = sortdata [1];
				recipe.transform.Find ("Itemimg").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + sortdata [0]);
				recipe.transform.Find ("Material1").gameObject.GetComponent<Text> ().text = sortdata [9] + " /" + game_manager.have_foods [int.Parse (sortdata [10])];
				recipe.transform.Find ("Material1/Image").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + sortdata [10]);
				recipe.transform.Find ("Material2").gameObject.GetComponent<Text> ().text = sortdata [11] + " /" + game_manager.have_foods [int.Parse (sortdata [12])];
				recipe.transform.Find ("Material2/Image").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + sortdata [12]);
				// An empty slot shows blank text and the images/makin sprite instead of being
				// hidden.
				if (sortdata [13] == "") {
					recipe.transform.Find ("Material3").gameObject.GetComponent<Text> ().text = "";
					recipe.transform.Find ("Material3/Image").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("images/makin");
				} else {
					recipe.transform.Find ("Material3").gameObject.GetComponent<Text> ().text = sortdata [13] + " /" + game_manager.have_foods [int.Parse (sortdata [14])];
					recipe.transform.Find ("Material3/Image").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + sortdata [14]);
				}
				if (sortdata [15] == "") {
					recipe.transform.Find ("Material4").gameObject.GetComponent<Text> ().text = "";
					recipe.transform.Find ("Material4/Image").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("images/makin");
				} else {
					recipe.transform.Find ("Material4").gameObject.GetComponent<Text> ().text = sortdata [15] + " /" + game_manager.have_foods [int.Parse (sortdata [16])];
					recipe.transform.Find ("Material4/Image").gameObject.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("foods/" + sortdata [16]);
				}
				string success_rate_key = "";
				for (int p = 1; p <= int.Parse (sortdata [6]); p++) {
					success_rate_key = success_rate_key + "★";
				}
				recipe.transform.Find ("Star").gameObject.GetComponent<Text> ().text = "難易度 " + success_rate_key;
			}
		}
	}

	/// <summary>
	/// acting is "workerId.foodId". Column 6 is added to it, so "2.15" becomes "2.15.3" for a
	/// difficulty-3 recipe, and the result goes to recipe_agree_add once the materials are taken.
	/// </summary>
	void worker_recipe_add(string acting){
		string[] key = acting.Split (new [] { '.' });
		int recipe_num = int.Parse(key [1]);
		string forOperation = acting + "." + food_dates [recipe_num][6];
		if (material_sufficient (recipe_num)) {
			//所持素材の消費

			int sozai1 = int.Parse (food_dates [recipe_num] [10]);
			game_manager.have_foods [sozai1]--;

			int sozai2 = int.Parse (food_dates [recipe_num] [12]);
			game_manager.have_foods [sozai2]--;

			// Here the optional slots are tested by their id cells, 14 and 16.
			if (food_dates [recipe_num] [14] != "") {
				int sozai3 = int.Parse (food_dates [recipe_num] [14]);
				game_manager.have_foods [sozai3]--;
			}

			if (food_dates [recipe_num] [16] != "") {
				int sozai4 = int.Parse (food_dates [recipe_num] [16]);
				game_manager.have_foods [sozai4]--;
			}
			// OperationManager is looked up by name in the scene, not through the
			// operation_manager field.
			GameObject operation = GameObject.Find ("OperationManager");
			operation.SendMessage("recipe_agree_add", forOperation );
		} else {
			SoundManager.Instance.PlaySE (35);
			text_manager.SendMessage ("message_pop", "素材が足りません。");
		}

	}


}
