/*
 * Drives the screen header for a transit mode. SetSceneLabel looks up the mode's label asset and
 * fills either the character view (name, sub-name, number, and rarity stars or legend texture) or
 * the localized title text. It then sets the back button, label colors and label position.
 * SetLabelBgColor records the applied color in colorType. IsChangeHeaderText compares colorType
 * and the shown text with an asset to tell whether that asset would change the header.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SceneLabelContents : LanguageUtil 
{
	public Transform contents;
	public GameObject BgParent;
	public UITexture buttonBg;
	public Collider buttonCollider;
	public UIEventTrigger trigger;
	public UILabel label;
	public UISprite labelBg;
	public UISprite subLabelBg;
	public UISprite labelBgMask;
	public UILabel unitName;
	public UILabel unitSubName;
	public UILabel unitNo;
	public UISprite unitBg;
	public GameObject rareGrid;
	public UITexture rareLegend;


	/// <summary>
	/// Holds the header text chosen by the last SetSceneLabel call; it is cleared at the start of
	/// that call and when no asset exists for the mode.
	/// </summary>
	[HideInInspector] public string text;

	public List<UISprite> rareStar = new List<UISprite>();


	#region 立ち絵非表示にした時、名無し表示にする為色Gradationを変える為のスクリプト
	// 現在のカラーフラグ（未所持キャラのヘッダ）
	private SceneLabelContentsAsset.LabelColor colorType = SceneLabelContentsAsset.LabelColor.Normal;
	#endregion


	public void Awake()
	{
	}

	public void SetTargetObject( GameObject _target )
	{
	}
	
	public void ResetLabelText()
	{
		label.text = string.Empty;
	}

	#region public
	/// <summary>
	/// ヘッダのテキストが変化するか
	/// </summary>
	/// <param name="_labelContentsData"></param>
	/// <returns></returns>
	public bool IsChangeHeaderText( SceneLabelContentsAsset _labelContentsData )
	{
		// True when either the localized text or the color differs from what is shown; both must
		// match for the header to count as unchanged.
		return !(label.text == ed.GetLanguageData( _labelContentsData.language ) && colorType == _labelContentsData.color);
	}	

	/// <summary>
	/// ヘッダを非表示にするか
	/// </summary>
	/// <param name="_labelContentsData"></param>
	/// <returns></returns>
	public bool IsDisableHeader( SceneLabelContentsAsset _labelContentsData )
	{
		// The header is hidden only when the asset has no language key, no character name and no
		// back button.
		return String.IsNullOrEmpty( _labelContentsData.language ) 
			&& String.IsNullOrEmpty( _labelContentsData.charaName ) && !_labelContentsData.isBackButton;
	}

	/// <summary>
	/// ラベルのatsumaril
	/// </summary>
	/// <param name="_mode"></param>
	/// <returns></returns>
	public static SceneLabelContentsAsset GetLabelContentsData( TransitMode _mode )
	{
		SceneLabelContentsData labelData = new SceneLabelContentsData();
		SceneLabelContentsAsset data = labelData.GetData( _mode );
		// Returns null when no asset exists for the mode.
		if( data != null )
		{
			return data;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// シーンラベルセットする
	/// </summary>
	/// <param name="_mode"></param>
	public void SetSceneLabel( TransitMode _mode )
	{
		// フィールド変更
		SceneLabelContentsData labelData = new SceneLabelContentsData();
		SceneLabelContentsAsset data = labelData.GetData( _mode );
		if( data != null )
		{		
			// An asset not marked to change leaves the header and text as they are.
			if( !data.isChange )
			{
				return;
			}

			// ラベル事前消去
			text = string.Empty;

			// デフォルトでUI表示
			BgParent.SetActive(true);
			// バックボタン
			buttonBg.alpha = data.isBackButton ? 1.0f : 0.0f;
			// The back button is hidden by alpha and its collider is turned off, so it can neither
			// be seen nor clicked.
			buttonCollider.enabled = data.isBackButton;

			// キャラが存在する場合はキャラデータ表示
			if( !String.IsNullOrEmpty( data.charaName ) )
			{
				// キャラ名
				unitName.text = data.charaName;
				unitSubName.text = data.charaSubName;
				unitNo.text = "No." + data.charaId;
				
				// In this branch text stays empty, so the main label is later set to alpha 0 and
				// only the character fields show.
				unitBg.enabled = true;

				// 名無しキャラUI表示非表示
				BgParent.SetActive(false);

				// レジェンドかどうかで変える
				if (data.rare >= 90)
				{
					//レジェンドのラベル作る
					rareLegend.enabled = true;
					// A rarity of 90 or more shows the legend texture instead of the star grid.
					rareGrid.SetActive(false);
				}
				else
				{
					rareLegend.enabled = false;
					rareGrid.SetActive(true);

					// レアによってスターを表示非表示
					for (int i = 0; i < rareStar.Count; i++)
					{
						// Example: rare 3 with five stars enables stars 0 to 2 and disables stars
						// 3 and 4.
						if (i < data.rare)
						{
							rareStar[i].enabled = true;
						}
						else
						{
							rareStar[i].enabled = false;
						}
					}
				}
			}
			else
			{
				// 言語からテキストとってくる
				text = ed.GetLanguageData( data.language );
			
				// キャラ名
				unitName.text = string.Empty;
				unitSubName.text = string.Empty;
				unitNo.text = string.Empty;
				unitBg.enabled = false;
				
				rareLegend.enabled = false;
				rareGrid.SetActive(false);
			}
			
			// ラベル背景の色替え
			SetLabelBgColor( data.color );
			// テキスト反映
			label.text = text;
			label.alpha = !String.IsNullOrEmpty( text ) ? 1.0f : 0.0f;
			// ラベル座標移動
			label.transform.localPosition = data.isBackButton ? new Vector3( 75, -20 ) : new Vector3( -45, -20 );
			
			// ラベルの座標初期化
			contents.localPosition = data.position;
		}
		else
		{
			// With no asset, only text is cleared; the widgets keep whatever the last asset set.
			text = string.Empty;
		}
	}
	#endregion

	#region private
	/// <summary>
	/// タイトル画面ラベル背景の色変える
	/// </summary>
	/// <param name="color"></param>
	public void SetLabelBgColor( SceneLabelContentsAsset.LabelColor color )
	{
		// 初期化
		labelBg.enabled = true;
		// Reset first, so White is the only color that turns on the sub-background and the mask.
		subLabelBg.enabled = false;
		labelBgMask.enabled = false;
		
		// グラデーション反映
		label.applyGradient = true;
		// 暫定色
		label.effectColor = Color.white;
		
		switch( color )
		{
			case SceneLabelContentsAsset.LabelColor.White:
				// White turns off the gradient and uses a black effect color. It does not set
				// labelBg.color, so the background keeps its previous color.
				labelBg.enabled = true;
				subLabelBg.enabled = true;
				labelBgMask.enabled = true;
				label.applyGradient = false;
                label.effectColor =  Color.black;
				break;
			// Gold, Blue, Red, Yellow and any other value assign the same background and gradient
			// values; only Violet uses its own.
			case SceneLabelContentsAsset.LabelColor.Gold:
				labelBg.color = new Color( 255/255.0f, 136/255.0f, 51/255.0f );

				label.gradientTop = new Color( 100/255.0f, 100/255.0f, 100/255.0f );
				label.gradientBottom = Color.black;
				break;
			case SceneLabelContentsAsset.LabelColor.Blue:
				labelBg.color = new Color( 255/255.0f, 136/255.0f, 51/255.0f );
				
				label.gradientTop = new Color( 100/255.0f, 100/255.0f, 100/255.0f );
				label.gradientBottom = Color.black;
				break;
			case SceneLabelContentsAsset.LabelColor.Red:
				labelBg.color = new Color( 255/255.0f, 136/255.0f, 51/255.0f );
				
				label.gradientTop = new Color( 100/255.0f, 100/255.0f, 100/255.0f );
				label.gradientBottom = Color.black;
				break;
			case SceneLabelContentsAsset.LabelColor.Violet:
				labelBg.color = new Color( 119/255.0f, 68/255.0f, 153/255.0f );
				
				label.gradientTop = new Color( 198/255.0f, 113/255.0f, 255/255.0f );
				label.gradientBottom = Color.black;
				break;
			case SceneLabelContentsAsset.LabelColor.Yellow:
				labelBg.color = new Color( 255/255.0f, 136/255.0f, 51/255.0f );
				
				label.gradientTop = new Color( 100/255.0f, 100/255.0f, 100/255.0f );
				label.gradientBottom = Color.black;
				break;
			default:
				labelBg.color = new Color( 255/255.0f, 136/255.0f, 51/255.0f );
				
				label.gradientTop = new Color( 100/255.0f, 100/255.0f, 100/255.0f );
				label.gradientBottom = Color.black;
				break;
		}

		// 現在のフラグ置き換え
		colorType = color;
	}
	
	public void OnClickBackButton()
	{
		// The back button does nothing while the tutorial is playing, not even the cancel sound.
		if (!ed.isNowTutorialPlay)
		{
			SingleObject<AudioManager>.instance.SE_UI_play( AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume );
			sm.BackAction();
		}
	}
	#endregion
}
