/*
 * Plays a scripted story scene driven by rows of the rest_story CSV. Start keeps only the rows
 * whose column 1 equals select_story. For story "0", Update first types out the scenario one
 * character at a time until a click closes story_panel. After that, a click while can_next is true
 * plays a row through story_anm. Columns 4, 5 and 6/7 give a talk id, a scene action and an emote,
 * with "999" meaning none. next_story_anm advances only while now_moving is false, story_event(1)
 * re-enables clicks, and actions 5 and 10 fade to the opening_movie scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class opening_manager : MonoBehaviour {

	[SerializeField] GameObject story_panel;
	[SerializeField] Text story_text;
	[SerializeField] GameObject single_word_panel;
	[SerializeField] GameObject single_word_manager;
	[SerializeField] GameObject text_manager;
	[SerializeField] GameObject talk_manager;
	[SerializeField] GameObject mirin_object;
	[SerializeField] GameObject mirin_object_explorer;
	[SerializeField] GameObject bernett_object;
	[SerializeField] GameObject bernett_object_explorer;
	[SerializeField] GameObject nigella_object;
	[SerializeField] GameObject nigella_object_explorer;
	[SerializeField] GameObject king_object;
	[SerializeField] GameObject king_object_explorer;
	[SerializeField] GameObject talk1_panel;
	[SerializeField] GameObject talk2_panel;
	/// <summary>
	/// Holds every parsed row; story_date holds the rows for select_story, in file order.
	/// </summary>
	protected List<List<string>> story_dates = new List<List<string>>();
	private List<List<string>> story_date = new List<List<string>>();

	private int story;
	private bool opening_text_end ;
	public string select_story = "0";

	/// <summary>
	/// Seconds between typed characters; a click during typing drops this to 0.03 for the rest of
	/// the text.
	/// </summary>
	private float inval_d = 0.15f;
	private string scenario = string.Empty;
	private string after_sce = string.Empty;
	private float timeElapsed = 1;
	private bool can_next = true;
	/// <summary>
	/// Starts true, so next_story_anm does nothing until single_word_panel_close or story_event2b
	/// clears it.
	/// </summary>
	private bool now_moving = true;
	private string now_emo = string.Empty;

	void Start () {
		SoundManager.Instance.PlayBGM(7);
		mirin_object.GetComponent<event_chara_script>().explorer = mirin_object_explorer;
		king_object.GetComponent<event_chara_script>().explorer = king_object_explorer;
		mirin_object.SendMessage("first_time_instance");
		
		// Any other select_story value shows no greeting.
		if(select_story == "0"){
			text_manager.SendMessage("message_pop","ダウンロードありがとう！");
		}else if (select_story == "1"){
			text_manager.SendMessage("message_pop","遊んでくれてありがとう。次作もよろしくね！");
		}

		scenario = "ここは辺境の小国" +" "+"カンミ王国。"+System.Environment.NewLine+"先代の王の活躍により、版図を広げる事に成功したこの国には、ある悩みがあった。"+System.Environment.NewLine+"それは、討伐能わぬ難攻不落の魔窟、ラディッシュダンジョンの存在である。"+System.Environment.NewLine+"辺境な地にあるがゆえに冒険者の訪れも少なく、他国からの侵略に備えるため十分な兵を送ることができなかったのだ。"+System.Environment.NewLine+"また、ダンジョンの存在によって強力なモンスターが地上を徘徊し、土地を開拓する事が難しく、そのダンジョンの存在が国家を揺るがしていた。"+System.Environment.NewLine+"そんな中、ダンジョン攻略のため、第12代国王トウサは一つの奇策を採用する事にした。";


		get_story_dates();
		story_date.Clear();
		foreach(List<string> list in story_dates)
		{
			if(list[1] == select_story){
				story_date.Add(list);
			}
		}
		Debug.Log(story_date[0][1]);
	}

	void Update () {
		if(can_next == true && Input.GetMouseButtonDown(0)){
		}
		// The return at the end keeps the click that finishes the text from also starting the
		// story.
		if(opening_text_end == false && select_story =="0"){
			if (scenario.Length >= 1)
			{
				if (Time.time - timeElapsed >= inval_d)
				{
					// Each step moves the first character of scenario into after_sce. For example,
					// "ABC" shows "A", "AB", then "ABC" over three intervals.
					story_text.text = after_sce + scenario[0];
					after_sce = after_sce + scenario[0];
					scenario = scenario.Remove(0, 1);
					timeElapsed = Time.time;
				}

					// A click while text remains only speeds up typing; once scenario is empty, a
					// click hides the panel.
					if(Input.GetMouseButtonDown(0)){
						inval_d = 0.03f;
					}

			}else if (Input.GetMouseButtonDown(0)){
					story_panel.SetActive(false);
					opening_text_end = true;
			}
			return;
		}
				// Plays the row at the current story index, then resets the index to 0; can_next
				// stays false until story_event(1).
				if(can_next == true && Input.GetMouseButtonDown(0)){
					Debug.Log("story"+story.ToString());
					story_anm(story);
					story = 0;
					can_next =false;
		}
	}

	void next_story_anm(){
		Debug.Log("nextanm");
		// Blocks advancing while a panel delay or an attack move is still running.
		if(now_moving == false){
			story++;
			Debug.Log("story"+story.ToString());
			story_anm(story);
		}
	}

	void story_anm(int an){
		can_next = false;
		Debug.Log("story_anm"+an.ToString());
		// The previous emote is closed before a new row runs, so now_emo tracks at most one.
		if(now_emo != string.Empty){
			close_emo_it(now_emo);
		}
		// "999" in a column skips that step; any other value is parsed with int.Parse.
		if(story_date[an][4] != "999"){
			Debug.Log("talk_id"+story_date[an][4]);
			talk_it(int.Parse(story_date[an][4]));
		}

		if(story_date[an][5] != "999"){
			anm_it(int.Parse(story_date[an][5]));
		}

		if(story_date[an][6] != "999"){
			// Column 6 names who shows the emote, and column 7 is the emote number passed with
			// popup_emo.
			string[] emo ={story_date[an][6],story_date[an][7]};
			emo_it(emo);
		}
	}

	void emo_it(string[] emo){
		// Keys "7", "king" and "player" go to the mirin, king and bernett objects. Any other key
		// sends nothing but is still stored in now_emo.
		if(emo[0] == "7"){
			mirin_object.SendMessage("popup_emo",int.Parse(emo[1]));
		}else if(emo[0] == "king"){
			king_object.SendMessage("popup_emo",int.Parse(emo[1]));
		}else if(emo[0] == "player"){
			bernett_object.SendMessage("popup_emo",int.Parse(emo[1]));
		}
		now_emo = emo[0];
	}

	void close_emo_it(string emo){
		if(emo == "7"){
			mirin_object.SendMessage("close_emo");
		}else if(emo == "king"){
			king_object.SendMessage("close_emo");
		}else if(emo == "player"){
			bernett_object.SendMessage("close_emo");
		}
		now_emo = string.Empty;
	}

	void talk_it(int it){
		Debug.Log("talk_it"+it.ToString());
		this.talk_manager.SendMessage("opening_talk",it);
	}

	void anm_it(int it){
				Debug.Log("anmit");
				// Actions 1 to 4 are the story-0 steps and 6 to 9 the ending steps. Actions 5 and
				// 10 both fade to opening_movie over 2 seconds, and other numbers do nothing.
				if(it == 1){
					story_start();
				}else if(it == 2){
					story_event1a();
				}else if(it ==3){
					story_event2a();
				}else if(it == 4){
					story_event3();
				}else if(it == 5){
					FadeManager.Instance.LoadLevel("opening_movie",2.0f);
				}else if(it == 6){
					Debug.Log("ending start");
					ending_start();
				}else if(it == 7){
					ending_event2();
				}else if(it == 8){
					ending_event3();
				}else if(it == 9){
					ending_event4();
				}else if(it == 10){
					FadeManager.Instance.LoadLevel("opening_movie",2.0f);
				}
	}

	void ending_start(){
			single_word_panel.SetActive(true);
			this.single_word_manager.SendMessage("opening_soldier_word");
		
			// The coroutine is started by name with talk id 0, so that talk begins after the 3.6 s
			// panel delay.
			StartCoroutine("single_word_panel_close",0);

			bernett_object.SetActive(true);
			bernett_object.GetComponent<event_chara_script>().explorer = bernett_object_explorer;
			bernett_object.SendMessage("first_time_instance");

	}

	void ending_event2(){
			single_word_panel.SetActive(true);
			this.single_word_manager.SendMessage("opening_soldier_word2");
			StartCoroutine("single_word_panel_close",11);

			nigella_object.SetActive(true);
			nigella_object.GetComponent<event_chara_script>().explorer = nigella_object_explorer;
			nigella_object.SendMessage("first_time_instance");
	}

	void ending_event3(){
			// now_moving stays true until story_event2b clears it.
			now_moving =true;
			Debug.Log("now_moving true");
			nigella_object.GetComponent<Animator>().SetTrigger("atk");
			nigella_object.SendMessage("move_atk");
	}

	void ending_event4(){
			bernett_object.transform.FindChild("explorer").gameObject.GetComponent<Animator>().SetTrigger("down");
			nigella_object.SendMessage("move_front");
			nigella_object.GetComponent<Animator>().SetTrigger("down");
			bernett_object.GetComponent<Animator>().SetTrigger("down");
	}

	void story_event(int send_m){
		if(send_m == 1){
			can_next = true;
		}
	}

	void story_event2a(){
			now_moving =true;
			Debug.Log("now_moving true");
			nigella_object.GetComponent<Animator>().SetTrigger("atk");
			nigella_object.SendMessage("move_atk");
	}

	void story_event2b(){
		// The talk id depends on select_story: 14 for "0" and 13 for "1". Any other value leaves
		// now_moving true.
		if(select_story == "0"){
			now_moving =false;
			Debug.Log("now_moving false");
			talk_it(14);
			bernett_object.SendMessage("move_back");
		}else if(select_story == "1"){
			now_moving =false;
			Debug.Log("now_moving false");
			talk_it(13);
			bernett_object.SendMessage("move_back");
		}
	}

	void story_event3(){
			// Performs the same steps as ending_event4.
			bernett_object.transform.FindChild("explorer").gameObject.GetComponent<Animator>().SetTrigger("down");
			nigella_object.SendMessage("move_front");
			nigella_object.GetComponent<Animator>().SetTrigger("down");
			bernett_object.GetComponent<Animator>().SetTrigger("down");
	}

	void story_event1a(){
			single_word_panel.SetActive(true);
			this.single_word_manager.SendMessage("opening_soldier_word2");
			StartCoroutine("single_word_panel_close",10);

			nigella_object.SetActive(true);
			nigella_object.GetComponent<event_chara_script>().explorer = nigella_object_explorer;
			nigella_object.SendMessage("first_time_instance");
	}

	void story_event1b(){
		

			nigella_object.SetActive(true);
			nigella_object.GetComponent<event_chara_script>().explorer = nigella_object_explorer;
			nigella_object.SendMessage("first_time_instance");
	}

	void story_start(){
			single_word_panel.SetActive(true);
			this.single_word_manager.SendMessage("opening_soldier_word");
		
			StartCoroutine("single_word_panel_close",0);

			bernett_object.SetActive(true);
			bernett_object.GetComponent<event_chara_script>().explorer = bernett_object_explorer;
			bernett_object.SendMessage("first_time_instance");
	}

	/// <summary>
	/// Lines are normalised to \r before splitting so the file can end lines with \r\n, \n or
	/// \r; fields split on commas, so a comma inside dialogue shifts the columns.
	/// </summary>
	void get_story_dates (){
		// If the resource is missing, story_dates stays empty.
		TextAsset csv = Resources.Load ("rest_story") as TextAsset;
		if(csv != null){
			string StringFile = csv.text.Replace ("\r\n", "\r").Replace ("\n", "\r");
			// Trimming \r from both ends keeps a trailing line break from adding an empty row.
			StringFile = StringFile.Trim (new Char[]{ '\r' });
			string[] Lines = StringFile.Split(new char[]{ '\r' });

			for (int i = 0; i < Lines.Length; i++) {	
				string[] data = Lines [i].Split(new char[]{ ',' });
				List<string> list = new List<string>(data);
				story_dates.Add(list);
			}
		}	
	}


	/// <summary>
	/// Waits 3.6 s, hides the panel, starts talk it, and clears now_moving so next_story_anm can
	/// advance.
	/// </summary>
	private IEnumerator single_word_panel_close(int it){
		yield return new WaitForSeconds(3.6f);
		single_word_panel.SetActive(false);
		talk_it(it);
		now_moving = false;
		Debug.Log("now_moving false");
	}
}
