using UnityEngine;

namespace CYSAREX
{
	/// <summary>
	/// 時間取得クラス
	/// </summary>
	public struct InternalTimer
	{
		#region Property

		public float Timer {get;set;}
		public int FrameCounter {get;set;}

		#endregion

		#region Public

		/// <summary>
		/// タイマーの更新
		/// </summary>
		public void Update()
		{
			Timer += Time.deltaTime;
			FrameCounter++;
		}

		/// <summary>
		/// タイマーの初期化
		/// </summary>
		public void Reset()
		{
			Timer = 0;
			FrameCounter = 0;
		}

		/// <summary>
		/// 経過時間の割合を取得
		/// </summary>
		/// <returns>The rate time.</returns>
		/// <param name="time">経過時間.</param>
		public float GetRateTime(float time)
		{
			if(0 >= time)
			{
				return 1.0f;
			}

			return Timer / time;
		}

		/// <summary>
		/// 経過時間の割合を取得
		/// </summary>
		/// <returns>The rate time.</returns>
		/// <param name="time">経過時間.</param>
		/// <param name="delay">遅延時間（この時間を経過してからカウント開始）.</param>
		public float GetRateTime(float time, float delay)
		{
			if(Timer - delay <= 0)
			{
				return 0;
			}
			if(0 >= time)
			{
				return 1.0f;
			}
			return (Timer - delay) / time;
		}

		/// <summary>
		/// 経過フレームの割合を取得
		/// </summary>
		/// <returns>The rate frame.</returns>
		/// <param name="frame">フレーム数.</param>
		public float GetRateFrame(int frame)
		{
			if(0 >= frame)
			{
				return 1.0f;
			}
			
			return FrameCounter / (float)frame;
		}

		/// <summary>
		/// フレームレートから指定の時間を返す
		/// </summary>
		/// <returns>時間を表した値</returns>
		public float GetFrameTimer()
		{
			return (float)FrameCounter / (float)Application.targetFrameRate;
		}
		#endregion
	}
}
