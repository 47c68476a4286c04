/*
 * Singleton manager built from a prefab, whose SetDisable sends its page manager a Transit_NONE
 * transit. Create instantiates the prefab, names it, resets its local scale and position, and puts
 * the root and its active descendants on layer 15.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// ｹ・ｿﾄｨ・
/// </summary>
public class SystemTextManager : SingleObject<SystemTextManager>
{
	public SystemTextPageManager stpm;

	/// <summary>
	/// ﾘ･・・ﾈ
	/// </summary>
	void Awake()
	{
	}

	/// <summary>
	/// ﾅ･ﾈｽ・ﾝ･ﾈ
	/// </summary>
	IEnumerator Start()
	{
		yield break;
	}

	/// <summary>
	/// ｹ・ｿﾄｨ・
	/// </summary>
	void Update() {
	}

	//---------------
	/// <summary>
	/// ﾇｽ・ﾊ性ｲ
	/// </summary>
	public void SetDisable(){
		// Does nothing when no page manager is assigned.
		if( stpm != null ) {
			//ｿ・
			stpm.TransitPage(TransitMode.Transit_NONE);
		}
	}

	//-----------
	public static SystemTextManager Create()
	{
		Object prefab = Resources.Load("Prefabs/Manager/SystemTextManager");
		SystemTextManager manager = ((GameObject)GameObject.Instantiate(prefab)).GetComponent<SystemTextManager>();
		manager.gameObject.name = "SystemTextManager";

		Transform trans = manager.gameObject.transform;
		trans.localScale = (Vector3.one);
		trans.localPosition = (Vector3.zero);

		Transform[] transs = trans.GetComponentsInChildren<Transform>();
		foreach( Transform obj in transs ){
			obj.gameObject.layer = 15;
		}

		return instance;
	}
}
