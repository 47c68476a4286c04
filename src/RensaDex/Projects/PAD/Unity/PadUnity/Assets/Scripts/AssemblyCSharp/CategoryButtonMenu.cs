/*
 * Defines the Menu category button: id 1, Menu sprite names and a bluish tint. CheckValid always
 * returns true, so it is always active.
 */
using UnityEngine;

public class CategoryButtonMenu : CategoryButtonBase
{
	public override int Id
	{
		get
		{
			return 1;
		}
	}

	public CategoryButtonMenu(Transform cacheTransform)
		: base(cacheTransform)
	{
		SetSpriteName(CategoryButtonBase.SpriteType.Menu);
	}

	public override bool CheckValid()
	{
		return true;
	}

	public override Color EffectColor()
	{
		return new Color(0.75f, 0.75f, 1f, 0.8f);
	}
}
