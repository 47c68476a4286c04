// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour: components on a GameObject, their messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
			internal set { owner = value; }
		}

		public Transform transform { get { return owner.transform; } }

		public override string name
		{
			get { return owner != null ? owner.name : base.name; }
			set { if (owner != null) owner.name = value; else base.name = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb == null || gameObject == null || !gameObject.activeInHierarchy) return;
				if (value) mb.Activate();
				else mb.Deactivate(false);
			}
		}

		public bool isActiveAndEnabled { get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledState;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		/// <summary>Awake on first activation, then OnEnable; Start runs before the next Update.</summary>
		internal void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				EngineLoop.SendMessage(this, "Awake");
				if (isDestroyed || !gameObject.activeInHierarchy) return;
			}
			if (enabled && !enabledState)
			{
				enabledState = true;
				EngineLoop.SendMessage(this, "OnEnable");
			}
		}

		/// <summary>OnDisable; a GameObject that goes inactive also stops the coroutines.</summary>
		internal void Deactivate(bool objectInactive)
		{
			if (enabledState)
			{
				enabledState = false;
				EngineLoop.SendMessage(this, "OnDisable");
			}
			if (objectInactive) StopAllCoroutines();
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// A null routine returns null here without a message; Unity throws a
			// NullReferenceException ("routine is null").
			if (routine == null) return null;
			if (gameObject == null || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			coroutines.Add(c);
			EngineLoop.Register(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray()) c.Stop();
		}

		/// <summary>Whether OnGUI lays controls out automatically (kept; there is no layout pass to skip here).</summary>
		public bool useGUILayout { get; set; } = true;

		internal override void OnObjectDestroyed()
		{
			StopAllCoroutines();
			base.OnObjectDestroyed();
		}
	}
}
