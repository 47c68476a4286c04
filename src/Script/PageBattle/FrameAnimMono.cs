/*
 * Runs frame-numbered callbacks on a 30 fps clock built from accumulated deltaTime. Each callback
 * gets a 0–1 progress value and a first-call flag, and it is dropped once its end time passes.
 * With AutoPlay off, checkpoints stop the clock until CheckPointNext releases it. When AutoDestroy
 * is set, the GameObject is destroyed after no callbacks remain.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class FrameAnimBase : MonoBehaviour
{	
	private class FrameLabel
	{
		public Action<float, bool> _update;
		public float _start;
		public float _end;
		public float _len;
		public float _inv;
		public bool _firstUpdate;
		
		public FrameLabel(Action<float, bool> update, int start, int end)
		{
			this._update = update;
			this._start = start * cFpsInv;
			this._end = end * cFpsInv;
			// The 0.01 s floor keeps _inv finite when start equals end. For example, frames 0–3
			// give _len 0.1 and _inv 10.
			this._len = Mathf.Max(0.01f, this._end - this._start);
			this._inv = 1.0f / this._len;
			this._firstUpdate = true;
		}
	}
	
	const float cFpsInv = 1.0f / 30.0f;
	
	float time = 0;
	bool pause = false;
	bool destroy = false;
	
	List<FrameLabel> updateLabels = new List<FrameLabel>();
	Queue<float> checkPoint = new Queue<float>();
	bool autoPlay = true;
	
	public void Pause(bool pause)
	{
		this.pause = pause;
	}
	
	public void AutoPlay(bool auto)
	{
		this.autoPlay = auto;
	}


		public void AutoDestroy (bool destroy){
		this.destroy = destroy;
	}

	protected void AddUpdate (Action<float, bool> update, int startFrame, int endFrame)
	{
		updateLabels.Add (new FrameLabel (update, startFrame, endFrame));
	}

	protected void AddCheckPoint (int frame)
	{
		checkPoint.Enqueue (frame * cFpsInv);
	}

	public void CheckPointNext ()
	{
		if (checkPoint.Count == 0) {
			return;
		}
		time = checkPoint.Dequeue ();
	}
	
	void Update()
	{
		if(this.pause)
			return;

		this.time += Time.deltaTime;
		// The clock is capped at the next checkpoint. CheckPointNext then dequeues that checkpoint
		// and sets time to it, so the following checkpoint becomes the cap.
		if (autoPlay == false && checkPoint.Count != 0) {
			float cp = checkPoint.Peek ();
			if (cp < time) {
				time = cp;
			}
		}
		bool hasAnim = false;
		// Iterating backwards keeps RemoveAt from skipping the next label.
		for (int i = updateLabels.Count - 1; 0 <= i; i--) {
				FrameLabel fmLabel = updateLabels[i];
				if(fmLabel._start < this.time)
				{
					// For a label spanning frames 0–3 at time 0.05, progress is (0.05−0)×10 = 0.5.
					fmLabel._update(Mathf.Clamp01((this.time - fmLabel._start) * fmLabel._inv), fmLabel._firstUpdate);
					fmLabel._firstUpdate = false;
				}

				if(fmLabel._end <= this.time)
					updateLabels.RemoveAt(i);

				// hasAnim is set even for a label removed this frame, so destruction waits until
				// the frame after the last label finishes.
				hasAnim = true;
		}

		if (this.destroy && !hasAnim) {
			Destroy (this.gameObject);
		}
	}
}
