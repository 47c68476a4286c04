/*
 * Runs the map side of a battle mission. It loads map data and, outside PvP, enemy-set data for
 * each map in the mission. It swaps the cached attacker images between maps, builds a queue of
 * waves from the current map's attacker set and spawns enemies from that queue turn by turn. The
 * expected call order is Setup, SetDeck, StartMap, then for each map StartLoadMap, CreateWaveList
 * and repeated CreateEnemyAtTurnStart/End calls, while the Receive* methods adjust per-wave alive
 * counts and GoToNextMap moves mapIndex forward. The other classes hold map object sprite data,
 * create map object sprites, and decide which map chips can be walked on.
 */
using System ;
using System.Collections ;
using System.Collections.Generic ;

using UnityEngine ;

/// <summary>
/// Map manager.
/// </summary>
public class MapManager
{
	/// <summary>
	/// The spawn loop skips a position while GetTargetAttackerCount is above this value, so
	/// creation stops only once the live count passes 10.
	/// </summary>
	public static readonly int maxTargetAttacker = 10 ;

	public MapManager() {
		mapEffects = new List<EnvEffect>() ;
		mapObjSorts = new List<MapObjSort>() ;
		mapObjBacks = new List<MapObjSort>() ;
		cacheAttackerImage = new List<uint>() ;
		waveList = new List<Wave>() ;
		// The length of this array bounds the entrance ids that InternalCreateEnemy scans, which
		// are 1 through 10, with one creation counter per entrance.
		attackerCreateCounts = new int[ 10 ] ;
		dropCoinList = new List<int>() ;
		dropCoinIndexList = new List<int>() ;
	}

	/** Map時に利用している親情報. */
	public GameManager gm { get; private set; }
	public ExternalData ed { get; private set; }
	/** Map時に利用データのロード、破棄等に利用. */
	public ResourceManager rm { get; private set; }
	public AssetBundleResource.ABRManager abrm { get; private set; }
	public MapObjSpriteCreate mosc { get; private set; }

	/// <summary>
	/// The player's deck, read by ExistSameUnitInMyUnits. SetDeck must set it before a map finishes
	/// loading, because foreach over a null sequence throws.
	/// </summary>
	IEnumerable<CharacterUnit> myUnits { get; set; }
	IEnumerable<CharacterUnit> emUnits { get; set; }
	uint missionId { get; set; }

	public int mapIndex { get; private set; }
	public MissionInfo missionInfo { get; private set; }
	public MapInfo[] mapInfos { get; private set; }
	public EnemySetData[] enemySets { get; private set; }
	public uint prevMapBgId { get; set; }
	public List<EnvEffect> mapEffects { get; set; }
	public List<MapObjSort> mapObjSorts { get; set; }
	public List<MapObjSort> mapObjBacks { get; set; }
	public bool isFinishedLoadMap { get; private set; }

	MapLoader mapLoader { get; set; }
	List<uint> cacheAttackerImage { get; set; }
	MapRoot[] mapRoots { get; set; }
	List<Wave> waveList { get; set; }
	/// <summary>
	/// Indexed like grc.map.attackerSet. Counts how many enemies each wave has spawned so far,
	/// which gives the per-wave ordinal used for the egg and gem lookups.
	/// </summary>
	int[] waveCreateCount { get; set; }
	/// <summary>
	/// Per-wave alive counts, also indexed like attackerSet. A WaitDestroyWave command is released
	/// once its referenced entry reaches 0.
	/// </summary>
	int[] waveAttackerCount { get; set; }
	int totalAttackerCount { get; set; }
	int waveIndex { get; set; }
	int waveCount { get; set; }
	int[] attackerCreateCounts { get; set; }
	int attackerCreateCount { get; set; }
	int attackerDeadCount { get; set; }
	int bossCount { get; set; }
	int bossDeadCount { get; set; }
	/// <summary>
	/// True until the first enemy spawns after the list is built or after a WaitDestroyAll clears.
	/// That first spawn advances waveIndex.
	/// </summary>
	bool isAfterWaitDestroyAll { get; set; }
	int[] mapCoins { get; set; }
	DistributeMapEggs mapEggs { get; set; }
	DistributeMapGems mapGems { get; set; }
	List<int> dropCoinList { get; set; }
	List<int> dropCoinIndexList { get; set; }

	/// <summary>
	/// Only valid after LoadAllMap has filled mapInfos and while mapIndex is within range.
	/// </summary>
	MapInfo mapInfo { get { return mapInfos[ mapIndex ] ; } }

	public GameReferenceContainer grc { get { return gm.container ; } }

	/** セットアップ. */
	public void Setup(
		GameManager gm,
		ExternalData ed,
		ResourceManager rm,
		AssetBundleResource.ABRManager abrm,
		MapObjSpriteCreate mosc
	) {
		this.gm = gm ;
		this.ed = ed ;
		this.rm = rm ;
		this.abrm = abrm ;
		this.mosc = mosc ;
	}

	public void SetDeck( IEnumerable<CharacterUnit> myUnits, IEnumerable<CharacterUnit> emUnits ) {
		this.myUnits = myUnits ;
		this.emUnits = emUnits ;
	}

	/// <summary>
	/// All of the work runs on the first MoveNext. Loading continues in a separate coroutine on gm,
	/// so succeed fires later, not when this enumerator ends. Setup must have run first, because ed
	/// and gm are used here.
	/// </summary>
	public IEnumerator StartMap( uint missionId, Action succeed, Action<string> failed ) {
		this.missionId = missionId ;
		InitializeMapRoots() ;
		missionInfo = ed.missionInfoList[ missionId ] ;
		mapCoins = missionInfo.DistributeMapCoins() ;
		LoadAllMapCoroutine( succeed, failed ) ;
		yield break ;
	}

	void LoadAllMapCoroutine( Action succeed, Action<string> failed ) {
		gm.StartCoroutine( LoadAllMap( succeed, failed ) ) ;
	}

	void InitializeMapRoots() {
		// ロードが、スクリーンサイズの1.25倍で作成される.
		var offset = ( SystemConfig.virtualScreenHeight - grc.mapFieldHeight ) * 0.5f * 1.25f ;
		mapRoots = (MapRoot[])UnityEngine.Object.FindObjectsOfType( typeof( MapRoot ) ) ;
		foreach( var root in mapRoots ) {
			root.transform.localPosition = new Vector3( 0, offset, 0 ) ;
			root.transform.localScale = new Vector3( 1.25f, 1.25f, 1.0f ) ;
		}
	}

	/// <summary>
	/// Maps load one at a time. Each iteration starts the load and then spins on the wait flag
	/// until the callback stores the MapInfo in its slot.
	/// </summary>
	IEnumerator LoadAllMap( Action succeed, Action<string> failed ) {
		mapInfos = new MapInfo[ missionInfo.mapList.Count ] ;
		for( var i = 0 ; i < missionInfo.mapList.Count ; ++i ) {
			var wait = true ;
			var mapId = missionInfo.mapList[ i ] ;
			// The lambda captures a per-iteration copy of the index, so each callback writes into
			// its own slot.
			var _index = i ;
			yield return gm.StartCoroutine( SingleObject<AssetBundleResource.ABRManager>.instance.LoadMapInfo( mapId, ( MapInfo x ) => {
				mapInfos[ _index ] = x ;
				wait = false ;
			}, failed ) ) ;
			while( wait ) {
				yield return null ;
			}
		}
		// In PvP only map infos are needed, so succeed fires here and enemy sets are never loaded.
		if( ed.battleMode == GameConfig.BattleMode.PvP ) {
			if( succeed != null ) {
				succeed() ;
			}
			yield break ;
		}
		yield return gm.StartCoroutine( LoadAllEnemySet( succeed, failed ) ) ;
	}

	IEnumerator LoadAllEnemySet( Action succeed, Action<string> failed ) {
		enemySets = new EnemySetData[ missionInfo.mapList.Count ] ;
		for( var i = 0 ; i < missionInfo.mapList.Count ; ++i ) {
			var wait = true ;
			var _index = i ;
			// Enemy-set ids are read by the same index as mapList, so ed.enemySetIds needs at
			// least mapList.Count entries.
			var enemySetId = ed.enemySetIds[ i ] ;
			yield return gm.StartCoroutine( SingleObject<AssetBundleResource.ABRManager>.instance.LoadEnemySetData( enemySetId, ( EnemySetData asset ) => {
				enemySets[ _index ] = asset ;
				wait = false ;
			}, failed ) ) ;
			while( wait ) {
				yield return null ;
			}
		}
		if( succeed != null ) {
			succeed() ;
		}
	}

	public bool ExistNextMap() {
		// Compares against missionInfo.mapCount, not mapList.Count.
		return mapIndex < missionInfo.mapCount - 1 ;
	}

	public void SetMapIndexInterruption( int index ) {
		mapIndex = index ;
	}

	/// <summary>
	/// Advances only when another map exists, then reports whether one more follows the new index.
	/// With mapCount 3: from 0 it moves to 1 and returns true; from 1 it moves to 2 and returns
	/// false; at 2 it stays and returns false.
	/// </summary>
	public bool GoToNextMap() {
		if( ExistNextMap() ) {
			mapIndex++ ;
		}
		return ExistNextMap() ;
	}

	/// <summary>
	/// Flashes the current loader's objects before a new MapLoader replaces it. isFinishedLoadMap
	/// stays false until FinishedLoadMap runs.
	/// </summary>
	public void StartLoadMap() {
		DeleteMapObject() ;
		gm.StartCoroutine( LoadMap() ) ;
	}

	IEnumerator LoadMap() {
		isFinishedLoadMap = false ;
		grc.map.mapId = missionInfo.mapList[ mapIndex ] ;
		mapLoader = new MapLoader( new GameManager.MapLoaderAdaptor( gm ) ) ;
		yield return gm.StartCoroutine( mapLoader.Load( gm, ( List<WaveInfo> x ) => {
			FinishedLoadMap( x ) ;
		} ) ) ;
	}

	/// <summary>
	/// Called with the previous attacker set once grc.map holds the new map's values. It diffs the
	/// old and new sets to decide which attacker ids to drop from and add to cacheAttackerImage.
	/// Units in the player's deck are never unloaded or queued, because the deck already supplies
	/// them.
	/// </summary>
	void FinishedLoadMap( List<WaveInfo> oldAttackerSet ) {
		var prevMarutai = grc.map.marutai ;
		var prevVipUnitId = grc.map.vipUnitId ;
		var loadUnits = new Dictionary<uint, uint>() ;
		var unloadUnits = new List<uint>() ;

		// 次のマップで使われなくなるアタッカーを集める.
		foreach( var info in oldAttackerSet ) {
			if( info.isCommand() ) continue ;
			var unitId = (uint)info.id ;
			var found = grc.map.attackerSet.Find( x => x.id == unitId ) ;
			if( found == null && !ExistSameUnitInMyUnits( unitId ) ) {
				unloadUnits.Add( unitId ) ;
			}
		}
		// The previous VIP unit is unloaded only when the map type changes away from Vip.
		if( prevMarutai != grc.map.marutai && prevMarutai == MapInfo.Marutai.Vip ) {
			var vipUnit = ed.GetUnit( prevVipUnitId ) ;
			if( vipUnit != null ) {
				unloadUnits.Add( prevVipUnitId ) ;
			}
		}

		// Units referenced by AI data are compared separately. Those referenced only by the old
		// set are unloaded, and all of the new set's are queued for loading.
		var prevAiUnits = new List<uint>() ;
		foreach( var info in oldAttackerSet ) {
			if( info.isCommand() ) continue ;
			prevAiUnits.AddRange( gm.GetUnitIdListInAIData( (uint)info.id ) ) ;
		}
		var nextAiUnits = new List<uint>() ;
		foreach( var info in grc.map.attackerSet ) {
			if( info.isCommand() ) continue ;
			nextAiUnits.AddRange( gm.GetUnitIdListInAIData( (uint)info.id ) ) ;
		}
		foreach( var unitId in prevAiUnits ) {
			if( !nextAiUnits.Contains( unitId ) && !ExistSameUnitInMyUnits( unitId ) ) {
				unloadUnits.Add( unitId ) ;
			}
		}
		foreach( var unitId in nextAiUnits ) {
			if( !loadUnits.ContainsKey( unitId ) ) {
				loadUnits.Add( unitId, unitId ) ;
			}
		}
		foreach( var unitId in unloadUnits ) {
			cacheAttackerImage.Remove( unitId ) ;
		}

		// 次のマップで必要になるアタッカーを集める.
		foreach( var info in grc.map.attackerSet ) {
			if( info.isCommand() ) continue ;
			var unit = ed.GetUnit( (uint)info.id ) ;
			if( unit == null ) continue ;
			var unitId = (uint)info.id ;
			// The dictionary keys remove duplicates, so each id is queued at most once even when
			// it appears in several waves.
			if( !cacheAttackerImage.Contains( unitId ) && !ExistSameUnitInMyUnits( unitId ) && !loadUnits.ContainsKey( unitId ) ) {
				loadUnits.Add( unitId, unitId ) ;
			}
		}
		if( prevMarutai != grc.map.marutai && grc.map.marutai == MapInfo.Marutai.Vip ) {
			var vipUnit = ed.GetUnit( grc.map.vipUnitId ) ;
			if( vipUnit != null ) {
				var vipUnitId = grc.map.vipUnitId ;
				if( !cacheAttackerImage.Contains( vipUnitId ) && !ExistSameUnitInMyUnits( vipUnitId ) && !loadUnits.ContainsKey( vipUnitId ) ) {
					loadUnits.Add( vipUnitId, vipUnitId ) ;
				}
			}
		}
		foreach( var unitId in loadUnits.Keys ) {
			cacheAttackerImage.Add( unitId ) ;
		}
		// Runs after the cache list is updated and before motions are re-added for every cached
		// id, including ones that were already cached.
		SingleObject<ExternalData>.instance.rm.UnloadUnusedAssets() ;
		foreach( var unitId in cacheAttackerImage ) {
			gm.AddUnitMotionList( unitId ) ;
		}
		// The flag other code can poll to learn that this asynchronous load is complete.
		isFinishedLoadMap = true ;
	}

	/// <summary>
	/// Matches a unit id against each deck unit's chara_id.
	/// </summary>
	bool ExistSameUnitInMyUnits( uint _chara_id ) {
		foreach( var unit in myUnits ) {
			if( unit.unitData.chara_id == _chara_id ) {
				return true ;
			}
		}
		return false ;
	}

	void DeleteMapObject() {
		if( mapLoader != null ) {
			mapLoader.Flash() ;
		}
	}

	public void DeleteMap() {
		if( mapLoader != null ) {
			mapLoader.Unload() ;
		}
	}

	/// <summary>
	/// Resets all wave state for the current map. Enabled attacker entries become Wave records in
	/// list order, with command entries kept as markers. waveCount starts at 1 and grows by one for
	/// each WaitDestroyAll. It then plans coin, egg and gem drops.
	/// </summary>
	public void CreateWaveList() {
		waveCreateCount = new int[ grc.map.attackerSet.Count ] ;
		waveList.Clear() ;
		waveIndex = 0 ;
		isAfterWaitDestroyAll = true ;
		for( var i = 0 ; i < attackerCreateCounts.Length ; ++i ) {
			attackerCreateCounts[ i ] = 0 ;
		}
		totalAttackerCount = 0 ;
		waveCount = 1 ;
		bossCount = 0 ;
		bossDeadCount = 0 ;
		waveAttackerCount = new int[ grc.map.attackerSet.Count ] ;
		for( var i = 0 ; i < grc.map.attackerSet.Count ; ++i ) {
			var info = grc.map.attackerSet[ i ] ;
			if( !info.enabled ) continue ;
			var wave = new Wave() ;
			wave.wIndex = i ;
			wave.waveInfo = info ;
			wave.turn = 0 ;
			if( info.isCommand() ) {
				if( info.GetCommand() == WaveInfo.Command.WaitDestroyAll ) {
					waveCount++ ;
				}
			} else {
				var count = info.GetCount() ;
				wave.restCount = count ;
				totalAttackerCount += count ;
				waveAttackerCount[ i ] = count ;
			}
			waveList.Add( wave ) ;
			if( info.isBoss() ) {
				bossCount++ ;
			}
		}
		attackerCreateCount = 0 ;
		attackerDeadCount = 0 ;

		// コインを落とすアタッカーを選ぶ.
		dropCoinList.Clear() ;
		dropCoinIndexList.Clear() ;
		// At most 10 enemies drop coins. Indices are drawn without repeats among the creation
		// order numbers, and each drop starts with an equal integer share of this map's coins.
		var dropCoinNum = Mathf.Min( totalAttackerCount, 10 ) ;
		for( var i = 0 ; i < dropCoinNum ; ++i ) {
			int index ;
			do {
				index = Utility.Rnd.Range( 0, totalAttackerCount ) ;
			} while( dropCoinIndexList.Contains( index ) ) ;
			dropCoinIndexList.Add( index ) ;
			dropCoinList.Add( mapCoins[ mapIndex ] / dropCoinNum ) ;
		}
		// Sorting lets the spawn loop compare only the head against attackerCreateCount as enemies
		// are created in order.
		dropCoinIndexList.Sort() ;
		// Example: 1000 coins over 10 drops gives 100 each and a swing of 10. Each pass moves diff
		// from a random target to slot i, so the total stays 1000 while single drops vary.
		var swing = dropCoinNum > 0 ? mapCoins[ mapIndex ] / dropCoinNum / 10 : 0 ;
		for( var i = 0 ; i < dropCoinList.Count ; ++i ) {
			var target = Utility.Rnd.Range( 0, dropCoinList.Count ) ;
			var diff = Utility.Rnd.Range( 0, swing ) - swing / 2 ;
			dropCoinList[ i ] += diff ;
			dropCoinList[ target ] -= diff ;
		}

		mapEggs = missionInfo.DistributeMapEggs( mapIndex, missionInfo.mapList[ mapIndex ], enemySets, ed.missionDrops ) ;
		mapGems = missionInfo.DistributeMapGems( mapIndex, missionInfo.mapList[ mapIndex ], enemySets, ed.missionGemDrops ) ;
		// Empty distributions stand in for null results, so the Search calls during spawning need
		// no null checks.
		if( mapEggs == null ) {
			mapEggs = new DistributeMapEggs() ;
		}
		if( mapGems == null ) {
			mapGems = new DistributeMapGems() ;
		}
	}

	public void CreateEnemyAtTurnStart() {
		CreateEnemy( true ) ;
	}

	public void CreateEnemyAtTurnEnd() {
		CreateEnemy( false ) ;
	}

	/// <summary>
	/// Before spawning, a leading WaitDestroyAll is released once no targets remain, and any
	/// WaitDestroyWave whose referenced wave has no alive enemies is removed.
	/// </summary>
	void CreateEnemy( bool isUpdateTurn ) {
		if( waveList.Count == 0 ) {
			return ;
		}
		if( waveList[ 0 ].waveInfo.GetCommand() == WaveInfo.Command.WaitDestroyAll && GetTargetAttackerCount() == 0 ) {
			waveList.RemoveAt( 0 ) ;
			isAfterWaitDestroyAll = true ;
		}
		var removeWaves = new List<Wave>() ;
		for( var i = 0 ; i < waveList.Count ; ++i ) {
			if( waveList[ i ].waveInfo.GetCommand() == WaveInfo.Command.WaitDestroyWave
				&& waveAttackerCount[ waveList[ i ].waveInfo.GetWaitDestroyWaveId() ] == 0 ) {
				removeWaves.Add( waveList[ i ] ) ;
			}
		}
		foreach( var wave in removeWaves ) {
			waveList.Remove( wave ) ;
		}
		InternalCreateEnemy( isUpdateTurn, false ) ;
		// At turn start, if the field is still empty after normal spawning, a fast-forward pass
		// expires pending WaitFrame commands without counting a turn.
		if( isUpdateTurn && GetTargetAttackerCount() == 0 ) {
			InternalCreateEnemy( false, true ) ;
		}
	}

	/// <summary>
	/// Walks entrances 1 to 10. For each entrance it finds the first wave that either belongs to it
	/// or is a destroy-wait command. A pending destroy-wait therefore blocks every wave queued
	/// behind it. When a wave finishes, the same entrance is retried so the next wave can start in
	/// the same call.
	/// </summary>
	void InternalCreateEnemy( bool isUpdateTurn, bool isFastForward ) {
		var enterId = 1 ;
		while( enterId <= attackerCreateCounts.Length ) {
			var isNextEnter = true ;
			var index = 0 ;
			for( ; index < waveList.Count ; ++index ) {
				if( waveList[ index ].waveInfo.GetCommand() == WaveInfo.Command.WaitDestroyAll
				 || waveList[ index ].waveInfo.GetCommand() == WaveInfo.Command.WaitDestroyWave
				 || waveList[ index ].waveInfo.enterId == enterId ) {
					break ;
				}
			}
			if( index < waveList.Count ) {
				var wave = waveList[ index ] ;
				var waveInfo = wave.waveInfo ;
				if( waveInfo.isCommand() && waveInfo.GetCommand() == WaveInfo.Command.WaitFrame ) {
					wave.turn += isUpdateTurn ? 1 : 0 ;
					if( isFastForward && GetTargetAttackerCount() == 0 ) {
						wave.turn = waveInfo.GetWaitTurn() + 1 ;
					}
					// Example: with a wait of 2 turns, the command is removed on the third counted
					// turn, when turn reaches 3.
					if( wave.turn > waveInfo.GetWaitTurn() ) {
						waveList.RemoveAt( index ) ;
						isNextEnter = false ;
					}
				} else if( !waveInfo.isCommand()
					|| ( waveInfo.GetCommand() != WaveInfo.Command.WaitDestroyAll
					  && waveInfo.GetCommand() != WaveInfo.Command.WaitDestroyWave ) ) {
					var enterPositions = grc.map.GetEnterPositions( enterId ) ;
					for( var j = 0 ; j < enterPositions.Count ; ++j ) {
						var enterPosition = enterPositions[ j ] ;
						var outside = new IVector2( 1, 1 ) ;
						// 出現位置をマップの外側にずらす.
						if( enterPosition.y <= 0 ) {
							enterPosition.y-- ;
						} else if( enterPosition.y >= 10 ) {
							enterPosition.y += outside.y ;
						} else if( enterPosition.x <= 0 ) {
							enterPosition.x -= outside.x ;
						} else if( enterPosition.x >= 10 ) {
							enterPosition.x++ ;
						}
						// A position skipped because of the cap is not retried until a later call.
						if( IsTargetAttackerCountMax() ) {
							continue ;
						}
						waveList[ index ].restCount-- ;
						var enemy = gm.CreateWaveUnit( (uint)waveInfo.id, waveInfo.level, waveInfo.GetEnemyType(), ( CharacterEnemy e ) => {
							e.WaveSetUp( waveInfo ) ;
							e.mapPosition = Map.ToPosition( enterPosition ) ;
							return e ;
						} ) ;
						enemy.wIndex = waveList[ index ].wIndex ;
						enemy.enterPosition = enterPosition ;
						// For way 5, the facing depends on the entrance side: x at or below 0
						// faces +x, and anything else faces −x.
						if( waveInfo.way == 5 ) {
							if( enterPosition.x <= 0 ) {
								enemy.dir = new Vector2( 1.0f, 0.0f ) ;
							} else {
								enemy.dir = new Vector2( -1.0f, 0.0f ) ;
							}
						} else {
							enemy.dir = WayToDir( waveInfo.way ) ;
						}
						// The head of the sorted index list matches the running creation number,
						// so the enemy created at that number takes the matching coin amount.
						if( dropCoinIndexList.Count > 0 && dropCoinIndexList[ 0 ] == attackerCreateCount ) {
							enemy.dropCoin = dropCoinList[ 0 ] ;
							dropCoinList.RemoveAt( 0 ) ;
							dropCoinIndexList.RemoveAt( 0 ) ;
						}
						// The lookup uses the wave index and the count before the increment below,
						// so a wave's first enemy is ordinal 0.
						var eggs = mapEggs.Search( enemy.wIndex, waveCreateCount[ enemy.wIndex ] ) ;
						if( eggs != null ) {
							enemy.isDropCard = true ;
						}
						var gems = mapGems.Search( enemy.wIndex, waveCreateCount[ enemy.wIndex ] ) ;
						if( gems != null ) {
							enemy.dropGemRarity = (DropGem.Rarity)gems.rarity ;
						}
						waveCreateCount[ enemy.wIndex ]++ ;
						if( isAfterWaitDestroyAll ) {
							isAfterWaitDestroyAll = false ;
							waveIndex++ ;
						}
						attackerCreateCount++ ;
						attackerCreateCounts[ enterId - 1 ]++ ;
						// The per-entrance counter is compared with the wave's full count.
						// Example: a count of 3 over 2 positions spawns 2 on the first call and 1
						// on the next, then resets the counter and removes the wave.
						if( attackerCreateCounts[ enterId - 1 ] == waveList[ index ].waveInfo.GetCount() ) {
							attackerCreateCounts[ enterId - 1 ] = 0 ;
							waveList.RemoveAt( index ) ;
							isNextEnter = false ;
							break ;
						}
					}
				}
			}
			enterId += isNextEnter ? 1 : 0 ;
		}
	}

	/// <summary>
	/// Indexes a fixed table of x components. Example: way 3 gives (1, 0), and a way outside 0–9
	/// gives a zero vector.
	/// </summary>
	Vector2 WayToDir( int way ) {
		var dirX = new float[] { 0.0f, -1.0f, 0.0f, 1.0f, -1.0f, 0.0f, 1.0f, -1.0f, 0.0f, 1.0f } ;
		return ( 0 <= way && way < dirX.Length ) ? new Vector2( dirX[ way ], 0.0f ) : Vector2.zero ;
	}

	public bool CheckAllAttackerDestroy() {
		// With clearCond 1, only boss deaths matter. Otherwise the wave list must be empty and no
		// targets may remain.
		if( mapInfo.clearCond == 1 ) {
			return bossDeadCount >= bossCount ;
		}
		return waveList.Count == 0 && GetTargetAttackerCount() == 0 ;
	}

	/// <summary>
	/// Counts targetable units in the enemy deck plus the count that gm reports.
	/// </summary>
	public int GetTargetAttackerCount() {
		var count = 0 ;
		foreach( var unit in emUnits ) {
			if( unit.isTarget ) {
				count++ ;
			}
		}
		count += gm.GetTargetEmUnitCount() ;
		return count ;
	}

	public bool IsTargetAttackerCountMax() {
		return GetTargetAttackerCount() > maxTargetAttacker ;
	}

	/// <summary>
	/// Keeps the per-wave alive counts and boss totals that the WaitDestroyWave release and
	/// CheckAllAttackerDestroy depend on.
	/// </summary>
	public void ReceiveEnemyIsDead( CharacterUnit enemy ) {
		waveAttackerCount[ enemy.wIndex ]-- ;
		attackerDeadCount++ ;
		if( enemy.isBoss ) {
			bossDeadCount++ ;
		}
	}

	public void ReceiveEnemyIsChange( CharacterUnit enemy ) {
		waveAttackerCount[ enemy.wIndex ]++ ;
		if( enemy.isBoss ) {
			bossCount++ ;
		}
	}

	public void ReceiveEnemyIsResurrect( CharacterUnit enemy ) {
		waveAttackerCount[ enemy.wIndex ]++ ;
		if( enemy.isBoss ) {
			bossCount++ ;
		}
	}

	public void ReceiveEnemyIsCreate( CharacterUnit enemy ) {
		waveAttackerCount[ enemy.wIndex ]++ ;
		if( enemy.isBoss ) {
			bossCount++ ;
		}
	}

	/// <summary>
	/// Returns the first sort object on the friend or foe boss layer, or null if there is none.
	/// </summary>
	public MapObjSort GetBossMapObjSort( BossBase.Camp camp ) {
		MapObjSort result = null ;
		var layer = ( camp == BossBase.Camp.Friend ) ? MapObj.Layer.FriendBoss : MapObj.Layer.FoeBoss ;
		foreach( var sort in mapObjSorts ) {
			if( sort.layer == layer ) {
				result = sort ;
				break ;
			}
		}
		return result ;
	}

	/// <summary>
	/// A queue entry that pairs an attacker-set index with its WaveInfo. turn counts the turns
	/// waited for WaitFrame commands.
	/// </summary>
	class Wave {
		public int wIndex ;
		public WaveInfo waveInfo ;
		public int restCount ;
		public int turn ;
	}
}

public class MapObjSort : MonoBehaviour
{
	//! マップ生成タイプ.
	public MapObj.Layer				layer;
	//! マップ生成フォーマットタイプ.
	public MapObj.Format			format;
	public MapObjSpriteController	spriteController;
	public UITexture				objTexture ;

	public Vector2					mapPosition ;

	public float					baseLine ;
}

public class MapObjSpriteController : SpriteEffectController
{
}

public class MapObjSpriteCreate : SingleObject<MapObjSpriteCreate>
{

	/** マップ用オブジェクトリソース管理用リスト. */
	static List<SpriteStudioForUnity.SSController> resourceMapObjList = new List<SpriteStudioForUnity.SSController>() ;

	SpriteResourceManager _srm = null ;
	/// <summary>
	/// Fetches the shared SpriteResourceManager lazily on first use and caches it.
	/// </summary>
	SpriteResourceManager srm {
		get {
			if( _srm == null ) {
				_srm = SpriteResourceManager.instance ;
			}
			return _srm ;
		}
	}

	/// <summary>
	/// Parents this object under the GameManager instance when one exists. Start then deactivates
	/// it.
	/// </summary>
	void Awake() {
		if (GameManager.instance) {
			transform.parent = GameManager.instance.transform ;
		}
	}

	void Start () {
		GetGameObject().SetActive( false ) ;
	}

	/** マップオブジェクトのファイルパスを取得. */
	public string GetMapObjName( int mapObjId ) {
		// Zero-pads the id to six digits, for example 42 becomes "000042".
		return string.Format( "{0:D6}", mapObjId ) ;
	}

	/** InstantiateからRootの反映まで行う. */
	public MapObjSpriteController CreateMapObj( int mapObjId ) {
		return CreateMapObj( GetMapObjName( mapObjId ) ) ;
	}

	/** InstantiateからRootの反映まで行う. */
	public MapObjSpriteController CreateMapObj( string mapObjName ) {
		// Looks the name up in the sprite manager's backgrounds first, then in the static list,
		// and instantiates a copy. Unity appends "(Clone)" to the copy's name, and that suffix is
		// stripped so the name matches the resource again.
		SpriteStudioForUnity.SSController instance = srm.GetBg( mapObjName ) ;

		if( instance == null ) {
			foreach( var i in resourceMapObjList ) {
				if( i.name != mapObjName ) continue ;
				instance = i ;
				break ;
			}
		}
		instance = UnityEngine.Object.Instantiate( instance ) as SpriteStudioForUnity.SSController ;
		instance.name = instance.name.Replace( "(Clone)", string.Empty ) ;
		return SpriteResourceManager.CreateControllerObject<MapObjSpriteController>( instance ) ;
	}

	/** マスターリストが、リストが、ロード用リストに名前が一致している状態を取得.  */
	public bool IsMapObj( string mapObjName ) {
		// True when the name is a registered background or is present in the static list. An empty
		// or null name gives false.
		if( string.IsNullOrEmpty( mapObjName ) ) return false ;
		if( srm.IsBg( mapObjName ) == false ) {
			bool findIs = false ;
			foreach( var i in resourceMapObjList ) {
				if( i.name != mapObjName ) continue ;
				return true ;
			}
			return findIs ;
		}
		return true ;
	}

	public void AddLoadList( int mapObjId ) { AddLoadList( GetMapObjName( mapObjId ) ) ; }

	public void AddLoadList( string mapObjName ) {
		srm.Add_Bg( mapObjName ) ;
	}

	/// <summary>
	/// Steps the background loader by hand and forwards each yielded value, so Unity waits as that
	/// routine asks. callback runs once loading has finished.
	/// </summary>
	public IEnumerator LoadMapObj( Action callback ) {

		IEnumerator routine = null ;
		routine = srm.Load_Bg() ;
		while( routine.MoveNext() ) {
			yield return routine.Current ;
		}
		callback() ;
	}
}

public class MapRoot : MonoBehaviour {}

/** チップから外れた移動をしないための拡張メソッド.  */
internal static class ChipExt {
	/// <summary>
	/// Only Wall blocks movement. Floor and any other chip value count as movable.
	/// </summary>
	public static bool IsMovableChip( this Map.Chip chip ) {
		switch( chip ) {
			case Map.Chip.Wall   : return false ;
			case Map.Chip.Floor  : return true ;
			default              : return true  ;
		}
	}

	public static bool IsDismovableChip( this Map.Chip chip ) {
		return ( ! chip.IsMovableChip() ) ;
	}
}
