using UnityEngine;

/// <summary>
/// ロングボタンベースクラス.
/// 
/// <example>
/// 使用法：<code>
/// public class LongTapCameraDrag : LongPressBase
/// {
/// }
/// </code>
/// </example>
/// </summary>
public abstract class LongPressBase : LanguageUtil {

	/// <summary>
	/// 最後にタップを行った時間を格納
	/// </summary>
	private float lastTap;

	/// <summary>
	/// タップ処理を行ったかを判定
	/// 
	/// true:行った false:行っていない
	/// </summary>
	private bool tapFlg;

	/// <summary>
	/// タップ状態と判定される時間デフォルト値は0.25秒に設定
	/// 
	/// <note>tag:タップが検出される時間</note>
	/// </summary>
	public float longTapDuration = 0.25f;

	/// <summary>
	/// ロングボタンを押したかの判定を初期化する
	/// <para>主にアクティブになったときに呼ばれる</para>
	/// </summary>
	void ResetPressInfo()
	{
		tapFlg = false;
		lastTap = 0;
	}

	/// <summary>
	/// オブジェクトがアクティブになった時に呼ばれる.
	/// ボタンが押されたかの判定をリセット.
	/// </summary>
	void OnEnable()
	{
		ResetPressInfo();
	}

	/// <summary>
	/// ボタンが押された。
	/// </summary>
	public virtual void OnPressEvent()
	{
		lastTap = Time.realtimeSinceStartup;
		tapFlg = true;
	}

	/// <summary>
	/// ボタンが離された。
	/// </summary>
	public virtual void OnRelease()
	{
		lastTap = 0;
		tapFlg = false;
		if(GetComponent<Rigidbody>())
		{
			DestroyObject(GetComponent<Rigidbody>());
		}
	}

	/// <summary>
	/// 長押しする
	/// </summary>
	protected virtual void OnLongPress()
	{
	}

	void Update() 
	{
		if(tapFlg)
		{
			if (Time.realtimeSinceStartup - lastTap > longTapDuration)
			{
				tapFlg = false;
				OnLongPress();
			}
		}
	}
}
