using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameLoopTests
{
	/// <summary>
	/// Objects from earlier tests would otherwise still run.
	/// </summary>
	public FrameLoopTests() { EngineLoop.Reset(); }

	public class Marker : MonoBehaviour { }

	class MarkerList : UseObjectList<Marker> { }

	[Fact]
	public void UseObjectListReusesItsObjectsAndHidesTheUnused()
	{
		MarkerList pool = new MarkerList();
		pool.Begin();
		Marker first = pool.Get();
		Marker second = pool.Get();
		pool.End();
		Assert.Equal(2, pool.Count);

		pool.Begin();
		// Each Begin hands out the pool's objects from the first again; End hides those not handed
		// out.
		Assert.Same(first, pool.Get());
		pool.End();
		Assert.True(first.gameObject.activeSelf);
		Assert.False(second.gameObject.activeSelf);

		pool.Destroy();
		// Destroy takes effect at the next step, and Unity's == then reports null.
		EngineLoop.Step();
		Assert.True(first == null);
		Assert.Equal(0, pool.Count);
	}

	class Fade : FrameAnimBase
	{
		public readonly List<float> steps = new List<float>();

		void Awake()
		{
			AddUpdate((t, first) => steps.Add(t), 0, 15);
			AutoDestroy(true);
		}
	}

	[Fact]
	public void FrameAnimationRunsItsLabelsWithTheFramesThenDestroysItself()
	{
		Fade fade = new GameObject("fade").AddComponent<Fade>();
		EngineLoop.Run(10);
		Assert.Equal(10, fade.steps.Count);
		Assert.True(fade.steps[4] < fade.steps[5]);
		EngineLoop.Run(10);
		// After the last label the value ends at 1, then AutoDestroy removes the object.
		Assert.Equal(1f, fade.steps[fade.steps.Count - 1]);
		Assert.True(fade == null);
	}
}
