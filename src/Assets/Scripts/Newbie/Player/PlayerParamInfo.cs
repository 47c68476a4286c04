/*
 * Holds tunable player and game parameters. Rank-dependent exp, stamina and cost come from
 * rankRanges: GetValue finds the RankRange covering a rank and asks its Exponent curve for the
 * rank's position inside that range. GashaSpec draws a weighted result type from eight
 * percentages. The name and colour getters map indexes to table entries with a fallback.
 * MakeFilterMask and MakeFilterText convert between filter strings, bit masks and Japanese text,
 * and the Clone methods build deep copies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//=================================================================
// RankRange
//=================================================================
[Serializable]
public class RankRange
{
	public int startRank;
	public int endRank;

	public Exponent expParam = new Exponent();
	public Exponent staminaParam = new Exponent();
	public Exponent costParam = new Exponent();

	/// <summary>
	/// Selects a curve by type: 0 exp, 1 stamina, 2 cost; any other value reaches the default label
	/// and returns the exp curve.
	/// </summary>
	public Exponent this[int type]
	{
		get
		{
			switch(type)
			{
			default:
			case 0: return expParam;
			case 1: return staminaParam;
			case 2: return costParam;
			}
		}
	}
	
	/// <summary>
	/// Copies the rank bounds and gives the copy its own three Exponent instances, so editing the
	/// clone leaves the source untouched.
	/// </summary>
	public RankRange Clone()
	{
		RankRange res = (RankRange)MemberwiseClone();

		res.expParam = expParam.Clone();
		res.staminaParam = staminaParam.Clone();
		res.costParam = costParam.Clone();

		return res;
	}
}

//=================================================================
// MultiFloorRange
//=================================================================
[Serializable]
public class MultiFloorRange
{
	public int startRank;
	public int endRank;
	public string floorName;

	/// <summary>
	/// Every field is an int or a string, so a member-wise copy suffices.
	/// </summary>
	public MultiFloorRange Clone()
	{
		MultiFloorRange res = (MultiFloorRange)MemberwiseClone();

		return res;
	}
}

//=================================================================
// GashaSpec
//=================================================================
[Serializable]
public class GashaSpec
{
	public float[] value = new float[8];

	/// <summary>
	/// The default spec always draws type 0, since only its weight is positive.
	/// </summary>
	public GashaSpec()
	{
		value[0] = 100f;
		value[1] =   0f;
		value[2] =   0f;
		value[3] =   0f;
		value[4] =   0f;
		value[5] =   0f;
		value[6] =   0f;
		value[7] =   0f;
	}

	public GashaSpec(float a, float b, float c, float d, float e, float f, float g, float h)
	{
		value[0] = a;
		value[1] = b;
		value[2] = c;
		value[3] = d;
		value[4] = e;
		value[5] = f;
		value[6] = g;
		value[7] = h;
	}

	//=================================================================
	// GetSpecType() - ガチャガラポン
	//=================================================================
	public GashaSpecType GetSpecType()
	{
		// Draws t in 0..100 and walks the weights from index 7 down, skipping zero or negative
		// ones and subtracting each; the first that pushes t below 0 wins. Example with 95, 5: t =
		// 3 leaves -2 at index 1, giving type 1; t = 50 leaves 45 there and -50 at index 0, giving
		// type 0. If the weights sum under 100 and t survives, the lowest positive index is
		// returned; all zero gives 0.
		float t = UnityEngine.Random.value * 100f;
		int last = 0;

		for (int i = 7; 0 <= i; i--)
		{
			if (value[i] <= 0f)
				continue;

			last = i;
			t -= value[i];

			if (t < 0)
				return (GashaSpecType)i;
		}

		return (GashaSpecType)last;
	}

	//=================================================================
	// All() - 合計値取得
	//=================================================================
	public float All()
	{
		// Sum of all eight weights; GetSpecType treats them as percentages, so a total of 100
		// gives each weight its nominal share.
		float total = value[0] + value[1] + value[2] + value[3] + value[4] + value[5] + value[6] + value[7];

		return total;
	}

	//=================================================================
	// Clone() - データコピーする(ディープクローン)
	//=================================================================
	public GashaSpec Clone()
	{
		GashaSpec res = (GashaSpec)MemberwiseClone();

		res.value = (float[])value.Clone();

		return res;
	}
}


//=========================================================================
// トラッキング対象イベントタグのデータ
//=========================================================================
[Serializable]
public class TrackEventTag
{
	public string eventName;		// Unity管理するイベント名
	public string eventTokenJapan;	// Adjustで利用するイベントトークン
	public string eventTokenGlobal;	// Adjustで利用するイベントトークン（海外用）

	public TrackEventTag()
	{
		eventName = string.Empty;
		eventTokenJapan = string.Empty;
		eventTokenGlobal = string.Empty;
	}

	/// <summary>
	/// Returns eventTokenJapan; GetTrackEventToken hands out this value.
	/// </summary>
	public string getEventToken
	{
		get {
			return eventTokenJapan;
		}
	}
}

//=================================================================
// PlayerParamInfo
//=================================================================
[System.Serializable]
public class PlayerParamInfo
{
	public int maxMailSolt;
	public int maxFriendPoint;
	public int maxMoney;
	public int maxJewel;
	public int maxGem;

	public Color[] attrColors;
	public Color[] typeColors;
	public string[] typeNamesJP;
	public string[] typeNamesUS;
	public string[] attrNamesJP;
	public string[] attrNamesUS;
	public string[] rareNamesJP;
	public string[] rareNamesUS;
	public string[] speedNames;
	public int[] aspFrames;
	public string[] skillSeriesNameJP;
	public string[] skillSeriesNameUS;
	public string[] passiveSkillSeriesNameJP;
	public string[] passiveSkillSeriesNameUS;
	public int stunInvalidFrame;
	public bool enableRenMix;

	public int secondPerStamina = 60;
    public int secondPerArenaTicket = 60*60;
    public int mixRingPerLevel = 100;
	public int ultimateEvoRingCoef = 100;
	public int degDefaultRing = 100;
	public int friendPointPerGacha = 100;
	public int gemPerRareGacha = 5;
	public int gemPerEventGacha = 5;

	public float gridSize = 75f;
	public float attrTwice = 1.5f;
	public float attrAlleviate = 0.5f;
	public float criticalRate = 1.5f;

    public string agreementURL = "http://legal.example/terms";
    public string privacyPolicyURL = "http://legal.example/privacy";

	// トラッキング対象のイベントトークンテーブル
	public List<TrackEventTag> trackEventTags = new List<TrackEventTag>();

	public int TSTlobbyCount = 1;
	public int STGlobbyCount = 1;
	public int CHKlobbyCount = 1;
	public int BNElobbyCount = 1;

	public List<RankRange> rankRanges = new List<RankRange>();

	public List<MultiFloorRange> multiFloorRange = new List<MultiFloorRange>();

	/// <summary>
	/// End rank of the last range, so rankRanges must be non-empty with the highest range last.
	/// </summary>
	public int maxRank
	{
		get { return rankRanges[rankRanges.Count - 1].endRank; }
	}

	public int GetExp(uint rank)
	{
		return GetValue(0, rank);
	}

	public int GetStamina(uint rank)
	{
		return GetValue(1, rank);
	}

	public int GetCost(uint rank)
	{
		return GetValue(2, rank);
	}

	public int GetValue(int type, uint rank)
	{
		// Takes the first range whose endRank is at least rank, so ranges must be in ascending
		// order; the rank becomes a 1-based level inside that range. Example: a range from 11 to
		// 20 and rank 15 give level 5. A rank beyond every range returns 0.
		for (int i = 0; i < rankRanges.Count; i++)
		{
			if (rank <= (uint)rankRanges[i].endRank)
			{
				return rankRanges[i][type].GetValue((uint)(rank - rankRanges[i].startRank + 1));
			}
		}

		return 0;
	}

	public float[] AtkUpRanks = new float[]
	{
		1.1666666f,
		1.3333334f,
		1.5f,
		1.6666666f,
		1.8333334f,
		2f
	};

	public int[] BarrierRanks = new int[]
	{
		1000,
		2000,
		3000,
		4000,
		5000,
		6000
	};

	public float[] SlipRanks = new float[]
	{
		0.01f,
		0.02f,
		0.03f
	};

	public float[] AtkDownRanks = new float[]
	{
		0.85714287f,
		0.75f,
		0.6666667f,
		0.6f,
		0.54545456f,
		0.5f
	};

	public int ProtectMaxRank = 6;

	public int comboChakraLine = 10;

	public int maxBuffTurn = 99;

	// ガチャ排出率を設定可能にした.制定はPlayerParam.prefabで行う 
 	public GashaSpec[] GashaSpecList = new GashaSpec[]
	{
		new GashaSpec(95f, 5f, 0f, 0f, 0f, 0f, 0f, 0f),			// プレミアムガチャ
		new GashaSpec(10f, 90f, 0f, 0f, 0f, 0f, 0f, 0f),		// フレンドポイント1シート
		new GashaSpec(0f, 50f, 30f, 0f, 20f, 0f, 0f, 0f),		// フレンドポイント11連
		new GashaSpec(0f, 0f, 40f, 10f, 10f, 30f, 10f, 0f),		// 有償ガチャ1シート
		new GashaSpec(0f, 0f, 0f, 40f, 0f, 0f, 20f, 40f),		// 有償ガチャ11連
		new GashaSpec(0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f),			// 未使用
		new GashaSpec(0f, 0f, 0f, 0f, 0f, 0f, 0f, 0f),			// 未使用
	};

	public int shakePower = 0x3C00;
	public int shakeResist = 102;
	public int shakeSpring = 448;

	// レジスト率、蘇生率を設定可能にした
	public int resurrectRateDead  = 20;
	public int resurrectRateAlive = 20;

	public int healerRate    = 10;
	public int healerAllRate = 5;

	public Color GetAttrColor(int attr)
	{
		// Negative or too large indexes give gray instead of throwing; the name getters below fall
		// back to "?" in the same way.
		return (attr < 0 || attr >= attrColors.Length) ? Color.gray : attrColors[attr];
	}

	public Color GetTypeColor(int type)
	{
		return (type < 0 || type >= typeColors.Length) ? Color.gray : typeColors[type];
	}

	/// <summary>
	/// The unsuffixed getters return the JP table.
	/// </summary>
	public string GetTypeName(int index)
	{
		return GetTypeNameJP(index);
	}

	public string GetTypeNameJP(int index)
	{
		return (index < 0 || index >= typeNamesJP.Length) ? "?" : typeNamesJP[index];
	}

	public string GetTypeNameUS(int index)
	{
		return (index < 0 || index >= typeNamesUS.Length) ? "?" : typeNamesUS[index];
	}

	public string GetAttrName(int index)
	{
		return GetAttrNameJP(index);
	}

	public string GetAttrNameJP(int index)
	{
		return (index < 0 || index >= attrNamesJP.Length) ? "?" : attrNamesJP[index];
	}

	public string GetAttrNameUS(int index)
	{
		return (index < 0 || index >= attrNamesUS.Length) ? "?" : attrNamesUS[index];
	}

	public string GetRareName(int index)
	{
		return GetRareNameJP(index);
	}

	public string GetRareNameJP(int index)
	{
		return (index < 0 || index >= rareNamesJP.Length) ? "?" : rareNamesJP[index];
	}

	public string GetRareNameUS(int index)
	{
		return (index < 0 || index >= rareNamesUS.Length) ? "?" : rareNamesUS[index];
	}

	public string GetSpeedName(int index)
	{
		// Speed names and asp frames clamp the index to the table, so out-of-range values yield
		// the first or last entry.
		return speedNames[Mathf.Clamp(index, 0, speedNames.Length - 1)];
	}

	public string GetSkillSeriesName(int index)
	{
		return GetSkillSeriesNameJP(index);
	}

	public string GetSkillSeriesNameJP(int index)
	{
		return (index < 0 || index >= skillSeriesNameJP.Length) ? "?" : skillSeriesNameJP[index];
	}

	public string GetSkillSeriesNameUS(int index)
	{
		return (index < 0 || index >= skillSeriesNameUS.Length) ? "?" : skillSeriesNameUS[index];
	}

	public string GetPassiveSkillSeriesName(int index)
	{
		return GetPassiveSkillSeriesNameJP(index);
	}

	public string GetPassiveSkillSeriesNameJP(int index)
	{
		return (index < 0 || index >= passiveSkillSeriesNameJP.Length) ? "?" : passiveSkillSeriesNameJP[index];
	}

	public string GetPassiveSkillSeriesNameUS(int index)
	{
		return (index < 0 || index >= passiveSkillSeriesNameUS.Length) ? "?" : passiveSkillSeriesNameUS[index];
	}

	public int GetAspFrames(int index)
	{
		return aspFrames[Mathf.Clamp(index, 0, aspFrames.Length - 1)];
	}

	/// <summary>
	/// Letters A to Z set typeMask bits 1 to 26, and digits 1 to 9 set attrMask bits 1 to 9; bit 0
	/// stays unused and other characters are ignored. A mask with no bits becomes -1, meaning every
	/// bit set. Example: "AB3" gives typeMask 6 and attrMask 8, while "" gives -1 for both.
	/// </summary>
	static public void MakeFilterMask(string filter, out int typeMask, out int attrMask)
	{
		typeMask = 0;
		attrMask = 0;

		if (filter == null)
			filter = string.Empty;

		for (int i = 0; i < filter.Length;)
		{
			char c = filter[i++];

			if ('A' <= c && c <= 'Z') typeMask |= 1 << (1 + c - 'A' & 31);
			if ('1' <= c && c <= '9') attrMask |= 1 << (1 + c - '1' & 31);
		}

		if (typeMask == 0) typeMask = -1;
		if (attrMask == 0) attrMask = -1;
	}

	public string MakeFilterText(int typeMask, int attrMask)
	{
		string filter;

		// Both masks at -1 means no filter, so the text is empty. A negative mask alone is skipped
		// by the > 0 checks, leaving only the other part.
		if (typeMask < 0 && attrMask < 0)
		{
			filter = string.Empty;
		}
		else
		{
			List<string> list = new List<string>();

			if (typeMask > 0)
			{
				List<string> a = new List<string>();

				// Type bit i maps straight to type name i, matching MakeFilterMask's offset of
				// one; names are joined with と and suffixed with タイプ.
				for (int i = 1; i <= 31; i++)
				{
					if ((typeMask & 1 << i) != 0)
					{
						a.Add(GetTypeNameJP(i));
					}
				}

				list.Add(string.Join("と", a.ToArray()) + "タイプ");
			}

			if (attrMask > 0)
			{
				List<string> a = new List<string>();

				// Attribute bit 1+i maps to attribute name 1+i; attribute 7 gets 属性 and every
				// other gets 系.
				for (int i = 0; i < 31; i++)
				{
					if ((attrMask & 1 << (1 + i)) != 0)
					{
						string n = GetAttrNameJP(1 + i);

						// ダサいが特別扱い
						if(i == 6) //7-1
						{
							n += "属性";
						}
						else
						{
							n += "系";
						}

						a.Add(n);
					}
				}

				list.Add(string.Join("と", a.ToArray()));
			}

			// The type and attribute parts are joined with と as well.
			filter = string.Join("と", list.ToArray());
		}

		return filter;
	}

	public PlayerParamInfo Clone()
	{
		// MemberwiseClone shares every reference, so each array and list below is replaced with a
		// copy; typeColors, aspFrames and trackEventTags are not replaced and stay shared with the
		// source.
		PlayerParamInfo res = (PlayerParamInfo)MemberwiseClone();

		res.attrColors = (Color[])attrColors.Clone();
		res.typeNamesJP = (string[])typeNamesJP.Clone();
		res.typeNamesUS = (string[])typeNamesUS.Clone();
		res.attrNamesJP = (string[])attrNamesJP.Clone();
		res.attrNamesUS = (string[])attrNamesUS.Clone();
		res.rareNamesJP = (string[])rareNamesJP.Clone();
		res.rareNamesUS = (string[])rareNamesUS.Clone();
		res.speedNames = (string[])speedNames.Clone();

		res.skillSeriesNameJP = (string[])skillSeriesNameJP.Clone();
		res.skillSeriesNameUS = (string[])skillSeriesNameUS.Clone();
		res.passiveSkillSeriesNameJP = (string[])passiveSkillSeriesNameJP.Clone();
		res.passiveSkillSeriesNameUS = (string[])passiveSkillSeriesNameUS.Clone();

		// Range and floor entries are cloned one by one so the copy owns them.
		res.rankRanges = new List<RankRange>();

		for (int i = 0; i < rankRanges.Count; i++)
		{
			res.rankRanges.Add(rankRanges[i].Clone());
		}

		res.multiFloorRange = new List<MultiFloorRange>();
		
		for (int i = 0; i < multiFloorRange.Count; i++)
		{
			res.multiFloorRange.Add(multiFloorRange[i].Clone());
		}

		res.AtkUpRanks = (float[])AtkUpRanks.Clone();
		res.BarrierRanks = (int[])BarrierRanks.Clone();
		res.SlipRanks = (float[])SlipRanks.Clone();
		res.AtkDownRanks = (float[])AtkDownRanks.Clone();

		res.GashaSpecList = new GashaSpec[GashaSpecList.Length];

		// Each GashaSpec clone gets its own weight array.
		for(int i = GashaSpecList.Length - 1; 0 <= i; i--)
		{
			res.GashaSpecList[i] = GashaSpecList[i].Clone();
		}

		return res;
	}

    //======================================================================
    // イベントがトラッキングの対象になっているかのチェック用
    //======================================================================
    public string GetTrackEventToken(string _eventName)
    {
        string token = string.Empty;

        // Returns the token of the first tag whose eventName matches, or an empty string when none
        // does.
        foreach (TrackEventTag tag in this.trackEventTags)
        {
            if (_eventName == tag.eventName) return tag.getEventToken;
        }

        return token;
    }
}
