// Stand-in for the Unity engine, written from this game's calls: objects, components and the frame loop.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class GameObject : Object
	{
		private readonly List<Component> components = new List<Component> ();
		private bool active = true;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
		}

		public Transform transform { get; }

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value)
		{
			active = value;
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T component = new T ();
			component.gameObject = this;
			components.Add (component);

			if (component is MonoBehaviour behaviour)
				Engine.behaviours.Add (behaviour);

			return component;
		}

		public T GetComponent<T> ()
		{
			foreach (Component component in components) {
				if (component is T found)
					return found;
			}

			return default(T);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Transform : Component
	{
		public Vector3 position;

		public Transform parent { get; private set; }

		/// <summary>
		/// Only records the parent; positions here are plain values that don't follow a moving
		/// parent, unlike Unity's transform hierarchy.
		/// </summary>
		public void SetParent (Transform parent)
		{
			this.parent = parent;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public static void print (object message)
		{
			Debug.Log (message);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add (new Engine.Invocation { target = this, method = methodName, frame = Engine.frame, due = Engine.frame * Engine.deltaTime + time, rate = repeatRate });
		}

		public void CancelInvoke (string methodName)
		{
			Engine.invokes.RemoveAll (i => i.target == this && i.method == methodName);
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T> () where T : ScriptableObject, new()
		{
			return new T ();
		}
	}

	public class Sprite : Object
	{
	}

	/// <summary>
	/// Host: runs the frames, as Unity's player loop would.
	/// </summary>
	public static class Engine
	{
		public const double deltaTime = 0.02;

		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public int frame;
			public double due;
			public double rate;
		}

		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		internal static readonly List<Invocation> invokes = new List<Invocation> ();
		internal static int frame;
		internal static bool quitting;

		/// <summary>
		/// Runs one frame of deltaTime seconds; false when Application.Quit has ended the program.
		/// </summary>
		public static bool Frame ()
		{
			if (quitting) {
				quitting = false;
				foreach (MonoBehaviour behaviour in behaviours.ToArray ())
					Call (behaviour, "OnApplicationQuit");
				return false;
			}

			frame++;

			if (SceneManager.pending != null) {
				behaviours.Clear ();
				invokes.Clear ();
				SceneManager.LoadPending ();
			}

			// Calls no Awake or OnEnable before Start, unlike Unity, which calls them when an
			// active component is created or enabled.
			foreach (MonoBehaviour behaviour in behaviours.ToArray ()) {
				if (behaviour.started == false && behaviour.gameObject.activeInHierarchy) {
					behaviour.started = true;
					Call (behaviour, "Start");
				}
			}

			// FixedUpdate runs exactly once per frame here, unlike Unity, where its fixed timestep
			// can run it zero or several times a frame.
			foreach (string method in new[] { "FixedUpdate", "Update" }) {
				foreach (MonoBehaviour behaviour in behaviours.ToArray ()) {
					if (behaviour.started && behaviour.gameObject.activeInHierarchy)
						Call (behaviour, method);
				}
			}

			foreach (Invocation invocation in invokes.ToArray ()) {
				if (invokes.Contains (invocation) && invocation.frame < frame && invocation.due <= frame * deltaTime + 1e-6) {
					invocation.due += invocation.rate;
					Call (invocation.target, invocation.method);
				}
			}

			Input.Forget ();
			return true;
		}

		private static void Call (MonoBehaviour target, string method)
		{
			MethodInfo info = target.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			info?.Invoke (target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
