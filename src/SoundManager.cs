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

	/// <summary>
	/// The music stops while muted; once the sound is on again, the last BGM asked for plays again.
	/// </summary>
	void Update () {
		if(game_manager.sound_mute && bgm_source.isPlaying){
			bgm_source.Stop();
		}else if(!game_manager.sound_mute && !bgm_source.isPlaying && bgm_source.clip != null){
			bgm_source.Play();
		}
	}

	/// <summary>
	/// While muted the clip is only kept, to play when the sound is on again.
	/// </summary>
	public void PlayBGM(int num){
		bgm_source.clip = Resources.Load<AudioClip>("BGM/" + num);
		bgm_source.loop = true;
		if(!game_manager.sound_mute){
			bgm_source.Play();
		}
	}

	public void PlaySE(int num){
		if(game_manager.sound_mute){
			return;
		}
		se_source.PlayOneShot(Resources.Load<AudioClip>("SE/" + num));
	}
}
