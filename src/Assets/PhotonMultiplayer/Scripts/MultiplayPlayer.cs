/*
 * Extends the Photon LoadBalancing player with a game-side state machine and a local table of
 * per-player values. Incoming event payloads go through SetParameters, which either moves
 * ActionState or copies byte-keyed values into ParamTable. GetPlayerInfo turns ParamTable and the
 * current state back into a byte-keyed table. The typed properties (multiId, turn, action,
 * position, SyncKey and others) all read and write ParamTable and return a default when their key
 * is absent. A master client can also raise a kick event for another player.
 */
using System;
using ExitGames.Client.Photon.LoadBalancing;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.MultiplayCode
{
    public class MultiplayPlayer : Player
    {
        /// <summary>
        /// Members are numbered from 0 in declaration order, and SetParameters casts a received
        /// byte straight to this enum, so inserting a member shifts every later code. Disconnected
        /// and InRoom share the numbers of Disconnect and Entered, so they cannot be told apart at
        /// run time.
        /// </summary>
        public enum ActionStateCode:byte { 
            Disconnect = 0, //未接続状態
            Connecting, //ネームサーバー接続中
            GettingRegion,  //最寄りのリージョンを取得中
			OnNameServer,  //ネームサーバーへ接続した
            InLobby,        //ロビーにいる
            Entering,       //ルームへ入場中
            Entered,        //ルームへ入場した
            Prepare,        //ゲームシーンをロードする
            Ready,          //ゲームシーンに入り、ロードも終わった
            Waiting,        //ゲームの開始待ち
            InAction,       //アクションを選択した
            EndAction,      //アクションの終了
            Playing,        //ゲーム中
            Continue,       //ゲーム継続
            GiveUp,         //投了
            GameOver,       //ゲーム終了
            Missing,        //回線切れ
            TempMaster,     //マスタリセット中
            Disconnected = Disconnect,  //未接続状態 (Disconnect の別名)
            InRoom = Entered,           //ルームにいる (Entered の別名)
        };
        /// <summary>
        /// Each member's name, obtained with ToString(), is the string key into the Photon custom
        /// properties, so renaming a member changes the key that UserId or ParamsJson reads.
        /// </summary>
        public enum CustomPropertiesKey : byte{
             UserId
            ,ParamsJson	//プレイヤーパラメータのJSON表
        }
        public const int ALL_PLAYER_IN_ROOM = -1;
        private ActionStateCode _actionstate;
        public ActionStateCode ActionState
        {
            get { return _actionstate; }
            // ActionStatePrev and lastStateChange are updated only when the value actually
            // differs, so setting the same state again keeps the earlier timestamp.
            // Environment.TickCount is in milliseconds and wraps around as an int.
            set
            {
                if (_actionstate != value)
                {
                    ActionStatePrev = _actionstate;
                    lastStateChange = Environment.TickCount;
                }
                _actionstate = value;
            }
        }        
        public ActionStateCode ActionStatePrev { get; private set; }
        public int lastStateChange { get; set; }
        public int LastUpdate { get; set; }//internalにすると各スクリプトからアクセスできなくなる
        public const int SYNC_TIME_OUT_COUNT = 3000;

        public string UserId
        {
            get { return (string)CustomProperties[CustomPropertiesKey.UserId.ToString()]; }
        }
        public string ParamsJson
        {
            get { return (string)CustomProperties[CustomPropertiesKey.ParamsJson.ToString()]; }
        }
        /// <summary>
        /// Created in the constructor and keyed by PlayerDataKey values; every typed property below
        /// stores its value here rather than in a field.
        /// </summary>
        public Hashtable ParamTable { get; internal set; }

        /// <summary>
        /// プレイヤー番号。アクションボタンで使う
        /// </summary>
        public byte multiId
        {
            // Unboxing requires the stored object to be exactly a byte, so a value of another
            // numeric type copied in by SetParameters would throw InvalidCastException here.
            get { return ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.multiId) ? (byte)ParamTable[MultiplayManager.PlayerDataKey.multiId] : (byte)0; }
            set { ParamTable[MultiplayManager.PlayerDataKey.multiId] = value; }
        }
        /// <summary>
        /// ターン
        /// </summary>
        public int turn
        {
            get { return ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.turn) ? (int)ParamTable[MultiplayManager.PlayerDataKey.turn] : 0; }
            set { ParamTable[MultiplayManager.PlayerDataKey.turn] = value; }
        }
        /// <summary>
        /// チャット吹き出しの付加情報。特に意味はない。
        /// </summary>
        internal MultiplayManager.ChatSymbol LastSymbol
        {
            get
            {
                // The stored value is unboxed as a byte and then converted to ChatSymbol; an
                // absent key yields symbol 0.
                byte result = ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.ChatSymbol) ? (byte)ParamTable[MultiplayManager.PlayerDataKey.ChatSymbol] : (byte)0;
                return (MultiplayManager.ChatSymbol)result;
            }
            set { ParamTable[MultiplayManager.PlayerDataKey.ChatSymbol] = value; }
        }
        /// <summary>
        /// 送信した最後のオブジェクト変更を識別するキー
        /// 受信側で記憶しているキーと一致しなければならない
        /// 不一致ならキューに格納して、一致した時点で呼び出す
        /// </summary>
        internal string SyncKey
        {
            get { return ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.SyncKey) ? (string)ParamTable[MultiplayManager.PlayerDataKey.SyncKey] : string.Empty; }
            set { ParamTable[MultiplayManager.PlayerDataKey.SyncKey] = value; }
        }
        /// <summary>
        /// アニメーションのスキップはこの値によって判断される
        /// デフォルトはfalse
        /// カウントダウンが始まったら、相手の変更を検知できるようにtrueに変更される
        /// </summary>
        public bool isChange
        {
            get { return ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.isChange) ? (bool)ParamTable[MultiplayManager.PlayerDataKey.isChange] : false; }
            set { ParamTable[MultiplayManager.PlayerDataKey.isChange] = value; }
        }
        /// <summary>
        /// アクションボタン
        /// </summary>
        public byte action
        {
            get { return ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.action) ? (byte)ParamTable[MultiplayManager.PlayerDataKey.action] : (byte)0; }
            set { ParamTable[MultiplayManager.PlayerDataKey.action] = value; }
        }
        /// <summary>
        /// ポジション情報
        /// </summary>
        public Vector3 position
        {
            // With the key absent, the two-argument constructor gives (0, 0, 0).
            get { return ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.position) ? (Vector3)ParamTable[MultiplayManager.PlayerDataKey.position] : new Vector3(0.0f,0.0f); }
            set { ParamTable[MultiplayManager.PlayerDataKey.position] = value; }
        }

        public float posX
        {
            get { return ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.position) ? position.x : 0.0f; }
            set
            {
                // Keeps the stored y and z and replaces only x; for example, (1, 2, 3) with posX =
                // 5 becomes (5, 2, 3). With no stored vector, the result is (value, 0, 0).
                if (ParamTable[MultiplayManager.PlayerDataKey.position] != null) ParamTable[MultiplayManager.PlayerDataKey.position] = new Vector3(value, ((Vector3)ParamTable[MultiplayManager.PlayerDataKey.position]).y, ((Vector3)ParamTable[MultiplayManager.PlayerDataKey.position]).z);
                else ParamTable[MultiplayManager.PlayerDataKey.position] = new Vector3(value, 0.0f);
            }
        }

        public float posY
        {
            get { return ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.position) ? position.y : 0.0f; }
            set
            {
                // Mirrors posX: for example, (1, 2, 3) with posY = 7 becomes (1, 7, 3), and with
                // no stored vector the result is (0, value, 0).
                if (ParamTable[MultiplayManager.PlayerDataKey.position] != null) ParamTable[MultiplayManager.PlayerDataKey.position] = new Vector3(((Vector3)ParamTable[MultiplayManager.PlayerDataKey.position]).x, value, ((Vector3)ParamTable[MultiplayManager.PlayerDataKey.position]).z);
                else ParamTable[MultiplayManager.PlayerDataKey.position] = new Vector3(0.0f, value);
            }
        }

        /// <summary>
        /// 送信したプレイヤーデータのコピー。 
        /// </summary>
        public string DataJson
        {
            get { return ParamTable.ContainsKey(MultiplayManager.PlayerDataKey.DataJson) ? (string)ParamTable[MultiplayManager.PlayerDataKey.DataJson] : null; }
            set { ParamTable[MultiplayManager.PlayerDataKey.DataJson] = value; }
        }
        //---------ここまで

        public MultiplayPlayer(string name, int actorNr, bool isLocal, Hashtable playerProperties)
            : base(name, actorNr, isLocal, playerProperties)
        {
            // ParamTable must exist before SyncKey and LastSymbol are assigned, because their
            // setters write into it.
            ParamTable = new Hashtable();
            SyncKey = string.Empty;
            LastSymbol = MultiplayManager.ChatSymbol.SymbolNull;
            LastUpdate = Environment.TickCount;
            // An actor number below 1 sets Disconnect. _actionstate already defaults to 0, which
            // is Disconnect, so the setter sees no change and lastStateChange stays 0.
            if (actorNr < 1) ActionState = ActionStateCode.Disconnect;
        }

        /// <summary>
        /// イベントから得たハッシュテーブルをセットする。
        /// </summary>
        /// <param name="customEventContent"></param>
        internal void SetParameters(Hashtable customEventContent)
        {
            // The payload keys are byte codes. Each code is treated as a MultiPlayEventKey, but
            // lookups cast back to byte because the table is keyed by the raw byte.
            foreach (MultiplayManager.MultiPlayEventKey key in customEventContent.Keys) {
                switch (key)
                {
                    case MultiplayManager.MultiPlayEventKey.TargetState:
                        // Going through the ActionState setter records the previous state and the
                        // change time, just as a local change would.
                        ActionState = (ActionStateCode)(byte)customEventContent[(byte)key];
                        break;
                    default:
                        // Codes 0–7 map one-to-one onto PlayerDataKey with the same number; for
                        // example, code 3 is stored under PlayerDataKey 3. A null value is
                        // skipped, so the value already in ParamTable survives. Codes 8 and above
                        // other than PosX and PosY are ignored.
                        if ((byte)key < 8)
                        {
                            if (customEventContent[(byte)key] != null) ParamTable[(MultiplayManager.PlayerDataKey)key] = customEventContent[(byte)key];
                        }
                        else {
                            switch (key) {
                                case MultiplayManager.MultiPlayEventKey.PosX://ポジションを後から上書き
                                    // This goes through the posX setter, so only x changes and the
                                    // y and z already stored at this point in the loop are kept.
                                    posX = (float)customEventContent[(byte)key];
                                    break;
                                case MultiplayManager.MultiPlayEventKey.PosY://ポジションを後から上書き
                                    posY = (float)customEventContent[(byte)key];
                                    break;
                            }
                        }
                        break;
                }
            }            
        }
        /// <summary>
        /// JSON変換用
        /// </summary>
        /// <returns></returns>
        internal Hashtable GetPlayerInfo()
        {
            Hashtable playerProps = new Hashtable();
            foreach (MultiplayManager.MultiPlayEventKey key in ParamTable.Keys)
            {
                // This reverses the mapping in SetParameters, turning each PlayerDataKey back into
                // its byte code.
                playerProps.Add((byte)key, ParamTable[(MultiplayManager.PlayerDataKey)key]);
            }
            // Hashtable.Add throws ArgumentException on a duplicate key, so ParamTable must never
            // hold the key whose number equals TargetState.
            playerProps.Add((byte)MultiplayManager.MultiPlayEventKey.TargetState, ActionState);
            return playerProps;
        }        
        /// <summary>
        /// ルームマスターからキック要求を出す
        /// MasterClientだけが使える
        /// </summary>
        /// <param name="peer"></param>
        /// <param name="targetPlayerID"></param>
        /// <returns></returns>
        internal bool SendRequestKick(LoadBalancingPeer peer,int targetPlayerID) {
            // A null peer, a non-master caller, or a caller targeting itself each returns false
            // without sending anything.
            if (peer == null) return false;
            if (!IsMasterClient) return false;
            if (targetPlayerID == ID) return false;
            Hashtable eventPropsKick;
            Hashtable obj = new Hashtable();
            obj.Add((byte)MultiplayManager.ExStatus.TargetPlayerID, targetPlayerID);
            eventPropsKick = obj;
            // The event is raised reliably with only the target's actor number as content. The
            // method returns true once OpRaiseEvent has been called, whatever that call returned,
            // so true does not mean the kick was delivered.
            peer.OpRaiseEvent((byte)MultiplayManager.ExEvent.EventKick, eventPropsKick, true, null);
            return true;
        }

        /// <summary>
        /// Roomオブジェクトの参照をクリアする
        /// </summary>
        public void ClearRoomReference()
        {
            if (RoomReference != null) RoomReference = null;
        }
        /// <summary>
        ///デバッグ情報を返す
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Produces text shaped like "ID:'Name':State:Symbol:SyncKey dataJson: ... PlayerProps:
            // ..."; a null DataJson prints as empty text.
            return string.Format("{0}:'{1}':{2}:{3}:{4} dataJson: {5} PlayerProps: {6}", ID, Name, ActionState, LastSymbol, SyncKey, DataJson, SupportClass.DictionaryToString(this.CustomProperties));
        }
    }
}
