/*
 * Tracks one asynchronous asset load from a bundle. Code outside this class calls Succeeded with
 * the downloaded bundle, which starts LoadAssetAsync. It calls Failed instead when the download
 * fails, and the failure callback runs at once. When IsDone is polled, it fires the success
 * callback once the request finishes and then latches completion.
 */
using System;
using UnityEngine;
using UserCaching;
using Object = UnityEngine.Object;

namespace AssetBundleResource
{
	public class ABRLoadAssetOperation : ABRLoadAssetOperationBase
	{
		protected string assetBundleName;

		protected string assetName;

		protected Type assetType;
		
		protected Action<ABRLoadAssetOperation, bool> succeeded;

		protected Action<ABRLoadAssetOperation, bool> failed;

		protected AssetBundleRequest request;

		protected bool isDone;
		
		protected bool isFinished;
		
		public ABRLoadAssetOperation(string assetBundleName, string assetName, Type assetType, Action<ABRLoadAssetOperation, bool> succeeded, Action<ABRLoadAssetOperation, bool> failed)
		{
			this.assetBundleName = assetBundleName;
			this.assetName = assetName;
			this.assetType = assetType;
			this.succeeded = succeeded;
			this.failed = failed;
		}

		public override T GetAsset<T>()
		{
			// Returns null until the async request exists and has finished.
			if (request != null && request.isDone && request.asset != null)
			{
				return request.asset as T;
			}
			
			return null;
		}

		public Object[] GetAllAsset()
		{
			if (request != null && request.isDone && request.allAssets != null)
			{
				return request.allAssets;
			}
			
			return null;
		}

		public string GetAssetBundleName()
		{
			return assetBundleName;
		}

		public override bool IsDone()
		{
			// isFinished latches, so the success callback fires only once even though IsDone is
			// polled every frame.
			if (!isFinished) {
				if (request != null && request.isDone) {
					if (succeeded != null) {
						succeeded (this, true);
					}
					isFinished = true;
				} else if (isDone && (request == null)) {
					isFinished = true;
				}
			}
			
			return isFinished;
		}

		public override float GetProgress()
		{
			return request != null ? request.progress : 0;
		}

		public virtual void Succeeded(AssetBundleWWW www, bool isUnload)
		{
			// A repeated Succeeded call is ignored once a request has started.
			if (request != null) {
				return;
			}

			request = www.www.assetBundle.LoadAssetAsync( assetName, assetType );
			isDone = true;
		}

		public virtual void Failed(AssetBundleWWW www, bool isUnload)
		{
			if (failed != null) {
				failed( this, isUnload );
			}
			
			isDone = true;
		}
	}
}
