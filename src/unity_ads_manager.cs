/*
 * Shows rewarded video ads through Unity Ads and grants a reward only when the viewer watches to
 * the end. Start initializes the ad service, and quest_movie and dugeon_movie each show the same
 * placement with their own result callback. A finished quest ad forwards the stored acting array
 * to the quest manager. A finished dungeon ad adds ten to game_manager.game_state[1], caps it at
 * game_state[2] and refreshes the dungeon display, while skipped ads prompt the player through the
 * text manager.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class unity_ads_manager : MonoBehaviour
{
    [SerializeField]
    private GameObject text_manager;
    [SerializeField]
    private GameObject quest_manager;
    [SerializeField]
    private GameObject dungeon_manager;

    //  IOSのゲームIDを入力
    string appId = "YOUR_IOS_GAME_ID";
    bool isTestMode = true;

    // ゲームの時間を止めるか
    bool isPause = true;

    // ゲーム開始時の処理
    void Start()
    {
        ads_manager_first_set();
    }

    void ads_manager_first_set()
    {
        // The ID assigned here replaces the field's initial value before Initialize reads it.
        appId = "YOUR_GAME_ID";
        // プラットフォーム
        if (Advertisement.isSupported)
        {
            Advertisement.allowPrecache = true;

            // Advertisementの初期化
            if (!Advertisement.isInitialized)
            {
                Advertisement.Initialize(appId, false);
            }

            // isTestで指定したモードで初期化された場合は、広告がReadyを返すようになるまで少々かかる
            if (Advertisement.isInitialized == true)
            {
            }
        }
        else
        {
            Debug.Log("Platform not supported");
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Holds the quest arguments between showing the ad and the finished callback, because the
    /// callback only receives the ShowResult.
    /// </summary>
    private string[] acting = {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty}; 
    
    /// <summary>
    /// act needs at least five entries or indexing throws; copying the entries keeps later changes
    /// to the caller's array from affecting the reward.
    /// </summary>
    public void quest_movie(string[] act)
    {
        acting[0] = act[0];
        acting[1] = act[1];
        acting[2] = act[2];
        acting[3] = act[3];
        acting[4] = act[4];

        // When the placement is not ready, nothing is shown and no reward is given.
        if (Advertisement.isReady("rewardedVideoZone"))
        {
            ShowOptions showOptions = new ShowOptions();
            // 動画広告が終了した時の処理
            showOptions.resultCallback = questShowResult;
            // 動画再生中はゲームを停止
            showOptions.pause = isPause;

            Advertisement.Show("rewardedVideoZone", showOptions);
        } 
        else
        {
            Debug.Log("cant see it");
        }
    }
    void questShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                end_quest_movie();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                // A skipped ad grants nothing and only asks the player to watch to the end.
                text_manager.SendMessage("message_pop","最後まで閲覧をお願いします。");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    public void dugeon_movie()
    {
        if (Advertisement.isReady("rewardedVideoZone"))
        {
            ShowOptions showOptions = new ShowOptions();
            // 動画広告が終了した時の処理
            showOptions.resultCallback = dungeonShowResult;
            // 動画再生中はゲームを停止
            showOptions.pause = isPause;

            Advertisement.Show("rewardedVideoZone", showOptions);
        } 
        else
        {
            Debug.Log("cant see it");
        }
    }
    void dungeonShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                end_dungeon_movie();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                text_manager.SendMessage("message_pop","最後まで閲覧をお願いします。");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    void end_quest_movie()
    {
        Debug.Log("movie end");
        quest_manager.SendMessage("movie_quest_clear",acting);
    }

    void end_dungeon_movie()
    {
        Debug.Log("movie end");
        text_manager.SendMessage("message_pop","スタミナが10回復しました。");
        // For example, 95 with a cap of 100 becomes 105, then is clamped to 100.
        game_manager.game_state[1] += 10;
        if (game_manager.game_state[1] >= game_manager.game_state[2])
        {
            game_manager.game_state[1] = game_manager.game_state[2];
        }
        // Runs after the clamp so the display reads the final value.
        dungeon_manager.SendMessage("stamina_update");
    }
}
