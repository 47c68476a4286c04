/// <summary>
/// Reads little-endian numbers and strings in sequence from a byte array. Every Get method reads at
/// the cursor p, which starts at 0, and moves it past what it read, so fields must be read in the
/// order they were written. isEnd reports when p has reached the end; the reads themselves check no
/// bounds and throw when the data runs out.
/// </summary>
public class BinDataImport
{
    public byte[] b;
    public int p;

    public BinDataImport(byte[] b)
    {
        this.b = b;
    }

    public bool isEnd()
    {
        return p >= b.Length;
    }

    public long GetLong()
    {
        // The low four bytes are cast to uint before widening, so their top bit is not
        // sign-extended into the high half; bytes 01 00 00 00 00 00 00 00 give 1.
        long value = ((long)(uint)(b[p] | (b[p + 1] << 8) | (b[p + 2] << 16) | (b[p + 3] << 24)) |
            ((long)(b[p + 4] | (b[p + 5] << 8) | (b[p + 6] << 16) | (b[p + 7] << 24)) << 32));

        p += 8;
        return value;
    }

    public ulong GetULong()
    {
        ulong value = ((ulong)(uint)(b[p] | (b[p + 1] << 8) | (b[p + 2] << 16) | (b[p + 3] << 24)) |
            ((ulong)(uint)(b[p + 4] | (b[p + 5] << 8) | (b[p + 6] << 16) | (b[p + 7] << 24)) << 32));

        p += 8;
        return value;
    }

    public int GetInt()
    {
        int value = (b[p] | (b[p + 1] << 8) | (b[p + 2] << 16) | (b[p + 3] << 24));
        p += 4;
        return value;
    }

    public uint GetUInt()
    {
        uint value = (uint)(b[p] | (uint)(b[p + 1] << 8) | (uint)(b[p + 2] << 16) | (uint)(b[p + 3] << 24));
        p += 4;
        return value;
    }

    public int GetShort()
    {
        // The cast to short restores the sign, so bytes FF FF give -1, while GetUShort gives
        // 65535.
        int value = (short)((b[p] | (b[p + 1] << 8)));
        p += 2;
        return value;
    }

    public int GetUShort()
    {
        int value = (ushort)((b[p] | (b[p + 1] << 8)));
        p += 2;
        return value;
    }

    public int GetByte()
    {
        int value = b[p];
        p += 1;
        return value;
    }

    public int GetSByte()
    {
        int value = (sbyte)b[p];
        p += 1;
        return value;
    }

    /// <summary>
    /// Reads a fixed field of n bytes: the text stops at the first NUL or after n bytes, but p
    /// always advances by n, so "abc" plus NUL in a 40-byte field still moves p by 40.
    /// </summary>
    public string GetLenString(int n = 40)
    {
        int cnt = 0;
        while (b[p + cnt] != '\0' && cnt < n)
        {
            cnt++;
        }

        string s = System.Text.Encoding.UTF8.GetString(b, p, cnt);
        p += n;
        return s;
    }

    public string GetString()
    {
        int cnt = 0;
        while (b[p + cnt] != '\0')
        {
            cnt++;
        }
        string s = System.Text.Encoding.UTF8.GetString(b, p, cnt);
        p += cnt + 1;   // +1 is NUL
        return s;
    }
}
