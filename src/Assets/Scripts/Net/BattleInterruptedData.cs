/*
 * Holds the battle state needed to resume after the app quits, stored as a JSON file in the
 * persistent data folder. Initialize sets every field to its start value and gives most arrays
 * their fixed length (units, decks, rarity slots, sub missions), with a fresh buff object per
 * unit, so a new instance is fully allocated. Save writes the whole object through StringUtil.
 * Load returns null when the file is absent and deletes the file when it can't be parsed. Destroy
 * removes the file if present.
 */
using System;
using System.IO;
using UnityEngine;

namespace Net
{
    /// <summary>
    /// バトル中断データ (アプリが落ちてもバトルを再開できるよう端末に保存する)
    /// </summary>
    [Serializable]
    public class BattleInterruptedData
    {
        public const int UnitMax = 6;
        public const int DeckMax = 3;
        public const int RarityMax = 99;
        public const int SubMissionMax = 16;

        private const string FileName = "battle_interrupted.json";

        public bool useInterruption;
        public int hp;
        public uint[] drops;
        public int[] raritys;
        public int map;
        public int select;
        public int[] chakras;
        public BattleCompute.BuffStatus.InterruptedBuff[] buffs;
        public bool[] changes;
        public int[] subMissions;

        public BattleInterruptedData()
        {
            Initialize();
        }

        public void Initialize()
        {
            useInterruption = false;
            hp = 0;
            // Drops start as an empty array rather than at a fixed size.
            drops = new uint[0];
            raritys = new int[RarityMax];
            map = 0;
            // -1 marks no selection, unlike the other fields that start at 0.
            select = -1;
            chakras = new int[UnitMax];
            buffs = new BattleCompute.BuffStatus.InterruptedBuff[UnitMax];
            for (int i = 0; i < UnitMax; ++i)
            {
                buffs[i] = new BattleCompute.BuffStatus.InterruptedBuff();
            }
            changes = new bool[DeckMax];
            subMissions = new int[SubMissionMax];
        }

        private static string SavePath
        {
            get { return Path.Combine(Application.persistentDataPath, FileName); }
        }

        /// <summary>
        /// 中断データを保存
        /// </summary>
        public void Save()
        {
            // Overwrites any earlier save at the same path.
            File.WriteAllText(SavePath, StringUtil.Serialize(this, true));
        }

        /// <summary>
        /// 中断データを読み込む (無ければ null)
        /// </summary>
        public static BattleInterruptedData Load()
        {
            if (!File.Exists(SavePath))
            {
                return null;
            }
            try
            {
                return StringUtil.Deserialize<BattleInterruptedData>(File.ReadAllText(SavePath), true);
            }
            catch (Exception)
            {
                // A file that fails to parse is deleted, so later loads don't keep failing on it.
                Destroy();
                return null;
            }
        }

        /// <summary>
        /// 中断データの破棄
        /// </summary>
        public static void Destroy()
        {
            if (File.Exists(SavePath))
            {
                File.Delete(SavePath);
            }
        }
    }
}
