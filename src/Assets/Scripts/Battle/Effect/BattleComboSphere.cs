/*
 * Shows combo chakra as spheres that fly to a character and counts them on arrival. Collect starts
 * one particle per sphere, from emitPoint toward the owner's waist. The particle's arrival
 * callback only sets a flag; Update, which must be called each frame, reports the count through
 * countCall and drops spheres whose particle is gone. Without a particle the count is reported at
 * once. UpdateValue destroys every sphere in flight without reporting it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// コンボで得たチャクラの玉
/// 出現位置からキャラへ飛んでいき、届いたらゲージに数える
/// </summary>
public class BattleComboSphere
{
	class Sphere
	{
		public BattleParticle particle;
		public int count;
		public bool arrived;
	}

	readonly Func<BattleParticle> createCall;
	readonly CharacterUnit owner;
	readonly Action<int> countCall;
	readonly List<Sphere> spheres = new List<Sphere>();

	/// <param name="createCall">玉のパーティクルを作る</param>
	/// <param name="owner">チャクラを受け取るキャラ</param>
	/// <param name="countCall">玉が届いた時に、その時点のチャクラ数で呼ぶ</param>
	public BattleComboSphere(Func<BattleParticle> createCall, CharacterUnit owner, Action<int> countCall)
	{
		this.createCall = createCall;
		this.owner = owner;
		this.countCall = countCall;
	}

	/// <summary>
	/// 玉を1つ出す
	/// </summary>
	/// <param name="count">届いた時のチャクラ数</param>
	/// <param name="emitPoint">出現位置</param>
	public void Collect(int count, Vector2 emitPoint)
	{
		BattleParticle particle = createCall != null ? createCall() : null;
		// A missing particle, or one already destroyed, skips the flight and hands over the count
		// immediately.
		if (!particle)
		{
			if (countCall != null)
			{
				countCall(count);
			}
			return;
		}
		Sphere sphere = new Sphere();
		sphere.particle = particle;
		sphere.count = count;
		particle.maxEmit = 1;
		particle.stopEmitNum = 1;
		particle.emitPoint = emitPoint;
		particle.collectP = owner.WaistTopPosition;
		// The callback only marks arrival; countCall runs later, in Update.
		particle.SetCollectCallback(() => sphere.arrived = true);
		// The particle destroys itself when done, which is how Update knows to drop the sphere.
		particle.SetPlayEndDestroy(true);
		particle.Play(false);
		spheres.Add(sphere);
	}

	/// <summary>
	/// チャクラが直接変わった時、飛んでいる玉は消す
	/// </summary>
	public void UpdateValue(int chakra)
	{
		foreach (Sphere sphere in spheres)
		{
			if (sphere.particle)
			{
				// The counts of these spheres are never reported.
				UnityEngine.Object.Destroy(sphere.particle.cachedGameObject);
			}
		}
		spheres.Clear();
	}

	public void Update()
	{
		// The index advances only when nothing was removed, so no sphere is skipped after a
		// RemoveAt.
		for (int i = 0; i < spheres.Count; )
		{
			Sphere sphere = spheres[i];
			if (sphere.arrived)
			{
				// Cleared first, so a sphere whose particle is still alive reports only once.
				sphere.arrived = false;
				if (countCall != null)
				{
					countCall(sphere.count);
				}
			}
			if (!sphere.particle)
			{
				spheres.RemoveAt(i);
				continue;
			}
			++i;
		}
	}
}
