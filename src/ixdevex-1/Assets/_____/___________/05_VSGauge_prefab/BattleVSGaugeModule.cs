/*
 * Sets up one HP gauge row for a versus or boss fight. SetPvPMode decides which elements are
 * visible, and the other methods pass life values on to LifeGaugeAnimator or show the attribute
 * icon.
 */
using UnityEngine;

public class BattleVSGaugeModule : MonoBehaviour {

	[SerializeField]
	LifeGaugeAnimator lifeAnimator;
	
	[SerializeField] UISprite attribute;
	[SerializeField] UILabel userName;
	[SerializeField] UISprite userFrame;
	[SerializeField] UISprite targetFrame;
	[SerializeField] UISprite bossFrame;
	[SerializeField] UILabel now, max;
	[SerializeField] GameObject gaugeLabel;
	
	Transform _cachedTransform;
	public new Transform cachedTransform{get{if (!_cachedTransform) _cachedTransform = transform; return _cachedTransform;}}
	GameObject _cachedGameObject;
	public new GameObject cachedGameObject{get{if (!_cachedGameObject) _cachedGameObject = gameObject; return _cachedGameObject;}}
	
	bool isPvP;
	
	/// <summary>
	/// In PvP the attribute icon is hidden and the name and animator label are shown; otherwise the
	/// name is hidden. In both modes the now/max labels start hidden.
	/// </summary>
	public void SetPvPMode(bool isPvP, string userName)
	{
		this.isPvP = isPvP;
		if(isPvP)
		{
			attribute.cachedGameObject.SetActive(false);
			this.userName.text = userName;
			bossFrame.spriteName = "06_VSGage_text";
			lifeAnimator.labelActive = true;
		}
		else
		{
			this.userName.cachedGameObject.SetActive(false);
			bossFrame.spriteName = "06_BossGage_text";
			lifeAnimator.labelActive = false;
		}
		
		now.cachedGameObject.SetActive(false);
		max.cachedGameObject.SetActive(false);
	}
	
	public void Reset() {
		if(isPvP)
		{
			now.cachedGameObject.SetActive(false);
			max.cachedGameObject.SetActive(false);
		}
	}
	
	void Update()
	{
	}
	
	public void Simulate(int value)
	{
		lifeAnimator.Simulate(value);
	}
	
	public void SetLife(EntangledInt hp, EntangledInt maxHp)
	{
		lifeAnimator.SetLife(hp, maxHp);
	}
	
	public void SetAttribute(int attrId)
	{
		// The icon is hidden in PvP and for IDs outside 1–5; for example, attrId 7 clamps to 5,
		// differs from 7, and hides it.
		if(attrId != Mathf.Clamp(attrId, 1, 5) || isPvP)
		{
			attribute.cachedGameObject.SetActive(false);
		}
		else
		{
			attribute.cachedGameObject.SetActive(true);
			attribute.spriteName = GameConfig.mainAttrIconLargeNameList[attrId];
		}
	}
}
