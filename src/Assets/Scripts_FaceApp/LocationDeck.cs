/*
 * Plain data record for one deck on the location screen: its index, its kind, whether
 * repositioning is on, and multiplayer player names.
 */
using System.Collections.Generic;

public class LocationDeck {
	// Deckの種類
	public enum DeckType {
		DeckMembersWithFriend,
		DeckMembersWithoutFriend,
		MultiStandby		,
	}

	/// <summary> デッキ番号 </summary>
	public int deckIndex;

	/// <summary> Deckの種類 </summary>
	public DeckType deckType;

	/// <summary> 配置変更中 </summary>
	public bool isChangePosition;
	
	/// <summary> マルチ用のプレイヤー名一覧 </summary>
	public List<string> playerNames;


	public LocationDeck() {
	}
	public LocationDeck(int deckIndex) {
		this.deckIndex		= deckIndex;
		this.deckType		= DeckType.DeckMembersWithFriend;
		this.isChangePosition= true;
		this.playerNames	= new List<string>();
		// Three empty names are pre-filled so callers can index slots 0 to 2 directly.
		for(int i = 0; i < 3; i++) {
			playerNames.Add(string.Empty);
		}
	}

	public int teamNo {
		// One-based team number, e.g. deckIndex 0 gives team 1.
		get { return deckIndex + 1; }
	}
}
