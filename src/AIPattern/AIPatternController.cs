/*
 * Runs a character's AI as a two-level state machine built from an AIPatternList: states
 * (AIPatternDataList) are looked up by sequence id, and each holds weighted substates
 * (AIPatternData) that decide the action. A caller reports each finished action with
 * OnFinishAction. That either picks another substate or, once the state's repeat count is reached,
 * follows the state's transition rules to a next state. Those requests are only recorded and take
 * effect on the next UpdateState. UpdateSubState instead checks transition-only substates and
 * applies any state they pick at once. Skill substates are limited by per-substate use counts, and
 * the public getters read parameters of the current substate, with fixed fallbacks when there is
 * none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// AI行動タイプ判定クラス
/// </summary>

namespace AIPattern
{
    public class AIPatternController
    {
        /// <summary>
        /// Character the rules read from: HP ratio, turn, deck, reactive flags, skill seal and
        /// default AI type.
        /// </summary>
        IAIPatternChara m_Chara;

        /// <summary>
        /// AIデータリスト参照
        /// </summary>
        readonly AIPatternList m_AIPattern;
        /// <summary>
        /// AIデータの辞書型参照リスト
        /// </summary>
        Dictionary<int, AIPatternDataList> m_AIStateList = new Dictionary<int, AIPatternDataList>();
        /// <summary>
        /// 現在のState
        /// </summary>
        AIPatternDataList m_CurrentState;
        /// <summary>
        /// 現在のSubState
        /// </summary>
        AIPatternData m_CurrentSubState;

        /// <summary>
        /// 現在のAI行動タイプ
        /// </summary>
        AIType.Type m_CurrentAIType;
        /// <summary>
        /// 攻撃地点(マス指定)
        /// </summary>
        IVector2 m_CurrentAttackPoint = new IVector2();

        /// <summary>
        /// ステート変更フラグ
        /// </summary>
        int m_ChangeState = -1;

        /// <summary>
        /// ステート予約
        /// </summary>
        int m_ReserveState = -1;

        /// <summary>
        /// サブステート変更フラグ
        /// </summary>
        int m_ChangeSubState = -1;

        /// <summary>
        /// 繰り返し回数
        /// </summary>
        int m_RepeatCount;

        /// <summary>
        /// 現在の繰り返し回数
        /// </summary>
        int m_CurrentRepeatCount;

        /// <summary>
        /// AIのskip
        /// </summary>
        int m_AISkip = -1;

        /// <summary>
        /// スキル使用管理リスト
        /// </summary>
        /// <remarks>
        ///  上位16bit : MainState SeqId
        /// 下位16bit  : SubState  Index
        /// </remarks>
        Dictionary<int, int> m_UseSkillList = new Dictionary<int, int>();

        /// <summary>
        /// 変更フラグ
        /// </summary>
        bool IsChangeState { get; set; }

        /// <summary>
        /// Private, so instances can only be made through the constructor that takes a character
        /// and a pattern list.
        /// </summary>
        AIPatternController()
        {
        }

		/// <summary>コンストラクタ</summary>
		public AIPatternController(IAIPatternChara chara, AIPatternList pattern)
		{
            m_Chara = chara;
			m_AIPattern = pattern;
			// Must run after both fields are set, because building the state list and choosing the
			// first substate read them.
			Initialize ();
		}

        /// <summary>現在のステートが存在するかどうか</summary>
        public bool IsCurrentState()
        {
            // False when the pattern has no Init state, or when a state change looked up an id
            // that is not in the list.
            return m_CurrentState != null;
        }

		/// <summary>
		/// ステートリストを作成し、初期ステートを設定
		/// </summary>
		public void Initialize()
		{
			// The dictionary must be built first: choosing the first substate can skip ahead
			// through GetState(int), which reads it.
			CreateStateList ();
			// Starts in the first state whose type is Init; if there is none, the current state
			// stays null.
			SetState (GetState (StateType.Type.Init));
		}


		/// <summary>
		/// サブステートによるステート遷移の判定
		/// </summary>
		/// <returns>遷移先ステートが選択できる場合はtrue, 選択できない場合はfalseを返しています.</returns>
		public bool UpdateSubState()
		{
			// With no current substate there is nothing to evaluate, so no transition is reported.
			if (m_CurrentSubState == null) 
			{
				return false;
			}

			return NextStateInSubState();
        }

        /// <summary>
        /// ステートの更新
        /// </summary>
        public void UpdateState()
        {
            ChangeState();
        }

        void ChangeState()
        {
            // Only one pending change is applied per call, in this order: reserved state,
            // requested state, requested substate. The flag is cleared first, so the next request
            // can be recorded.
            if (IsChangeState)
            {
                IsChangeState = false;
                
                if(m_ReserveState != -1)
                {
                    // SetState also clears m_ChangeState and m_ReserveState, so a lower-priority
                    // state request does not linger.
                    SetState(m_ReserveState);
                    return;
                }

                if (m_ChangeState != -1)
                {
                    SetState(m_ChangeState);
                    return;
				}

				if (m_ChangeSubState != -1) 
				{
					SetSubState (m_ChangeSubState);
					return;
				}
			}
        }

        /// <summary>
        /// アクション後の処理
        /// </summary>
        public void OnFinishAction()
        {
            // The counter is reset to 0 by SetState. With a repeat count of 3, the first and
            // second finished actions pick new substates and the third moves on to a next state.
            ++m_CurrentRepeatCount;
            
            //現在の判定回数が繰り返し回数未満ならsubStateを更新
            if (m_RepeatCount > m_CurrentRepeatCount)
            {
                NextSubState();
            }
            //そうでないならステートを更新
            else
            {
                NextState();
            }
        }

        /// <summary>次のAIを実行</summary>
        void AISkip()
        {
            // Unlike NextState, this switches state right away with SetState instead of recording
            // a request.
            var stateId = GetNextState(m_CurrentState);
            if (stateId == -1)
            {
                // With no outgoing transition, the machine falls back to the Init state.
                SetState(GetState(StateType.Type.Init).GetSeqId());
            }
            else
            {
                SetState(stateId);
            }
        }

        void NextState()
        {
            var stateId = GetNextState(m_CurrentState);
            if (stateId == -1)
            {
                // States with no transition or no successful pick return to Init; the change is
                // only queued until UpdateState.
                ChangeState(GetState(StateType.Type.Init).GetSeqId());
            }
            else
            {
                ChangeState(stateId);
            }
        }

        int GetNextState(AIPatternDataList state)
        {
            // An empty transition list means this state has no successor of its own.
            if (!state.m_Transit.IsNext())
            {
                return -1;
            }

            var transit = state.GetTransit();
            var list = transit.GetList();

            // isMain is true, so a Percent transition here is a weighted pick rather than an
            // absolute 1–100 roll.
            int stateId = GetNextStateId(true, transit.GetTransitType(), list);

            if (stateId != -1)
            {
                var nextState = GetState(stateId);
                // Switch states are never entered: their own transitions are followed at once, and
                // the state they lead to is returned instead.
                if (nextState.GetStateType() == StateType.Type.Switch)
                {
                    return GetNextState(nextState);
                }
            }

            return stateId;
        }

        /// <summary>
        /// Each transition type has its own rule for turning the transit list into a state id; a
        /// type not listed here, or a rule that matches nothing, gives -1.
        /// </summary>
        int GetNextStateId(bool isMain, TransitType.Type type, IList<AIPatternTransit.Transit> transitList)
        {
            int retSeqId = -1;

            switch (type)
            {
                case TransitType.Type.Percent:
                {
                    if (isMain)
                    {
                        // State-level transitions treat m_Num as relative weights; substate
                        // transitions treat it as an absolute percentage.
                        retSeqId = OnChangeNextStateRatio(transitList);
                    }
                    else
                    {
                        retSeqId = OnChangeNextStatePercent(transitList);
                    }
                }
                break;

                case TransitType.Type.Hp:
                {
                    retSeqId = OnChangeNextStateHP(transitList);
                }
                break;

                case TransitType.Type.Turn:
                {
                    retSeqId = OnChangeNextStateTurn(transitList);
                }
                break;

                case TransitType.Type.ALive:
                {
                    retSeqId = OnChangeNextStateAlive(transitList);
                }
                break;

                case TransitType.Type.Dead:
                {
                    retSeqId = OnChangeNextStateDead(transitList);
                }
                break;

                case TransitType.Type.Reactive:
                {
                    retSeqId = OnChangeNextStateReactive(transitList);
                }
                break;
            }

            return retSeqId;
        }

        void NextSubState()
        {
            // If no substate can be picked, nothing is requested and the current substate stays in
            // place.
            var subStateId = GetNextSubState();

            if (subStateId != -1)
            {
                ChangeSubState(subStateId);
            }

        }

        /// <summary>
        /// Picks a substate index by weighted random choice over m_SelectType.m_Select. Weights 2,
        /// 0 and 3 give running totals 2, 2 and 5, and a roll of 3 lands on index 2.
        /// </summary>
        int GetNextSubState()
        {
            if (m_CurrentState == null)
            {
                return -1;
            }

            int maxValue = 0;
            Dictionary<int, int> percentList = new Dictionary<int, int>(); 


            //percent
            for (int i = 0; i < m_CurrentState.m_AIPattenData.Count; i++)
            {
                var subState = m_CurrentState.m_AIPattenData[i];
                if (!subState.m_IsEnable)
                {
                    continue;
                }

                // Substates of type 1 only trigger transitions (see GetNextStateInSubState) and
                // are never chosen as actions.
                if (subState.m_SubStateType.m_AISubStateType == 1)
                {
                    continue;
                }

                AIAction.Type act = subState.m_Data.GetAction();

                // A skill substate drops out of the pick when skills are sealed or its use limit
                // is reached.
                if (act == AIAction.Type.Skill && !CheckUseSkill(m_CurrentState, subState))
                {
                    continue;
                }

                maxValue += subState.m_SelectType.m_Select;
                // Keys are substate indices, so SetSubState(int) can index m_AIPattenData with the
                // result directly.
                percentList.Add(i, maxValue);
            }

            // No selectable weight. The first time in a state, the machine jumps straight to the
            // next state. If skipping has already started from this same state, it gives up with
            // -1 so the jumps cannot cycle forever.
            if (maxValue == 0)
            {
                if (!UpdateAISkip())
                {
                    return -1;
                }

                AISkip();
                return -1;
            }

            // With Unity's integer Range the upper bound is exclusive, so the fallback roll is
            // 1..maxValue.
            int rnd = GameManager.instance ? GameManager.instance.RandomRange(1, maxValue + 1) : UnityEngine.Random.Range(1, maxValue + 1);

            foreach (var e in percentList)
            {
                if (rnd <= e.Value)
                {
                    return e.Key;
                }
            }

            return -1;
        }



        bool NextStateInSubState()
        {
            int stateId = GetNextStateInSubState(m_CurrentState);

            if (stateId == -1)
            {
                return false;
            }

            // If another change is already pending, this request is dropped and the pending one is
            // applied instead.
            ChangeState(stateId);

            // Applies the change at once, so the new state is active when UpdateSubState returns
            // rather than on the next UpdateState.
            ChangeState();

            return true;
        }

	    static List<KeyValuePair<int, AIPatternData>> sortByValue(Dictionary<int, AIPatternData> dict)
	    {
	        // Copies the entries into a list and sorts it ascending by priority. List.Sort is not
	        // stable, so entries with equal priority may change places.
	        List<KeyValuePair<int, AIPatternData>> list = new List<KeyValuePair<int, AIPatternData>>(dict);
	 
	        //降順にソートするには、CompareToの引数を逆にすると良い。
	        list.Sort(
	            (kvp1, kvp2) => (kvp1.Value.m_SubStateType.m_Priority - kvp2.Value.m_SubStateType.m_Priority)
	        );

	        return list;
        }

        int GetNextStateInSubState(AIPatternDataList state)
        {
            if (state == null)
            {
                return -1;
            }

            Dictionary<int, AIPatternData> sortableList = new Dictionary<int, AIPatternData>();

            //percent
            for (int i = 0; i < state.m_AIPattenData.Count; i++)
            {
                var subState = state.m_AIPattenData[i];
                sortableList.Add(i,subState);
            }

            // Lower m_Priority is checked first. LINQ orderby is a stable sort, so entries with
            // equal priority keep their list order.
            var query = from x in sortableList orderby x.Value.m_SubStateType.m_Priority ascending select x;

            int nextStateId = -1;
            foreach (KeyValuePair<int, AIPatternData> pair in query)
            {
                AIPatternData subState = pair.Value;

                if (!subState.m_IsEnable)
                {
                    continue;
                }

                // Only transition-only substates (type 1) are checked here; action substates are
                // handled by GetNextSubState.
                if (subState.m_SubStateType.m_AISubStateType != 1)
                {
                    continue;
                }

                var transit = subState.m_Transit;
                var list = transit.GetList();

                // isMain is false, so a Percent transition rolls 1–100 against each entry's m_Num.
                nextStateId = GetNextStateId(false, transit.GetTransitType(), list);

                if (nextStateId != -1)
                {
                    var nextState = GetState(nextStateId);
                    if (nextState.GetStateType() == StateType.Type.Switch)
                    {
                        nextStateId = GetNextState(nextState);
                    }
                    // The first substate that yields a target ends the search, even if that target
                    // was resolved through a Switch state.
                    break;
                }
            }

            return nextStateId;
        }

        bool IsAISkip()
        {
            return m_AISkip != -1;
        }

        //trueで次に移動
        bool UpdateAISkip()
        {
            // m_AISkip holds the seq id of the state where skipping began. It stays set through
            // the jumps and is cleared in InitSubState once a substate is finally chosen.
            if (m_AISkip == -1)
            {
                m_AISkip = m_CurrentState.GetSeqId();
                return true;
            }
            else
            {
                // Returning to the state where skipping began means no state in the chain had a
                // usable substate.
                return m_AISkip != m_CurrentState.GetSeqId();
            }
        }

        /// <summary>
        /// Weighted pick: entries with m_Num 20 and 30 give running totals 20 and 50; a roll of 25
        /// selects the second entry's id. Two entries with the same m_Id make Dictionary.Add throw.
        /// </summary>
        int OnChangeNextStateRatio(IList<AIPatternTransit.Transit> transitList)
        {
            int maxValue = 0;
            Dictionary<int, int> percentList = new Dictionary<int, int>(); 
            foreach(var e in transitList)
            {
                maxValue += e.m_Num;
                percentList.Add(e.m_Id, maxValue);
            }

            int rnd = GameManager.instance ? GameManager.instance.RandomRange(1, maxValue + 1) : UnityEngine.Random.Range(1, maxValue + 1);

            foreach(var e in percentList)
            {
                if (rnd <= e.Value)
                {
                    return e.Key;
                }
            }

            return -1;
        }

        #region need character data

        int OnChangeNextStatePercent(IList<AIPatternTransit.Transit> transitList)
        {
            // Each entry is tested in list order against the same roll, so m_Num works as a
            // cumulative threshold. With 30 and 80, a roll of 50 selects the second entry.
            int rnd = GameManager.instance ? GameManager.instance.RandomRange(1, 101): UnityEngine.Random.Range(1, 101);
            
            foreach (var e in transitList)
            {
                if (rnd <= e.m_Num)
                {
                    return e.m_Id;
                }
            }
            return -1;
        }

        int OnChangeNextStateHP(IList<AIPatternTransit.Transit> transitList)
        {
            //先にソートしないと、0%になるキャラが発見できない
            List<AIPatternTransit.Transit> sortList = new List<AIPatternTransit.Transit>(transitList);
            sortList.Sort((AIPatternTransit.Transit a, AIPatternTransit.Transit b) => {
                return (int)(a.m_Num - b.m_Num);
            });

            // The HP ratio is turned into a whole percentage rounded up, so 0.25 becomes 25, and
            // any HP above zero counts as at least 1.
            int hpRatio = Mathf.CeilToInt (m_Chara._HpRatio * 100);
            foreach(var e in sortList)
            {
                // In ascending order the first threshold at or above the HP wins. With thresholds
                // 30 and 70, 25% HP selects 30, and 50% selects 70.
                if (hpRatio <= e.m_Num)
                {
                    return e.m_Id;
                }
            }

            return -1;
        }

        int OnChangeNextStateTurn(IList<AIPatternTransit.Transit> transitList)
        {
            List<AIPatternTransit.Transit> sortList = new List<AIPatternTransit.Transit>(transitList);
            sortList.Sort((AIPatternTransit.Transit a, AIPatternTransit.Transit b) => {
                // Sorted descending, so the highest threshold already reached wins. With
                // thresholds 5 and 10 at turn 7, the entry for 5 is chosen.
                return (int)(b.m_Num - a.m_Num);
            });

            int turn = m_Chara._Turn;
            foreach(var e in sortList)
            {
                if (e.m_Num <= turn)
                {
                    return e.m_Id;
                }
            }

            return -1;
        }

        /// <summary>
        /// m_Num is a character id here. Entries with the highest id are checked first, and the
        /// first whose character is alive in the current deck wins.
        /// </summary>
        int OnChangeNextStateAlive(IList<AIPatternTransit.Transit> transitList)
        {
            List<AIPatternTransit.Transit> sortList = new List<AIPatternTransit.Transit>(transitList);
            sortList.Sort((AIPatternTransit.Transit a, AIPatternTransit.Transit b) => {
                return (int)(b.m_Num - a.m_Num);
            });

            foreach (var e in sortList)
            {
                bool isAlive = false;
				var charaList = m_Chara._AllCurrentDeck;
				if( charaList != null )
				{
					foreach(var chara in charaList)
					{
						// One living unit with that id is enough for a match.
						if (chara.unitData.chara_id == e.m_Num && chara.isAlive)
						{
							isAlive = true;
							break;
						}
					}
				}

                if (isAlive)
                {
                    return e.m_Id;
                }
            }

            return -1;
        }

        /// <summary>
        /// Mirrors OnChangeNextStateAlive, but an entry matches when a unit with that character id
        /// is present and not alive.
        /// </summary>
        int OnChangeNextStateDead(IList<AIPatternTransit.Transit> transitList)
        {
            List<AIPatternTransit.Transit> sortList = new List<AIPatternTransit.Transit>(transitList);
            sortList.Sort((AIPatternTransit.Transit a, AIPatternTransit.Transit b) => {
                return (int)(b.m_Num - a.m_Num);
            });

            foreach (var e in sortList)
            {
                bool isAlive = false;
				var charaList = m_Chara._AllCurrentDeck;
				if( charaList != null )
				{
					foreach(var chara in charaList)
					{
						if (chara.unitData.chara_id == e.m_Num && !chara.isAlive)
						{
							isAlive = true;
							break;
						}
					}
				}

                if (isAlive)
                {
                    return e.m_Id;
                }
            }

            return -1;
        }

        int OnChangeNextStateReactive(IList<AIPatternTransit.Transit> transitList)
        {
            //※プライオリティが低い方がいいそうなのでリストの判定を逆にしている
            List<AIPatternTransit.Transit> sortList = new List<AIPatternTransit.Transit>(transitList);
            sortList.Sort((AIPatternTransit.Transit a, AIPatternTransit.Transit b) => {
                return (int)(b.m_Num - a.m_Num);
            });

            foreach (var e in sortList)
            {
                // m_Num is a bit mask matched against the character's reactive flags. Entries 1
                // and 4 with flags 5 both match, and 4 is returned because larger values are
                // checked first.
                if((e.m_Num & m_Chara._ReactiveType) != 0)
                {
                    return e.m_Id;
                }
            }

            return -1;
        }

        #endregion
        
        /// <summary>
        /// ステートリストの作成
        /// </summary>
        void CreateStateList()
        {
            // Cleared first so that calling Initialize again rebuilds the lookup; two states with
            // the same seq id make Add throw.
            m_AIStateList.Clear();

            foreach (AIPatternDataList data in m_AIPattern.m_AIPatternList)
            {
                m_AIStateList.Add(data.GetSeqId(), data);
            }
        }
        
        void ChangeState(int stateId)
        {
            // The first request wins: while any change is pending, later state or substate
            // requests are ignored until UpdateState applies it.
            if (IsChangeState)
            {
                return;
            }

            m_ChangeState = stateId;
            IsChangeState = true;
        }

        void ReserveState(int stateId)
        {
            // IsReserve is true only while no reservation is held, so a second reservation is
            // ignored.
            if (!IsReserve())
            {
                return;
            }

            m_ReserveState = stateId;
            IsChangeState = true;
        }

        bool IsReserve()
        {
            return m_ReserveState == -1;
        }
        
        void ChangeSubState(int subStateId)
        {
            if (IsChangeState)
            {
                return;
            }

            m_ChangeSubState = subStateId;
            IsChangeState = true;
        }

        bool IsState(int stateId)
        {
            if (!m_AIStateList.ContainsKey(stateId))
            {
                return false;
            }

            // Compares references, so the match must be the very same state object.
            return (object)m_AIStateList[stateId] == (object)m_CurrentState;
        }

        void ResetStateData()
        {
            m_CurrentRepeatCount = 0;
        }

        void SetState(StateType.Type stateType)
        {
            SetState(GetState(stateType));
        }

        void SetState(int stateId)
        {
            SetState(GetState(stateId));
        }

        void SetState(AIPatternDataList state)
        {
            // A null state is stored as is, and the method returns without clearing pending
            // requests or the current substate.
            m_CurrentState = state;
            if (m_CurrentState == null)
            {
                return;
            }

            // Leaving a state discards any state request that was still pending.
            m_ChangeState = -1;
            m_ReserveState = -1;
            ResetStateData();
            m_RepeatCount = m_CurrentState.GetRepeatCount();

            // If no substate can be picked, m_CurrentSubState keeps whatever value it had before.
            int subStateId = GetNextSubState();
            if (subStateId != -1)
            {
                SetSubState(subStateId);
            }
        }

        void SetSubState(int subStateId)
        {
            // subStateId is an index into the current state's m_AIPattenData, as produced by
            // GetNextSubState.
            SetSubState(m_CurrentState.m_AIPattenData[subStateId]);
        }

        void SetSubState(AIPatternData subState)
        {
            m_CurrentSubState = subState;
            InitSubState();
        }

        void InitSubState()
        {
            UpdateAIType();
            // Entering a substate clears its pending request and ends any skip chain.
            m_ChangeSubState = -1;
            m_AISkip = -1;
        }

		/// <summary>
		/// 指定ステートを取得
		/// </summary>
		/// <returns>指定ステート (type)</returns>
		/// <param name="type">取得対象のステート</param>
		public AIPatternDataList GetState(StateType.Type type)
		{
			// Linear search that returns the first state of that type, or null when there is none.
			return m_AIPattern.m_AIPatternList.Find (data => data.IsStateType (type));
		}

        /// <summary>
        /// 指定ステートを取得
        /// </summary>
        /// <returns>指定ステート (seqId)</returns>
        /// <param name="seqId">取得対象のステート</param>
        public AIPatternDataList GetState(int seqId)
        {
            if (m_AIStateList.ContainsKey(seqId))
            {
                // Checked beforehand because the indexer throws for an unknown id.
                return this[seqId];
            }
    
            return null;
        }

        public AIAction.Type GetAction()
        {
            if(m_CurrentSubState == null)
            {
                // Without a substate, the character falls back to a plain attack.
                return AIAction.Type.Attack;
            }

            return m_CurrentSubState.m_Data.GetAction();
        }

        public uint GetActionSkillId()
        {
            if (GetAction() != AIAction.Type.Skill)
            {
                // 0 stands for "no skill" whenever the current action is not a skill.
                return 0;
            }

            return m_CurrentSubState.GetData().GetComParam().GetSkillId();
        }

        void SetAIType(AIType.Type ai)
        {
            m_CurrentAIType = ai;

            // Only the Floor type updates the target cell; for other types the previous attack
            // point is kept.
            if (ai == AIType.Type.Floor && m_CurrentSubState != null)
            {
                m_CurrentAttackPoint.x = m_CurrentSubState.m_Type.m_mapX;
                m_CurrentAttackPoint.y = m_CurrentSubState.m_Type.m_mapY;
            }
        }

        public AIType.Type GetAIType()
        {
            return m_CurrentAIType;
        }

        public IVector2 GetAttackPoint() 
        {
            return m_CurrentAttackPoint;
        }

        void UpdateAIType()
        {
            // The two enums are cast into each other, so they must share numeric values for their
            // ordinary types.
            AIEnum.Type ai = (m_CurrentSubState == null) ? (AIEnum.Type)GetDefaultAIType() : (AIEnum.Type)m_CurrentSubState.m_Type.m_AIType;

            switch (ai)
            {
                case AIEnum.Type.Default:
                {
                    SetAIType(GetDefaultAIType());
                }
                break;

                // Keep leaves the AI type and the attack point from the previous substate
                // unchanged.
                case AIEnum.Type.Keep:
                    break;

                default:
                {
                    SetAIType((AIType.Type)ai);
                }
                break;
            }

        }

        AIType.Type GetDefaultAIType()
        {
            return m_Chara._DefaultAI;
        }

        public AITurnType.Type GetAITurnType()
        {
            // Has no null check, so it needs a current substate.
            return (AITurnType.Type)m_CurrentSubState.m_TurnType.m_AITurnType;
        }

        public int GetTurn()
        {
            // The action takes at least one turn: a stored m_Turn of 0 or less, or a missing
            // substate, gives 1.
            return m_CurrentSubState != null ? Mathf.Max(1, (int)m_CurrentSubState.GetData().m_Turn) : 1;
        }

        bool CheckUseSkill(AIPatternDataList main, AIPatternData sub)
        {
            // A sealed character cannot pick any skill substate, whatever its use count.
            if (m_Chara._IsSkillSeal)
            {
                return false;
            }

            int maxUse = sub.GetData().GetComParam().GetMaxUse();

            // A limit of zero or less means the skill can be used any number of times.
            if (maxUse <= 0)
            {
                return true;
            }

            int useCount = GetUseSkillCount(main, sub);

            // With a limit of 2, counts 0 and 1 allow the skill and 2 blocks it.
            if (useCount >= maxUse)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Counts a use against the current state and substate; call it after the chosen skill has
        /// been used so the limit in CheckUseSkill applies.
        /// </summary>
        public void IncrementSkillCount()
        {
            IncrementSkillCount(m_CurrentState, m_CurrentSubState);
        }

        void IncrementSkillCount(AIPatternDataList main, AIPatternData sub)
        {
            int key = CreateUseSkillKey(main, sub);

            if (!m_UseSkillList.ContainsKey(key))
            {
                m_UseSkillList.Add(key, 0);
            }

            // Counts stop at 255.
            m_UseSkillList[key] = Mathf.Min(0xFF, m_UseSkillList[key] + 1);
        }

        int GetUseSkillCount(AIPatternDataList main, AIPatternData sub)
        {
            int key = CreateUseSkillKey(main, sub);

            if (!m_UseSkillList.ContainsKey(key))
            {
                // Reading an unknown key also stores a zero entry for it.
                m_UseSkillList.Add(key, 0);
            }

            return m_UseSkillList[key];
        }

        int CreateUseSkillKey(AIPatternDataList main, AIPatternData sub)
        {
            int mainIdx = main.m_AIPattenData.IndexOf(sub);
            if (mainIdx < 0)
            {
                // A substate that is not in the given state's list gets key 0.
                return 0;
            }

            // Seq id in the upper 16 bits and substate index in the lower: seq 3, index 2 gives (3
            // << 16) | 2 = 196610.
            return (main.GetSeqId() << 16) | mainIdx;
        }
    
        AIPatternDataList this[int indexer]
        {
            get
            {
                // Throws KeyNotFoundException for an unknown id; GetState(int) checks the key
                // first.
                return m_AIStateList[indexer];
            }
        }

		/// <summary>
		/// These getters read the current substate's action data; without a substate they return 0
		/// for character ids.
		/// </summary>
		public uint GetCharacterId0()
		{ 
			if ( m_CurrentSubState == null ) 
			{
				return 0;
			}
			
			return m_CurrentSubState.m_Data.m_ComParam.GetCharacterId0();
		}

		public uint GetCharacterId1()
		{ 
			if ( m_CurrentSubState == null ) 
			{
				return 0;
			}
			
			return m_CurrentSubState.m_Data.m_ComParam.GetCharacterId1();
		}

		public uint GetCharacterId2()
		{ 
			if ( m_CurrentSubState == null ) 
			{
				return 0;
			}
			
			return m_CurrentSubState.m_Data.m_ComParam.GetCharacterId2();
        }

        /// <summary>
        /// Level and max getters fall back to 1 when no substate is set.
        /// </summary>
        public uint GetLevel0()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }

            return m_CurrentSubState.m_Data.m_ComParam.GetLevel0();
        }

        public uint GetLevel1()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }

            return m_CurrentSubState.m_Data.m_ComParam.GetLevel1();
        }

        public uint GetLevel2()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }

            return m_CurrentSubState.m_Data.m_ComParam.GetLevel2();
        }

        public uint GetMax0()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }

            return m_CurrentSubState.m_Data.m_ComParam.GetMax0();
        }

        public uint GetMax1()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }

            return m_CurrentSubState.m_Data.m_ComParam.GetMax1();
        }

		public uint GetMax2()
		{ 
			if ( m_CurrentSubState == null ) 
			{
				return 1;
			}

			return m_CurrentSubState.m_Data.m_ComParam.GetMax2();
        }

        /// <summary>
        /// Buff amounts fall back to 0 and buff turn counts to 1 when no substate is set; each byte
        /// is widened to int.
        /// </summary>
        public int GetBuffAtkUpValue()
        {
            if (m_CurrentSubState == null)
            {
                return 0;
            }

            return m_CurrentSubState.m_Data.m_ComParam.GetBuffAtkUpValue();
        }

        public int GetBuffProtectValue()
        {
            if (m_CurrentSubState == null)
            {
                return 0;
            }

            return m_CurrentSubState.m_Data.m_ComParam.GetBuffProtectValue();
        }

        public int GetBuffBarrierValue()
        {
            if (m_CurrentSubState == null)
            {
                return 0;
            }

            return m_CurrentSubState.m_Data.m_ComParam.GetBuffBarrierValue();
        }

        public int GetBuffAtkUpTurn()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }

            return m_CurrentSubState.m_Data.m_ComParam.GetBuffAtkUpTurn();
        }

        public int GetBuffProtectTurn()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }

            return m_CurrentSubState.m_Data.m_ComParam.GetBuffProtectTurn();
        }

        public int GetBuffBarrierTurn()
        {
            if (m_CurrentSubState == null)
            {
                return 1;
            }

            return m_CurrentSubState.m_Data.m_ComParam.GetBuffBarrierTurn();
        }
    }
}
