/*
 * Runs a load-balancing client on a background thread. UpdateLoop calls Update every
 * THREAD_INTERVAL ms, and Update dispatches incoming commands, flushes outgoing ones, invokes
 * OnUpdate, retries failed connections and runs in-room timers. Incoming traffic reaches the
 * OnStatusChanged, OnOperationResponse and OnEvent overrides. These move the local player's
 * ActionState and rebuild the shared player lists IndexedPlayers, OrderedPlayers, OrderedIds and
 * LeftIds. Custom events use small codes: 0 carries player parameters, 1 is handled as a kick, 2
 * carries sync requests and replies, 4 carries chat symbols and 5 carries participant info. The
 * thread must be started (StartThread, or GetRegions) before connecting, because only the thread
 * pumps the peer.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;                              // Core Library
using ExitGames.Client.Photon.LoadBalancing;                // Auto Matching Library

namespace ExitGames.Client.MultiplayCode
{
    /// <summary>
    /// Extends LoadBalancingClient so that every player object is a MultiplayPlayer and every
    /// callback also feeds the room-level bookkeeping below.
    /// </summary>
    public class MultiplayClient : LoadBalancingClient
    {
        /// <summary>
        /// Update's interval checks can therefore fire at most about once per this many
        /// milliseconds, plus the time Update itself takes.
        /// </summary>
        public const int THREAD_INTERVAL = 10;              // DispatchIncoming、SendOutgoingのループWaitTime
        /// <summary>
        /// Milliseconds between reconnect attempts once a failure status has set lastRetry; it
        /// seeds intervalRetry.
        /// </summary>
        public const int RETRY_INTERVAL  = 5000;
        /// <summary>
        /// Length of the temporary-master window; if it runs out before a Join event clears
        /// lastComeback, Update deletes the room.
        /// </summary>
        public const int COMEBACK_INTERVAL  = 2000;
        /// <summary>
        /// ChatLogs never holds more than this many entries, because AddSymbolChatLog dequeues the
        /// oldest entry before adding one to a full queue.
        /// </summary>
        public const int CHAT_LOG_MAX    = 10;

        /// <summary>
        /// Keys of room custom properties written by SetCreateRoom and also listed as
        /// lobby-visible, so they appear in room lists; SetJoinRoom reads the password key from
        /// there.
        /// </summary>
        public class RoomsCustomPropaties
        {
            public const string playerName = "pn";          // CreatePlayerName
            public const string password   = "ps";          // CreatePassword
            public const string comment    = "cm";          // CreateComment
        }

        /// <summary>
        /// Reason stored in LastLeaveCause when the client leaves, or fails to enter, a room;
        /// GetAndResetLeaveCause hands it out once.
        /// </summary>
        public enum LeaveCause : byte
        {
            None = 0,                                       // None
            MySelf,                                         // LeavedMyself
            Deleted,                                        // Deleted
            Kicked,                                         // Kicked
            WrongPass,                                      // Wrong JoinPassonrd
            Full,                                           // Full
            NotExist,                                       // Room Not Exist
        }

        /// <summary>
        /// One chat symbol, sent or received, together with the actor number of its sender, as kept
        /// in ChatLogs.
        /// </summary>
        public class ChatData
        {
            public  ChatData(int id, MultiplayManager.ChatSymbol sym) { SenderId = id; Symbol = sym; }
            public  int SenderId { get; set; }
            public  MultiplayManager.ChatSymbol Symbol { get; set; }
            /// <summary>
            /// Produces the sender ID, a space, the symbol's enum name and a newline; sender 3
            /// gives "3 " followed by the name and "\n".
            /// </summary>
            public  string ToDataString() { return string.Empty + SenderId + " " + Symbol + "\n"; }
        }

        /// <summary>
        /// These are static, so they outlive a client instance. CurrentIdInRoom and CurrentRoomName
        /// drive the automatic rejoin in the JoinLobby response, and LastDisconnectedCause keeps
        /// the last cause that was not None.
        /// </summary>
        public  static DisconnectCause LastDisconnectedCause { get; private set; }
        public  static int CurrentIdInRoom { get; private set; }
        public  static string CurrentRoomName { get; private set; }

        /// <summary>
        /// Chooses the connect path in ExcuteConnect: ConnectToRegionMaster with regionCode when
        /// true, otherwise Connect with the configured app ID.
        /// </summary>
        public  bool isCloud { get; private set; }
        public  string regionCode { get; set; }                         // ユーザが接続したRegionCode
        public  Thread UpdateThread { get; private set; }               // 実行中のThreadInstance

        /// <summary>
        /// Update calls DispatchIncomingCommands only once more than intervalDispatch ms have
        /// passed since lastDispatch; the send pair works the same way. The four-argument
        /// StartThread overrides both when given positive values.
        /// </summary>
        internal int intervalDispatch   = 50;
        internal int lastDispatch       = Environment.TickCount;
        internal int intervalSend       = 50;
        internal int lastSend           = Environment.TickCount;
        /// <summary>
        /// Interval for the in-room step in Update, which sends the position or a sync request and
        /// then runs CheckPlayerMissing.
        /// </summary>
        internal int intervalMove       = 500;

        /// <summary>
        /// Loop condition of UpdateLoop. Clearing it, through StopThread or through the alive
        /// timeout in Update, ends the thread after its current iteration.
        /// </summary>
        private bool isThreadRunning    = false;                        // ThreadがRun中であるフラグを直接操作

        /// <summary>
        /// Refreshed by ReceiveAliveGame, and by Update whenever the alive check does not apply, so
        /// the 8000 ms timeout counts only from entering a lobby or room.
        /// </summary>
        internal int lastGameAlive      = Environment.TickCount;
        internal int lastMove           = Environment.TickCount;
        /// <summary>
        /// Zero means no reconnect is pending. OnStatusChanged records the first failure tick here
        /// and clears it again on a Connect status.
        /// </summary>
        internal int lastRetry          = 0;  
        /// <summary>
        /// Zero means no temporary-master period is running; SetTemporaryMaster stores the start
        /// tick.
        /// </summary>
        internal int lastComeback       = 0;                            // MasterClient交代中のLastTimeCount
        /// <summary>
        /// Tick of the last SetRequestSync; ExecuteCompleteSyncCallback resets it to zero. Update
        /// compares it with intervalSyncTimeOut.
        /// </summary>
        internal int lastSendSync       = 0;  

        public  bool IsOnUpdateExist { get; private set; }      // _OnUpdateが設定されているかどうかのフラグ　ロードシーン直後には設定される
        private System.Action<MultiplayClient, object> _OnUpdate;       // Threadから呼ぶメソッドのインスタンス（ドメイン切り替わり時に再設定する必要があるためScene管理下に）
        /// <summary>
        /// The setter keeps IsOnUpdateExist matched to whether a delegate is set, and all callers
        /// test that flag before invoking.
        /// </summary>
        public System.Action<MultiplayClient, object> OnUpdate { get { return _OnUpdate; } set { _OnUpdate = value; IsOnUpdateExist = (value == null) ? false : true; } }

        /// <summary>
        /// Update invokes OnUpdate with a null argument at most once per this many ms. The callback
        /// overrides also invoke it at once with the status, response or event.
        /// </summary>
        internal int intervalUiUpdate   = 1000;                         // ユーザーコードをinvokeする間隔
        internal int lastUiUpdate       = Environment.TickCount;        // 最終ユーザーコードinvoke
        /// <summary>
        /// Set by SetRequestSync, then run and cleared once, by a full set of replies or by the
        /// sync timeout.
        /// </summary>
        public  System.Action OnCompleteSync { get; private set; }      // Sync完了時に呼びたいもの
        /// <summary>
        /// Called with the key when a broadcast sync request with a non-empty key arrives.
        /// </summary>
        public  System.Action<string> OnReceiveSync { get; set; }       // Sync受信したら呼ぶ
        /// <summary>
        /// Called from the event 5 handler with the addressed player and the whole received table.
        /// </summary>
        public  System.Action<MultiplayPlayer, Hashtable> OnReceiveInfo { get; set; }  // 参加者から情報受信

        /// <summary>
        /// When true, Update stops the thread if ReceiveAliveGame is not called for more than 8000
        /// ms while the state is Joined or JoinedLobby. StartThread sets it true.
        /// </summary>
        public  bool   DoCheckGameThread { get; set; }
        /// <summary>
        /// Incremented by each reconnect attempt in Update, and reset by StartThread and by a
        /// Connect status.
        /// </summary>
        public  int    RetryCount { get; private set; }                 // 接続エラー時のリトライカウント
        internal int   intervalRetry = RETRY_INTERVAL;
        internal int   intervalComeback = COMEBACK_INTERVAL;            // MasterClientの一時交代期間
        /// <summary>
        /// After this many ms from SetRequestSync, Update runs the completion callback even if not
        /// every player has replied.
        /// </summary>
        internal int   intervalSyncTimeOut = 6000;                      // Sync完了待ちのタイムアウト

        public  LeaveCause LastLeaveCause { get; private set; }         // LeaveRoomを送信した原因　Entering前にクリアし成功後に設定
        /// <summary>
        /// Null until a CreateGame response arrives, then that response's return code, where 0
        /// means success.
        /// </summary>
        public  short?     CreateRoomResponse { get; private set; }     // CreateResponse保持

        /// <summary>
        /// Cleared when a lobby join succeeds and set by the next GameList event, so callers can
        /// tell when a fresh room list has arrived.
        /// </summary>
        public  bool gotRoomList { get; private set; }                  // ゲーム中での参照カウントを下げないためにフラグを用意
        /// <summary>
        /// Rebuilt by SetIndexedPlayerList on every Join and Leave event.
        /// </summary>
        public  MultiplayPlayer[] IndexedPlayers { get; private set; }  // ID順に昇順したプレイヤーリスト
        /// <summary>
        /// Copied from IndexedPlayers only in SetOrderedIdsList, so each slot keeps the player who
        /// held it when the order was set up.
        /// </summary>
        public  MultiplayPlayer[] OrderedPlayers { get; private set; }  // 進行順に並んだユーザ配列
        /// <summary>
        /// User IDs per slot, with "0" marking an empty slot. UpdateOrderedIdsList replaces
        /// departed players with the master's ID, and event 0 key 15 overwrites the whole array.
        /// </summary>
        public  string[] OrderedIds { get; private set; }               // ゲーム用進行順リスト
        /// <summary>
        /// Same length as OrderedIds; departed user IDs fill the lowest "0" slot first.
        /// </summary>
        public  string[] LeftIds { get; private set; }                  // 離脱したプレイヤーのID

        public  int   ActivePlayerID { get; private set; }
        /// <summary>
        /// Event 0 key 14 overwrites it with the parsed string, and a string that fails to parse
        /// sets it to 0.
        /// </summary>
        public  uint  randomSeed { get; set; }                          // バトル用ランダムシード　Masterが変えると全員参照
        public  int   TurnCount { get; private set; }                   // ターン管理用 -1が初期

        public  Queue<ChatData> ChatLogs { get; private set; }          // チャット最新ログ　CHAT_LOG_MAX分保持

        /// <summary>
        /// A cast of LocalPlayer, which relies on the player objects being MultiplayPlayer as
        /// CreatePlayer builds them.
        /// </summary>
        public  MultiplayPlayer LocalMultiPlayer { get { return (MultiplayPlayer)LocalPlayer; } }
        /// <summary>
        /// Actor numbers are positive only inside a room, so this serves as the "in a room" guard
        /// for the room operations below.
        /// </summary>
        public  bool IsLocalPlayerExist
        {
            get
            {
                if(LocalPlayer == null) { return false; }
                if(LocalPlayer.ID <= 0) { return false; }
                return true;
            }
        }
        /// <summary>
        /// Compares the room-info value "_u" looked up through MultiplayManager with the local user
        /// ID. Only a player who passes this, and is master, sends the order list in SetInfoData.
        /// </summary>
        public  bool IsCreateRoomPlayer                                 // Roomを作成したユーザかどうか
        {
            get
            {
                if(LocalPlayer == null || CurrentRoom == null) { return false; }
                return ( MultiplayManager.GetRoomInfoValue(CurrentRoom.Name, "_u") == LocalMultiPlayer.UserId );
            }
        }
        public  bool IsUpdateThreadActive
        {
            get
            {
                if(UpdateThread == null) { return false; }
                return UpdateThread.IsAlive;
            }
        }
        /// <summary>
        /// Counts the LeftIds slots that hold an ID, skipping the "0" placeholders; it returns 0
        /// when LeftIds is null.
        /// </summary>
        public  int leftIdsCount
        {
            get
            {
                int count = 0;
                if(LeftIds != null) { for(int i = 0; i < LeftIds.Length; i++) { if(LeftIds[i] != "0") { count++; } } }
                return count;
            }
        }

        // --------------------------------------------------------

        static MultiplayClient()
        {
            LastDisconnectedCause = DisconnectCause.None;
            CurrentIdInRoom = 0;
            CurrentRoomName = string.Empty;
        }

        /// <summary>
        /// The chained constructor runs first, so isCloud is assigned only after that constructor
        /// has finished.
        /// </summary>
        public MultiplayClient(string appId, string version, string severUrl, string userId, string playerName, System.Action<MultiplayClient, object> onUpdate, int updateInterval, bool isCloud = false) : this(appId, version, severUrl, userId, playerName)
        {
            this.OnUpdate = onUpdate;
            intervalUiUpdate = updateInterval;
            this.isCloud = isCloud;
        }
        /// <summary>
        /// Always uses UDP. Every other setting comes from the arguments; the chat queue and leave
        /// bookkeeping start out empty.
        /// </summary>
        public MultiplayClient(string appId, string version, string severUrl, string userId, string playerName) : base(ConnectionProtocol.Udp)
        {
            AppId = appId;
            UserId = userId;
            PlayerName = playerName;

            if(isCloud == false) { this.MasterServerAddress = severUrl; }       // クラウド接続時はServer指定不要

            AppVersion = version;
            RetryCount = 0;                                                 // 接続試行カウント

            // The capacity is only an initial size; the CHAT_LOG_MAX limit is enforced in
            // AddSymbolChatLog.
            ChatLogs = new Queue<ChatData>(CHAT_LOG_MAX);
            LastLeaveCause = LeaveCause.None;
            CreateRoomResponse = null;

            // Assigns through the property so that IsOnUpdateExist is also reset to false.
            OnUpdate = null;                                                // _OnUpdate操作で、未設定に下すならnullを代入する
        }

        // ======================================
        //      Thread SetUp
        // ======================================

        protected internal override Player CreatePlayer(string actorName, int actorNumber, bool isLocal, Hashtable actorProperties)
        {
            MultiplayPlayer player = null;
            if(CurrentRoom != null) { player = (MultiplayPlayer)CurrentRoom.GetPlayer(actorNumber); }
            if(player == null)
            {
                player = new MultiplayPlayer(actorName, actorNumber, isLocal, actorProperties);
                player.CacheProperties(actorProperties);            // APIと外部情報

                if(CurrentRoom != null) { CurrentRoom.StorePlayer(player); }
            }
            return player;
        }
        /// <summary>
        /// Sets OnUpdate and clears the local player's room reference before checking the thread.
        /// Both steps therefore happen even when a live thread makes this return false. On success
        /// it resets the retry and sync timers and starts a fresh background thread.
        /// </summary>
        public bool StartThread(System.Action<MultiplayClient, object> onUpdate)
        {
            OnUpdate = onUpdate;
            LocalMultiPlayer.ClearRoomReference();

            if (UpdateThread == null)
            {
                UpdateThread = new Thread(new ThreadStart(UpdateLoop));
            }
            else
            {
                if (UpdateThread.IsAlive) { return false; }     // 動作中なら開始しない
                UpdateThread = new Thread(new ThreadStart(UpdateLoop));
            }

            RetryCount = 0;                                     // 接続試行カウント
            lastRetry = 0;                                      // 接続試行引き続き
            lastSendSync = 0;                                   // 再送タイマー
            DoCheckGameThread = true;
            isThreadRunning = true;
            // A background thread does not keep the process alive when the foreground threads
            // exit.
            UpdateThread.IsBackground = true;

            UpdateThread.Start();

            return true;
        }
        /// <summary>
        /// Zero or negative intervals keep the current values. The bool result of the inner
        /// StartThread is discarded.
        /// </summary>
        public void StartThread(System.Action<MultiplayClient, object> onUpdate, int dispatch, int send, int move)
        { 
            if(dispatch > 0) { this.intervalDispatch = dispatch; }
            if(send     > 0) { this.intervalSend     = send;     }
            if(move     > 0) { this.intervalMove     = move;     }

            StartThread(onUpdate);
        }

        // ======================================
        //      Thread ReCreate
        // ======================================

        public void StopThread()
        {
            if (UpdateThread != null)
            {
                if (UpdateThread.IsAlive)
                {
                    // 動作中のThreadを終了
                    isThreadRunning = false;
                    UpdateThread.Join();
                }
                UpdateThread = null;
            }
        }

        // ======================================
        //      ServerConnectCommands
        // ======================================

        public bool GetRegions()
        {
            StartThread(OnUpdate);
            if (ConnectToNameServer())
            {
                LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.GettingRegion;
                return true;
            }
            return false;
        }
        /// <summary>
        /// An empty lobby ID becomes "_" followed by the current second modulo splitCount. At
        /// second 37 with splitCount 4 this gives "_1"; the default splitCount 1 always gives "_0".
        /// </summary>
        public bool ExcuteConnect(string lobbyID, int splitCount = 1)
        {
            if (string.IsNullOrEmpty(lobbyID))
            {
                int secNum = System.DateTime.Now.Second;
                lobbyID = "_" + (secNum % splitCount);                          // Default時は秒数でsplitCount分割
            }

            CurrentLobby = new TypedLobby(lobbyID, LobbyType.Default);
            
            if(isCloud == true)
            {
                if (ConnectToRegionMaster(regionCode))
                {
                    LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Connecting;
                    return true;
                }
            }
            else
            {
                // The non-cloud path takes the app ID from the ExternalData singleton instead of
                // the AppId field; the retry in Update uses the same source.
                if (Connect(SingleObject<ExternalData>.instance.getPlayerRegionData.photonAppId))
                {
                    LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Connecting;
                    return true;
                }
            }
            return false;
        }

        public void ExecuteDisconnect()
        {
            Disconnect();
            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Disconnect;
        }

        // ======================================
        //      通信スレッド
        // ======================================

        // DispatchIncomingCommands()はOnEvent、OnOperationResponse、OnStatusChangeコールバックを呼んでいる

        public void UpdateLoop()
        {
            while (isThreadRunning)
            {
                Update();                                   // インターバルは個々の要求
                Thread.Sleep(THREAD_INTERVAL);
            }
        }

        /// <summary>
        /// The order is dispatch, send, UI callback, alive check, reconnect, then the in-room
        /// timers. An alive timeout returns before the reconnect and room steps of that pass.
        /// </summary>
        public virtual void Update()
        {
            // 受信コマンドの処理
            if (Environment.TickCount - lastDispatch > intervalDispatch)
            {
                lastDispatch = Environment.TickCount;
                loadBalancingPeer.DispatchIncomingCommands();
            }

            // 送信コマンドのキュー
            if (Environment.TickCount - lastSend > intervalSend)
            {
                lastSend = Environment.TickCount;
                loadBalancingPeer.SendOutgoingCommands();
            }

            // UpdateInformation
            if (Environment.TickCount - lastUiUpdate > intervalUiUpdate)
            {
                lastUiUpdate = Environment.TickCount;
                if (IsOnUpdateExist) { OnUpdate(this, null); }
            }

            // GameSig
            if (DoCheckGameThread && ((this.State == ClientState.Joined) || (this.State == ClientState.JoinedLobby)))
            {
                if (Environment.TickCount - lastGameAlive > 8000)
                {
                    isThreadRunning = false;                    // 生存通知が途絶えたらThread停止
                    return;
                }
            }
            else { lastGameAlive = Environment.TickCount; }

            // ConnectRetry
            if (lastRetry != 0 && Environment.TickCount - lastRetry > intervalRetry)
            {
                lastRetry = Environment.TickCount;          // 追加要求からの経過時間
                RetryCount++;
                Connect(SingleObject<ExternalData>.instance.getPlayerRegionData.photonAppId);
            }
            // ConnectedInGame
            if (CurrentRoom != null)
            {
                // If the temporary-master window, 2000 ms by default, expires without a Join event
                // clearing it, this client kicks everyone and deletes the room.
                if (lastComeback != 0 && Environment.TickCount - lastComeback > intervalComeback) { SetDeleteRoom(); lastComeback = 0; }       // MasterClient交代中の自滅装置

                // After an unfinished sync has waited 6000 ms, the callback runs anyway. When no
                // callback is pending the call does nothing, so a zero lastSendSync causes no
                // harm.
                if (Environment.TickCount - lastSendSync > intervalSyncTimeOut)                // 自滅装置
                {
                    ExecuteCompleteSyncCallback();
                }

                // Every intervalMove ms (500 by default) this sends the local state and then
                // checks for silent players.
                if (Environment.TickCount - lastMove > intervalMove)
                {
                    lastMove = Environment.TickCount;
                    SendCurrentPositionOrSync();
                    CheckPlayerMissing();
                }
            }
        }

        // ゲーム中のアクション状態をみて
        // Position情報またはSyncの保持を送信する交通整理
        private void SendCurrentPositionOrSync()
        {
            if(!IsLocalPlayerExist) { return; }

            MultiplayPlayer targetPlayer = ((MultiplayPlayer)LocalPlayer);
            if(targetPlayer.ActionState == MultiplayPlayer.ActionStateCode.InAction)
            {
                // Position updates during an action are sent unreliably, because a newer one
                // follows within intervalMove.
                SendPlayerPosition(targetPlayer, false);                // Moveリストに入ったのでないなら信頼性は落とす
            }
            else
            {
                SendRequestSync();                                      // 表示遅延しないようにSync命令を出しておく
            }
        }

        /// <summary>
        /// LastUpdate is refreshed in OnEvent whenever a player sends any event. At tick 20000, a
        /// player whose LastUpdate is 11000 is 9000 ms silent and becomes Missing.
        /// </summary>
        private void CheckPlayerMissing()
        {
            // ゲーム中（ActionState 8～15）のプレイヤーで8秒以上更新が無い者をMissingにする

            int currentTick = Environment.TickCount;
            bool doUpdate = false;

            foreach(MultiplayPlayer mp in CurrentRoom.Players.Values)
            {
                // 自分は無視
                if(mp.ID != LocalPlayer.ID && (byte)mp.ActionState >= 8 && (byte)mp.ActionState < 16 && currentTick - mp.LastUpdate > 8000)
                {
                    mp.ActionState = MultiplayPlayer.ActionStateCode.Missing;
                    doUpdate = true;
                }
            }

            // 離脱プレイヤーが居たらオーダー再配置
            if(doUpdate == true)
            {
                // A Missing player counts as absent in UpdateOrderedIdsList, so that player's slot
                // is handed over.
                UpdateOrderedIdsList();
            }
        }

 
        // ゲーム中にユーザから呼ばれる公開系　Client内部処理としても使用
        // ======================================
        //      ユーザコード定義
        // ======================================

        /// <summary>
        /// ゲーム生存通知
        /// </summary>
        public void ReceiveAliveGame()
        {
            lastGameAlive = Environment.TickCount;
        }

        private void SetCurrentActionState(MultiplayPlayer.ActionStateCode state)
        {
            SetCurrentActionState(state, false);
        }

        /// <summary>
        /// アクション後のActionStateのセット
        /// </summary>
        private void SetCurrentActionState(MultiplayPlayer.ActionStateCode state, bool atEndAction)
        {
            if(!IsLocalPlayerExist) { return; }

            MultiplayPlayer currentPlayer = (MultiplayPlayer)LocalPlayer;
            currentPlayer.ActionState = state;

            Hashtable info;
            {
                info = new Hashtable(){ { (byte)12, state } };                 // ActionState
                if (atEndAction)
                {
                    info.Add((byte)10,  currentPlayer.posX);
                    info.Add((byte)11,  currentPlayer.posY);
                    info.Add((byte)3,   currentPlayer.isChange);
                    info.Add((byte)4,   currentPlayer.action);
                }
            }
            SendPlayerParameters(currentPlayer, info, true);          // 全員に通知
        }

        /// <summary>
        /// 現在の位置情報をもったPlayerの追加送信
        /// </summary>
        public void SendPlayerPosition(MultiplayPlayer targetPlayer, bool isSendReliable)
        {
            if(targetPlayer == null) { return; }

            Hashtable info = new Hashtable();
            {
                info.Add((byte)10, targetPlayer.posX);
                info.Add((byte)11, targetPlayer.posY);
            }

            SendPlayerParameters(targetPlayer, info, isSendReliable);           // 全員に通知
        }

        /// <summary>
        /// 参加者情報をイベント5で全員に送信
        /// </summary>
        public void SendInfoData(Hashtable paramTable, bool isSendReliable)
        {
            loadBalancingPeer.OpRaiseEvent((byte)5, paramTable, isSendReliable, null);        // 全員に通知
        }

        /// <summary>
        /// 参加者への情報送信をSendInfoへの変換　対象以外はotherStateに、自分はmyStateに設定する
        /// </summary>
        public void SetInfoData(Hashtable paramTable, MultiplayPlayer.ActionStateCode myState, MultiplayPlayer.ActionStateCode otherState)
        {
            paramTable.Add(MultiplayManager.MultiPlayEventKey.TargetID, LocalPlayer.ID);            // 対象のPlayerID
            paramTable.Add(MultiplayManager.MultiPlayEventKey.TargetState, myState);                // 自分が設定したい状態
            paramTable.Add(MultiplayManager.MultiPlayEventKey.OtherState, otherState);              // 非参加者に持たせたい状態
            if(LocalPlayer.IsMasterClient == true && IsCreateRoomPlayer == true)                    // リスト更新可能ならオーダーリストも
            {
                paramTable.Add(MultiplayManager.MultiPlayEventKey.OrderList, OrderedIds);
            }
            if(CurrentRoom != null)
            {
                foreach(MultiplayPlayer mp in CurrentRoom.Players.Values)
                {
                    if(mp != null && mp.ID != LocalPlayer.ID) { mp.ActionState = otherState; }      // 他人の状態遷移
                }
                LocalMultiPlayer.ActionState = myState;                                                 // 自分が設定したい状態
            }
            else
            {
                LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Disconnect;             // 自分の状態遷移はDisconnected扱い
            }

            // 全員に通知
            SendInfoData(paramTable, true);
        }

        /// <summary>
        /// For Player Position/Action パラメータの付け足しはコールする場所に追加する
        /// 対象プレイヤーのIDを付けてイベント0で全員に送信する
        /// </summary>
        public void SendPlayerParameters(MultiplayPlayer targetPlayer, Hashtable paramTable, bool isSendReliable)
        {
            if(targetPlayer == null) { return; }

            ParamLog("<SendParameters>", paramTable);
            paramTable[(byte)8] = targetPlayer.ID;                                      // ActorID
            loadBalancingPeer.OpRaiseEvent((byte)0, paramTable, isSendReliable, null);        // 全員に通知
        }
        /// <summary>
        /// Key 8 set to -1 makes every receiver apply the table to all players in its room.
        /// </summary>
        public void SendParametersForAllPlayers(Hashtable paramTable, bool isSendReliable)
        {
            ParamLog("<SendParameters for All>", paramTable);
            paramTable[(byte)8] = -1;                                                   // ActorID
            loadBalancingPeer.OpRaiseEvent((byte)0, paramTable, isSendReliable, null); 
        }
        // syncKeyデータを設定し全員に送信する
        // @ param   
        //   syncKey        : 2つ以上のSyncが別の場所で動作し個別に扱いたい場合に追加可能な識別文字列
        //   completeState  : Syncの完了を知ったら設定したいActionState
        //   receiveState   : Syncキーを受けたら設定したいActionState　共通情報では無いので自分の分だけ動作
        private void SendRequestSync(string syncKey = "", MultiplayPlayer.ActionStateCode? completeState = null, MultiplayPlayer.ActionStateCode? receiveState = null)
        {
            Hashtable info = new Hashtable() { { MultiplayManager.PlayerDataKey.SyncKey, syncKey } };
            if(completeState != null) { info.Add(MultiplayManager.MultiPlayEventKey.TargetState, completeState); }
            if(receiveState != null) { info.Add(MultiplayManager.MultiPlayEventKey.OtherState, receiveState); }
            loadBalancingPeer.OpRaiseEvent(2, info, true, null);            // Global発信
        }

        /// <summary>
        /// Clears every other player's stored key, so completion needs fresh replies. With an empty
        /// key the local key stays as it was and receivers ignore the request, so only the 6000 ms
        /// timeout in Update can finish it. Returns false outside a room.
        /// </summary>
        public bool SetRequestSync(string syncKey, System.Action callback, MultiplayPlayer.ActionStateCode? completeState = null, MultiplayPlayer.ActionStateCode? receiveState = null)
        {
            if(!IsLocalPlayerExist) { return false; }

            // 他プレイヤーの保持キーを全て初期化
            foreach(MultiplayPlayer mp in CurrentRoom.Players.Values)
            {
                if(mp.ID != LocalPlayer.ID)
                {
                    mp.SyncKey = string.Empty;
                }
            }
            if(syncKey != string.Empty)
            {
                LocalMultiPlayer.SyncKey = syncKey;
            }
            OnCompleteSync = callback;                              // CompleteSync完了時に一度だけ呼ばれるコールバック
            lastSendSync = Environment.TickCount;
            SendRequestSync(syncKey, completeState, receiveState);
            return true;
        }

        /// <summary>
        /// SyncKey設定
        /// </summary>
        public bool SetRequestSyncSingle(string syncKey, MultiplayPlayer.ActionStateCode receiveState)
        {
            if(!IsLocalPlayerExist) { return false; }

            foreach(MultiplayPlayer mp in CurrentRoom.Players.Values)
            {
                if(mp.ID != LocalPlayer.ID)
                {
                    mp.SyncKey = syncKey;
                    mp.ActionState = receiveState;
                }
            }
            LocalMultiPlayer.SyncKey = syncKey;
            SendRequestSync(syncKey, receiveState: receiveState);
            return true;
        }

        /// <summary>
        /// For SubForm
        /// RoomCreates
        /// </summary>
        public void SetCreateRoom(string roomName, int maxPlayers, string roomPass, string comment)
        {
            Hashtable kvp = new Hashtable();
            kvp.Add(RoomsCustomPropaties.playerName, PlayerName);           // プレイヤー名
            if(roomPass == null)  { roomPass  = string.Empty; }
            kvp.Add(RoomsCustomPropaties.password, roomPass);               // パスワード
            if(comment  == null)  { comment   = string.Empty; }
            kvp.Add(RoomsCustomPropaties.comment, comment);                 // コメント

            LastLeaveCause = LeaveCause.None;
            CreateRoomResponse = null;
            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Entering;

            string[] roomPropsInLobby = new string[] { RoomsCustomPropaties.playerName, RoomsCustomPropaties.password, RoomsCustomPropaties.comment };
            RoomOptions roomOps = new RoomOptions() { MaxPlayers = (byte)maxPlayers, CustomRoomProperties = kvp, CustomRoomPropertiesForLobby = roomPropsInLobby };

            OpCreateRoom(roomName, roomOps, CurrentLobby);
        }

        public void ResetCreateRoomResponse()
        {
            CreateRoomResponse = null;
        }
        /// <summary>
        /// Returns the stored cause once and clears it, so a second call returns None.
        /// </summary>
        public LeaveCause GetAndResetLeaveCause()
        {
            LeaveCause retCause = LastLeaveCause;
            LastLeaveCause = LeaveCause.None;
            return retCause;
        }

        /// <summary>
        /// RoomJoins
        /// </summary>
        public bool SetJoinRoom(RoomInfo targetRoom, string inputPass)
        {
            string keyName = MultiplayClient.RoomsCustomPropaties.password;
            string pass = string.Empty;

            if(targetRoom.CustomProperties.ContainsKey(keyName))
            {
                pass = (string)targetRoom.CustomProperties[keyName];
            }
            if(inputPass == null) { inputPass = string.Empty; }
            if(inputPass != pass)
            {
                LastLeaveCause = LeaveCause.WrongPass;      // パスワード違う
                return false;                               // パス違うなら入らない
            }
            LastLeaveCause = LeaveCause.None;
            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Entering;
            return OpJoinRoom(targetRoom.Name);
        }

        /// <summary>
        /// For ComponentExternal
        /// </summary>
        public bool SetLeaveRoom(bool forceLeave = false)
        {
            if(!IsLocalPlayerExist) { return false; }
            if(CurrentRoom == null) { return false; }
            if(!forceLeave) { LastLeaveCause = LeaveCause.MySelf; }
            SendLeaveRoom();
            return true;
        }

        /// <summary>
        /// delete Room
        /// </summary>
        public bool SetDeleteRoom()
        {
            if(SetRequestKick(-1))                      // 全員kick
            {
                LastLeaveCause = LeaveCause.Deleted;
                SendLeaveRoom();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 強制退場依頼
        /// </summary>
        public bool SetRequestKick(int targetPlayerID)
        {
            if(!IsLocalPlayerExist) { return false; }
            return LocalMultiPlayer.SendRequestKick(loadBalancingPeer, targetPlayerID);
        }

        /// <summary>
        /// CleanPlayerInfo clears the static rejoin data, so the next JoinLobby response goes to
        /// the lobby instead of rejoining this room.
        /// </summary>
        private void SendLeaveRoom()
        {
            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.InLobby;
            CleanPlayerInfo();
            OpLeaveRoom();
        }

        /// <summary>
        /// Leaves OrderedIds and LeftIds untouched; they are reset only when EnteredRoom runs with
        /// init set.
        /// </summary>
        public void CleanPlayerInfo()
        {
            CurrentIdInRoom = 0;
            CurrentRoomName = string.Empty;
            IndexedPlayers = null;
            OrderedPlayers = null;
            TurnCount = -1;
        }

        // ======================================
        //      Player購読関係
        // ======================================

        private void EnteredRoom(bool init)
        {
            if(CurrentRoom == null) { return; }

            if(init)
            {
                TurnCount = -1;
                lastComeback = 0;                               // MasterClient交代中のLastTimeCount
                randomSeed = 0;
                OrderedIds = null;                              // ゲーム用進行順リスト
                LeftIds = null;                                 // 離脱プレイヤー
                ChatLogs.Clear();                               // 全消し
                LocalMultiPlayer.LastSymbol = MultiplayManager.ChatSymbol.SymbolNull;       // 初期化
                LocalMultiPlayer.SyncKey = string.Empty;                                    // 初期化
            }
            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Entered;
            CurrentIdInRoom = LocalPlayer.ID;
            CurrentRoomName = CurrentRoom.Name;

            if(LocalPlayer.ID > 0)
            {
                Hashtable myParamsToSend = LocalMultiPlayer.GetPlayerInfo();                     // 部屋に入ったあとはデータ送信
                SendPlayerParameters((MultiplayPlayer)LocalPlayer, myParamsToSend, true);
            }
        }

        /// <summary>
        /// For HUD
        /// ChatInput
        /// </summary>
        public void SendChatSymbol(MultiplayManager.ChatSymbol symbol)
        {
            // Symbol0はNull扱い
            Hashtable eventParams = new Hashtable() { { (byte)6, symbol } };                  // Symbol
            loadBalancingPeer.OpRaiseEvent((byte)4, eventParams, true, null);          // Global発信

            AddSymbolChatLog(LocalPlayer.ID, symbol);
        }

        /// <summary>
        /// Receive Symbol For HUD
        /// ChatInput
        /// </summary>
        private void AddSymbolChatLog(int id, MultiplayManager.ChatSymbol symbol)
        {
            if(ChatLogs.Count == CHAT_LOG_MAX) { ChatData f = ChatLogs.Dequeue(); }
            ChatLogs.Enqueue(new ChatData(id, symbol));

            MultiplayPlayer mp = (MultiplayPlayer)CurrentRoom.GetPlayer(id);
            mp.LastSymbol = symbol;
        }

        /// <summary>
        /// Receive
        /// Player情報の辞書に登録されたものをActorID順に昇順で入れ替える
        /// </summary>
        private void SetIndexedPlayerList()
        {
            if(CurrentRoom == null) { return; }
            int pCount = CurrentRoom.Players.Count;
            if(pCount == 1)
            {
                IndexedPlayers = new MultiplayPlayer[] { (MultiplayPlayer)LocalPlayer };
            }
            else
            {
                int[] ids = new int[pCount];
                int index = 0;
                foreach(int key in CurrentRoom.Players.Keys) { ids[index++] = key; } 

                Array.Sort(ids);
    
                IndexedPlayers = new MultiplayPlayer[pCount];
                for(index = 0; index < pCount; index++)
                {
                    MultiplayPlayer player = (MultiplayPlayer)CurrentRoom.Players[ids[index]];
                    IndexedPlayers[index] = player;
                }
            }
            UpdateOrderedIdsList();
        }

        /// <summary>
        /// ゲーム用の進行プレイヤー登録、プレイヤーのLoadComplete後にOrder別ユーザリストを作る
        /// </summary>
        public bool SetOrderedIdsList(int length)
        {
            if(IndexedPlayers == null) { return false; }

            OrderedIds = new string[length];
            LeftIds = new string[length];
            for(int i = 0;  i < length; i++)
            {
                OrderedIds[i] = "0";
                LeftIds[i] = "0";
            }

            int min = IndexedPlayers.Length;
            for(int i = 0;  i < min; i++)
            {
                OrderedIds[i] = IndexedPlayers[i].UserId;
                IndexedPlayers[i].multiId = (byte)(i+1);
            }

            OrderedPlayers = new MultiplayPlayer[IndexedPlayers.Length];
            IndexedPlayers.CopyTo(OrderedPlayers, 0);           // インデックス番号と添字の整合性を保ったまま

            return true;
        }

        /// <summary>
        /// 居なくなったプレイヤーを離脱リストに移し、その枠をMasterClientに置き換える
        /// MasterClientならオーダーリストを全員に送信する
        /// </summary>
        private bool UpdateOrderedIdsList()
        {
            if(OrderedIds == null) { return false; }

            int length = OrderedPlayers.Length;
            for(int i = 0; i < length; i++)
            {
                bool found = false;
                foreach(MultiplayPlayer mp in CurrentRoom.Players.Values)
                {
                    if(mp.UserId == OrderedPlayers[i].UserId && mp.ActionState != MultiplayPlayer.ActionStateCode.Missing)
                    {
                        found = true;
                        break;
                    }
                }
                if(!found && OrderedIds[i] != LocalMultiPlayer.UserId && OrderedIds[i] == OrderedPlayers[i].UserId)
                {
                    for(int j = 0; j < length; j++)
                    {
                        if(LeftIds[j] == "0") { LeftIds[j] = OrderedIds[i]; break; }
                    }
                    OrderedIds[i] = ((MultiplayPlayer)CurrentRoom.Players[CurrentRoom.MasterClientId]).UserId;
                }
            }

            // The master broadcasts the list unreliably under key 15, except while it is only a
            // temporary master.
            if(LocalPlayer.IsMasterClient && LocalMultiPlayer.ActionState != MultiplayPlayer.ActionStateCode.TempMaster)
            {
                Hashtable info = new Hashtable() { { (byte)15, OrderedIds } };          // OrderList
                loadBalancingPeer.OpRaiseEvent((byte)0, info, false, null);
            }
            return true;
        }

        /// <summary>
        /// Called on disconnect. It puts every other ordered user ID into the lowest free LeftIds
        /// slot, skipping IDs already listed there.
        /// </summary>
        public void SetLeftPlayers()
        {
            if(OrderedIds == null || LeftIds == null) { return; }

            for(int i = 0; i < OrderedIds.Length; i++)
            {
                if(OrderedIds[i] == LocalMultiPlayer.UserId) { continue; }

                for(int j = 0; j < LeftIds.Length; j++)
                {
                    if(LeftIds[j] == OrderedIds[i])  { break; }                  // すでに設定されているなら
                    if(LeftIds[j] == "0") { LeftIds[j] = OrderedIds[i]; break; }
                }
            }
        }

        /// <summary>
        /// Hands out the lowest-index departed ID and frees its slot, or returns an empty string
        /// when none remain. LeftIds must have been created by SetOrderedIdsList.
        /// </summary>
        public string PullLeftPlayerId()
        {
            for(int i = 0; i < LeftIds.Length; i++)
            {
                if(LeftIds[i] != "0")
                {
                    string id = LeftIds[i];
                    LeftIds[i] = "0";
                    return id;
                }
            }
            return string.Empty;
        }

        // ======================================
        //      基底クラスのオバーライド
        // ======================================

        public override void OnStatusChanged(StatusCode statusCode)
        {
            base.OnStatusChanged(statusCode);
            switch(statusCode)
            {
                case StatusCode.Connect:                // Connect Success
                    lastRetry = 0;                      // 接続試行引き続き
                    RetryCount = 0;                     // 接続試行カウント
                    break;
                // After encryption is established on the name server, the region list is
                // requested; the GetRegions response then returns the state to OnNameServer.
                case StatusCode.EncryptionEstablished:
                    if(this.State == ClientState.ConnectedToNameServer)
                    {
                        LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.OnNameServer;
                        if (OpGetRegions())
                        {
                            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.GettingRegion;
                        }
                    }
                    break;
                case StatusCode.ExceptionOnReceive:
                case StatusCode.TimeoutDisconnect:
                    if(lastRetry == 0) { lastRetry = Environment.TickCount; }        // 追加要求は始めた時間を記録
                    break;
                case StatusCode.DisconnectByServer:
                    if(lastRetry == 0) { lastRetry = Environment.TickCount; }        // 追加要求は始めた時間を記録
                    break;
                case StatusCode.ExceptionOnConnect:
                case StatusCode.Exception:
                    if(lastRetry == 0) { lastRetry = Environment.TickCount; }        // 追加要求は始めた時間を記録
                    break;
                default : break;
            }
            // On disconnect every other ordered player is treated as gone, and each check in this
            // method runs after the switch, whatever the status code.
            if (this.State == ClientState.Disconnected)
            {
                LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Disconnect;
                SetLeftPlayers();
            }
            if (this.State == ClientState.JoinedLobby) { LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.InLobby; }

            if(this.DisconnectedCause != DisconnectCause.None) { LastDisconnectedCause = this.DisconnectedCause; }
            
            if(IsOnUpdateExist) { OnUpdate(this, statusCode); }
        }

        /// <summary>
        /// Each response is handled after the base client has processed it, and is then forwarded
        /// to OnUpdate.
        /// </summary>
        public override void OnOperationResponse(OperationResponse operationResponse)        // 次の処理の要求
        {
            base.OnOperationResponse(operationResponse);
            switch (operationResponse.OperationCode)
            {
                case OperationCode.GetRegions :
                    LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.OnNameServer;
                    break;
                case OperationCode.JoinLobby:
                    if(operationResponse.ReturnCode == 0)
                    {
                        // A non-zero static actor number means the room was not left through
                        // SendLeaveRoom, so the client rejoins it with the same actor number after
                        // a reconnect.
                        if(CurrentIdInRoom > 0)
                        {
                            OpJoinRoom(CurrentRoomName, CurrentIdInRoom);
                            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.Entering;
                        }
                        else
                        {
                            LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.InLobby;
                            gotRoomList = false;
                        }
                    }
                    break;
                case OperationCode.JoinGame :
                    if(operationResponse.ReturnCode != 0)
                    {
                        switch(operationResponse.ReturnCode)                // 失敗の原因をLeaveCauseにして返す
                        {
                            // Failure codes other than these leave LastLeaveCause unchanged, and
                            // the client returns to the lobby state.
                            case 0x7FFC:                                    //	The game is already full (32764).
                            case 0x7FFD:                                    //	The game is full (32765).
                                LastLeaveCause = LeaveCause.Full;
                                break;
                            case 0x7FF6:                                    //	No match found (32758)
                                LastLeaveCause = LeaveCause.NotExist;
                                break;
                            default: break;
                        }
                        LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.InLobby;
                    }
                    else if(operationResponse.Parameters.ContainsKey(ParameterCode.ActorNr))    // Create、Join成功
                    {
                        if(CurrentRoom == null) { break; }
                        if(CurrentIdInRoom > 0)          // リジョイン要求
                        {
                            if(CurrentRoom.CustomProperties.Count == 0)     // 存在しない部屋にリジョインすると部屋CustomPropが空で帰ってくる
                            {
                                SendLeaveRoom();
                            }
                            else
                            {
                                // A rejoining client that became master without being the creator
                                // starts the temporary-master countdown.
                                if(LocalPlayer.IsMasterClient == true && IsCreateRoomPlayer == false)
                                {
                                    SetTemporaryMaster();
                                }
                                EnteredRoom(false);                                 // ルーム状態に遷移　リジョインだから初期化はしない
                            }
                        }
                        else
                        {
                            EnteredRoom(true);
                        }
                    }
                    break;
                case OperationCode.CreateGame :
                    // The return code is stored before branching, so callers polling
                    // CreateRoomResponse see failures as well.
                    CreateRoomResponse = operationResponse.ReturnCode;
                    if(operationResponse.ReturnCode != 0)
                    {
                        LocalMultiPlayer.ActionState = MultiplayPlayer.ActionStateCode.InLobby;         // 失敗
                    }
                    else
                    {
                        EnteredRoom(true);
                    }
                    break;
            }

            if(IsOnUpdateExist) { OnUpdate(this, operationResponse); }
        }

        /// <summary>
        /// The base client handles the event first. Then the sender's liveness is updated, the
        /// event is handled by code, and it is forwarded to OnUpdate.
        /// </summary>
        public override void OnEvent(EventData photonEvent)
        {
            base.OnEvent(photonEvent);

            // Returns the Data parameter cast to Hashtable, or null when the event carries no
            // Data.
            System.Func<Hashtable> TryConvertToParams = () =>
            {
                object eventData = null;
                if(photonEvent.Parameters.TryGetValue(ParameterCode.Data, out eventData))
                {
                    return (Hashtable)eventData;
                }
                return null;
            };

            // プレイヤーを見つける
            System.Func<Hashtable, MultiplayPlayer> TryFindPlayerFromHashTable = (Hashtable paramsTable) =>
            {
                // A missing key 8, or a value of -1, means no single target, and the helper
                // returns null.
                if(paramsTable.ContainsKey((byte)8) && (int)paramsTable[(byte)8] != -1)      // 特定対象にKeyが設定されているなら
                {
                    return (MultiplayPlayer)CurrentRoom.GetPlayer((int)paramsTable[(byte)8]);       // その対象を返す
                }
                return null;
            };

            MultiplayPlayer targetPlayer = null;        // Actor Data

            int targetPlayerID = (photonEvent.Parameters.ContainsKey(ParameterCode.ActorNr)) ? (int)photonEvent[ParameterCode.ActorNr] : -1;           // イベントを送ってきた相手のID確認
            // Any event from a known sender counts as a sign of life. A Missing sender returns to
            // its previous state, and the slot order is recomputed.
            if(targetPlayerID > 0)          // イベントを送ってきた相手のLastTickのUpdate
            {
                MultiplayPlayer senderPlayer = (MultiplayPlayer)CurrentRoom.GetPlayer(targetPlayerID);
                if(senderPlayer != null)
                {
                    senderPlayer.LastUpdate = Environment.TickCount;                    // 生存情報記録

                    if (senderPlayer.ActionState == MultiplayPlayer.ActionStateCode.Missing)        // 復帰したら元の状態に戻す
                    {
                        senderPlayer.ActionState = senderPlayer.ActionStatePrev;
                        UpdateOrderedIdsList();
                    }
                }
            }

            switch (photonEvent.Code)
            {
                case 0:                                                     // PlayerInfo
                    Hashtable paramsTable = TryConvertToParams();
                    int tarActID = -1;

                    if(paramsTable.ContainsKey((byte)8))
                    {
                        tarActID = (int)paramsTable[(byte)8];
                    }

                    // A missing key 8 leaves tarActID at -1, so such tables are applied to every
                    // player in the room.
                    if(tarActID != -1)      // -1は全体送信
                    {
                        targetPlayer = (MultiplayPlayer)CurrentRoom.GetPlayer((int)paramsTable[(byte)8]);
                        if(targetPlayer != null)
                        {
                            targetPlayer.SetParameters(paramsTable);                    // 送られて来た情報を全て設定
                        }
                    }
                    else
                    {   // 全員に送られたイベント
                        foreach(MultiplayPlayer mp in CurrentRoom.Players.Values)
                        {
                            mp.SetParameters(paramsTable);                              // 送られて来た情報を全て設定
                        }
                    }
                    if(paramsTable.ContainsKey((byte)14))                               // Seed
                    {
                        // The seed travels as a string, and a value that fails to parse sets
                        // randomSeed to 0.
                        string str = (string)paramsTable[(byte)14];
                        uint mySeed;
                        uint.TryParse(str, out mySeed);
                        this.randomSeed = mySeed;                                       // 受け取ったデータで更新
                    }
                    if(paramsTable.ContainsKey((byte)15))                               // OrderList
                    {
                        // The received order list is copied into a new array, so later local
                        // changes do not alter the received object.
                        string[] idList = (string[])paramsTable[(byte)15];
                        this.OrderedIds = new string[idList.Length];
                        idList.CopyTo(OrderedIds, 0);
                    }
                    break;
                case 1:                                                     // Kick
                    int leftPlayerId = (int)TryConvertToParams()[(byte)8];
                    // ID -1 is sent by SetDeleteRoom; any other ID only affects the player it
                    // names.
                    if(leftPlayerId == LocalPlayer.ID || leftPlayerId == -1)    // 自分がkickされたか部屋が削除された
                    {
                        if(leftPlayerId == LocalPlayer.ID){ this.LastLeaveCause = LeaveCause.Kicked; }
                        else                             { this.LastLeaveCause = LeaveCause.Deleted; }

                        SendLeaveRoom();
                    }
                    break;
                case 4:                                                     // Chat
                    Hashtable eventData = TryConvertToParams();
                    // The symbol arrives under key 6 as a byte, matching SendChatSymbol.
                    MultiplayManager.ChatSymbol symbol = (MultiplayManager.ChatSymbol)(byte)eventData[(byte)6];

                    AddSymbolChatLog(targetPlayerID, symbol);                           // キューにつめる

                    break;
                case 2:        // 同期要求
                    paramsTable = TryConvertToParams();
                    ReceiveRequestSync(targetPlayerID, paramsTable);
                    break;
                case 5:         // 参加者情報
                    paramsTable = TryConvertToParams();
                    targetPlayer = TryFindPlayerFromHashTable(paramsTable);             // 特定対象にKeyが設定されているなら
                    if(targetPlayer != null)
                    {
                        targetPlayer.SetParameters(paramsTable);
    
                        if(paramsTable.ContainsKey((byte)13))                              // OtherState
                        {
                            // Key 13 moves every player except the addressed one into the same
                            // state, mirroring what SetInfoData did on the sender.
                            foreach(MultiplayPlayer pl in CurrentRoom.Players.Values)
                            {
                                if(pl.ID != targetPlayer.ID)
                                {
                                    pl.ActionState = (MultiplayPlayer.ActionStateCode)(byte)paramsTable[(byte)13];     // 他プレイヤーを全員同じ状態に遷移
                                }
                            }
                        }
                        OnReceiveInfo(targetPlayer, paramsTable);       // 配線済みのユーザイベント
                    }
                    break;
                case EventCode.GameList :                                                       // ルームリスト受信確認
                    gotRoomList = true;
                    break;
                case EventCode.Join :
                    // Someone joining after this client has lost master status cancels the
                    // temporary-master countdown and broadcasts the state saved before it.
                    if(LocalMultiPlayer.ActionState == MultiplayPlayer.ActionStateCode.TempMaster && !LocalPlayer.IsMasterClient)     // 一時代理マスタ解除
                    {
                        lastComeback = 0;
                        SetCurrentActionState(LocalMultiPlayer.ActionStatePrev);
                    }
                    // Each newcomer triggers a reliable broadcast of the local info, so it learns
                    // about existing players.
                    if(targetPlayerID != LocalPlayer.ID)                                        // 入ってきた相手に自分の情報を送る
                    {
                        Hashtable myParams = LocalMultiPlayer.GetPlayerInfo();
                        SendPlayerParameters((MultiplayPlayer)LocalPlayer, myParams, true);
                    }
                    SetIndexedPlayerList();
                    break;
                case EventCode.Leave :
                    // When the master role falls to a player who did not create the room, a 2000
                    // ms countdown starts; if it runs out, Update deletes the room.
                    if(LocalPlayer.IsMasterClient && !IsCreateRoomPlayer)
                    {
                        SetTemporaryMaster();
                    }
                    SetIndexedPlayerList();
                    break;
                default:
                    break;
            }

            if(IsOnUpdateExist) { OnUpdate(this, photonEvent); }
        }

        // 一時代理マスタ施行
        private void SetTemporaryMaster()
        {
            lastComeback = Environment.TickCount;
            SetCurrentActionState(MultiplayPlayer.ActionStateCode.TempMaster);         // MasterClient交代用
        }

        /// <summary>
        /// An empty key ends processing at once. Without key 8 the event is a request: the key is
        /// stored, a reply goes back to the sender with the key and the requested target state, and
        /// the receive state is applied. With key 8 equal to the local actor number it is a reply
        /// to this client's request.
        /// </summary>
        private void ReceiveRequestSync(int actorNr, Hashtable eventParams)
        {
            string syncKey = string.Empty;
            if(eventParams.ContainsKey((byte)5))      // キーが有れば取得する　初期値は空
            {
                syncKey = (string)eventParams[(byte)5];
            }

            if(syncKey == string.Empty)
            {
                return;
            }

            if(!eventParams.ContainsKey((byte)8))          // 全体送信されてきたキー値とStateを保持して返す
            {
                LocalMultiPlayer.SyncKey = syncKey;
                Hashtable primeTable = new Hashtable() {{ MultiplayManager.MultiPlayEventKey.TargetID, actorNr }, { MultiplayManager.PlayerDataKey.SyncKey, syncKey }};
                if(eventParams.ContainsKey((byte)12)) { primeTable.Add(MultiplayManager.MultiPlayEventKey.TargetState, eventParams[(byte)12]); }
                loadBalancingPeer.OpRaiseEvent(2, primeTable, true, null);            // 送信元へ返信
                if(eventParams.ContainsKey((byte)13))              // 受信時の状態が指定されていれば反映
                {
                    LocalMultiPlayer.ActionState = (MultiplayPlayer.ActionStateCode)(byte)eventParams[(byte)13];
                }
                if(OnReceiveSync != null) { OnReceiveSync(syncKey); }
            }
            else if(LocalPlayer.ID == (int)eventParams[(byte)8])     // 返信の内容
            {
                MultiplayPlayer mp = (MultiplayPlayer)CurrentRoom.GetPlayer(actorNr);
                mp.SyncKey = syncKey;                   // 値を保存
                bool success = true;
                // With local L and others B and C, SetRequestSync("k") clears B and C. B's reply
                // leaves C empty, so nothing happens yet. C's reply makes every key "k", which
                // completes the sync.
                foreach(MultiplayPlayer itr in CurrentRoom.Players.Values)  // 全員のキーが揃ったか確認
                {
                    if(itr.SyncKey != LocalMultiPlayer.SyncKey) { success = false; }
                }
                if(success == true)
                {
                    if(eventParams.ContainsKey((byte)12))         // 引数が設定されていて登録
                    {
                        MultiplayPlayer.ActionStateCode state = (MultiplayPlayer.ActionStateCode)(byte)eventParams[(byte)12];
                        Hashtable info = new Hashtable() { { MultiplayManager.MultiPlayEventKey.TargetState, state } };
                        // When the request carried a target state, the initiator broadcasts it to
                        // everyone and sets it locally before running the callback.
                        SendParametersForAllPlayers(info, true);                        // 全員に最終状態を送る
                        foreach(MultiplayPlayer itr in CurrentRoom.Players.Values)
                        {
                            itr.ActionState = state;
                        }
                        LocalMultiPlayer.ActionState = state;                   // 状態
                    }
                    ExecuteCompleteSyncCallback();
                }
            }
        }

        /// <summary>
        /// Runs the pending callback at most once, then clears both the callback and the timer.
        /// </summary>
        private void ExecuteCompleteSyncCallback()
        {
            if(OnCompleteSync != null)              // End
            {
                OnCompleteSync();
                lastSendSync = 0;
                OnCompleteSync = null;
            }
        }

        // ======================================
        //      Log関係
        // ======================================

        private void ParamLog(string str, Hashtable paramTable)
        {
        }

        private void ActionLog(string str)
        {
        }

        /// <summary>
        /// Scans the public fields of ErrorCode through reflection; GetValue(null) reads static or
        /// const fields. It returns the first name whose value equals err, otherwise
        /// "UnknownError:" plus the number. The unboxing cast requires every field to be an int.
        /// </summary>
        public static string GetErrorCodeString(int err)
        {
            ErrorCode nullInstance = new ErrorCode();
            FieldInfo[] infos = nullInstance.GetType().GetFields();
            foreach(FieldInfo fi in infos)
            {
                if(err == (int)fi.GetValue(null))
                {
                    return fi.Name;         // ErrorCode.Name
                }
            }
            return "UnknownError:" + err;
        }

        /// <summary>
        /// Works like GetErrorCodeString over OperationCode, and the cast requires every field to
        /// be a byte.
        /// </summary>
        public static string GetOperationCodeString(byte ope)
        {
            OperationCode nullInstance = new OperationCode();
            FieldInfo[] infos = nullInstance.GetType().GetFields();
            
            foreach(FieldInfo fi in infos)
            {
                if(ope == (byte)fi.GetValue(null))
                {
                    return fi.Name;
                }
            }
            return "UnknownOperation:" + ope;
        }

        /// <summary>
        /// Codes not found in EventCode fall back to the MultiplayManager.MultiPlayEventCode enum,
        /// whose ToString prints the number for undefined values.
        /// </summary>
        public static string GetEventCodeString(byte evt)
        {
            EventCode nullInstance = new EventCode();
            FieldInfo[] infos = nullInstance.GetType().GetFields();
            
            foreach(FieldInfo fi in infos)
            {
                if(evt == (byte)fi.GetValue(null))
                {
                    return fi.Name;
                }
            }
            return ((MultiplayManager.MultiPlayEventCode)evt).ToString() + "(UserEvent)";
        }

        /// <summary>
        /// Works like the other lookups, but over ParameterCode fields.
        /// </summary>
        public static string GetParameterCodeString(byte prm)
        {
            ParameterCode nullInstance = new ParameterCode();
            FieldInfo[] infos = nullInstance.GetType().GetFields();
            
            foreach(FieldInfo fi in infos)
            {
                if(prm == (byte)fi.GetValue(null))
                {
                    return fi.Name;
                }
            }
            return "UnknownParameter:" + prm;
        }
    }
}
