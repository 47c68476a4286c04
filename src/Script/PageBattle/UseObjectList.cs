/*
 * Pools MonoBehaviour objects for reuse across passes. Begin rewinds the cursor, and each Get
 * hands out the next pooled object, activated, creating more as needed. End deactivates whatever
 * the pass did not request. Objects come from the creator delegate, or otherwise from a new
 * GameObject with T added.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public abstract class UseObjectList<T> : IEnumerable<T> where T : MonoBehaviour
{
	public delegate T CreateT ();
	public CreateT creator;
	
	protected int index = 0;
	protected int len = 0;
	
	List<T> list = new List<T> ();
	List<GameObject> objs = new List<GameObject> ();
	
	IEnumerator IEnumerable.GetEnumerator ()
	{
		return this.GetEnumerator ();
	}
	
	protected List<T> getList {
		get {
			return this.list;
		}
	}
	
	public int Count {
		get {
			return this.list.Count;
		}
	}
	
	public virtual void Begin ()
	{
		index = 0;
		// len fixes the pool size for this pass; Get raises it when it appends.
		len = this.Count;
	}
	
	public virtual T Get ()
	{
		if (index < len) {
			// A pooled object destroyed elsewhere is recreated in the same slot, keeping list and
			// objs aligned by index.
			if (!objs [index]) {
				T c = this.Create ();
				this.list [index] = c;
				this.objs [index] = c.gameObject;
			}
			objs [index].SetActive (true);
			return this.list [index++];
		} else {
			T n = this.Create ();
			GameObject o = n.gameObject;
			o.SetActive (true);
			index++;
			len++;
			this.list.Add (n);
			this.objs.Add (o);
			return n;
		}
	}
	
	public virtual void End ()
	{
		// For example, with five pooled objects and three Get calls, slots 3 and 4 are deactivated
		// but kept for the next pass.
		while (index < len) {
			GameObject o = objs [index];
			if (o) {
				o.SetActive (false);
			}
			index++;
		}
	}
	
	protected virtual T Create ()
	{
		if (creator != null) {
			return creator ();
		}
		return new GameObject ("obj", typeof(T)).GetComponent<T> ();
	}
	
	public virtual void DisableObject ()
	{
		foreach (var o in objs) {
			if (o) {
				o.SetActive (false);
			}
		}
	}
	
	public virtual void Destroy ()
	{
		foreach (var o in objs) {
			if (o) {
				GameObject.Destroy (o);
			}
		}
		// Both lists are cleared, so the next Begin starts from an empty pool.
		objs.Clear ();
		list.Clear ();
	}

	public IEnumerator<T> GetEnumerator ()
	{
		return list.GetEnumerator ();
	}
}
