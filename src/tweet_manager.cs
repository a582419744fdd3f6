/*
 * Offers a gold bonus for posting a tweet. randtweets shows tweet_bot one time in six and
 * remembers the item name, twe_open shows the panel and prompt, and try_tweet opens the tweet page
 * with the item name and a hashtag, then grants 100 gold through get_tweet and hides tweet_bot.
 */
using UnityEngine;
using UnityEngine.UI;

public class tweet_manager : MonoBehaviour {

	public GameObject tweet_bot;
	public GameObject twe_bot;
	public GameObject nottwe_closebot;
	public GameObject tweet_panel;
	public Text twe_text;

	public Text gacha_golds;
	private int roll;
	private string itmname=string.Empty;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void twe_close(){
		tweet_panel.SetActive(false);
	}

	void randtweets(string itm){
		// Range(0,6) yields 0 to 5; only 0 shows the button and stores the name.
		roll=Random.Range(0, 6);
		if(roll==0){
			tweet_bot.SetActive(true);
			itmname=itm;
		}
	}

	void twe_open(){
		tweet_panel.SetActive(true);
		twe_text.text = "100Gゲットチャンス！"+System.Environment.NewLine+"つぶやいてBONUSゲット";
		twe_bot.SetActive(true);
	}

	void try_tweet(){
        // EscapeURL encodes spaces, '#' and non-ASCII text so they survive as one query value; the
        // bonus that follows does not depend on a post being made.
        Application.OpenURL("http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(itmname+ " GET!! #モンスターホイホイ "));
		get_tweet();
		tweet_bot.SetActive(false);
	}

  	void get_tweet(){
        twe_text.text = "Tweetありがとう！"+System.Environment.NewLine+"BONUS 100G";
		game_manager.golds+=100;
		// The gold label is refreshed here because the bonus changes game_manager.golds directly.
		gacha_golds.text = game_manager.golds.ToString() + "G";
		twe_bot.SetActive(false);
    }
}
