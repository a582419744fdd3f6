// Stand-in for Unity: UnityEngine.UI's Text, Image and Button, and UnityEngine.Events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke()
		{
			foreach (var call in listeners.ToArray())
			{
				try { call(); }
				catch (Exception e) { Engine.log_error(e); }
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		string value = "";
		/// <summary>A change is reported to the host, which prints what the screen showed.</summary>
		public string text
		{
			get { return value; }
			set
			{
				if (this.value == value) return;
				this.value = value ?? "";
				if (!Engine.changed_texts.Contains(this)) Engine.changed_texts.Add(this);
			}
		}
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		/// <summary>
		/// Marked NonSerialized, so a clone made by Instantiate gets a new, empty event here; Unity
		/// copies listeners set in the Inspector.
		/// </summary>
		[NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
