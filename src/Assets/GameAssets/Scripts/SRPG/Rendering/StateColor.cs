namespace GameBattle
{
	/// <summary>
	/// キャラ表示の状態ビット (SpriteUnitController.SetStateMask)
	/// BattleUpdate では Target > Select > Translucent > Shadow > Blind の順に色を決める
	/// </summary>
	[System.Flags]
	public enum StateColor
	{
		/// <summary>攻撃対象の点滅</summary>
		Target = 1 << 0,
		/// <summary>選択中の点滅</summary>
		Select = 1 << 1,
		/// <summary>半透明</summary>
		Translucent = 1 << 2,
		/// <summary>影(灰色)</summary>
		Shadow = 1 << 3,
		/// <summary>暗転中のフェードアウト</summary>
		Blind = 1 << 4,
		/// <summary>アニメーション停止を解除し続ける</summary>
		PauseLock = 1 << 5,
	}
}
