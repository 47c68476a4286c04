namespace BattleScript
{
	/// <summary>
	/// スクリプトのヒット演出タイプ
	/// </summary>
	public enum ComHitType
	{
		/// <summary>
		/// 演出なし
		/// </summary>
		None,
		/// <summary>
		/// まだ決まっていない (最初の演出ありのスクリプトで決まる)
		/// </summary>
		Normal = None,
		Damage,
		SpecialDamage,
		Heal,
		Strengthen,
		BadStatus,
		Dispel,
		BadAttack,
		Killer,
	}
}
