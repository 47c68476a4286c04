/*
 * Defines the StoryMission category button: id 2, StoryMission sprite names and a bluish tint.
 * CheckValid always returns true, so it is always active.
 */
using UnityEngine;

public class CategoryButtonStoryMission : CategoryButtonBase
{
	public override int Id
	{
		get
		{
			return 2;
		}
	}

	public CategoryButtonStoryMission(Transform cacheTransform)
		: base(cacheTransform)
	{
		SetSpriteName(CategoryButtonBase.SpriteType.StoryMission);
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
