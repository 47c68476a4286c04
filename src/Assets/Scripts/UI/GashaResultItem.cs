/*
 * On Awake, builds a unit icon under this object and a texture under that icon, assigned as the
 * icon's texture.
 */
using UnityEngine;

public class GashaResultItem : MonoBehaviour
{
	public UISprite sprite;
	public GameObject unitIconBasePrefab;
	public GameObject unitIconTextrueBasePrefab;
	private UnitIconBase unitIconBase;

	private void Awake()
	{
		unitIconBase = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, transform);
		unitIconBase.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTextrueBasePrefab, unitIconBase.transform);
	}
}
