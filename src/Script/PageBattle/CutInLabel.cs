/*
 * Shows a title and background cut-in that fade in and out on the frame timeline of its base
 * class.
 */
using GameBattle;
using UnityEngine;

public class CutInLabel : FrameAnimBase
{
	[SerializeField] UILabel title;
	[SerializeField] UISprite bg;
	
	public void SetText (string text)
	{
		title.text = text;
	}
	
	public void Initialize ()
	{
			// At 30 fps, frames 0–3 fade in over 0.1 s and frames 75–81 fade out over 0.2 s,
			// leaving about 2.4 s fully shown.
			AddUpdate (FrameIn, 0, 3);
	AddUpdate (FrameOut, 75, 81);
		}

	const float cAlphaDef = 0.8f;
		private void FrameIn (float t, bool first)
		{
			if (first) {
				this.title.cachedGameObject.SetActive (true);
				this.bg.cachedGameObject.SetActive (true);
			}
			this.title.alpha = t;
		// The background peaks at 0.8 alpha while the title reaches 1, and the fade-out returns
		// both to 0.
		this.bg.alpha = t * cAlphaDef;
		}

		private void FrameOut (float t, bool first)
		{
			if (first) {
			}
			this.title.alpha = 1.0f - t;
		this.bg.alpha = cAlphaDef - t * cAlphaDef;
		}
}
