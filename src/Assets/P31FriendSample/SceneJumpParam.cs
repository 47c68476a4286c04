/*
 * Holds a scene transition request (a target scene name, a transit mode stored as uint, an
 * argument value, and friend-list and present-icon display types) and can build one from a URL.
 * GetSceneJumpParam pulls the query part out of a URL and hands it to DeployURLParam, which reads
 * the scene, to and data keys and returns a jump request, or null when no scene is given.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class TransitParam
{
  public string scene;
  public uint to;      // TransitModeをキャストして使う
  public uint data;
  public bool isJump;
  public ExternalData.FriendListType friend;
  public ExternalData.PresentIconType present;

  public bool isForceJump;


  public TransitParam()
  {
    scene = SceneList.Back.ToString();
    to = (uint)0;
    data = (uint)0;
    isJump = false;
    friend = ExternalData.FriendListType.List;	
    present = ExternalData.PresentIconType.Default;
    isForceJump = false;
  }

  public TransitParam(SceneList _scene, TransitMode _to,ExternalData.FriendListType _friend, ExternalData.PresentIconType _present)
  {
    scene = _scene.ToString();
    to = (uint)_to;
    data = (uint)0;
    isJump = false;
    friend = _friend;
    present = _present;
  }

  public TransitParam(SceneList _scene, TransitMode _to)
  {
    scene = _scene.ToString();
    to = (uint)_to;
    data = (uint)0;
    isJump = false;
    friend = ExternalData.FriendListType.List;
    present = ExternalData.PresentIconType.Default;
  }
  
  /// <summary>
  /// Of the constructors, only this one can set isJump; the URL parser passes true through it.
  /// </summary>
  public TransitParam(string _scene, uint _to, uint _data, bool _isJump = false)
  {
    scene = _scene;
    to = _to;
    data = _data;
    isJump = _isJump;
    friend = ExternalData.FriendListType.List;
    present = ExternalData.PresentIconType.Default;
  }



  /// <summary>
  /// URLパラメータを解析してシーン遷移データを得る[シーン,遷移方向,引数]
  /// </summary>
  public static TransitParam DeployURLParam(string _urlQuery)
  {
    // Every '?' is removed, so a bare query works as well as one with its leading '?'; for example
    // "?scene=X&to=2&data=5" yields scene X, to 2, data 5.
    string queryStr = _urlQuery.Replace("?",string.Empty);
    string[] paramList = queryStr.Split(new char[]{'&'});

    string scene = string.Empty;
    UInt32 to = (uint)0;
    UInt32 data = (uint)0;

    foreach (string param in paramList)
    {
       string[] paiKeyValue = param.Split(new char[] { '=' });

       string key = string.Empty;
       string value = string.Empty;
       // A piece without '=' keeps an empty key and matches no case; text after a second '=' is
       // dropped.
       if(paiKeyValue.Length>1)
       {
         key = paiKeyValue[0];
         value = paiKeyValue[1];
       }
       switch(key)
       {
       case "scene":
         scene = value;
         break;
       case "to":
         // A failed TryParse writes 0, so a bad value resets to rather than keeping an earlier
         // one.
         if(false==UInt32.TryParse(value,out to))
         {
	       }
         break;
       case "data":
         if(false==UInt32.TryParse(value,out data))
         {
	       }
         break;
       }

    }

	foreach(SceneList data2 in Enum.GetValues(typeof(SceneList)))
	{
		string name= Enum.GetName(typeof(SceneList),data2);
		if(scene == name)
		{
			break;
		}
	}
    // The scene string is not checked against SceneList here; only an empty one is rejected.
    if (scene==string.Empty)
    {
      return null;
    }

    return new TransitParam( scene, to, data,true);

  }


  public static TransitParam GetSceneJumpParam(string _url)
  {
	try 
	{
		Uri url = new Uri (_url);
		// Query keeps its leading '?', which DeployURLParam strips.
		string buff = url.Query;



		return DeployURLParam (buff);
			} 
	catch 
	{
       // Reached when the string cannot be parsed as an absolute URI; the part after the first '?'
       // is used, or the whole string if there is none.
       string[] splitUrl = _url.Split(new char[]{'?'});
       return DeployURLParam (splitUrl.Length > 1 ? splitUrl[1] : splitUrl[0] );
	}
  }
}
