/*
 * Stores per-country rule texts keyed by platform and language, plus a component holding seven
 * such sets along with fixed asset and TSV paths. Each RulesDataParam is one country code with a
 * list of platforms indexed by the Platform enum, each holding language/text pairs, and RulesData
 * is a list of these. GetTextData reads a text without changing anything, while GetData first
 * fills in blank entries for in-use languages. The Clone methods rebuild the lists at each level
 * so a copy can be edited apart from its source.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
/// <summary>
/// ルールとかデータのデータ本体
/// </summary>
public class RulesDataParam
{
	[System.Serializable]
	public class Paramlanguage
	{
		public string language;
		public string text;


	}

	[System.Serializable]
	public class ParamPlatform
	{

		public List<Paramlanguage> language = new List<Paramlanguage>();

		public RulesDataParam.ParamPlatform Clone()
		{
			// MemberwiseClone would share the language list, so it is replaced and each pair
			// copied into a new Paramlanguage.
			ParamPlatform newParamPlatform = (RulesDataParam.ParamPlatform)this.MemberwiseClone();

			newParamPlatform.language = new List<Paramlanguage>();
			for(int i=0;i<this.language.Count;i++)
			{

				Paramlanguage newParamlanguage = new Paramlanguage();
				newParamlanguage.language = this.language[i].language;
				newParamlanguage.text = this.language[i].text;

				newParamPlatform.language.Add (newParamlanguage);

			}
			return newParamPlatform;
		}
	}

	public enum Platform
	{
		Android,
		iOS,
	}
	/// <summary> 今回はこれ </summary>
	public static string[] platformName = new string[2] {"Android","iOS"};

	public string code;
	public bool isUse;

	public List<ParamPlatform> platform =new List<ParamPlatform>();


	public RulesDataParam()
	{

	}

	public RulesDataParam Clone()
	{
		RulesDataParam newParam = (RulesDataParam)this.MemberwiseClone ();
		newParam.platform = new List<ParamPlatform> ();
		for (int i=0;i<platform.Count;i++) 
		{
			newParam.platform.Add (platform [i].Clone ());
		}

		return newParam;
	}

	public Paramlanguage GetData(int platformIdx,string languageIdx)
	{
		// Pads the platform list so platformIdx is valid; for example, index 1 on an empty list
		// adds two platforms.
		while (platform.Count < platformIdx+1)
		{
			platform.Add (new ParamPlatform ());
		}
		foreach (LanguageListAsset.LanguageAssetData item in SingleObject<ExternalData>.instance.rm.getLanguageList.Values) 
		{
			LanguageListAsset.LanguageAssetData dataInfo = item;
			if (dataInfo.isUse)
			{
				// Adds an empty-text entry for each in-use language not yet present; entries
				// already there keep their text.
				if (platform [platformIdx].language.Find (list => list.language == dataInfo.code)==null)
				{
					Paramlanguage paramlanguage = new Paramlanguage ();
					paramlanguage.language = dataInfo.code;
					paramlanguage.text = string.Empty;
					platform [platformIdx].language.Add (paramlanguage);
				}
			}
		}


		// Returns null when languageIdx matches no entry, such as a language not in use and never
		// added.
		return platform[platformIdx].language.Find(list => list.language == languageIdx);


	}

}



[System.Serializable]
public class RulesData
{
	public List<RulesDataParam> list = new List<RulesDataParam>();

	public RulesData()
	{

	}

	public RulesData Clone()
	{
		RulesData newData = new RulesData ();
		for (int i=0;i<this.list.Count;i++) 
		{

			RulesDataParam newParam = new RulesDataParam();
			newParam=this.list [i].Clone ();
			newData.list.Add (newParam);
		}
		return newData;
	}




	public string GetTextData(string _contryCode,int _platformIdx,string _language)
	{
		try
		{
			switch (_platformIdx)
			{
			// Backend platform ids become Platform indexes; any other value is used as an index
			// unchanged.
			case (int)BackEnd.PLATFORM.APP_STORE:	_platformIdx = (int)RulesDataParam.Platform.iOS; break;
			case (int)BackEnd.PLATFORM.GOOGLE_PLAY:	_platformIdx = (int)RulesDataParam.Platform.Android; break;

			}


			for(int i=0;i< this.list.Count;i++)
			{
				RulesDataParam data = this.list[i];

				RulesDataParam.ParamPlatform platform = null;

				// Entries with too few platforms are skipped rather than throwing.
				if (_platformIdx<data.platform.Count)
				{
					platform = data.platform[_platformIdx];
				}
				// A matching code without text for this language does not end the search, so a
				// later entry with the same code can still answer.
				if(platform !=null && data.code == _contryCode)
				{
					int	dataCount = platform.language.Count;
					
					for(int j=0;j<dataCount;j++)
					{
						if(platform.language[j].language == _language)
						{
							return platform.language[j].text;
						}
					}
				}
			}
			
		}
		catch(System.Exception)
		{
			
		}
		// Returned when nothing matches or any exception is thrown during the search.
		return "NO DATA";
	}
}

[System.Serializable]
public class RulesDataAsset : MonoBehaviour
{


	public static string GetAssetBinDir()
	{
		return "Assets/ImportAssets/RulesBin/";
	}
	public static string GetAssetDir()
	{
		return "Assets/SourceResources/Rules/";
	}
	public static string GetAssetFile()
	{
		return "Rules";
	}
	public static string GetTSVDir()
	{
		return "Assets/../TsvData/";
	}
	public static string GetAssetPath()
	{
		// Gives Assets/SourceResources/Rules/Rules.prefab.
		return GetAssetDir() + GetAssetFile () + ".prefab";
	}

	public RulesData notesData = new RulesData();





	public RulesData agreementData = new RulesData();

	public RulesData quotientData = new RulesData();

	public RulesData settlementData = new RulesData();


	public RulesData privacyPolicyData = new RulesData();

	public RulesData rightsExpressionData = new RulesData();

	public RulesData currencyData = new RulesData();



}
