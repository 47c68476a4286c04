/*
 * Finds named sprite effects and clones them into new SpriteEffectController objects. CreateEffect
 * and IsEffect look first in the SpriteResourceManager singleton, then in assetEffects, which the
 * SystemLoad coroutine fills from asset bundles, then in resourceEffectList, which
 * LoadLocalEffects fills from Resources. Names queued with AddLoadList are passed to the resource
 * manager by EffectLoad, except those already held locally. OnDestroy frees the local resources
 * and drops every cached reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SpriteStudioForUnity;
using AssetBundleResource;

public class EffectSpriteCreate : SingleObject<EffectSpriteCreate>
{
	private const string cSystemPath = "Sprite/System/";
	private const string cSystemFolder = "System";
	/// <summary>
	/// Loaded through the language loader into the first slots of assetEffects, in this order, so
	/// the order sets each slot index.
	/// </summary>
	private static readonly string[] cLanguageEffects =
	{
		"sys_0091_rengeki_chou",
		"sys_0100_kaishi",
		"sys_0101_tassei",
		"sys_0102_sippai",
		"sys_0103_win",
		"sys_0104_lose",
		"sys_0105_boss_toujyou",
	};

	/// <summary>
	/// Loaded through the common loader into the slots after the language effects, e.g. the first
	/// entry here lands at index 7.
	/// </summary>
	private static readonly string[] cCommonEffects =
	{
		"sys_0074_last_hit",
		"sys_0074_last_hit_back",
		"sys_0108_ninjutsu",
		"sys_0109_ougi",
		"Cutin_1",
		"Cutin_2",
		"cutin_3",
		"chain_cutin_2",
		"chain_cutin_3",
	};

	private SpriteResourceManager _srm;
	/// <summary>
	/// Null until SystemLoad runs; once it is non-null, SystemLoad returns at once, so the bundles
	/// load only once.
	/// </summary>
	private SSController[] assetEffects;
	private List<SSController> resourceEffectList = new List<SSController>();
	/// <summary>
	/// Effect names waiting for EffectLoad; AddLoadList keeps them free of duplicates.
	/// </summary>
	private List<string> addEffectList = new List<string>();

	/// <summary>
	/// Fetched lazily from the singleton and cached; Unity's bool test fetches it again once the
	/// cached object is destroyed.
	/// </summary>
	private SpriteResourceManager srm
	{
		get
		{
			if (!_srm)
			{
				_srm = SingleObject<SpriteResourceManager>.instance;
			}
			return _srm;
		}
	}

	private void Awake()
	{
		if (GameManager.instance)
		{
			transform.parent = GameManager.instance.transform;
		}

		if (SingleObject<EffectSpriteCreate>.instance)
		{
		}
	}

	private void Start()
	{
		GetGameObject().SetActive(false);
	}

	public SpriteEffectController CreateEffect(string EffectName)
	{
		SSController ssc = null;
		// The resource manager's copy wins. Otherwise both lists are searched without regard to
		// case, and the second loop runs even after a hit, so a match in resourceEffectList
		// replaces one from assetEffects.
		if (srm.IsEffect(EffectName))
		{
			ssc = srm.GetEffect(EffectName);
		}
		else
		{
			if (assetEffects != null)
			{
				foreach (SSController e in assetEffects)
				{
					if (string.Compare(e.name, EffectName, true) != 0)
						continue;

					ssc = e;
					break;
				}
			}

			foreach (SSController e in resourceEffectList)
			{
				if (string.Compare(e.name, EffectName, true) != 0)
					continue;

				ssc = e;
				break;
			}
		}
		if (!ssc)
			return null;

		// The stored template is cloned, so callers never get the template itself; the "(Clone)"
		// suffix Unity adds is stripped so the clone keeps the template's name.
		ssc = UnityEngine.Object.Instantiate(ssc);
		ssc.name = ssc.name.Replace("(Clone)", string.Empty);

		return SpriteResourceManager.CreateControllerObject<SpriteEffectController>(ssc);
	}

	/// <summary>
	/// Same search order as CreateEffect, but list names must match exactly, case included; null or
	/// empty names return false without any lookup.
	/// </summary>
	public bool IsEffect(string EffectName)
	{
		if (string.IsNullOrEmpty(EffectName))
			return false;

		if (!srm.IsEffect(EffectName))
		{
			if (assetEffects != null)
			{
				foreach (SSController e in assetEffects)
				{
					if (e.name != EffectName)
						continue;

					return true;
				}
			}
			foreach (SSController e in resourceEffectList)
			{
				if (e.name != EffectName)
					continue;

				return true;
			}
			return false;
		}
		return true;
	}

	public void LoadLocalEffects()
	{
		// Appends every SSController under Resources/Sprite/System; a second call appends them all
		// again.
		resourceEffectList.AddRange(UnityEngine.Resources.LoadAll<SSController>(cSystemPath));
	}

	public void AddLoadList(string effectName)
	{
		if (string.IsNullOrEmpty(effectName))
			return;

		if (!addEffectList.Contains(effectName))
		{
			addEffectList.Add(effectName);
		}
	}

	/// <summary>
	/// Loads the effects one at a time: each loader coroutine is stepped by hand, passing on what
	/// it yields, then the loop waits for its callback, so the slot is filled before its name is
	/// set to the table entry.
	/// </summary>
	public IEnumerator SystemLoad()
	{
		if (assetEffects != null)
			yield break;

		int langLen = cLanguageEffects.Length;
		int comLen = cCommonEffects.Length;
		assetEffects = new SSController[langLen + comLen];

		for (int i = 0; i < langLen; ++i)
		{
			bool wait = true;
			// Own copy of the slot index for the callback, so each lambda writes its own slot.
			int id = i;
			IEnumerator rout = SingleObject<ABRManager>.instance.LoadLanguageUXSpriteCoroutine(cLanguageEffects[i], cSystemFolder, (ctrl) =>
			{
				assetEffects[id] = ctrl;
				wait = false;
			});
			while (rout.MoveNext())
				yield return rout.Current;
			while (wait)
				yield return null;

			assetEffects[id].name = cLanguageEffects[i];
		}

		for (int i = 0; i < comLen; ++i)
		{
			bool wait = true;
			int id = i + langLen;
			IEnumerator rout = SingleObject<ABRManager>.instance.LoadCommonUXSpriteCoroutine(cCommonEffects[i], cSystemFolder, (ctrl) =>
			{
				assetEffects[id] = ctrl;
				wait = false;
			});
			while (rout.MoveNext())
				yield return rout.Current;
			while (wait)
				yield return null;

			assetEffects[id].name = cCommonEffects[i];
		}
	}

	/// <summary>
	/// Removes queued names already in resourceEffectList (exact case), asks the resource manager
	/// to add the rest, then clears the queue in every case.
	/// </summary>
	public void EffectLoad()
	{
		if (addEffectList.Count != 0)
		{
			foreach (SSController e in resourceEffectList)
			{
				if (addEffectList.Contains(e.name))
				{
					addEffectList.Remove(e.name);
				}
			}

			foreach (string e in addEffectList)
			{
				srm.Add_Effect(e);
			}
		}

		addEffectList.Clear();
	}

	/// <summary>
	/// Free() is called only on resourceEffectList entries; assetEffects slots are just set to
	/// null.
	/// </summary>
	private void OnDestroy()
	{
		if (assetEffects != null)
		{
			for (int i = assetEffects.Length - 1; 0 <= i; --i)
			{
				assetEffects[i] = null;
			}
		}
		assetEffects = null;

		if (resourceEffectList != null)
		{
			for (int i = resourceEffectList.Count - 1; 0 <= i; --i)
			{
				if (resourceEffectList[i])
				{
					resourceEffectList[i].Free();
				}
				resourceEffectList[i] = null;
			}
		}
		resourceEffectList = null;
		_srm = null;
	}
}
