/*
 * Adds a typed asset accessor to the yieldable async operation base.
 */
using UnityEngine;

namespace AssetBundleResource
{
	public abstract class ABRLoadAssetOperationBase : ABRAsyncOperation
	{
		public abstract T GetAsset<T>() where T : Object;
	}
}
