/*
 * Shows one drop entry: Init picks the rank sprite from GameConfig.dropIconList by _rare and
 * writes the count, for example "x3" for 3.
 */
using UnityEngine;

public class UnitDropIconBase : LanguageUtil
{
	//drop rank icon
	public UISprite dropIcon;
	//ドロップしたユニット数
	public UILabel  count;

	public void Init(int _rare, int _count)
	{
		dropIcon.spriteName = GameConfig.dropIconList[_rare];
		count.text          = "x" + _count;
	}

	void Start () {
	}

	void Update () {
	}
}
