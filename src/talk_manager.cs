/*
 * Plays dialogue scenes from the rest_talk CSV in two alternating panels with a typewriter effect.
 * quest_talk, friend_quest_talk and opening_talk collect the rows whose column 1 matches a story
 * id into talk_date and show them in file order; talk_it_set loads one row into the panel and into
 * the text being revealed. Update reveals one character per inval_d seconds, shows the whole line
 * on a click, and advances on a click once the line is done. Story and friend modes follow
 * game_manager flags, opening mode follows opening_now; all three share talk_date, scenario and
 * story_num.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class talk_manager : MonoBehaviour {

    /// <summary>
    /// Id pair of the scene in progress; the starting 999 makes the first call count as a new
    /// scene.
    /// </summary>
    private int[] story = {999,0};
    /// <summary>
    /// Friend-scene id pair plus a third value that is passed to event_panel_open when the scene
    /// ends.
    /// </summary>
    private int[] friend_story = {999,0,999};
    /// <summary>
    /// Index of the shown row in talk_date, used by both story and friend modes.
    /// </summary>
    private int story_num = 0;

    [SerializeField]
    private GameObject quest_manager;

    [SerializeField]
    private GameObject talk_panel1;
    [SerializeField]
    private Image talk_img1;
    [SerializeField]
    private Text talk_text1;
    [SerializeField]
    private Text talk_name1;

    [SerializeField]
    private GameObject talk_panel2;
    [SerializeField]
    private Image talk_img2;
    [SerializeField]
    private Text talk_text2;
    [SerializeField]
    private Text talk_name2;

    protected List<List<string>> talk_dates = new List<List<string>>();
    private List<List<string>> talk_date = new List<List<string>>();
    /// <summary>
    /// Index into the panel arrays, 0 or 1, taken from column 3 of the row minus one.
    /// </summary>
    private int panel_id=1;
    private GameObject[] talk_panels= new GameObject[2];
    private Image[] talk_images= new Image[2];
    private Text[] talk_texts= new Text[2];
    private Text[] talk_names= new Text[2];


    private string[] have_folder_img = {"0","1","2","3","4","5","6","7","15","27","player","119"};
    private string[] men_character = {"0","player","3","6","119","16","18"};
    private string[] women_character = {"1","2","4","5","7","15","27","138","76"};
    
    [Range(0.001f, 0.3f)]
    [SerializeField]
    private float inval_d = 0.28f;
    /// <summary>
    /// scenario holds the characters still to reveal and after_sce those already shown.
    /// </summary>
    private string scenario = string.Empty;
    private string after_sce = string.Empty;
    float timeElapsed = 0.2f;
    public GameObject opening_manager;
    private bool talk_now;

	private bool opening_now;

	void Start () {
        // Rows are loaded before anything can call the talk methods that filter them.
        get_talk_dates();

        talk_panels[0] =talk_panel1;
        talk_panels[1] =talk_panel2;
        talk_images[0] =talk_img1;
        talk_images[1] =talk_img2;
        talk_texts[0] =talk_text1;
        talk_texts[1] =talk_text2;
        talk_names[0] =talk_name1;
        talk_names[1] =talk_name2;
	}
	
	// Update is called once per frame
	void Update () {
        if(game_manager.story_now){
            // With scenario "abc" and inval_d 0.28 the text grows "a", "ab", "abc" about 0.28 s
            // apart; a click during that shows the whole line, and the next click calls
            // quest_talk.
            if(scenario.Length >=1){
                if(Input.GetMouseButtonDown(0)){
                    talk_texts[panel_id].text = after_sce+scenario;
                    scenario=string.Empty;
                    after_sce = string.Empty;
                }else{
                    if(Time.time - timeElapsed >= inval_d){
                        talk_texts[panel_id].text = after_sce+scenario[0];
                        after_sce+=scenario[0];
                        scenario=scenario.Remove(0,1);
                        timeElapsed = Time.time;
                    }
                }
            }else{
                if(Input.GetMouseButtonDown(0)){
                    after_sce = string.Empty;
                    // Passing the stored pair makes quest_talk see the same scene and step to its
                    // next row.
                    quest_talk(story);
                }
            }
        }

        if(game_manager.friend_story_now){
            if(scenario.Length >=1){
                if(Input.GetMouseButtonDown(0)){
                    talk_texts[panel_id].text = after_sce+scenario;
                    scenario=string.Empty;
                    after_sce = string.Empty;
                }else{
                    if(Time.time - timeElapsed >= inval_d){
                        talk_texts[panel_id].text = after_sce+scenario[0];
                        after_sce+=scenario[0];
                        scenario=scenario.Remove(0,1);
                        timeElapsed = Time.time;
                    }
                }
            }else{
                if(Input.GetMouseButtonDown(0)){
                    after_sce = string.Empty;
                    friend_quest_talk(friend_story);
                }
            }
        }

		// Opening mode only runs while talk_now is set; a click that completes the line or follows
		// it clears talk_now and sends next_story_anm, so the line both finishes and advances on
		// one click and text waits until opening_talk loads a row.
		if(opening_now){
			if(scenario.Length >= 1){
				if(Input.GetMouseButtonDown(0) && talk_now){
					talk_texts[panel_id].text = after_sce+scenario;
					scenario=string.Empty;
					after_sce = string.Empty;
					talk_now=false;
					this.opening_manager.SendMessage("next_story_anm");
					Debug.Log("talk_false");
				}else{
					if(talk_now && Time.time - timeElapsed >= inval_d){
						talk_texts[panel_id].text = after_sce+scenario[0];
						after_sce+=scenario[0];
						scenario=scenario.Remove(0,1);
						timeElapsed = Time.time;
					}
				}
			}else{
                after_sce = string.Empty;
                if(Input.GetMouseButtonDown(0) && talk_now){
					talk_now=false;
					Debug.Log("talk_false");
					this.opening_manager.SendMessage("next_story_anm");
                }
			}
		}
	}

	/// <summary>
	/// Matching ids continue the current scene; any other pair starts a new one from the rows with
	/// that story id.
	/// </summary>
	void quest_talk(int[] quest){
        if(quest[0]==story[0] && quest[1]==story[1]){
            story_num++;
            // When rows run out both panels close and story[1] selects the follow-up: 1 opens the
            // quest panel, 2 closes it, any other value sends nothing.
            if(talk_date.Count >story_num){
                var talk = talk_date[story_num];
                talk_it_set(talk);
                // Only the row's panel is enabled; the other panel keeps its current state.
                if(talk[3]=="1"){
                    talk_panel1.SetActive(true);
                }else if(talk[3]=="2"){
                    talk_panel2.SetActive(true);
                }
            }else{
                talk_panel1.SetActive(false);
                talk_panel2.SetActive(false);
                game_manager.story_now=false;
                if(story[1]==1){
                    this.quest_manager.SendMessage("quest_panel_open");
                }else if(story[1]==2){
                    this.quest_manager.SendMessage("close_quest_panel");
                }
            }
        }else{
            story[0]=quest[0];
            story[1]=quest[1];
            story_num=0;
            // Setting the flag hands the scene over to Update, which then reveals and advances it.
            game_manager.story_now=true;

            talk_date.Clear();
            foreach(List<string> this_date in talk_dates){
                if(this_date[1]==story[0].ToString()){
                    talk_date.Add(this_date);
                }
            }
            // A new scene begins at row 0, the first matching row in file order.
            var talk = talk_date[story_num];
            if(talk[3]=="1"){
                talk_panel1.SetActive(true);
            }else if(talk[3]=="2"){
                talk_panel2.SetActive(true);
            }
            talk_it_set(talk);
        }
    }

	/// <summary>
	/// num 0 starts the scene named by opening_manager.select_story, with "1" read as story id 72;
	/// a larger num shows that row of the collected scene, and a num past the end closes the panels
	/// and leaves opening mode. The row index comes from the caller, since no counter is kept here.
	/// </summary>
	void opening_talk(int num){
		if(num==0){
            Debug.Log("opening_story");
            string story_n = this.opening_manager.GetComponent<opening_manager>().select_story;
            if(story_n=="1"){
                story_n="72";
            }
			opening_now=true;

			talk_date.Clear();
            foreach(List<string> this_date in talk_dates){
                if(this_date[1]==story_n){
                    talk_date.Add(this_date);
                }
            }
			var talk = talk_date[num];
            if(talk[3]=="1"){
                talk_panel1.SetActive(true);
            }else if(talk[3]=="2"){
                talk_panel2.SetActive(true);
            }
			talk_it_set(talk);
		}else{
			if(talk_date.Count >num){
                var talk = talk_date[num];
				if(talk[3]=="1"){
					talk_panel1.SetActive(true);
				}else if(talk[3]=="2"){
					talk_panel2.SetActive(true);
				}
				talk_it_set(talk);
			}else{
				talk_panel1.SetActive(false);
				talk_panel2.SetActive(false);
				opening_now=false;
				Debug.Log("owakon");
			}
		}
	}

	/// <summary>
	/// Follows quest_talk for friend scenes; only the first two ids decide whether the scene
	/// continues, and the third is stored for the closing event_panel_open message.
	/// </summary>
	void friend_quest_talk(int[] quest){
        if(quest[0]==friend_story[0] && quest[1]==friend_story[1]){
            Debug.Log("friend_story");
            story_num++;
            if(talk_date.Count >story_num){
                var talk = talk_date[story_num];
                if(talk[3]=="1"){
                    talk_panel1.SetActive(true);
                }else if(talk[3]=="2"){
                    talk_panel2.SetActive(true);
                }
                talk_it_set(talk);
            }else{
                talk_panel1.SetActive(false);
                talk_panel2.SetActive(false);
                game_manager.friend_story_now=false;
                if(friend_story[1]==1){
                    this.quest_manager.SendMessage("event_panel_open",quest[2]);
                }else if(friend_story[1]==2){
                    this.quest_manager.SendMessage("close_quest_panel");
                }
            }
        }else{
            friend_story[0]=quest[0];
            friend_story[1]=quest[1];
            friend_story[2]=quest[2];
            story_num=0;
            game_manager.friend_story_now=true;

            talk_date.Clear();
            foreach(List<string> this_date in talk_dates){
                if(this_date[1]==friend_story[0].ToString()){
                    talk_date.Add(this_date);
                }
            }
            var talk = talk_date[story_num];
            if(talk[3]=="1"){
                talk_panel1.SetActive(true);
            }else if(talk[3]=="2"){
                talk_panel2.SetActive(true);
            }
            talk_it_set(talk);
        }
	}

    void talk_it_set(List<string> talk){
        // Column 3 "1" or "2" gives panel_id 0 or 1; int.Parse throws on a non-numeric cell.
        panel_id=int.Parse(talk[3])-1;
        // Sound 38 plays for ids in the men list and 37 for the women list; other ids play none.
        if(0 <= Array.IndexOf (men_character, talk[4])){
            SoundManager.Instance.PlaySE (38);
        }else if(0 <= Array.IndexOf (women_character, talk[4])){
            SoundManager.Instance.PlaySE (37);
        }
        // Ids with their own folder load Actors/<id>/<image>; others load the image column from
        // Actors/another.
        if(0 <= Array.IndexOf (have_folder_img, talk[4])){
            talk_images[panel_id].sprite=Resources.Load<Sprite>("Actors/"+ talk[4]+"/"+ talk[5]);
        }else{
            talk_images[panel_id].sprite=Resources.Load<Sprite>("Actors/another/"+ talk[5]);
        }
        // Setting scenario starts the reveal in Update, which begins from after_sce as left by the
        // caller.
        scenario=talk[6];
        talk_now=true;
        talk_names[panel_id].text=talk[7]+"：";
    }

    void get_talk_dates(){
        var csv = Resources.Load("rest_talk") as TextAsset;
        if (csv != null) {
            // Same line-end normalization and comma split as the single-word table; rows need at
            // least eight cells for talk_it_set.
            string csv_text = csv.text.Replace("\r\n", "\r").Replace("\n", "\r");
            csv_text = csv_text.Trim(new char[] { '\r'});

            string[] lines = csv_text.Split('\r');

            foreach (string line in lines) {
                string[] cells = line.Split(',');
                var list = new List<string>(cells);

                talk_dates.Add(list);
            }
        }
    }

}
