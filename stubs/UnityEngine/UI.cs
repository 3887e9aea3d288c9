// Stand-in for the Unity engine, written from this game's calls: the UI components and their events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		private readonly List<UnityAction> calls = new List<UnityAction> ();

		public void AddListener (UnityAction call) => calls.Add (call);

		public void RemoveListener (UnityAction call) => calls.Remove (call);

		/// <summary>
		/// Runs a copy of the listeners, so that a listener may remove others while they run.
		/// </summary>
		public void Invoke ()
		{
			foreach (UnityAction call in calls.ToArray ())
				call ();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public class Image : MonoBehaviour
	{
		private float fill = 1;

		public Sprite sprite;
		public bool preserveAspect;

		public float fillAmount { get => fill; set => fill = Math.Clamp (value, 0f, 1f); }
	}

	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent ();
	}

	public class InputField : MonoBehaviour
	{
		public string text = string.Empty;

		public void ActivateInputField ()
		{
		}

		public void Select ()
		{
		}
	}

	/// <summary>
	/// The value is clamped to minValue..maxValue, rounded with wholeNumbers, and reported when it changes.
	/// </summary>
	public class Slider : MonoBehaviour
	{
		private float current;

		public float minValue;
		public float maxValue;
		public bool wholeNumbers;
		public UnityEvent onValueChanged = new UnityEvent ();

		public float value {
			get => current;
			set {
				float next = Math.Clamp (value, minValue, maxValue);

				if (wholeNumbers)
					next = MathF.Round (next);

				if (next != current) {
					current = next;
					onValueChanged.Invoke ();
				}
			}
		}
	}
}
