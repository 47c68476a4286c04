/*
 * Tests frame-driven helpers on a simulated engine loop. They cover a pooled list of components
 * that reuses objects across Begin/End passes and hides the ones a pass left unused, and a frame
 * animation that reports progress each frame and destroys itself when done. They also cover two
 * rolling item controllers that scale the item rolled to the front. xUnit builds a new instance
 * for each test, so the constructor's EngineLoop.Reset gives every test a fresh loop.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FrameLoopTests
{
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

		// The second pass asks for only one object. Get hands back the first pooled object, and
		// End deactivates the second because this pass did not take it, while Count stays 2.
		pool.Begin();
		Assert.Same(first, pool.Get());
		pool.End();
		Assert.True(first.gameObject.activeSelf);
		Assert.False(second.gameObject.activeSelf);

		// The destroy takes effect on the next step. After it, the destroyed object compares equal
		// to null through Unity's overloaded equality, and the pool is empty.
		pool.Destroy();
		EngineLoop.Step();
		Assert.True(first == null);
		Assert.Equal(0, pool.Count);
	}

	class Fade : FrameAnimBase
	{
		public readonly List<float> steps = new List<float>();

		void Awake()
		{
			// Records each progress value passed to the update. The test expects one value per
			// frame, rising, with 1 as the last.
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
		Assert.Equal(1f, fade.steps[fade.steps.Count - 1]);
		Assert.True(fade == null);
	}

	[Fact]
	public void RollingListsWhoseItemsArePlacedByHandScaleTheItemRolledToTheFront()
	{
		foreach (System.Type type in new[] { typeof(RollingItemControllerSimple), typeof(RollingItemControllerTri) })
		{
			// set up in the inspector: three items, placed by hand
			GameObject go = new GameObject("roll");
			// The object stays inactive while private fields are set by reflection, so the
			// controller first sees hand-placed items, with auto positioning off, when it is
			// activated.
			go.SetActive(false);
			Component roll = go.AddComponent(type);
			type.GetField("m_IsAutoInitPosition", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(roll, false);
			List<GameObject> items = (List<GameObject>)type.GetField("m_ItemList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(roll);
			for (int i = 0; i < 3; i++) items.Add(new GameObject("item" + i));
			go.SetActive(true);

			// Rolling to item 1 must leave it at full scale and both of its neighbours smaller.
			type.GetMethod("OnEmulate").Invoke(roll, new object[] { 1, 1f });
			Assert.Equal(1f, items[1].transform.localScale.x, 3);
			Assert.True(items[0].transform.localScale.x < 1f && items[2].transform.localScale.x < 1f);
		}
	}
}
