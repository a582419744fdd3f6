using UnityEngine;

/// <summary>
/// Plays BGM clip n in a loop and SE clip n once; clips are loaded by number from Resources.
/// Created on first use where the scene has none, and kept across scene loads.
/// </summary>
public class SoundManager : MonoBehaviour {

	static SoundManager instance;
	AudioSource bgm_source;
	AudioSource se_source;

	public static SoundManager Instance {
		get {
			if(instance == null){
				GameObject go = new GameObject("SoundManager");
				instance = go.AddComponent<SoundManager>();
				DontDestroyOnLoad(go);
				instance.bgm_source = go.AddComponent<AudioSource>();
				instance.se_source = new GameObject("SE").AddComponent<AudioSource>();
				instance.se_source.transform.SetParent(go.transform, false);
			}
			return instance;
		}
	}

	void Update () {
		if(game_manager.sound_mute && bgm_source.isPlaying){
			bgm_source.Stop();
		}
	}

	public void PlayBGM(int num){
		if(game_manager.sound_mute){
			return;
		}
		bgm_source.clip = Resources.Load<AudioClip>("BGM/" + num);
		bgm_source.loop = true;
		bgm_source.Play();
	}

	public void PlaySE(int num){
		if(game_manager.sound_mute){
			return;
		}
		se_source.PlayOneShot(Resources.Load<AudioClip>("SE/" + num));
	}
}
