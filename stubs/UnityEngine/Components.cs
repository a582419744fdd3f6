// Stand-in for Unity: Animator, AudioSource and SpriteRenderer. Nothing is drawn or played: the
// Animator records, the AudioSource prints what would play.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public readonly List<string> triggers = new List<string>();
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			if (!enabled || clip is null) return;
			isPlaying = true;
			Console.WriteLine("sound: " + clip.name + (loop ? " (loop)" : ""));
		}
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip one_shot)
		{
			if (enabled && !(one_shot is null)) Console.WriteLine("sound: " + one_shot.name);
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public bool enabled = true;
	}
}
