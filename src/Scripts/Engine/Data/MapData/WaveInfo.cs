/*
 * Describes one wave entry: either an enemy spawn, given by type, id, level, count and the entry,
 * AI, range, drop and boss fields, or, when id is negative, a control command whose argument is
 * param. Type and Command values are stored as plain ints and cast back when read.
 */
using System;

[Serializable]
public class WaveInfo
{
    public bool enabled = true;
    public int type;
    public int id;
    public uint level = 1;
    public int count = 1;
    public int enterType;
    public int enterId = 1;
    public int param;
    public int aiType;
    public int rangeType;
    public int dropRate;
    public int bossId;
    public int bossParts;
    public int way = 5; // way no

    public enum Type
    {
        Unit,
        NoTarget,
        Boss,
        MBoss
    }

    private static string[] typeNames = new string[]
	{
        "敵",
        "非敵",
        "ボス",
        "中ﾎﾞｽ"
	};

    public WaveInfo.Type GetEnemyType()
    {
        return (WaveInfo.Type)type;
    }

    public static string[] GetTypeNames()
    {
        return typeNames;
    }

    //カウンターの対象か
    public bool isTarget()
    {
        // Only NoTarget is excluded, so Unit, Boss and MBoss all count.
        return type != (int)Type.NoTarget;
    }

    //ボス敵か
    public bool isBoss()
    {
        return type == (int)Type.Boss;
    }
    //中ボス敵か
    public bool isMBoss()
    {
        return type == (int)Type.MBoss;
    }
    //出現数を返す
    public int GetCount()
    {
        // A boss always spawns once; its count field is read by GetBossHp as hit points instead.
        if (isBoss())
        {
            return 1;
        }
        else
        {
            return count;
        }
    }
    //ボスの体力を返す
    public int GetBossHp()
    {
        return count;
    }

    // Wave制御
    public bool isCommand()
    {
        return id < 0;
    }

    public enum Command
    {
        WaitFrame = -1,
        WaitDestroyAll = -2,
        WaitDestroyWave = -3,
    }

    public Command GetCommand()
    {
        return (Command)id;
    }

    public void SetCommand(Command command)
    {
        id = (int)command;
    }

    public int GetWaitTurn()
    {
        // GetWaitTurn and GetWaitDestroyWaveId both read param, so its meaning depends on which
        // command id holds.
        return param;
    }

    public int GetWaitDestroyWaveId()
    {
        return param;
    }

    public WaveInfo Clone()
    {
        WaveInfo info = (WaveInfo)MemberwiseClone();
        return info;
    }
}
