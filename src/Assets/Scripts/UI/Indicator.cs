using UnityEngine;

/// <summary>
/// インディケーターパーツ.
/// </summary>
public class Indicator : MonoBehaviour
{
	public UISprite sprite;				//スプライト.
	public string[] spriteNames;		//スプライト名.
	public float frameTime;				//フレーム時間(秒).
	
	private int frame = 0;				//フレーム数.
	private float time = 0f;			//時間.
	
	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init()
	{
		frame = 0;
		time = 0;
		SetFrameSprite(frame);
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	public void Update()
	{
		time += Time.deltaTime;
		if (time >= frameTime)
		{
			frame = TrimFrame(frame + 1);
			time = 0;
			SetFrameSprite(frame);
		}
	}
	
	public void End()
	{
	}
	
	/// <summary>
	/// フレームを切り詰める.
	/// </summary>
	private int TrimFrame(int frame)
	{
		return frame < 0 ? spriteNames.Length - 1 : (frame >= spriteNames.Length ? 0 : frame);	
	}
	
	/// <summary>
	/// スプライトを反映.
	/// </summary>
	private void SetFrameSprite(int frame)
	{
		if (spriteNames.Length < 1)
		{
			return;
		}
		
		if (sprite != null)
		{
			sprite.spriteName = spriteNames[frame];
		}
	}
}
