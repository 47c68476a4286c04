// Stand-in for how Prime31's kits hand results back to Unity: queued callbacks run on the engine's frame (Update of a hidden object).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	internal class P31Dispatcher : MonoBehaviour
	{
		static P31Dispatcher instance;
		readonly List<KeyValuePair<Func<bool>, Action>> pending = new List<KeyValuePair<Func<bool>, Action>>();

		/// <summary>Runs action on the first frame on which ready (null: the next frame) says true.</summary>
		internal static void When(Func<bool> ready, Action action)
		{
			if (instance == null)
			{
				GameObject go = new GameObject("P31Dispatcher");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<P31Dispatcher>();
			}
			instance.pending.Add(new KeyValuePair<Func<bool>, Action>(ready, action));
		}

		void Update()
		{
			foreach (KeyValuePair<Func<bool>, Action> p in pending.ToArray())
			{
				if (p.Key != null && !p.Key()) continue;
				pending.Remove(p);
				p.Value();
			}
		}
	}
}
