/*
 * Sets the stage-banner story texture combiner, runs base initialization with the image ID, then
 * sets depth 20.
 */
using UnityEngine;

public class BannerStoryStageBase : BannerStageBase
{
	public void Initialize(uint _imageId)
	{
		textureCombiner = ed.rm.stageBannerStoryTextureCombiner;
		base.Initialize(_imageId);
		SetDepth(20);
	}
}	
