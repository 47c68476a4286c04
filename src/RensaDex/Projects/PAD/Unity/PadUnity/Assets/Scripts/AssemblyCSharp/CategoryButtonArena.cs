/*
 * Defines the Arena category button: id 8 (the InternalId.Arena flag), Arena sprite names and a
 * reddish tint. CheckValid always returns false, so CategoryManager never activates it.
 */
using UnityEngine;

public class CategoryButtonArena : CategoryButtonBase
{
	public override int Id
	{
		get
		{
			return 8;
		}
	}

	public CategoryButtonArena(Transform cacheTransform)
		: base(cacheTransform)
	{
		SetSpriteName(CategoryButtonBase.SpriteType.Arena);
	}

	public override bool CheckValid()
	{
		return false;
	}

	public override Color EffectColor()
	{
		return new Color(1f, 0.75f, 0.75f, 0.8f);
	}
}
