/*
 * Runs a click-driven tutorial. Each frame, Update picks a guide method by stage
 * (game_manager.game_state[0]). That method checks the quest value (game_state[4]) and the shared
 * step counter guide_num, then on a mouse click or straight away shows a message through
 * text_manager's message_pop, toggles menu buttons and advances guide_num. A quest value of 999
 * sets guide_num back to 0 in most stage methods, so the next sequence starts from its first step.
 * first_guide_get sets the initial button visibility.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class guide_manager : MonoBehaviour
{
	[SerializeField]
	GameObject quest_manager,quest_panel,text_manager;
	[SerializeField]
	GameObject shop_button,cook_button,item_button,member_button,status_button;
	/// <summary>
	/// Step index inside the current stage's sequence. All stage methods share it, so each relies
	/// on it being 0 when its sequence begins.
	/// </summary>
	int guide_num;

	// Use this for initialization
	void Start ()
	{
	}

	void first_guide_get()
	{
		// Buttons are hidden before guide_num is cleared, based on the state at call time.
		departure_guide_start_set ();
		guide_num = 0;
		// Stage 5 or higher has no guide. Deactivating the object also stops Update from running.
		if (game_manager.game_state [0] >= 5) {
			gameObject.SetActive (false);
		}

		if (game_manager.game_state [0] != 0 && game_manager.game_state [4] == 999) {
			text_manager.SendMessage ("message_pop", "右上のキャラクターアイコンをタップして新しいクエストを受注してください。");
		}
	}

	void Update()
	{
		// Stage values outside 0 to 4 leave every guide idle.
		if (game_manager.game_state [0] == 0)
			departure_guide ();
		else if (game_manager.game_state [0] == 1)
			cook_guide ();
		else if (game_manager.game_state [0] == 2)
			meido_emp_guide ();
		else if (game_manager.game_state [0] == 3)
			rest_manage_guide ();
		else if (game_manager.game_state [0] == 4)
			cook_lvup_guide ();
	}

	void cook_lvup_guide ()
	{
		// This method shows only one message: once guide_num becomes 1, neither branch matches
		// until a 999 sets it back to 0.
		if (game_manager.game_state [4] == 999 && guide_num != 0)
			guide_num = 0;
		else if (game_manager.game_state [4] == 4 && guide_num == 0) {
			if (Input.GetMouseButtonDown (0)) {
				text_manager.SendMessage ("message_pop", "切りりんごを5個以上製作して調味レベルを上げてください。" + Environment.NewLine + "調味料が足りない時は、1階でドワーフを倒しましょう。また、レシピは封印状態ですので、開発前に封印バトルが発生します。");
				guide_num++;
			}
		}
	}
	void meido_emp_guide ()
	{
		if (game_manager.game_state [4] == 999 && guide_num != 0)
			guide_num = 0;
		else if (game_manager.game_state [4] == 2 && guide_num == 0) {
			if (Input.GetMouseButtonDown (0)) {
				text_manager.SendMessage ("message_pop", "右上のキャラクターアイコンをタップして下さい。");
				guide_num++;
			}
		}
	}

	void departure_guide_start_set()
	{
		// The first branch needs stage 0; the others test only the quest value. Fewer buttons are
		// hidden as the value rises: 0 hides all five, 1 keeps cook, and 2 also keeps member and
		// status.
		if (game_manager.game_state [0] == 0 && game_manager.game_state [4] == 999) {
			shop_button.SetActive (false);
			cook_button.SetActive (false);
			item_button.SetActive (false);
			member_button.SetActive (false);
			status_button.SetActive (false);
		} else if (game_manager.game_state [4] == 0) {
			text_manager.SendMessage ("message_pop", "右上のキャラクターアイコンをタップして下さい。");
			shop_button.SetActive (false);
			cook_button.SetActive (false);
			item_button.SetActive (false);
			member_button.SetActive (false);
			status_button.SetActive (false);
		} else if (game_manager.game_state [4] == 1) {
			text_manager.SendMessage ("message_pop", "右上のキャラクターアイコンをタップして下さい。");
			shop_button.SetActive (false);
			item_button.SetActive (false);
			member_button.SetActive (false);
			status_button.SetActive (false);
		} else if (game_manager.game_state [4] == 2) {
			text_manager.SendMessage ("message_pop", "右上のキャラクターアイコンをタップして下さい。");
			shop_button.SetActive (false);
			item_button.SetActive (false);
		}
	}


	void departure_guide ()
	{
		// Step 0 needs both 999 and a click before it asks quest_manager to check quests. Step 1
		// then waits until the quest value reads 0.
		if (game_manager.game_state [4] == 999 && guide_num == 0) {
			if (Input.GetMouseButtonDown (0)) {
				quest_manager.SendMessage ("quest_check");
				guide_num++;
			}
		} else if (game_manager.game_state [4] == 0 && guide_num == 1) {
			quest_panel.SetActive (false);
			guide_num++;
		} else if (game_manager.game_state [4] == 0 && guide_num == 2) {
			text_manager.SendMessage ("message_pop", "下のパネルから採集ボタンをタップして下さい。");
			guide_num++;
		} else if (game_manager.game_state [4] == 0 && guide_num == 3) {
			// Steps 3 and 4 each wait for a click. After step 4, guide_num is 5 and no branch
			// matches again.
			if (Input.GetMouseButtonDown (0)) {
				text_manager.SendMessage ("message_pop", "下のパネルから出発ボタンをタップして下さい。");
				guide_num++;
			}
		} else if (game_manager.game_state [4] == 0 && guide_num == 4) {
			if (Input.GetMouseButtonDown (0)) {
				text_manager.SendMessage ("message_pop", "[採集パネル]>>[出発パネル]>>[階層セレクト]>>[出発ボタン]で採集に行くことができます。");
				guide_num++;
			}
		}
	}
	void cook_guide ()
	{
		if (game_manager.game_state [4] == 1 && guide_num == 0) {
			// The cook button is re-shown every frame while the first click is awaited.
			cook_button.SetActive (true);
			if (Input.GetMouseButtonDown (0)) {
				text_manager.SendMessage ("message_pop", "下のパネルから料理ボタンをタップして下さい。");
				guide_num++;
			}
		} else if (game_manager.game_state [4] == 1 && guide_num == 1) {
			if (Input.GetMouseButtonDown (0)) {
				text_manager.SendMessage ("message_pop", "右にある煮るボタンをタップして下さい。");
				guide_num++;
			}
		} else if (game_manager.game_state [4] == 1 && guide_num == 2) {
			if (Input.GetMouseButtonDown (0)) {
				text_manager.SendMessage ("message_pop", "[料理パネル]>[煮るパネル]>[お茶選択]>[開発ボタン]でお茶の開発ができます。開発後は材料を使って料理ができるようになります。");
				guide_num++;
			}
		} else if (game_manager.game_state [4] == 999) {
			guide_num = 0;
		}
	}
	void rest_manage_guide ()
	{
		if (game_manager.game_state [4] == 999 && guide_num != 0)
			guide_num = 0;
		else if (game_manager.game_state [4] == 3 && guide_num == 0) {
			// Turns on buttons that departure_guide_start_set may have hidden; the shop button is
			// turned on again at each later step.
			shop_button.SetActive (true);
			member_button.SetActive (true);
			status_button.SetActive (true);
			if (Input.GetMouseButtonDown (0)) {
				text_manager.SendMessage ("message_pop", "メイドをタップして下さい。");
				guide_num++;
			}
		} else if (game_manager.game_state [4] == 3 && guide_num == 1) {
			shop_button.SetActive (true);
			if (Input.GetMouseButtonDown (0)) {
				text_manager.SendMessage ("message_pop", "レシピをセットをタップして下さい。");
				guide_num++;
			}
		} else if (game_manager.game_state [4] == 3 && guide_num == 2) {
			shop_button.SetActive (true);
			if (Input.GetMouseButtonDown (0)) {
				text_manager.SendMessage ("message_pop", "開発済みのレシピを選んでください。");
				guide_num++;
			}
		} else if (game_manager.game_state [4] == 3 && guide_num == 3) {
			shop_button.SetActive (true);
			if (Input.GetMouseButtonDown (0)) {
				text_manager.SendMessage ("message_pop", "レシピをセットすると、料理数を補充することができます。");
				guide_num++;
			}
		} else if (game_manager.game_state [4] == 3 && guide_num == 4) {
			shop_button.SetActive (true);
			if (Input.GetMouseButtonDown (0)) {
				text_manager.SendMessage ("message_pop", "[メイドパネル]>>[料理セット]>>[料理補充]で料理をセットできます。料理をセットすると冒険者がやってくるようになります。" + Environment.NewLine + "素材が足りない場合は、新たなレシピを開発するか、採集して料理をセットしましょう。");
				guide_num++;
			}
		}
	}
}
