/*
 * Shows a unit card texture on a UITexture, with its own material. The card can be wrapped in a
 * new parent object so trimming offsets apply to the card while callers place the wrapper.
 */
using UnityEngine;

public class UnitCardBase : MonoBehaviour {

	public UITexture cardTexture;

	public ExternalData ed{get{ return SingleObject<ExternalData>.instance;}}

	public void Initialize(Texture2D _textrue)
	{
		cardTexture.mainTexture = _textrue;
		cardTexture.material = ResourceManager.CreateMaterial (_textrue);
		// Fixed size until MakePixelPerfect or ReflectTrimming resizes it to the texture.
		cardTexture.width = 1331;
		cardTexture.height = 1331;
	}
	//カードのテクスチャ情報の削除
	public void ClearTextrue()
	{
		cardTexture.mainTexture = null;
		//キャラカードの細切れDestroyをする時はDestroyimmidiateで破棄しないと
		//メモリが解放されない
		DestroyImmediate (cardTexture.material);
		cardTexture.material = null;
		// Nulls the field itself, so any later call on this component that touches cardTexture
		// fails.
		cardTexture = null;
	}

	public GameObject CreateTrimmingStructure()
	{
		// Inserts the new object between the card and its old parent. The card's local position
		// and scale then hold only trimming values, and the wrapper carries the layout position.
		GameObject _newParent = new GameObject ();
		_newParent.layer = this.gameObject.layer;
		if (transform.parent != null) {
			_newParent.transform.SetParent (transform.parent);
			_newParent.transform.localPosition = Vector3.zero;
			_newParent.transform.localScale = Vector3.one;
		}
		transform.SetParent (_newParent.transform);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		return _newParent;
	}

	//カードではない画面でピクセルパーフェクトをしたいときに呼ぶ
	public void MakePixelPerfect()
	{
		cardTexture.MakePixelPerfect ();
	}

	//カード画面でピクセルパーフェクトをした後に
	//トリミングの細部をPixelPerfect後の単位に修正
	public void ReflectTrimming(DataCardTrimming trimming)
	{
		cardTexture.MakePixelPerfect();
		transform.localPosition = trimming.GetPosition ();
		transform.localScale = trimming.GetScalef ();
	}
}
