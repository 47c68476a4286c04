// Stand-in for NGUI's EventDelegate: a callback kept in the lists that widgets fire.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCachedCallback;

	public EventDelegate(Callback call)
	{
		mCachedCallback = call;
	}

	/// <summary>True while there is something to call (a destroyed target's method is not).</summary>
	public bool isValid
	{
		get { return mCachedCallback != null && (!(mCachedCallback.Target is Object o) || o != null); }
	}

	/// <summary>Calls the delegate; false when there was nothing to call.</summary>
	public bool Execute()
	{
		if (!isValid) return false;
		mCachedCallback();
		return true;
	}

	/// <summary>Runs every delegate of the list (a copy of it, so callbacks may change the list).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
			if (del != null) del.Execute();
	}
}
