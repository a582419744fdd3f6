/*
 * Runs the rest-area screen between dungeon trips: hiring and dismissing up to two companions,
 * viewing party status and gear, choosing a floor and departing, cooking-technique views and a
 * settings page. Start loads save data and two CSV tables (floors and skills) before any panel is
 * filled. All party, stamina, gold and collection state is read from and written to the static
 * game_manager. Panels toggle through the now_panel string, so opening the panel that is already
 * open closes it. Other managers are driven by SendMessage; equipment details go out to
 * equip_manager by id, and return_rest_equip_date renders an equipment row it is handed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Most methods here have no caller inside the class and are reached by name through Unity
/// messaging, as with the open_rest_equip_panel calls bound to the equip buttons, so renaming one
/// cuts off whatever sends that name.
/// </summary>
public class rest_manager : MonoBehaviour {

		/// <summary>
		/// These manager objects are used here only as SendMessage targets; the game data this
		/// class reads comes from static game_manager fields instead.
		/// </summary>
		public GameObject game_manager_object;
	public GameObject text_manager;
	public GameObject item_manager;
	public GameObject guide_manager;
	public GameObject operation_manager;
	public GameObject data_manager;
	public GameObject depature_panel;


    /// <summary>
    /// Receives banner_change and then close_banner2 at the end of Start.
    /// </summary>
    [SerializeField] private GameObject ad_mgr;
	/// <summary>
	/// Shown by data_clear_agree_check and hidden by close_agree_data_clear; nothing in this class
	/// acts on the agreement itself.
	/// </summary>
	[SerializeField] private GameObject data_clear_agree;		
	//出発パネル
	[SerializeField] private Text depature_stamina;						//出発パネル・スタミナテキスト

	//雇用パネル
	public GameObject employ_panel;										//雇用パネル
		[SerializeField] private Text employ_panel_name;					//雇用パネル・名前テキスト
		[SerializeField] private Image employ_panel_img;					//雇用パネル・絵
		[SerializeField] private Text employ_panel_status1;					//雇用パネル・ステータス
		[SerializeField] private Text employ_panel_status2;
		[SerializeField] private Image employ_panel_weapon;					//雇用パネル・武器
		[SerializeField] private Image employ_panel_armor;					//雇用パネル・防具
		[SerializeField] private Image employ_panel_acc;					//雇用パネル・アクセサリ
		[SerializeField] private Button employ_panel_equip1;				//雇用パネル・装備ボタン
		[SerializeField] private Button employ_panel_equip2;				//雇用パネル・装備ボタン
		[SerializeField] private Button employ_panel_equip3;				//雇用パネル・装備ボタン
		[SerializeField] private Text employ_panel_skill1;					//雇用パネル・スキル
		[SerializeField] private Text employ_panel_skill1_body;			//雇用パネル・スキルの効果
		[SerializeField] private Text employ_panel_skill2;
		[SerializeField] private Text employ_panel_skill2_body;
		[SerializeField] private Text employ_panel_price;					//雇用パネル・いくら
		/// <summary>
		/// Hidden by hide_emp_button whenever the candidate on show already fills a party slot, so
		/// the same companion cannot be hired into both slots.
		/// </summary>
		[SerializeField] private GameObject employ_panel_empbutton;			//雇用パネル・雇用ボタン

	//プレイヤーパネル
	public GameObject player_panel;							//プレイヤーパネル							
		[SerializeField] private Text player_panel_lv;						//プレイヤーパネル・レベルテキスト
		[SerializeField] private Text player_panel_hp;						//プレイヤーパネル・HPテキスト
		[SerializeField] private Text player_panel_sp;						//プレイヤーパネル・SPテキスト

	//バディ1パネル
	public GameObject buddy1_panel;										//バディ1パネル
		[SerializeField] private Text buddy1_panel_name;					//バディ1パネル・名前テキスト
		[SerializeField] private Image buddy1_panel_img;					//バディ1パネル・絵
		[SerializeField] private Text buddy1_panel_lv;						//バディ1パネル・Lvテキスト
		[SerializeField] private Text buddy1_panel_hp;						//バディ1パネル・HPテキスト
		[SerializeField] private Text buddy1_panel_sp;						//バディ1パネル・SPテキスト
	//バディ2パネル
	public GameObject buddy2_panel;				//バディ2パネル
		[SerializeField] private Text buddy2_panel_name;					//バディ2パネル・名前テキスト
		[SerializeField] private Image buddy2_panel_img;					//バディ2パネル・絵
		[SerializeField] private Text buddy2_panel_lv;						//バディ2パネル・Lvテキスト
		[SerializeField] private Text buddy2_panel_hp;						//バディ2パネル・HPテキスト
		[SerializeField] private Text buddy2_panel_sp;						//バディ2パネル・SPテキスト
		
	//ステータスパネル
	public GameObject status_panel;				//ステータスパネル
		[SerializeField] private Text status_panel_name;					//ステータスパネル・名前テキスト
		[SerializeField] private Image status_panel_img;					//ステータスパネル・絵
		[SerializeField] private Text status_panel_status1;					//ステータスパネル・ステータス
		[SerializeField] private Text status_panel_status2;
		[SerializeField] private Image status_panel_weapon;					//ステータスパネル・武器
		[SerializeField] private Image status_panel_armor;					//ステータスパネル・防具
		[SerializeField] private Image status_panel_acc;					//ステータスパネル・アクセサリ
		[SerializeField] private Button status_panel_equip1;				//ステータスパネル・装備ボタン
		[SerializeField] private Button status_panel_equip2;				//ステータスパネル・装備ボタン
		[SerializeField] private Button status_panel_equip3;				//ステータスパネル・装備ボタン
		[SerializeField] private Text status_panel_skill1;					//ステータスパネル・スキル
		[SerializeField] private Text status_panel_skill1_body;				//ステータスパネル・スキルの効果
		[SerializeField] private Text status_panel_skill2;					//ステータスパネル・スキル
		[SerializeField] private Text status_panel_skill2_body;				//ステータスパネル・スキルの効果
		[SerializeField] private Text status_panel_friendship;				//ステータスパネル・親密度
		/// <summary>
		/// Hidden when the player (id 8) is shown, so the button only appears for a hired
		/// companion.
		/// </summary>
		[SerializeField] private GameObject status_panel_empbutton;			//ステータスパネル・雇用ボタン
		/// <summary>
		/// Turned on by dep_command_change and off by rest_command_change, so it is up while the
		/// departure command set is showing.
		/// </summary>
		[SerializeField] private GameObject block_panel;					//ステータスなどを開いた時に後ろをブロックするパネル

	//調理パネル
	public GameObject cook_panel;					//調理パネル
		[SerializeField] private Text cook_panel_title;						//調理パネル・タイトル
		[SerializeField] private Text cook_panel_exp;
	//冒険準備・食事パネル
	public GameObject rest_command;
		[SerializeField] private GameObject main_quest_alert;				//要求アラート
		[SerializeField] private GameObject friend_quest_alert;
		/// <summary>
		/// Cloned once per reachable floor by dep_panel_set, which removes the previous clones by
		/// looking up the tag "stratums"; the prefab has to carry that tag or old buttons pile up
		/// on each refresh.
		/// </summary>
		[SerializeField] private RectTransform stratum_pre;					//出発パネルの階層選択肢のプレハブ
		[SerializeField] private GameObject stratum_content;				//階層選択を入れるトランスフォーム
	//出発中パネル
	public GameObject dep_command;
		/// <summary>
		/// Shown for hiring, dismissing and departing; can_next stays false until
		/// single_word_panel_close runs a second later.
		/// </summary>
		[SerializeField] private GameObject single_word_panel;				//おばちゃんが一言いうパネル
		[SerializeField] private GameObject single_word_manager;			//良く使うメッセージをもうメッセージマネージャー入れ
		[SerializeField] private GameObject setting_panel;					//設定パネル
		[SerializeField] private GameObject cook_enf_panel;					//要求状態パネル
		[SerializeField] private GameObject opration_panel;					//料理リストパネル
		[SerializeField] private GameObject worker_panel;					//給仕状態パネル
	[SerializeField] private GameObject worker_enf_panel;					//手伝い状態パネル
	[SerializeField] private GameObject have_food_panel;
	[SerializeField] private GameObject have_food_detail_panel;				
																
	[SerializeField] private GameObject equip_manager;					//装備に関する情報が入ったマネージャー
	[SerializeField] private GameObject rest_equip_panel;					//休憩所装備パネル
		[SerializeField] private Text rest_equip_panel_name;				//休憩所装備パネル・シートテキスト
		[SerializeField] private Text rest_equip_panel_bls;					//休憩所装備パネル・祝福テキスト
		[SerializeField] private Text rest_equip_panel_body;				//休憩所装備パネル・効果テキスト
		[SerializeField] private Text rest_equip_panel_type;				//休憩所装備パネル・種類テキスト
		[SerializeField] private Text rest_equip_panel_status;				//休憩所装備パネル・ステータス
		[SerializeField] private Image rest_equip_panel_img;				//休憩所装備パネル・画像
		/// <summary>
		/// Enabled only for blessing 1 or 2, where it shows bls_img or curse_img.
		/// </summary>
		[SerializeField] private Image rest_equip_panel_blsimg;				//休憩所装備パネル・ドーピング画像

	//メモリ表示
	[SerializeField] private Text memory_text1;
	[SerializeField] private Text memory_text2;
	/// <summary>
	/// Activated in Start only when game_manager.master_mode is set; the two memory texts above are
	/// then refreshed every frame by Update.
	/// </summary>
	[SerializeField] private GameObject debugset;

	[SerializeField] private Text setting_sound;						//設定パネル・サウンドテキスト
	[SerializeField] private Text setting_speed;
	[SerializeField] private Text setting_equips;
	[SerializeField] private Text setting_recipies;
	[SerializeField] private Text setting_materials;
	[SerializeField] private Text setting_friends;

	//ゲームの外に出すための一応持っとく変数
	int now_character_choice;

	//休憩所装備部分
	string[] rest_skill_csv_dates;
	/// <summary>
	/// One string list per CSV line, indexed directly by floor number: floor n reads row n, so row
	/// 0 is never a selectable floor. Column 5 holds '.'-separated monster image names and column
	/// 11 '.'-separated food image names.
	/// </summary>
	List<List<string>> dungeon_dates = new List<List<string>>();//ダンジョンのデータ
		/// <summary>
		/// Floor picked on the departure panel; the step methods keep it at least 1 and at most the
		/// limit worked out in next_now_depth_choice.
		/// </summary>
		int now_depth_choice = 1;
		/// <summary>
		/// Technique number 1 to 4 for the cook panel arrows; it indexes tecks_text and is sent to
		/// item_manager as a string.
		/// </summary>
		int now_tech_choice = 1;


		/// <summary>
		/// Which party entry the status panel shows: "player", or "0" / "1", which status_panel_set
		/// parses as an index into game_manager.members.
		/// </summary>
		string now_member_choice = "player";
		/// <summary>
		/// Rows are indexed directly by skill id, taken from columns 14 and 15 of a buddys row;
		/// column 1 is the skill name and column 2 its effect text.
		/// </summary>
		List<List<string>> skill_dates = new List<List<string>>();//スキルデータを入れておく

		/// <summary>
		/// Goes false while a one-line message is up and back to true one second later; employ_him
		/// and dismissal_buddy do nothing while it is false, so a second tap cannot act on a party
		/// that is mid-change.
		/// </summary>
		bool can_next = true;

		/// <summary>
		/// Holds one of "setting", "dep_panel", "emp_panel", "status_panel", "have_food_panel",
		/// "cook_panel" or empty; each open method compares against its own value to choose between
		/// opening and closing.
		/// </summary>
		public string now_panel =string.Empty;					// 現在開いているパネルを表示

//データ用の配列
		int[] emp_prices = {0,100,500,1000,2000,3000,4000,0};
		/// <summary>
		/// Entry 0 is empty so technique numbers 1 to 4 index the array directly.
		/// </summary>
		string[] tecks_text = {string.Empty,"調味","蒸す","焼く","煮る"};
		/// <summary>
		/// EXP target shown for a cooking level, indexed by that level: level 3 shows "/50". Level
		/// 10 is printed as FULL and never reads the array, which covers levels 0 to 9.
		/// </summary>
		int[] recipe_exp = {0,5,20,50,100,160,230,350,550,700};
		/// <summary>
		/// Label by blessing value 0, 1 or 2.
		/// </summary>
		string[] bls_arr = {"[ノーマル]","[祝福]","[呪い]"};
		/// <summary>
		/// Label by the type number in column 2 of an equipment row; 1 to 5 are weapons, 6 and 7
		/// armour and 8 accessory, with 0 a heading.
		/// </summary>
		string[] equip_type = {"装備種類", "武器：剣", "武器：短剣", "武器：槍", "武器：杖","武器：拳", "防具：軽鎧", "防具：重鎧","アクセサリー"};
		/// <summary>
		/// Set once departure starts and never cleared in this class, so further taps on the depart
		/// button do nothing while the scene fades out.
		/// </summary>
		bool go_to_now;
		/// <summary>
		/// Nothing in this class assigns it, so at its default of 0 the equipment panel shows the
		/// normal label, no badge and a base multiplier of 1.0.
		/// </summary>
		int blessing;
		/// <summary>
		/// Row of game_manager.buddys whose aptitudes (columns 24 and 25) the equipment panel
		/// checks; set to the hire candidate, to 8 for the player or to a party member, and to 0
		/// when the status panel closes.
		/// </summary>
		int select_chara_id;

		public Sprite bls_img;
		public Sprite curse_img;


	/// <summary>
	/// Save data and equipment data are requested first; SendMessage runs the receiver immediately,
	/// so later reads of game_manager see the loaded values. The two CSV tables are parsed next,
	/// then the other managers are initialised and the player panel is filled.
	/// </summary>
	void Start () {

//　スタート時の設定
		data_manager.SendMessage("save_data_set");
		equip_manager.SendMessage("first_equip_data");
//主人公の現在選択されているキャラを変更する

			foreach(int member in game_manager.member_slect){
				// Keeps the smallest entry of member_slect that is not 999 and not above the
				// current choice; since the choice starts at 0, only an entry of 0 or less can
				// pass, e.g. {0,1,999} leaves it at 0.
				if(now_character_choice >= member ){
					if(member != 999){
						now_character_choice = member;
					}
				}

			}
		//csvファイルから値を取ってくる
		
		TextAsset csvFile_dungeon = Resources.Load("rest_dungeon") as TextAsset; // csvファイルを格納
		// Without the asset dungeon_dates stays empty, and dep_panel_set then fails when it looks
		// up a floor row.
		if (csvFile_dungeon != null) {
			//ダンジョンの深さクリア条件
			string csvText_dungeons = csvFile_dungeon.text.Replace("\r\n", "\r").Replace("\n", "\r");
			// Line endings are first folded to '\r', then trimmed and split, so "a,b\r\nc,d\n"
			// gives rows [a,b] and [c,d] with no empty trailing row.
			csvText_dungeons = csvText_dungeons.Trim('\r');
			string[] csvLines_dungeons = csvText_dungeons.Split('\r');
			
			foreach (string date in csvLines_dungeons) {
				// A plain comma split with no quote handling: a field containing a comma becomes
				// two columns and shifts every later index.
				string[] dateLine = date.Split(',');
				//csvファイルの内容をListに
				List<string> dateList = new List<string>(dateLine);
				dungeon_dates.Add(dateList);
			};
			



			
		};

		get_skilldates();//スキルデータを取ってくる

		game_manager_object.SendMessage("first_date_get");
		operation_manager.SendMessage("first_operation_get");//料理人達の店ボーナスを取得してくる
		adventure_move_panel_set();//探索準備画面のパネルの更新
		guide_manager.SendMessage("first_guide_get");	
		// master_mode also drives the memory readout in Update.
		if(game_manager.master_mode == true){
			debugset.SetActive(true);
		}

		// Runs after save_data_set, which the flags it reads come from.
		check_new_material();//素材に新しいのが居るか確認

		ad_mgr.SendMessage("banner_change");
        ad_mgr.SendMessage("close_banner2");
        // Cleared on every entry to this screen.
        game_manager.recipe_battle_now = false;
        }
		void Update () {
			// Each frame shows the managed heap size without forcing a collection, and Unity's
			// used heap in MB (1048576 bytes each) against total system memory.
			if(game_manager.master_mode == true){
			memory_text1.text = ((int)System.GC.GetTotalMemory(false)).ToString ();
				memory_text2.text = (UnityEngine.Profiler.usedHeapSize / 1048576)+" / "+SystemInfo.systemMemorySize + " MB";
		}
					}


		void data_clear_agree_check(){
		SoundManager.Instance.PlaySE(0);//効果音
		data_clear_agree.SetActive (true);
		}
	void close_agree_data_clear(){//データクリア・確認
		SoundManager.Instance.PlaySE(0);//効果音

		data_clear_agree.SetActive (false);
		}




	/// <summary>
	/// Food ids from 68 upward map one to one onto collect_mat from 0: have_foods[70] &gt; 0 sets
	/// collect_mat[2]. Flags are only ever raised, never cleared, and foods below 68 are ignored.
	/// </summary>
	void check_new_material(){


		int food_id = 0;int mat_id=0;
		foreach(int have in game_manager.have_foods){
			if(food_id >= 68){
				if(have>0){
					game_manager.collect_mat[mat_id] = 1;
				}
				mat_id++;
			}
			food_id++;
		}
	}

		void sound_change(){
			SoundManager.Instance.PlaySE(0);
		// Flips the mute flag and writes the label for the new state.
		if(game_manager.sound_mute == true){
				game_manager.sound_mute = false;
				setting_sound.text = "SOUND : ON";
		}else 	{
				game_manager.sound_mute = true;
				setting_sound.text = "SOUND : OFF";
		}


	}

	void battle_speed_change(){
		SoundManager.Instance.PlaySE(0);
		// Cycles 0 NORMAL, 1 FAST, 2 SLOW and back to 0; any other value is left unchanged and the
		// label is not rewritten.
		if(game_manager.setteing_speed == 0){
			game_manager.setteing_speed = 1;
			setting_speed.text = "BATTLE SPEED : FAST";
		}else if(game_manager.setteing_speed == 1){
			setting_speed.text = "BATTLE SPEED : SLOW";
			game_manager.setteing_speed = 2;
		}else if(game_manager.setteing_speed == 2){
			setting_speed.text = "BATTLE SPEED : NORMAL";
			game_manager.setteing_speed = 0;
		}
	}

	void open_setting_panel(){//設定パネルを開く
		now_panel = "setting";
		setting_panel.SetActive (true);
		// Labels are rebuilt from game_manager on every open, so changes made elsewhere show up
		// here.
		if(game_manager.sound_mute == true){
			setting_sound.text = "SOUND : OFF";
		}else {setting_sound.text = "SOUND : ON";}

		if(game_manager.setteing_speed == 1){
			setting_speed.text = "BATTLE SPEED : FAST";
		}else if(game_manager.setteing_speed == 2){
			setting_speed.text = "BATTLE SPEED : SLOW"; 
		}else if(game_manager.setteing_speed == 0){
			setting_speed.text = "BATTLE SPEED : NORMAL"; 
		}

		// Each collection line counts entries of 1 or more against the array length, e.g.
		// can_recipe {1,0,2} reads 2/3.
		int count = 0;
		int collected = 0;
		foreach(int flag in game_manager.can_recipe){
			if(flag >= 1){
				collected +=1;
			}
			count+=1;
		}
		setting_recipies.text = "レシピコレクション : "+collected.ToString()+"/"+count.ToString();

		 count = 0;
		 collected = 0;
		foreach(int flag in game_manager.collect_mat){
			if(flag >= 1){
				collected +=1;
			}
			count+=1;
		}
		setting_materials.text = "素材コレクション : "+collected.ToString()+"/"+count.ToString();

		count = 0;
		collected = 0;
		foreach(int flag in game_manager.collect_eq){
			if(flag >= 1){
				collected +=1;
			}
			count+=1;
		}
		setting_equips.text = "装備コレクション : "+collected.ToString()+"/"+count.ToString();

		count = 0;
		collected = 0;
		// Entries below 999 are counted; 999 marks an empty entry here as in the party slots.
		foreach(int member in game_manager.member_slect){	
			if(member < 999){
				collected +=1;
			}
			count+=1;
		}
		setting_friends.text = "仲間の数 : "+collected.ToString()+"/"+count.ToString();
	}
	
	void close_setting_panel(){//設定パネルを閉じる
		now_panel = string.Empty;
		setting_panel.SetActive (false);
	}


	/// <summary>
	/// Releases unused assets and then forces a garbage collection; no method in this class calls
	/// it.
	/// </summary>
	void send_gc(){
		Resources.UnloadUnusedAssets();
		System.GC.Collect ();
		
	}

		void adventure_move_panel_set(){//探索準備画面での左下のパネル情報を更新するためのもの
				// The player's stats come from game_manager.player at indexes 1, 4 and 8; the
				// buddy panels read the same indexes from buddys rows, while the employ and status
				// panels use 9 and 13 for HP and SP.
				player_panel_lv.text 	= "LV: "+game_manager.player[1].ToString();
				player_panel_hp.text 	= "HP: "+game_manager.player[4].ToString();
				player_panel_sp.text 	= "SP: "+game_manager.player[8].ToString();
			}
			void buddy1_panel_set(){
				// Reads party slot 0, so its callers run it only after checking or filling that
				// slot; buddy2_panel_set does the same for slot 1.
				buddy1_panel_lv.text 	= "LV: "+game_manager.buddys[game_manager.members[0]][1].ToString();
				buddy1_panel_hp.text 	= "HP: "+game_manager.buddys[game_manager.members[0]][4].ToString();
				buddy1_panel_sp.text 	= "SP: "+game_manager.buddys[game_manager.members[0]][8].ToString();
				// Party panels use sprite "Actors/<id>/1", while the employ and status panels use
				// "/99".
				buddy1_panel_img.sprite	= Resources.Load<Sprite>("Actors/"+game_manager.members[0].ToString()+"/1");//キャラクター画像の貼り付け
				buddy1_panel_name.text = game_manager.member_names[game_manager.members[0]];
			
			}
			void buddy2_panel_set(){
				buddy2_panel_lv.text 	= "LV: "+game_manager.buddys[game_manager.members[1]][1].ToString();
				buddy2_panel_hp.text 	= "HP: "+game_manager.buddys[game_manager.members[1]][4].ToString();
				buddy2_panel_sp.text 	= "SP: "+game_manager.buddys[game_manager.members[1]][8].ToString();
				buddy2_panel_img.sprite	= Resources.Load<Sprite>("Actors/"+game_manager.members[1].ToString()+"/1");//キャラクター画像の貼り付け
				buddy2_panel_name.text = game_manager.member_names[game_manager.members[1]];//名前も
			
			}

			IEnumerator single_word_panel_close(){
				// Started by name after each one-line message; re-enables can_next once a second
				// has passed, whatever the message was.
				yield return new WaitForSeconds(1f);
				can_next = true;
			}




			//出発パネルに関するとこ
		void go_to_dungeon(){
			// At least 6 in game_state[1] is required, yet 3 is taken only when the player's level
			// player[1] is 6 or more; below that level departure costs nothing. Example: 7 stamina
			// at level 6 leaves 4.
			if(game_manager.game_state[1] >= 6 ){
		if(go_to_now == false){
				go_to_now = true;
							if(game_manager.player[1] >= 6){
					game_manager.game_state[1] -= 3;
				}
				// The chosen floor and the stamina cost are written before data_save, and the save
				// runs before LoadLevel starts the 3-second fade to the "Main" scene.
				game_manager.now_depth = now_depth_choice;
				can_next = false;
				single_word_panel.SetActive (true);
				single_word_manager.SendMessage("receive_type","3");
				StartCoroutine("single_word_panel_close");
					data_manager.SendMessage("data_save");
				FadeManager.Instance.LoadLevel ("Main", 3f);
				// The first-game PlayerPrefs key is written only while game_state[0] is still 0.
				if(game_manager.game_state[0] == 0){
					PlayerPrefs.SetInt ("first_game",1);
					Debug.Log ("first_set");
				}
				Resources.UnloadUnusedAssets();
			}
			}else { 
				text_manager.SendMessage("message_pop", "スタミナが足りません。ダンジョンへ行くには6以上のスタミナが必要です。");
			}
		}
				void open_dep_panel(){
		// Same toggle pattern as the other panels; each open rebuilds the floor list.
		if(now_panel == "dep_panel"){
			close_dep_panel();
		}else 	{
				now_panel = "dep_panel";
				SoundManager.Instance.PlaySE(0);//効果音
				depature_panel.SetActive (true);
				dep_panel_set();
				}
		}
		void dep_panel_set(){//出発パネル
			// Old floor buttons are found by tag and destroyed before new ones are built; Destroy
			// takes effect at the end of the frame, so for this frame both sets sit under
			// stratum_content.
			GameObject[] old_stratums = GameObject.FindGameObjectsWithTag("stratums");
			foreach (GameObject child in old_stratums){
				Destroy(child.gameObject);
			}
					// One button per can_stratum entry above 0, named and labelled with that floor
					// number; only the button for now_depth_choice shows its "this_img" highlight.
					foreach(int stratum in 	game_manager.can_stratum){
						if(stratum > 0){
							RectTransform stratum_button;
							stratum_button = Instantiate(stratum_pre);
							stratum_button.name = stratum.ToString();
							stratum_button.SetParent(stratum_content.transform,false);
							var stratum_text = stratum_button.GetComponent<Text>();
							stratum_text.text = stratum.ToString()+"階";

							//タッチしている時の効果。現在のスクロールのパネルなのかを見る。
							if(stratum == now_depth_choice){
									stratum_button.transform.Find("this_img").gameObject.SetActive(true);

							}
						}
					}
			// Child "Dep" shows the chosen floor.
			depature_panel.transform.Find("Dep").gameObject.GetComponent<Text>().text = now_depth_choice.ToString()+"階";//数値選択パネルの数字を変更する


			string[] dungeon_monsters = dungeon_dates[now_depth_choice][5].Split ('.');
			// A list of exactly 3 monsters hides the fourth image and 4 or more shows it; with
			// fewer than 3 the fourth image keeps its previous state. Example: "a.b.c" hides
			// Image4.
			if(dungeon_monsters.Length == 3){
				depature_panel.transform.Find("Monsters/Image4").gameObject.SetActive(false);
			}else if(dungeon_monsters.Length >= 4){
				depature_panel.transform.Find("Monsters/Image4").gameObject.SetActive(true);
			}
		
			int monster_slot = 1;
			// The list is split a second time here; monster_slot counts from 1 so the names match the
			// child objects Image1..Image4.
			foreach(string monster_img in dungeon_dates[now_depth_choice][5].Split ('.')){
				// Names past the fourth are skipped.
				if(monster_slot <= 4){
					depature_panel.transform.Find("Monsters/Image"+monster_slot.ToString()).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("monsters/"+monster_img)	;//階層次第でイラストが変わる
				}
				monster_slot+=1;
			}	

			// Re-hides Image4 after the sprites are set for a three-name list.
			if(dungeon_monsters.Length == 3){
				depature_panel.transform.Find("Monsters/Image4").gameObject.SetActive(false);
			}
			
			string[] dungeon_items = dungeon_dates[now_depth_choice][11].Split ('.');
			
			// Items use column 11 with the same three-or-four rule, loading sprites from "foods/".
			if(dungeon_items.Length == 3){
				depature_panel.transform.Find("Items/Image4").gameObject.SetActive(false);
			}else if(dungeon_items.Length >= 4){
				depature_panel.transform.Find("Items/Image4").gameObject.SetActive(true);
			}
			
			int item_slot = 1;
			foreach(string item_img in dungeon_dates[now_depth_choice][11].Split ('.')){
				if(item_slot <= 4){
					depature_panel.transform.Find("Items/Image"+item_slot.ToString()).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("foods/"+item_img)	;//階層次第でイラストが変わる
				}
				item_slot +=1;
			}
			
			// Stamina is shown as current game_state[1] over game_state[2].
			depature_stamina.text = game_manager.game_state[1].ToString()+ " / "+game_manager.game_state[2].ToString() ;//階層選択のスタミナゲか
		}
		//雇用パネルに関わる処理
		void open_employ_panel(){
			// Opens only from game_state[0] of 2 upward; below that sound 35 plays with a refusal
			// message.
			if(now_panel == "emp_panel"){
				close_emp_panel();
			}else 	if (game_manager.game_state[0] >= 2){
				now_panel = "emp_panel";
				SoundManager.Instance.PlaySE(0);//効果音
				employ_panel.SetActive (true);
				employ_panel_set();

				// The hint appears when game_state[0] is 6 or more and the second party slot is
				// still empty.
				if(game_manager.game_state[0] >= 6 && game_manager.members[1] == 999){
				text_manager.SendMessage("message_pop", "仲間は2人まで雇用可能です。名前の左右の三角ボタンを押すと雇える冒険者を変更できます。");

				}
				}else {
			SoundManager.Instance.PlaySE(35);//効果音
				text_manager.SendMessage("message_pop", "仲間にできる冒険者が一人以上いないと雇用パネルは開けません。");
			}
		}
		void employ_panel_set(){//雇用パネルでの設定
			// Aligns select_chara_id with the candidate so the equipment panel checks this
			// character's aptitudes. buddys row layout used here: 1 LV, 9 HP, 13 SP, 10 ATK, 11
			// DF, 12 SPD, 14 and 15 skill ids, 16 weapon, 18 armour, 20 accessory (999 for none).
			select_chara_id = now_character_choice;
			employ_panel_name.text = game_manager.member_names[now_character_choice];//名前書き込み
			employ_panel_img.sprite = Resources.Load<Sprite>("Actors/"+now_character_choice.ToString()+"/99");//立ち絵設定

			string employ_panel_status_text1 = "LV:"+game_manager.buddys[now_character_choice][1].ToString() //ステータス１段目
					+ " HP:"+game_manager.buddys[now_character_choice][9].ToString()
					+ " SP:"+game_manager.buddys[now_character_choice][13].ToString();

			employ_panel_status1.text = employ_panel_status_text1;//書き込み

			string employ_panel_status_text2 = "ATK:"+game_manager.buddys[now_character_choice][10].ToString()//ステータス２段目
				+ " DF:"+game_manager.buddys[now_character_choice][11].ToString()
				+ " SPD:"+game_manager.buddys[now_character_choice][12].ToString();
		
				employ_panel_status2.text = employ_panel_status_text2;
			
						//装備書き込み
						hide_emp_button();//雇用ボタンの雇用不可能処理のやつ
						
						// Equip-button listeners are cleared before adding, so repeated refreshes
						// leave one handler each; these lambdas read now_character_choice when
						// clicked, not when bound.
						employ_panel_weapon.sprite = Resources.Load<Sprite>("equips/"+game_manager.buddys[now_character_choice][16].ToString());//装備画像
						//ボタンの処理
							employ_panel_equip1.onClick.RemoveAllListeners();
							employ_panel_equip1.onClick.AddListener(() => SendMessage("open_rest_equip_panel", game_manager.buddys[now_character_choice][16]));

				employ_panel_armor.sprite = Resources.Load<Sprite>("equips/"+game_manager.buddys[now_character_choice][18].ToString());//装備画像
					//ボタンの処理
						employ_panel_equip2.onClick.RemoveAllListeners();
						employ_panel_equip2.onClick.AddListener(() => SendMessage("open_rest_equip_panel", game_manager.buddys[now_character_choice][18]));

						// With no accessory the third button is hidden; its earlier listener stays
						// attached but cannot be clicked while hidden.
						if(game_manager.buddys[now_character_choice][20] == 999){//アクセサリ持ってなかったら
							employ_panel_equip3.gameObject.SetActive(false);
						}else {
							employ_panel_equip3.gameObject.SetActive(true);
							employ_panel_acc.sprite = Resources.Load<Sprite>("equips/"+game_manager.buddys[now_character_choice][20].ToString());//装備画像
						//ボタンの処理
							employ_panel_equip3.onClick.RemoveAllListeners();
							employ_panel_equip3.onClick.AddListener(() => SendMessage("open_rest_equip_panel", game_manager.buddys[now_character_choice][20]));
						}

			// Skill ids index skill_dates directly, so the skill CSV needs one row per id counting
			// from 0.
			employ_panel_skill1.text = skill_dates[game_manager.buddys[now_character_choice][14]][1];
			employ_panel_skill1_body.text = skill_dates[game_manager.buddys[now_character_choice][14]][2];
			employ_panel_skill2.text = skill_dates[game_manager.buddys[now_character_choice][15]][1];
			employ_panel_skill2_body.text = skill_dates[game_manager.buddys[now_character_choice][15]][2];

			// Price read from emp_prices by character id.
			employ_panel_price.text = "費用 "+emp_prices[now_character_choice].ToString()+"G";//雇用パネルの値段の部分

		}

		void hide_emp_button(){//雇用ボタンを隠すか
			// Hidden if the candidate is in either party slot, shown otherwise.
			if(game_manager.members[0] == now_character_choice ){
				employ_panel_empbutton.SetActive(false);
			}else if(game_manager.members[1] == now_character_choice ){
				employ_panel_empbutton.SetActive(false);
			}else {
				employ_panel_empbutton.SetActive(true);
			}
		}
		/// <summary>
		/// Hiring fills members[0] first and then members[1]; members[0] &lt;= 7 means the first
		/// slot holds a real companion and not the 999 empty marker. If both slots are full, nobody
		/// more is hired.
		/// </summary>
		void employ_him(){//雇用ボタンを押した時の処理
			// Fills slot 0 if empty, else slot 1 if free; gold is checked and deducted only for
			// the slot chosen. Example: 900 gold and a 1000 G candidate plays sound 35 and changes
			// nothing. With both slots full no message appears.
			if(can_next == true){
				if(game_manager.members[0] == 999){
					if(game_manager.golds >= emp_prices[now_character_choice]){
						game_manager.golds -= emp_prices[now_character_choice];
						SoundManager.Instance.PlaySE(0);
						game_manager.members[0] = now_character_choice;
						buddy1_panel.SetActive(true);
						buddy1_panel_set();
					// operation_manager is told of every successful hire through rest_info_set.
					operation_manager.SendMessage("rest_info_set");
							single_word_panel.SetActive (true);
			single_word_manager.SendMessage("employ_word",now_character_choice.ToString());
			StartCoroutine("single_word_panel_close");
				}else {
					SoundManager.Instance.PlaySE(35);
					text_manager.SendMessage("message_pop", "お金が足りません。");
				}
				}else if(game_manager.members[0] <= 7 && game_manager.members[1] == 999) {
					if(game_manager.golds >= emp_prices[now_character_choice]){
						game_manager.golds -= emp_prices[now_character_choice];
						SoundManager.Instance.PlaySE(0);
						game_manager.members[1] = now_character_choice;
						buddy2_panel.SetActive(true);
						buddy2_panel_set();
					operation_manager.SendMessage("rest_info_set");
							single_word_panel.SetActive (true);
			single_word_manager.SendMessage("employ_word",now_character_choice.ToString());
			StartCoroutine("single_word_panel_close");
				}else {
					SoundManager.Instance.PlaySE(35);
					text_manager.SendMessage("message_pop", "お金が足りません。");
				}	
				}

			// Rechecked after any attempt so a just-hired candidate loses the hire button.
			hide_emp_button();
			}
		}

		/// <summary>
		/// Also hides the equipment detail that the panel's buttons may have opened.
		/// </summary>
		void close_emp_panel(){
			now_panel = string.Empty;
			SoundManager.Instance.PlaySE(0);//効果音
			employ_panel.SetActive (false);
			rest_equip_panel.SetActive(false);

		}
		void next_now_chara_choice(){//次の人を選択　基本雇用パネル場
			SoundManager.Instance.PlaySE(0);//効果音
			// Moves forward only while the choice is below 8, stepping to the next entry if it is
			// not 999 and wrapping to 0 if it is; e.g. member_slect {0,1,2,999,...} at 2 goes to
			// 0. At 8 the choice stays put.
			if(now_character_choice < 8){
			if(game_manager.member_slect[now_character_choice+1] != 999 ){				//999じゃなかったら次を選択
				now_character_choice +=1;
			}else if(game_manager.member_slect[now_character_choice+1] == 999 ){				//次が999だったら最初を選択
				now_character_choice = 0;
			}
			}
			employ_panel_set();
		}
		void previous_now_chara_choice(){//前の人を選択　基本雇用パネル場
			SoundManager.Instance.PlaySE(0);//効果音

			// Stepping down does not check member_slect; only going below 0 wraps, to the highest
			// index from 7 down to 1 whose entry is not 999, or to 0 if none is.
			now_character_choice -=1;
			if(now_character_choice < 0 ){
				now_character_choice = 0;

				if(game_manager.member_slect[7] != 999 ){now_character_choice = 7;
				}else if(game_manager.member_slect[6] != 999 ){now_character_choice = 6;
				}else if(game_manager.member_slect[5] != 999 ){now_character_choice = 5;
				}else if(game_manager.member_slect[4] != 999 ){now_character_choice = 4;
				}else if(game_manager.member_slect[3] != 999 ){now_character_choice = 3;
				}else if(game_manager.member_slect[2] != 999 ){now_character_choice = 2;
				}else if(game_manager.member_slect[1] != 999 ){now_character_choice = 1;
				}			
			}
			employ_panel_set();
		}
		void update_now_depth_choice(string choice){//数値変更　出発パネル
			SoundManager.Instance.PlaySE(0);//効果音
			// choice must be a whole-number string; int.Parse throws on anything else.
			now_depth_choice = int.Parse(choice);
			dep_panel_set();
		}
		void next_now_depth_choice(){//次を選択　出発パネル
			SoundManager.Instance.PlaySE(0);//効果音
			// The upper limit is 1 plus the number of can_stratum entries above 1, e.g. {1,2,3,0}
			// allows floors up to 3.
			int can_max_depth = 1;
			foreach(int stratum in game_manager.can_stratum){
				if(stratum > 1){
				can_max_depth +=1;
				}
			}
			if(can_max_depth > now_depth_choice){
				now_depth_choice +=1;	
			}

			dep_panel_set();
		}
		void previous_now_depth_choice(){//前を選択　冒険準備場
			SoundManager.Instance.PlaySE(0);//効果音
			now_depth_choice -=1;
			// Floor 1 is the lowest choice.
			if(now_depth_choice <= 1){
				now_depth_choice = 1;
			
			}
			
			dep_panel_set();
		}

		void close_dep_panel(){
			now_panel = string.Empty;
			SoundManager.Instance.PlaySE(0);//効果音
			depature_panel.SetActive (false);

		}

			void open_status_panel(){//ステータスパネル
				if (now_panel == "status_panel") {
					close_status_panel();
				}else {
				now_panel = "status_panel";
				// Always opens on the player, whose row in buddys and member_names is 8.
				select_chara_id = 8;
				now_member_choice = "player";
		status_panel.SetActive (true);
				SoundManager.Instance.PlaySE(0);//効果音
				status_panel_set();
				}
			}
			void previous_now_status_choice(){
				SoundManager.Instance.PlaySE(0);//効果音
				// Backward order runs player, then slot 1 if filled or else slot 0, then slot 0,
				// then player.
				if(now_member_choice == "player" && game_manager.members[1] != 999){//主人公で二人目が存在した場合
				now_member_choice = "1";select_chara_id = game_manager.members[1];
				}else if(now_member_choice == "player" && game_manager.members[0] != 999){
					now_member_choice = "0";select_chara_id = game_manager.members[0];
				}else if(now_member_choice == "1" && game_manager.members[0] != 999){
					now_member_choice = "0";select_chara_id = game_manager.members[0];
				}else if(now_member_choice == "0"){
					now_member_choice = "player";select_chara_id = 8;
				}
				status_panel_set();
			}
			void next_now_status_choice(){
				SoundManager.Instance.PlaySE(0);//効果音
				// Forward order runs player, slot 0, slot 1, player; an empty slot sends the view
				// back to the player.
				if(now_member_choice == "player" && game_manager.members[0] != 999){
					now_member_choice = "0";select_chara_id = game_manager.members[0];
				}else if(now_member_choice == "0" && game_manager.members[1] != 999){
					now_member_choice = "1";select_chara_id = game_manager.members[1];
				}else if(now_member_choice == "1" || now_member_choice == "0"){
					now_member_choice = "player";select_chara_id = 8;
				}
				status_panel_set();
			}

			void status_panel_set(){//ステータスパネルセット
				// Resolves the shown id: 8 for the player, else the character id stored in the
				// indexed party slot.
				int choice = 8;
					if(now_member_choice == "player"){
						choice = 8;
					}else  {
						choice=game_manager.members[int.Parse(now_member_choice)] 	;
					
					}
				Debug.Log(choice);

				Debug.Log("buddy2 equip"+game_manager.buddys[2][16].ToString());

				status_panel_name.text = game_manager.member_names[choice];//名前書き込み
				// The player's portrait is loaded from "Actors/player/99" rather than by id 8.
				if(choice == 8){
				status_panel_img.sprite = Resources.Load<Sprite>("Actors/player/99");
				}else  {
					status_panel_img.sprite = Resources.Load<Sprite>("Actors/"+choice.ToString()+"/99");
					
				}
				
			string status_panel_status_text1 = "LV:"+game_manager.buddys[choice][1].ToString() //ステータス１段目
					+ " HP:"+game_manager.buddys[choice][9].ToString()
					+ " SP:"+game_manager.buddys[choice][13].ToString();

			status_panel_status1.text = status_panel_status_text1;//書き込み

			string status_panel_status_text2 = "ATK:"+game_manager.buddys[choice][10].ToString()//ステータス２段目
				+ " DF:"+game_manager.buddys[choice][11].ToString()
				+ " SPD:"+game_manager.buddys[choice][12].ToString();
						status_panel_status2.text = status_panel_status_text2;
			
						//装備書き込み

						status_panel_weapon.sprite = Resources.Load<Sprite>("equips/"+game_manager.buddys[choice][16]);//装備画像
						//ボタンの処理
							status_panel_equip1.onClick.RemoveAllListeners();
							// These lambdas capture the local choice, so each button keeps the id
							// of the character shown when it was bound.
							status_panel_equip1.onClick.AddListener(() => SendMessage("open_rest_equip_panel", game_manager.buddys[choice][16]));

				status_panel_armor.sprite = Resources.Load<Sprite>("equips/"+game_manager.buddys[choice][18].ToString());//装備画像
					//ボタンの処理
						status_panel_equip2.onClick.RemoveAllListeners();
						status_panel_equip2.onClick.AddListener(() => SendMessage("open_rest_equip_panel", game_manager.buddys[choice][18]));

						// Same accessory rule as the employ panel: 999 hides the button.
						if(game_manager.buddys[choice][20] == 999){//アクセサリ持ってなかったら
							status_panel_equip3.gameObject.SetActive(false);
						}else {
							status_panel_equip3.gameObject.SetActive(true);
							status_panel_acc.sprite = Resources.Load<Sprite>("equips/"+game_manager.buddys[choice][20].ToString());//装備画像
						//ボタンの処理
							status_panel_equip3.onClick.RemoveAllListeners();
							status_panel_equip3.onClick.AddListener(() => SendMessage("open_rest_equip_panel", game_manager.buddys[choice][20]));
						}

			status_panel_skill1.text = skill_dates[game_manager.buddys[choice][14]][1];
			status_panel_skill1_body.GetComponent<Text>().text = skill_dates[game_manager.buddys[choice][14]][2];
			status_panel_skill2.text = skill_dates[game_manager.buddys[choice][15]][1];
			status_panel_skill2_body.text = skill_dates[game_manager.buddys[choice][15]][2];
			// Friendship is column 26 of the buddys row and is left blank for the player.
			if(choice == 8){//主人公だったら親密度は表示しない
				status_panel_friendship.text = string.Empty;
			}else {
				status_panel_friendship.text = "親密度: "+game_manager.buddys[choice][26].ToString();
			}
			if(choice == 8){//主人公だったらボタンは見せない
				status_panel_empbutton.gameObject.SetActive(false);
			}else {
				status_panel_empbutton.gameObject.SetActive(true);
			}
			}
			void dismissal_buddy(){
				// The farewell message is sent before members change so it names the leaving
				// companion.
				if(can_next == true){
							SoundManager.Instance.PlaySE(0);//効果音
					// With now_member_choice "player" nothing beyond the sound happens.
					if(now_member_choice == "0"){

						single_word_panel.SetActive (true);
			single_word_manager.SendMessage("desmissal_word",game_manager.members[0].ToString());
			StartCoroutine("single_word_panel_close");

						// Dismissing slot 0 moves slot 1 forward, keeping the party packed from
						// slot 0; employ_him relies on this, since it fills slot 1 only when slot
						// 0 is taken.
						if(game_manager.members[1] != 999){
							game_manager.members[0] = game_manager.members[1];
							game_manager.members[1] = 999;
							buddy2_panel.SetActive(false);
							now_member_choice = "0";
							status_panel_set();
							buddy1_panel_set();
							//２人目が居た場合は２人目のステータスを持ってくるだけでいい。
						}else {
							buddy1_panel.SetActive(false);
							game_manager.members[0] = 999;
							//主人公だけにする
							now_member_choice = "player";
							status_panel_set();
						}
						
					}else if(now_member_choice == "1"){
						
						single_word_panel.SetActive (true);
			single_word_manager.SendMessage("desmissal_word",game_manager.members[1].ToString());
			StartCoroutine("single_word_panel_close");
						// Slot 1 is simply cleared and the view moves to slot 0, which is still
						// filled.
						game_manager.members[1] = 999;
						//1人目を見る
						buddy2_panel.SetActive(false);
						now_member_choice = "0";
						status_panel_set();
					}
				}
			}

		void close_status_panel(){
			now_panel = string.Empty;
			// Resets select_chara_id to 0 on close.
			select_chara_id = 0;
			SoundManager.Instance.PlaySE(0);//効果音
			status_panel.SetActive (false);
			rest_equip_panel.SetActive(false);

		}


		void have_food_panel_open(){//軒下　作る料理リストを見て
			if(now_panel == "have_food_panel"){
				close_food_panel();
			}else 	{
				now_panel = "have_food_panel";
			// operation_manager receives have_food_panel_open_set; this method itself activates no
			// panel and plays no sound.
			operation_manager.SendMessage("have_food_panel_open_set");//表示するメッセージやリストの内容を更新しておく
			
			}
		}
		void close_food_panel(){
			now_panel = string.Empty;
			SoundManager.Instance.PlaySE(0);//効果音
			have_food_panel.SetActive (false);
			have_food_detail_panel.SetActive (false);
		}

		void close_all_panel(string panel){//調理、給仕、その他全てをしまうためのもの
			// Each name hides every sub-panel except the one it names, e.g. "cook_panel" leaves
			// cook_panel as it is; "all_rest" hides all six, and an unknown name changes nothing.
			if(panel == "cook_panel"){//調理パネルが開いている状態から閉じる処理
				cook_enf_panel.SetActive (false);
				opration_panel.SetActive (false);
				worker_panel.SetActive (false);
				worker_enf_panel.SetActive (false);
				have_food_panel.SetActive (false);
			}else if(panel == "operation_panel"){//給仕状態から主人公フォーカスの時
				cook_panel.SetActive (false);
				cook_enf_panel.SetActive (false);
				worker_panel.SetActive (false);
				worker_enf_panel.SetActive (false);
				have_food_panel.SetActive (false);
			}else if(panel == "worker_panel"){ //給仕パネルを見ている状態で、調理パネルを開く
				cook_panel.SetActive (false);
				cook_enf_panel.SetActive (false);
				opration_panel.SetActive (false);
				worker_enf_panel.SetActive (false);			
				have_food_panel.SetActive (false);
			}else if(panel == "all_rest"){ //出発ボタンから戻ってきたとき
				cook_panel.SetActive (false);
				cook_enf_panel.SetActive (false);
				opration_panel.SetActive (false);
				worker_panel.SetActive (false);
				worker_enf_panel.SetActive (false);
				have_food_panel.SetActive (false);
			}else if(panel == "have_food_panel"){ //所持食材パネルを見ている状態で、他のをに切り替える
				cook_panel.SetActive (false);
				cook_enf_panel.SetActive (false);
				opration_panel.SetActive (false);
				worker_panel.SetActive (false);
				worker_enf_panel.SetActive (false);

			}else if(panel == "worker_panel"){
				cook_panel.SetActive (false);
				cook_enf_panel.SetActive (false);
				opration_panel.SetActive (false);
				worker_enf_panel.SetActive (false);
				have_food_panel.SetActive (false);
			}

		}




		void dep_command_change(){//パネルが出発パネルに切り替わる
			// Refused while a main or friend story is running.
			if(game_manager.story_now == false && game_manager.friend_story_now == false){
				close_all_panel("all_rest");
				main_quest_alert.SetActive(false);
				friend_quest_alert.SetActive(false);
				block_panel.SetActive(true);
				
			SoundManager.Instance.PlaySE(0);//効果音
				rest_command.SetActive (false);
				dep_command.SetActive (true);
				player_panel.SetActive (true);
				// The new-companion hint shows only for those exact game_state[4] values;
				// otherwise, from game_state[0] of 5 up, a note about the preparation mode is
				// shown.
				if(game_manager.game_state[4] == 5 || game_manager.game_state[4] == 11 || game_manager.game_state[4] == 19 || game_manager.game_state[4] == 28 || game_manager.game_state[4] == 36 || game_manager.game_state[4] == 45 || game_manager.game_state[4] == 53){
					text_manager.SendMessage("message_pop", "新しい仲間が居るようです。雇用してみてはいかがですか？");
				}else if(game_manager.game_state[0] >= 5){
					text_manager.SendMessage("message_pop", "探索準備中です。探索準備中はお客さんやメイドさんとは話せません。");
				}
				// Party panels are shown only for filled slots.
				if(game_manager.members[0] != 999	){
					buddy1_panel.SetActive (true);
					buddy1_panel_set();
				}
				if(game_manager.members[1] != 999	){
					buddy2_panel.SetActive (true);
					buddy2_panel_set();
				}
				adventure_move_panel_set();
			}
			}
		void rest_command_change(){//パネルが休憩パネルに切り替わる
			
			// Reverses dep_command_change, also hiding the status, employ and equipment panels and
			// clearing the message line with an empty string.
			main_quest_alert.SetActive(true);
			// The friend alert shows only when game_state[5] is not 999.
			if(game_manager.game_state[5] != 999){//友達申請書が届いていたら表示
			friend_quest_alert.SetActive(true);
			}
			SoundManager.Instance.PlaySE(0);//効果音
			rest_command.SetActive (true);
			dep_command.SetActive (false);
			depature_panel.SetActive (false);
			block_panel.SetActive(false);
			text_manager.SendMessage("message_pop",string.Empty);
			player_panel.SetActive (false);
			buddy1_panel.SetActive (false);
			buddy2_panel.SetActive (false);
			rest_equip_panel.SetActive (false);
			status_panel.SetActive(false);
			employ_panel.SetActive(false);
		}

	void get_skilldates(){//csvファイルからスキル情報を持ってくる

		// Same parsing as the dungeon table; the raw lines are also kept in rest_skill_csv_dates.
		TextAsset csvFile_skill = Resources.Load("rest_skills") as TextAsset; // csvファイルを格納
		if (csvFile_skill != null) {
			string csvText_skills = csvFile_skill.text.Replace("\r\n", "\r").Replace("\n", "\r");
			csvText_skills = csvText_skills.Trim('\r');
			string[] csvLines_skills = csvText_skills.Split('\r');
			rest_skill_csv_dates = csvLines_skills;

			foreach (string date in csvLines_skills) {
				string[] dateLine = date.Split(',');
				//csvファイルの内容をListに
				List<string> dateList = new List<string>(dateLine);
				skill_dates.Add(dateList);
			};
			



			
		};
		

	}

	//食事パネルに関する
	void cook_panel_open(){
		if(now_panel == "cook_panel"){
			close_cook_panel();
		}else	{
				// Hides sibling sub-panels, asks item_manager for technique 1's EXP text and
				// recipes, and titles the panel with technique 1.
				cook_enf_panel.SetActive (false);
				opration_panel.SetActive (false);
				worker_panel.SetActive (false);
				worker_enf_panel.SetActive (false);
		have_food_panel.SetActive (false);
		item_manager.SendMessage("get_cook_panel_exp","1");
		SoundManager.Instance.PlaySE(0);//効果音
		now_panel = "cook_panel";
		cook_panel.SetActive (true);
		item_manager.SendMessage("put_food_recipe","1");
		cook_panel_title.text = tecks_text[1];
			}
	}
	void seasoning_teck_choice(){			//調味料　ぱねるを開く
		SoundManager.Instance.PlaySE(0);//効果音
		item_manager.SendMessage("put_food_recipe","1");
		cook_panel_title.text = tecks_text[1];
		item_manager.SendMessage("get_cook_panel_exp","1");

	}
	void seasoning_teck_choice_exp(string rec){
		// Technique 1 uses cook_lv[0] and cook_exp[0]; each technique n uses index n-1. Level 10
		// prints FULL, otherwise EXP over recipe_exp for the level, e.g. level 2 with 12 EXP ends
		// in "LV2 EXP12/20".
		if(game_manager.cook_lv[0] == 10){
				cook_panel_exp.text = rec+tecks_text[1]+"LV"+game_manager.cook_lv[0].ToString()+" EXP FULL";
			}else{
			cook_panel_exp.text = rec+tecks_text[1]+"LV"+game_manager.cook_lv[0].ToString()+" EXP"+game_manager.cook_exp[0].ToString()+"/"+recipe_exp[game_manager.cook_lv[0]].ToString();
			}

	} 
	/// <summary>
	/// Technique 2, with the same steps as seasoning_teck_choice.
	/// </summary>
	void steam_teck_choice(){
		SoundManager.Instance.PlaySE(0);//効果音
		item_manager.SendMessage("put_food_recipe","2");
		cook_panel_title.text = tecks_text[2];
		item_manager.SendMessage("get_cook_panel_exp","2");
	}
	/// <summary>
	/// Reads cook_lv[1] and cook_exp[1], with the same FULL rule at level 10.
	/// </summary>
	void steam_teck_choice_exp(string rec){
		if(game_manager.cook_lv[1] == 10){
				cook_panel_exp.text = rec+tecks_text[2]+"LV"+game_manager.cook_lv[1].ToString()+" EXP FULL";
			}else{
			cook_panel_exp.text = rec+tecks_text[2]+"LV"+game_manager.cook_lv[1].ToString()+" EXP"+game_manager.cook_exp[1].ToString()+"/"+recipe_exp[game_manager.cook_lv[1]].ToString();
			}
	}
	/// <summary>
	/// Technique 3, with the same steps as seasoning_teck_choice.
	/// </summary>
	void grill_teck_choice(){
		SoundManager.Instance.PlaySE(0);//効果音
		item_manager.SendMessage("put_food_recipe","3");
		cook_panel_title.text = tecks_text[3];
		item_manager.SendMessage("get_cook_panel_exp","3");
	}
	/// <summary>
	/// Reads cook_lv[2] and cook_exp[2], with the same FULL rule at level 10.
	/// </summary>
	void grill_teck_choice_exp(string rec){
		if(game_manager.cook_lv[2] == 10){
				cook_panel_exp.text = rec+tecks_text[3]+"LV"+game_manager.cook_lv[2].ToString()+" EXP FULL";
			}else{
			cook_panel_exp.text = rec+tecks_text[3]+"LV"+game_manager.cook_lv[2].ToString()+" EXP"+game_manager.cook_exp[2].ToString()+"/"+recipe_exp[game_manager.cook_lv[2]].ToString();
			}
	}
	/// <summary>
	/// Technique 4, with the same steps as seasoning_teck_choice.
	/// </summary>
	void simmer_teck_choice(){
		SoundManager.Instance.PlaySE(0);//効果音
		item_manager.SendMessage("put_food_recipe","4");
		cook_panel_title.text = tecks_text[4];
		item_manager.SendMessage("get_cook_panel_exp","4");
	}
	/// <summary>
	/// Reads cook_lv[3] and cook_exp[3], with the same FULL rule at level 10.
	/// </summary>
	void simmer_teck_choice_exp(string rec){
		if(game_manager.cook_lv[3] == 10){
				cook_panel_exp.text = rec+tecks_text[4]+"LV"+game_manager.cook_lv[3].ToString()+" EXP FULL";
			}else{
			cook_panel_exp.text = rec+tecks_text[4]+"LV"+game_manager.cook_lv[3].ToString()+" EXP"+game_manager.cook_exp[3].ToString()+"/"+recipe_exp[game_manager.cook_lv[3]].ToString();
			}
			
	}

		void previous_now_tech_choice(){
		SoundManager.Instance.PlaySE(0);//効果音
			// Steps down and wraps 1 to 4, then refreshes recipes, title and EXP for the new
			// technique.
			if(now_tech_choice >= 2){
				now_tech_choice -=1;
			}else if(now_tech_choice == 1){
				now_tech_choice = 4;
			}
			item_manager.SendMessage("put_food_recipe",now_tech_choice.ToString());
			cook_panel_title.text = tecks_text[now_tech_choice];
			item_manager.SendMessage("get_cook_panel_exp",now_tech_choice.ToString());
		}
		/// <summary>
		/// Cycles 1..4 and wraps from 4 to 1.
		/// </summary>
		void next_now_tech_choice(){
		SoundManager.Instance.PlaySE(0);//効果音
			if(now_tech_choice >= 1 && now_tech_choice <= 3){
				now_tech_choice +=1;
			}else if(now_tech_choice == 4){
				now_tech_choice = 1;
			}
			item_manager.SendMessage("put_food_recipe",now_tech_choice.ToString());
			cook_panel_title.text = tecks_text[now_tech_choice];
			item_manager.SendMessage("get_cook_panel_exp",now_tech_choice.ToString());
		}

		void close_cook_panel(){
			now_panel = string.Empty;
			SoundManager.Instance.PlaySE(0);//効果音
			cook_panel.SetActive (false);
		}

		void open_rest_equip_panel(int eq){
		SoundManager.Instance.PlaySE(0);//効果音
		// The id is passed on to equip_manager with get_equip_send_rest; the panel's text is set
		// by return_rest_equip_date from an equipment row.
		rest_equip_panel.SetActive (true);
		equip_manager.SendMessage("get_equip_send_rest",eq);

	}
	void return_rest_equip_date(List<string> eq){

				// Row layout: 0 image id, 1 name, 2 type number, 3 effect text, 4 ATK, 5 DF, 6
				// SPD, 7 HP, 8 SP; column 2 must parse as an int.
				rest_equip_panel_name.text = eq[1];
				rest_equip_panel_body.text = eq[3];
				rest_equip_panel_type.text = equip_type[int.Parse(eq[2])];
				rest_equip_panel_bls.text = bls_arr[blessing];
				rest_equip_panel_img.sprite = Resources.Load<Sprite>("equips/"+eq[0]);//装備画像
				// The multiplier starts at 1.0, becomes 1.2 for blessing 1 or 0.8 for blessing 2,
				// and gains 0.3 once if the type matches column 24 or 25 of the selected
				// character, which also appends " [適正]" to the type label.
				float bairitsu = 1.0f;
				if(blessing == 1){
					bairitsu = 1.2f;
					rest_equip_panel_blsimg.enabled = true;
					rest_equip_panel_blsimg.sprite = bls_img;
				}else if(blessing == 2){
					bairitsu = 0.8f;
					rest_equip_panel_blsimg.enabled = true;
					rest_equip_panel_blsimg.sprite = curse_img;
				}else if(blessing == 0){
					rest_equip_panel_blsimg.enabled = false;
				}
				//武器鎧適正の部分
					if(game_manager.buddys[select_chara_id][24] == int.Parse(eq[2]) ){
						bairitsu += 0.3f;
						rest_equip_panel_type.text = equip_type[int.Parse(eq[2])]+" [適正]";

					}else if(game_manager.buddys[select_chara_id][25] == int.Parse(eq[2]) ){
						bairitsu += 0.3f;
						rest_equip_panel_type.text = equip_type[int.Parse(eq[2])]+" [適正]";

					}
				
		
				//ステータス上昇の時みたいにする
				string rest_panel_eq_status = "";
				// Stats equal to "0" are left out; the rest are scaled and truncated toward zero,
				// joined with "/ ". Example: blessing 1 with ATK "10" and DF "5" gives 12 and 6,
				// shown as "ATK12 / DF6".
				if(eq[4] != "0"){
					rest_panel_eq_status += "ATK"+ ((int)(float.Parse(eq[4])*bairitsu)).ToString()+" " ;
				}
				if(eq[5] != "0"){
					
					if(rest_panel_eq_status != ""){
						rest_panel_eq_status += "/ DF"+ ((int)(float.Parse(eq[5])*bairitsu)).ToString() ;
					}else	{
						rest_panel_eq_status += "DF"+ ((int)(float.Parse(eq[5])*bairitsu)).ToString() ;
					}
				}
				if(eq[6] != "0"){
					if(rest_panel_eq_status != ""){
						rest_panel_eq_status += "/ SPD"+ ((int)(float.Parse(eq[6])*bairitsu)).ToString() ;
					}else 	{
						rest_panel_eq_status += "SPD"+ ((int)(float.Parse(eq[6])*bairitsu)).ToString() ;
					}
				}
				if(eq[7] != "0"){
					if(rest_panel_eq_status != ""){
						rest_panel_eq_status += "/ HP"+ ((int)(float.Parse(eq[7])*bairitsu)).ToString() ;
					}else	{
						rest_panel_eq_status += "HP"+ ((int)(float.Parse(eq[7])*bairitsu)).ToString() ;
					}
				}
				if(eq[8] != "0"){
					if(rest_panel_eq_status != ""){
						rest_panel_eq_status += "/ SP"+ ((int)(float.Parse(eq[8])*bairitsu)).ToString() ;
					}else	{
						rest_panel_eq_status += "SP"+ ((int)(float.Parse(eq[8])*bairitsu)).ToString() ;
					}
				}
		// Stays blank if every stat is "0".
		rest_equip_panel_status.text = rest_panel_eq_status;
	}

	void close_equip_panel(){
		SoundManager.Instance.PlaySE(0);//効果音
		rest_equip_panel.SetActive (false);
	}

}
