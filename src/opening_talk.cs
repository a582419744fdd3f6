/*
 * Loads a comma-separated dialogue table from Resources and plays it one row at a time on one of
 * two talk panels. In story mode, Update reveals each line one character at a time. A call to
 * quest_talk or friend_quest_talk with an id pair that differs from the stored pair starts a
 * conversation: it copies the rows whose column 1 matches the id into talk_date. A later call with
 * the same pair moves to the next row. Both paths share story_num, talk_date and panel_id. When
 * the rows run out, both panels are hidden and quest_manager is sent a message chosen by the
 * pair's second value.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class opening_talk : MonoBehaviour {

    private int story_num;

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

    private bool story_now;
    private bool friend_story_now;
    /// <summary>
    /// Starts at a pair that a real conversation is not expected to match, so the first call with
    /// any other pair starts a new conversation instead of advancing.
    /// </summary>
    private int[] story = { 999, 0 };
    /// <summary>
    /// The third slot holds the value passed along with "event_panel_open" when a friend
    /// conversation ends.
    /// </summary>
    private int[] friend_story = { 999, 0, 999 };

    /// <summary>
    /// Every CSV row as a list of columns. Columns used: 1 is the conversation id, 3 is the panel
    /// ("1" or "2"), 4 is the character key, 5 is the sprite name, 6 is the line text and 7 is the
    /// speaker name.
    /// </summary>
    protected List<List<string>> talk_dates = new List<List<string>>();
    /// <summary>
    /// Only the rows of the current conversation, in file order, indexed by story_num.
    /// </summary>
    private List<List<string>> talk_date = new List<List<string>>();
    private GameObject[] talk_panels = new GameObject[2];
    private Image[] talk_images = new Image[2];
    private Text[] talk_texts = new Text[2];
    private Text[] talk_names = new Text[2];
    /// <summary>
    /// Index 0 or 1 into the four panel arrays, taken from column 3 minus one.
    /// </summary>
    private int panel_id = 1;
    /// <summary>
    /// Character keys whose sprites live in their own Actors subfolder; any other key loads from
    /// Actors/another.
    /// </summary>
    private string[] have_folder_img = new[] { "0", "1", "2", "3", "4", "5", "6", "7", "15", "27", "player", "119" };
    private string[] men_character = new[] { "0", "player", "3", "6", "119", "16", "18" };
    private string[] women_character = new[] { "1", "2", "4", "5", "7", "15", "27", "138", "76" };

    [SerializeField, Range(0.001f, 0.3f)]
    private float inval_d = 0.28f;//一文字表示する間隔
    private string scenario = string.Empty;//表示していないセリフ
    private string after_sce = string.Empty;//表示したセリフ
    /// <summary>
    /// Time.time at which the last character was shown; the next character waits until inval_d
    /// seconds have passed since then.
    /// </summary>
    private float timeElapsed = 0.2f;//初期値を0.2f

    // Use this for initialization
    void Start() {
        // The table must be loaded before any conversation can filter it.
        get_talk_dates();
        talk_panels[0] = talk_panel1;
        talk_panels[1] = talk_panel2;
        talk_images[0] = talk_img1;
        talk_images[1] = talk_img2;
        talk_texts[0] = talk_text1;
        talk_texts[1] = talk_text2;
        talk_names[0] = talk_name1;
        talk_names[1] = talk_name2;
    }

    // Update is called once per frame
    void Update () {
        if (story_now)
        {
            // While characters remain, a click shows the whole line at once; otherwise one
            // character appears every inval_d seconds. For example, at 0.28 a 10-character line
            // takes about 2.8 seconds.
            if (scenario.Length >= 1)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    this.talk_texts[panel_id].text = after_sce + scenario;
                    // Emptying both buffers means the next click falls through to the branch that
                    // advances the conversation.
                    scenario = string.Empty;
                    after_sce = string.Empty;
                }
                else if (Time.time - timeElapsed >= this.inval_d)
                {
                    this.talk_texts[panel_id].text = after_sce + this.scenario[0];
                    after_sce += scenario[0];
                    this.scenario = this.scenario.Remove(0, 1);
                    this.timeElapsed = Time.time;
                }
            }
            else if (Input.GetMouseButtonDown(0))
            {
                // After the typewriter finishes, after_sce still holds the full line, so it is
                // cleared here so the next line does not get appended to it.
                after_sce = string.Empty;
                this.quest_talk(story);
            }
        }

        // A friend conversation moves on with every click; it has no check on remaining
        // characters.
        if (friend_story_now && Input.GetMouseButtonDown(0))
        {
            this.friend_quest_talk(friend_story);
        }
    }

    private void quest_talk(int[] quest)
    {
        // A matching pair means a conversation is already running, so this advances it.
        if (quest[0] == story[0] && quest[1] == story[1])
        {
            Debug.Log("story");
            // Checking after the increment means the index moves past the last row exactly once,
            // which ends the conversation.
            story_num++;

            if (talk_date.Count > story_num)
            {
                List<string> talk = talk_date[story_num];
                talk_it_set(talk);

                //パネルのアクティブ化
                if (talk[3] == "1")
                {
                    // Only the speaker's panel is switched on; the other panel keeps whatever
                    // state it had.
                    talk_panels[0].SetActive(true);
                }
                else if (talk[3] == "2")
                {
                    talk_panels[1].SetActive(true);
                }
            }
            else
            {
                talk_panels[0].SetActive(false);
                talk_panels[1].SetActive(false);
                story_now = false;

                // The second value picks the message: 1 sends "quest_panel_open", 2 sends
                // "close_quest_panel", and any other value sends nothing.
                if (story[1] == 1)
                    quest_manager.SendMessage("quest_panel_open");
                else if (story[1] == 2)
                    quest_manager.SendMessage("close_quest_panel");
            }
        }
        else
        {
            story[0] = quest[0];
            story[1] = quest[1];
            story_num = 0;
            story_now = true;
            talk_date.Clear();

            foreach (List<string> talk in talk_dates)
            {
                // The id is compared as text, so a cell of "05" would not match id 5.
                if (talk[1] == story[0].ToString())
                {
                    talk_date.Add(talk);
                }
            }

            // If no row matches the id, talk_date is empty and this index throws.
            List<string> talk_t = talk_date[story_num];
            if (talk_t[3] == "1")
            {
                talk_panels[0].SetActive(true);
            }
            else if (talk_t[3] == "2")
            {
                talk_panels[1].SetActive(true);
            }

            talk_it_set(talk_t);
        }
    }

    /// <summary>
    /// Mirrors quest_talk but keeps its own pair in friend_story and its own flag,
    /// friend_story_now. It shares story_num and talk_date with quest_talk, so starting one mode
    /// resets the other mode's position.
    /// </summary>
    private void friend_quest_talk(int[] quest)
    {
        if (quest[0] == friend_story[0] && quest[1] == friend_story[1])
        {
            Debug.Log("friend_story");
            story_num++;

            if (talk_date.Count > story_num)
            {
                List<string> talk = talk_date[story_num];

                //パネルのアクティブ化
                if (talk[3] == "1")
                {
                    talk_panels[0].SetActive(true);
                }
                else if (talk[3] == "2")
                {
                    talk_panels[1].SetActive(true);
                }

                talk_it_set(talk);
            }
            else
            {
                talk_panels[0].SetActive(false);
                talk_panels[1].SetActive(false);
                friend_story_now = false;

                if (friend_story[1] == 1)
                    quest_manager.SendMessage("event_panel_open", quest[2]);
                else if (friend_story[1] == 2)
                    quest_manager.SendMessage("close_quest_panel");
            }
        }
        else
        {
            friend_story[0] = quest[0];
            friend_story[1] = quest[1];
            friend_story[2] = quest[2];
            story_num = 0;
            friend_story_now = true;
            talk_date.Clear();

            foreach (List<string> talk in talk_dates)
            {
                if (talk[1] == friend_story[0].ToString())
                {
                    talk_date.Add(talk);
                }
            }

            List<string> talk_t = talk_date[story_num];
            if (talk_t[3] == "1")
            {
                talk_panels[0].SetActive(true);
            }
            else if (talk_t[3] == "2")
            {
                talk_panels[1].SetActive(true);
            }

            talk_it_set(talk_t);
        }
    }

    private void talk_it_set(List<string> talk)
    {
        Debug.Log("talk_true");
        //セリフを喋っているキャラが男性か女性かで、効果音を鳴らす
        panel_id = int.Parse(talk[3]) - 1;
        if (0 <= System.Array.IndexOf(men_character, talk[4]))
            SoundManager.Instance.PlaySE(38);
        else if (0 <= System.Array.IndexOf(women_character, talk[4]))
            SoundManager.Instance.PlaySE(37);

        //画像をセットする
        if (0 <= System.Array.IndexOf(have_folder_img, talk[4]))
        {
            // For example, key "3" with sprite name "smile" loads Actors/3/smile.
            talk_images[panel_id].sprite = Resources.Load<Sprite>("Actors/" + talk[4] + "/" + talk[5]);
        }
        else
        {
            talk_images[panel_id].sprite = Resources.Load<Sprite>("Actors/another/" + talk[5]);
        }

        //セリフと名前をセットする
        scenario = talk[6];
        talk_names[panel_id].text = talk[7] + "：";
    }

    private void get_talk_dates()
    {
        //Resources上に指定したCSVを読み込む
        TextAsset talk_ex = Resources.Load("rest_talk") as TextAsset;
        if(talk_ex != null)
        {
            // Folds each line break, "\r\n" or "\n", into "\r" before splitting.
            string talk_text = talk_ex.text.Replace("\r\n", "\r").Replace("\n", "\r");
            // Trimming drops blank lines at either end so they do not become empty rows; blank
            // lines in the middle still become one-column rows.
            talk_text = talk_text.Trim('\r');

            string[] talk_lines = talk_text.Split('\r');

            foreach (string line in talk_lines)
            {
                // A plain comma split with no quoting, so a comma inside the dialogue text would
                // shift every later column.
                string[] dates = line.Split(',');
                List<string> talk_list = new List<string>(dates);
                talk_dates.Add(talk_list);
            }
        }
    }
}
