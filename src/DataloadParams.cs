/*
 * Bundles a cache flag, two paths and a DataloadCallback into one set of load arguments.
 */
using UnityEngine;

public class DataloadParams {
	public bool isCache;
	public string path0;
	public string path1;
	public DataloadCallback callback;
	
	public DataloadParams(bool isCache, string path0, string path1, DataloadCallback callback)
	{
		this.isCache = isCache;
		this.path0 = path0;
		this.path1 = path1;
		this.callback = callback;
	}
}
