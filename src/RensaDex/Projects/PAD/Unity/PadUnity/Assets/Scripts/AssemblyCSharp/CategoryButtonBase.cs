/*
 * Holds one category tab button. Each subclass picks its sprite name in its constructor. SetButton
 * must run after that, because it instantiates the button prefab under CacheRoot and derives the
 * click handler name and sprite names from CategorySpriteName. Enable moves the button under the
 * visible root, and Disable puts it back under CacheRoot.
 */
using System;
using CYSAREX;
using UnityEngine;

public abstract class CategoryButtonBase
{
	[Flags]
	protected enum InternalId
	{
		Menu = 1,
		StoryMission = 2,
		EventMission = 4,
		Arena = 8
	}

	public enum Index
	{
		Menu,
		StoryMission,
		EventMission,
		Arena
	}

	protected enum SpriteType
	{
		Menu,
		StoryMission,
		EventMission,
		Arena
	}

	private const string PREFIX_FUNCTION_NAME = "OnClickButton";

	private const string PREFIX_CATEGORY_NAME = "Category";

	private const string SUFFIX_CATEGORY_FONT = "_font";

	private const string CATEGORY_BASE_NAME = "_base";

	public Transform CacheRoot { get; protected set; }

	public string CategorySpriteName { get; protected set; }

	public string CategoryMarkerName { get; protected set; }

	public UIButtonMessage ButtonMessage { get; protected set; }

	/// <summary>
	/// Reset to 1 on every Enable.
	/// </summary>
	public float SelectScale { get; set; }

	public bool IsEnable { get; set; }

	public abstract int Id { get; }

	public abstract bool CheckValid();

	public abstract Color EffectColor();

	protected CategoryButtonBase()
	{
	}

	public CategoryButtonBase(Transform cacheTransform)
	{
		CacheRoot = cacheTransform;
	}

	public void SetButton(GameObject eventTarget, GameObject buttonPrefab)
	{
		ButtonMessage = buttonPrefab.Instantiate<UIButtonMessage>(CacheRoot);
		ButtonMessage.target = eventTarget;
		// Builds a message name such as "OnClickButtonStoryMission", which is sent to eventTarget
		// on click.
		ButtonMessage.functionName = "OnClickButton" + CategorySpriteName;
		// Relies on the prefab's hierarchy order. The second UISprite gets the category sprite and
		// the third gets its "_font" sprite, so the prefab needs at least three sprites.
		UISprite[] componentsInChildren = ButtonMessage.GetComponentsInChildren<UISprite>();
		UISprite uISprite = componentsInChildren[1];
		uISprite.spriteName = "Category" + CategorySpriteName;
		UISprite uISprite2 = componentsInChildren[2];
		uISprite2.spriteName = "Category" + CategorySpriteName + "_font";
		TweenColor[] componentsInChildren2 = ButtonMessage.GetComponentsInChildren<TweenColor>();
		// Every TweenColor on the button tweens toward the subclass's EffectColor.
		for (int i = 0; i < componentsInChildren2.Length; i++)
		{
			componentsInChildren2[i].to = EffectColor();
		}
	}

	protected void SetSpriteName(SpriteType type)
	{
		// Enum.GetName gives the member name, for example "EventMission", which then becomes part
		// of sprite and handler names.
		CategorySpriteName = Enum.GetName(typeof(SpriteType), type);
	}

	public void Enable(Transform rootButton)
	{
		SelectScale = 1f;
		SetButtonParent(rootButton);
	}

	/// <summary>
	/// Requires SetButton to have run first, because ButtonMessage is null until then.
	/// </summary>
	public void Disable()
	{
		ButtonMessage.transform.parent = CacheRoot;
	}

	private void SetButtonParent(Transform rootObject)
	{
		CYSAREX.Utility.SetParentIdentity(rootObject.gameObject, ButtonMessage.gameObject);
	}

	public void SetButtonPosition(Vector3 localPosition)
	{
		ButtonMessage.transform.localPosition = localPosition;
	}

	public void SetButtonScale(Vector3 localScale)
	{
		ButtonMessage.transform.localScale = localScale;
	}
}
