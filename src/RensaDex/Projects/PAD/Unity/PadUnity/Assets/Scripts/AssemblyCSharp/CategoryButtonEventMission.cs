/*
 * Defines the EventMission category button: id 4, EventMission sprite names and a reddish tint.
 * CheckValid always returns true, so it is always active.
 */
using UnityEngine;

public class CategoryButtonEventMission : CategoryButtonBase
{
	public override int Id
	{
		get
		{
			return 4;
		}
	}

	public CategoryButtonEventMission(Transform cacheTransform)
		: base(cacheTransform)
	{
		SetSpriteName(CategoryButtonBase.SpriteType.EventMission);
	}

	public override bool CheckValid()
	{
		return true;
	}

	public override Color EffectColor()
	{
		return new Color(1f, 0.75f, 0.75f, 0.8f);
	}
}
