/*
 * Variant of the asset load operation whose IsDone override repeats the base steps: it fires
 * succeeded once when the request finishes, or completes without it after a failure.
 */
using System;
using UnityEngine;
using UserCaching;

namespace AssetBundleResource
{
	public class ABRLoadManifestOperation : ABRLoadAssetOperation
	{
		public ABRLoadManifestOperation(string assetBundleName, string assetName, Type assetType, Action<ABRLoadAssetOperation, bool> succeeded, Action<ABRLoadAssetOperation, bool> failed)
		: base(assetBundleName, assetName, assetType, succeeded, failed)
		{
		}
		
		public override bool IsDone()
		{
			if (!isFinished) {
				if (request != null && request.isDone) {
					if (succeeded != null) {
						succeeded (this, true);
					}
					isFinished = true;
				}else if (isDone && (request == null)) {
					isFinished = true;
				}
			}
			
			return isFinished;
		}
	}
}
