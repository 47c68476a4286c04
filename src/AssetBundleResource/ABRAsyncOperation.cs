/*
 * Abstract base that lets a load operation be yielded from a coroutine: MoveNext keeps returning
 * true until the subclass's IsDone reports completion.
 */
using System.Collections;
using UnityEngine;
using UserCaching;
using System.Collections.Generic;

namespace AssetBundleResource {
	public abstract class ABRAsyncOperation : IEnumerator {
		public object Current {
			get {
				return null;
			}
		}
		
		public bool MoveNext() {
			return !IsDone();
		}
		
		public void Reset() {
			// NOTE: Not useful.
		}
		
		public abstract bool IsDone();
		
		public abstract float GetProgress();
	}
}
