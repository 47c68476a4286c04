/*
 * Keeps a list of texture load requests and acts on them by name. Each lookup scans the whole list
 * and applies to every request with a matching name, so duplicate names all receive the same phase
 * change or texture. Requests leave the list only through ClearTask.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadingHelpManager
{
	public List<LoadingHelpData> taskList = new List<LoadingHelpData>();

	public LoadingHelpManager()
	{
		taskList = new List<LoadingHelpData>();
	}

	public void AddTask(string textureName,System.Action<Texture2D> callback)
	{
		taskList.Add(new LoadingHelpData(textureName,callback));
	}

	public void UpdateTask(string textureName,System.Action<Texture2D> callback)
	{
		foreach(var load in taskList)
		{
			if(load.IsTextureName(textureName) == false)
				continue;

			load.UpdateAction(callback);
		}
	}

	public void StartLoad(string textureName)
	{
		foreach(var load in taskList)
		{
			if(load.IsTextureName(textureName) == false)
				continue;

			load.SetPhase(LoadingHelpPhase.Loading);
		}
	}

	public void UnloadTask()
	{
		// Marks every request Unload, whatever its name, but keeps all of them in the list.
		foreach(var load in taskList)
		{
			load.SetPhase(LoadingHelpPhase.Unload);
		}
	}

	public void ClearTask(string textureName)
	{
		// Walks backwards so that RemoveAt does not shift entries that are still to be checked.
		for(int t=(taskList.Count - 1);t >= 0;t--)
		{
			LoadingHelpData task = taskList[t];

			if(task.IsTextureName(textureName) == false)
				continue;

			task.CleanData();
			taskList.RemoveAt(t);
		}
	}

	public void ActionTask(string textureName,Texture2D texture)
	{
		foreach(var load in taskList)
		{
			if(load.IsTextureName(textureName) == false)
				continue;

			load.Action(texture);
		}
	}

	public bool IsInTaskList(string textureName)
	{
		foreach(var load in taskList)
		{
			if(load.IsTextureName(textureName) == true)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Returns the first matching request's phase, or Error when no request has that name.
	/// </summary>
	public LoadingHelpPhase GetPhase(string textureName)
	{
		foreach(var load in taskList)
		{
			if(load.IsTextureName(textureName) == false)
				continue;

			return load.NowPhase;
		}

		return LoadingHelpPhase.Error;
	}
}
