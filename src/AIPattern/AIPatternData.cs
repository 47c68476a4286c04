/*
 * Serializable data for the AI state machine. An AIPatternList holds states; each state holds
 * substates, a repeat count and a transit list of weighted or conditional targets. Each substate
 * carries its selection weight, AI type, turn type, substate type and action data. ActionData is
 * an explicit-layout union in which the same bytes are read as skill parameters, character change
 * or create parameters, or buff parameters, depending on the action. The list can also gather
 * every skill id and character id that its substates refer to.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Runtime.InteropServices;

namespace AIPattern
{
    [Serializable]
    public class AIPatternData
    {
        /// <summary>
        /// 使用判定
        /// </summary>
        public bool m_IsEnable = true;

        /// <summary>
        /// m_Select is this substate's weight in the random pick of action substates.
        /// </summary>
        public AISelectType m_SelectType = new AISelectType();
        public AIData m_Data = new AIData();
        public AIType m_Type = new AIType();
        public AITurnType m_TurnType = new AITurnType();
        /// <summary>
        /// Type 1 marks a transition-only substate, and m_Priority orders how those substates are
        /// checked.
        /// </summary>
        public AISubStateType m_SubStateType = new AISubStateType();
        /// <summary>
        /// Used only when the substate is transition-only; its targets are state seq ids.
        /// </summary>
        public AIPatternTransit m_Transit = new AIPatternTransit();
        public List<AIParameter>  m_ParamList = new List<AIParameter>();

        public AIPatternData()
        {
        }

        public bool IsEnable()
        {
            return m_IsEnable;
        }

        public AIData GetData()
        {
            return m_Data;
        }
    }

    [Serializable]
    public class AIPatternDataList
    {
        /// <summary>
        /// インデックス
        /// </summary>
        public int m_SeqId;

        /// <summary>
        /// Substates are addressed by their index in this list, both when they are picked and in
        /// skill-use keys.
        /// </summary>
        public List<AIPatternData> m_AIPattenData = new List<AIPatternData>();

        /// <summary>
        /// ステートタイプ
        /// </summary>
        public int m_StateType;

        /// <summary>
        /// 繰り返し回数
        /// </summary>
        public AIRepeat m_Repeat = new AIRepeat();

        /// <summary>
        /// ステート遷移
        /// </summary>
        public AIPatternTransit m_Transit = new AIPatternTransit();


        public AIPatternDataList()
        {
        }

        /// <summary>
        /// StateのSeqIdを取得
        /// </summary>
        /// <returns>Stateのindex</returns>
        public int GetSeqId()
        {
            return m_SeqId;
        }

        /// <summary>
        /// ステートの繰り返し回数を取得
        /// </summary>
        /// <returns>繰り返し回数</returns>
        public int GetRepeatCount()
        {
            return m_Repeat.GetRepeatCount();
        }

        public AIPatternTransit GetTransit()
        {
            return m_Transit;
        }

        /// <summary>
        /// StateのType(StateType)を取得
        /// </summary>
        /// <returns>Stateのstatetype</returns>
        public StateType.Type GetStateType()
        {
            return (StateType.Type)m_StateType;
        }

        public bool IsStateType(StateType.Type stateType)
        {
            return GetStateType() == stateType;
        }
    }

    [Serializable]
    public class AIPatternList
    {
        public int m_id = -1;
        public List<AIPatternDataList> m_AIPatternList = new List<AIPatternDataList>();

        public AIPatternList()
        {
        }

        public List<uint>FindSkillIds()
        {
            List<uint> idList = new List<uint>();
            // Disabled substates are included too, so every skill a pattern could name is
            // collected; each id appears once.
            foreach(AIPatternDataList state in m_AIPatternList)
            {
                foreach(AIPatternData subState in state.m_AIPattenData)
                {
                    if(subState.GetData().GetAction() != AIAction.Type.Skill)
                    {
                        continue;
                    }

                    uint id = subState.GetData().GetComParam().GetSkillId();
                    if (!idList.Contains(id))
                    {
                        idList.Add(id);
                    }
                }
            }

            return idList;
        }

        public List<uint>FindCharacterIds()
        {
            List<uint> idList = new List<uint>();
            foreach (AIPatternDataList state in m_AIPatternList)
            {
                foreach (AIPatternData subState in state.m_AIPattenData)
                {
                    // Only Change, Create and Split actions carry character ids; each non-zero id
                    // is added once, in the order it is first seen.
                    switch(subState.GetData().GetAction())
					{
						case AIAction.Type.Change:
						case AIAction.Type.Create:
						case AIAction.Type.Split:
							uint id0 = subState.GetData().GetComParam().GetCharacterId0();
							if(id0 != 0 && !idList.Contains(id0))
							{
								idList.Add(id0);
							}
							uint id1 = subState.GetData().GetComParam().GetCharacterId1();
							if(id1 != 0 && !idList.Contains(id1))
							{
								idList.Add(id1);
							}
							uint id2 = subState.GetData().GetComParam().GetCharacterId2();
							if(id2 != 0 && !idList.Contains(id2))
							{
								idList.Add(id2);
							}
						break;
					};
                }
            }

            return idList;
        }

        List<uint> InternalFindCharacterIds(uint characterId)
        {
            List<uint> idList = new List<uint>();

            return idList;
        }
    }
	
	[Serializable]
	[StructLayout(LayoutKind.Explicit)]
	public struct ActionData
    {
		/// <summary>
		/// int0 to int4 cover the whole 20-byte block, so the other views can be stored and
		/// serialized through them.
		/// </summary>
		[FieldOffset(0)]
		public int int0;

		[FieldOffset(4)]
		public int int1;

		[FieldOffset(8)]
		public int int2;

		[FieldOffset(12)]
		public int int3;

		[FieldOffset(16)]
		public int int4;
		
        /// <summary>スキルデータ</summary>
		[FieldOffset(0)]
        private uint skillId;
		/// <summary>
		/// A single signed byte at the start of int1; a value of zero or less means unlimited uses.
		/// </summary>
		[FieldOffset(4)]
        private sbyte maxUse;
		
        /// <summary>キャラクター変化・生成型</summary>
		[FieldOffset(0)]
        private uint characterId0;
		[FieldOffset(4)]
        private uint characterId1;
		[FieldOffset(8)]
        private uint characterId2;
		/// <summary>
		/// Levels and maxes occupy single bytes inside int3 and int4, so each is limited to 0–255.
		/// </summary>
		[FieldOffset(12)]
        private byte level0;
		[FieldOffset(13)]
        private byte level1;
		[FieldOffset(14)]
        private byte level2;
		[FieldOffset(16)]
        private byte max0;
		[FieldOffset(17)]
        private byte max1;
		[FieldOffset(18)]
        private byte max2;
		
        /// <summary>バフ行動</summary>
		[FieldOffset(12)]
        private byte buffAtkUpValue;
		[FieldOffset(13)]
        private byte buffAtkUpTurn;
		
		[FieldOffset(14)]
        private byte buffProtectValue;
		[FieldOffset(15)]
        private byte buffProtectTurn;

		[FieldOffset(16)]
        private byte buffBarrierValue;
		[FieldOffset(17)]
        private byte buffBarrierTurn;

        public uint GetSkillId()
        {
            return skillId;
        }

        public int GetMaxUse()
        {
            // The signed byte is widened to int, so a negative limit stays negative.
            return maxUse;
        }

        public uint GetCharacterId0()
        {
            return characterId0;
        }

        public uint GetCharacterId1()
        {
            return characterId1;
        }

        public uint GetCharacterId2()
        {
            return characterId2;
        }

        public byte GetLevel0()
        {
            return level0;
        }

        public byte GetLevel1()
        {
            return level1;
        }

        public byte GetLevel2()
        {
            return level2;
        }

        public byte GetMax0()
        {
            return max0;
        }

        public byte GetMax1()
        {
            return max1;
        }

        public byte GetMax2()
        {
            return max2;
        }

        public byte GetBuffAtkUpValue()
        {
            return buffAtkUpValue;
        }

        public byte GetBuffAtkUpTurn()
        {
            return buffAtkUpTurn;
        }

        public byte GetBuffProtectValue()
        {
            return buffProtectValue;
        }

        public byte GetBuffProtectTurn()
        {
            return buffProtectTurn;
        }

        public byte GetBuffBarrierValue()
        {
            return buffBarrierValue;
        }

        public byte GetBuffBarrierTurn()
        {
            return buffBarrierTurn;
        }
	}

    [Serializable]
    public class AIData : AIPatternBase
    {
        public AIAction.Type m_Action;
        /// <summary>行動ターン</summary>
        public sbyte m_Turn = 1;

        /// <summary>アクションごとの必要なパラメータを格納する共用体</summary>
        public ActionData m_ComParam = new ActionData();

        public AIData()
        {
        }

        public AIAction.Type GetAction()
        {
            return m_Action;
        }

        public ActionData GetComParam()
        {
            // ActionData is a struct, so this returns a copy; changes to the result do not reach
            // m_ComParam.
            return m_ComParam;
        }
    }

    public class AIParameter : AIPatternBase
    {
        public AIParameter()
        {
        }
    }

    [Serializable]
    public class AIPatternTransit
    {
        /// <summary>
        /// 遷移先選択タイプ(TransitType)
        /// </summary>
        public int m_Type;

        [Serializable]
        public class Transit
        {
            /// <summary>
            /// 個数、割合
            /// </summary>
            public int m_Num = 1;

            /// <summary>
            /// 遷移先ID
            /// </summary>
            public int m_Id = -1;
        }

        /// <summary>
        /// 遷移ステートリスト
        /// </summary>
        public List<Transit> m_Next = new List<Transit>();

        public AIReactiveType m_reactiveType = new AIReactiveType();

        public AIPatternTransit()
        {
        }
        
        public List<Transit> GetList()
        {
            return m_Next;
        }
        
        public bool IsNext()
        {
            // The controller treats an empty list as "no successor".
            return m_Next.Any();
        }

        public TransitType.Type GetTransitType()
        {
            return (TransitType.Type)m_Type;
        }
        
        public int Count()
        {
            return m_Next.Count();
        }

        Transit this[int indexer]
        {
            get
            {
                return m_Next[indexer];
            }
        }
    }

    public abstract class AIPatternBase
    {
        protected AIPatternBase()
        {
        }
    }
    
}
