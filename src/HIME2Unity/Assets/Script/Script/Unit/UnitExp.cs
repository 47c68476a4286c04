/*
 * Draws a unit's experience bar and the remaining-to-next label. Initialize sets both at once,
 * while ExpStart animates the bar in a coroutine, one step per frame, playing a gauge sound each
 * step until Skip is called, then runs the end callback. If the object cannot run coroutines yet,
 * the coroutine is parked in stackCoroutine and Update starts it once the component runs. Start
 * must run first, since it measures the width every redraw uses.
 */
using UnityEngine;
using System.Collections;
using System;


/// <summary>
/// ユニットの経験値バー
/// </summary>
public class UnitExp : MonoBehaviour
{
	public UISprite bg; //!< 背景
	public UISprite bar; //!< スプライトのバー
	
	public UILabel next; //!< 次レベルまでの残り
	
	int width;        //!< バーの長さ
	int minWidth;     //!< バーの最小サイズ
	/// <summary>
	/// Reciprocal of minWidth, or 0 when minWidth is not positive; used to scale bars shorter than
	/// minWidth.
	/// </summary>
	float minInv;      //!< 最小の入力逆数
	
	Coroutine coroutine;
	IEnumerator stackCoroutine;
	
	bool skip;    //!< スキップ....
	
	
	public void Start()
	{
		// Until Start runs, width and minWidth stay 0, so any progress draws a zero-length bar.
		width    = bg.width - 6;
		minWidth = bar.minWidth;
		
		minInv = minWidth <= 0 ? 0f : 1f / minWidth;
	}
	
	
	/// <summary>コルーチンを動かない状態にして回避....</summary>	
	public void Skip()
	{
		skip = true;
	}
	
	
	/// <summary>初期状態設定....</summary>	
	/// <param name="_now">現在の経験値</param>
	/// <param name="_max">最大値</param>
	public void Initialize(int _now, int _max)
	{
		UpdateProgressBar( (float)_now / _max );
		// Remaining experience is _max minus _now; with Initialize(1, 1) the bar is full and the
		// label reads 0.
		next.text    = Mathf.CeilToInt( _max - _now ).ToString();
	}
	
	
	void Update()
	{
		if (stackCoroutine != null)
		{
			coroutine = StartCoroutine(stackCoroutine);
			stackCoroutine = null;	
		}
	}
	
	
	/// <summary>コルーチンを止める....</summary>
	public void End()
	{
		if (coroutine != null)
		{
			//coroutineがメモリー上に残ったままクルクルしているときがあるのでその時は止める。
			StopCoroutine(coroutine);
		}
	}
	
	
	/// <summary>登録してある関数を実行するコルーチン....</summary>	
	/// <param name="_from">バーの開始位置</param>
	/// <param name="_to">  バーの終了位置</param>
	/// <param name="_max">プログレスバーの最大値</param>
	/// <param name="_endCallback">バー移動が終了したときに呼ばれる関数</param>
	public void ExpStart( int _from, int _to, int _max, Action _endCallback)
	{
		stackCoroutine = ExpStartSync(_from, _to, _max, _endCallback);
		
		// Coroutines cannot start on an inactive object or a disabled component. In that case the
		// enumerator stays in stackCoroutine for Update to start.
		if (gameObject.activeInHierarchy && enabled == true)
		{
			coroutine      = StartCoroutine( stackCoroutine );
			stackCoroutine = null;
		}
	}
	
	
	/// <summary>バーを進めるコルーチン...</summary>	
	/// <param name="_from">バーの開始位置</param>
	/// <param name="_to">  バーの終了位置</param>
	/// <param name="_max">プログレスバーの最大値</param>
	/// <param name="_endCallback">バー移動が終了したときに呼ばれる関数</param>
	public IEnumerator ExpStartSync ( int _from, int _to, int _max, Action _endCallback)
	{
		bar.gameObject.SetActive( true );
		
		//スキップ機能
		skip = false;
		
		//進む値
		float now = (float)_from;
		//全体進む値
		int   value = _to - _from;
		//一度に進む値
		float vary = value / 60f;
		//ループ変数
		bool loopFlag = true;
		
		while ( loopFlag )
		{
			//値を進める
			now += vary;
			// For a distance above 1 the loop ends once now reaches _to. For 1, 0 or a negative
			// distance it ends when now is at or below _to, so 0 or 1 finishes on the first pass
			// and a negative distance counts down.
			if( ( value > 1 ? now >= _to : now <= _to ) || skip == true )
			{
				//進んだ値を最終地点に設定し、ループ終了
				now      = (float)_to;
				loopFlag = false;
			}
			
			//プログレスを更新
			UpdateProgressBar( now / _max );
			//マックスから進んだ値を減算し足りない経験値を算出
			next.text    = Mathf.CeilToInt( _max - now ).ToString();
			
			//音を鳴らす
			if (skip == false) {

				SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_GAUGE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);		
			}
			
			yield return null;
		}
		
		
		
		if( _endCallback != null )
		{
			_endCallback();
		}
	}
	
	
	/// <summary>プログレスを0-1で表示する....</summary>	
	/// <param name="progress">0から1の値</param>
	private void UpdateProgressBar(float progress)
	{
		// Bars narrower than minWidth are drawn at minWidth and squeezed on x: with minWidth 10
		// and pos 4 the sprite is 10 wide, scaled by 0.4.
		int pos = (int) (Mathf.Clamp01(progress) * width);
		if (pos < minWidth)
		{
			bar.width = minWidth;
			bar.cachedTransform.localScale = new Vector3(pos * minInv, 1f, 1f);
		}
		else
		{
			bar.width = pos;
			bar.cachedTransform.localScale = Vector3.one;
		}
	}
}
