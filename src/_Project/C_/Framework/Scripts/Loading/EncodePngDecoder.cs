/*
 * Turns a TextAsset holding a custom header followed by PNG bytes into a Texture2D. DecodeHeader
 * builds eight 4-byte Union slots, 32 bytes in all, with the size, an ASCII code, the version and
 * the format. Decode reads the first big-endian int as the offset where the PNG starts. From there
 * it reads the IHDR width and height, then hands the remaining bytes to Texture2D.LoadImage.
 */
using System;
using System.Runtime.InteropServices;

using UnityEngine;
using System.Text;


public static class EncodePngDecoder
{
    /// <summary>
    /// Each member indexes one 4-byte slot. The padding slots stay zero.
    /// </summary>
    public enum Header
    {
        Size = 0,
        Code = 1,
        Version = 2,
        Format = 3,
        Padding_1 = 4,
        Padding_2 = 5,
        Padding_3 = 6,
        Padding_4 = 7,
    }

    private const int SIZE_SIGNATURE = 8;
    private const int SIZE_IHDR = 8 + 17;
    private const int SIZE_IHDR_CHUNK = 4;
    private const int SIZE_IHDR_CODE = 4;
    private const int SIZE_IHDR_WIDTH = 4;
    private const int SIZE_IHDR_HEIGHT = 4;
    private const int SIZE_IHDR_DEPTH = 1;
    private const int SIZE_IHDR_COLOR = 1;
    private const int SIZE_BUFFER = 8;
    private const int VERSION = 1;


    /// <summary>
    /// Overlays an int, four bytes, two chars and two shorts on the same 4 bytes. On a
    /// little-endian host, byte0 is the least significant byte of int0.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct Union
    {
        [FieldOffset(0)]
        public int int0;

        [FieldOffset(0)]
        public byte byte0;
        [FieldOffset(1)]
        public byte byte1;
        [FieldOffset(2)]
        public byte byte2;
        [FieldOffset(3)]
        public byte byte3;

        [FieldOffset(0)]
        public char char0;
        [FieldOffset(2)]
        public char char1;

        [FieldOffset(0)]
        public short short0;
        [FieldOffset(2)]
        public short short1;

        /// <summary>
        /// Reversing BitConverter output gives big-endian order on a little-endian host, which is
        /// the order ReadInt expects.
        /// </summary>
        public byte[] WriteData
        {
            get
            {
                byte[] bytes = BitConverter.GetBytes(int0);
                Array.Reverse(bytes);
                return bytes;
            }
        }
    }

    public struct DecodeHeader
    {
        public Union[] m_Buffer;

        public DecodeHeader(TextureFormat textureFormat)
        {
            m_Buffer = new Union[SIZE_BUFFER];
            // GetSize runs after m_Buffer is assigned, so it returns 4 * 8 = 32.
            m_Buffer[(int)Header.Size].int0 = GetSize();
            byte[] code = System.Text.Encoding.ASCII.GetBytes("HHDH");
            m_Buffer[(int)Header.Code].byte0 = code[0];
            m_Buffer[(int)Header.Code].byte1 = code[1];
            m_Buffer[(int)Header.Code].byte2 = code[2];
            m_Buffer[(int)Header.Code].byte3 = code[3];
            m_Buffer[(int)Header.Version].short0 = VERSION;
            m_Buffer[(int)Header.Format].int0 = (int)textureFormat;
        }

        public int GetSize()
        {
            return 4 * m_Buffer.Length;
        }

        public Union this[Header indexer]
        {
            get
            {
                return m_Buffer[(int)indexer];
            }
        }
    }

    public static Texture2D Decode(TextAsset textAsset)
    {
        if (textAsset == null)
        {
            return null;
        }

        byte[] buffer = textAsset.bytes;
        // The stored size doubles as the PNG offset, because the PNG data follows the header
        // directly.
        int index = ReadInt(buffer, 0);

        int idx = 0, sizeOfInt = 4;

        int size = ReadInt(buffer, idx);
        idx += sizeOfInt;

        // CODE
        idx += sizeOfInt;
        // VERSION
        idx += sizeOfInt;

        TextureFormat textureFormat = (TextureFormat)ReadInt(buffer, idx);

        // With a 32-byte header, the signature occupies 32 to 39. The IHDR length is at 40, the
        // type at 44, the width at 48, the height at 52, the depth at 56 and the colour type at
        // 57.
        idx = index + SIZE_SIGNATURE;
        int lengthOfIHDR = ReadInt(buffer, idx);
        idx += SIZE_IHDR_CHUNK;

        idx += sizeOfInt;

        int width = ReadInt(buffer, idx);
        idx += SIZE_IHDR_WIDTH;

        int height = ReadInt(buffer, idx);
        idx += SIZE_IHDR_HEIGHT;

        byte depth = buffer[idx++];
        byte color = buffer[idx];

        Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);

        // load raw data
        int offsetOfRaw = index;
        int lengthOfRaw = textAsset.bytes.Length - offsetOfRaw;
        byte[] raw = new byte[lengthOfRaw];
        System.Buffer.BlockCopy(buffer, offsetOfRaw, raw, 0, lengthOfRaw);
        // LoadImage replaces the texture's size and contents with the decoded PNG. It starts from
        // the 8-byte signature at the offset.
        texture.LoadImage(raw);

        texture.filterMode = FilterMode.Bilinear;
        texture.wrapMode = TextureWrapMode.Clamp;
        // Apply uploads the pixel data after the filter and wrap settings are set.
        texture.Apply();
        texture.name = textAsset.name;

        return texture;
    }

    /// <summary>
    /// Compares four ASCII bytes against "IHDR". An index within three bytes of the end throws
    /// instead of returning false.
    /// </summary>
    private static bool IsIHDR(byte[] buffer, int index)
    {
        if ('I' != (char)buffer[(int)index])
        {
            return false;
        }

        if ('H' != (char)buffer[(int)index + 1])
        {
            return false;
        }

        if ('D' != (char)buffer[(int)index + 2])
        {
            return false;
        }

        if ('R' != (char)buffer[(int)index + 3])
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Interprets four bytes as big-endian on either host order. It reverses them only where the
    /// runtime is little-endian.
    /// </summary>
    private static int ReadInt(byte[] buffer, int index)
    {
        if (!BitConverter.IsLittleEndian)
        {
            return BitConverter.ToInt32(buffer, index);
        }
        byte[] data = new byte[4];
        for (int loop = 0; loop < 4; ++loop)
        {
            data[loop] = (byte)buffer[index + 3 - loop];
        }
        return BitConverter.ToInt32(data, 0);
    }

    /// <summary>
    /// Returns BitConverter's dash-separated hex text. On little-endian hosts the bytes are
    /// reversed, following the same order as ReadInt.
    /// </summary>
    private static string ReadString(byte[] buffer, int index, int length)
    {
        if (!BitConverter.IsLittleEndian)
        {
            return BitConverter.ToString(buffer, index, length);
        }
        byte[] data = new byte[length];
        for (int loop = 0; loop < length; ++loop)
        {
            data[loop] = (byte)buffer[index + length - 1 - loop];
        }
        return BitConverter.ToString(data, 0, length);
    }

    /// <summary>
    /// PNG colour type 2 (truecolour) with depth 8 maps to RGB24, and type 6 (truecolour with
    /// alpha) with depth 8 maps to RGBA32. Every other combination falls back to RGBA32.
    /// </summary>
    private static TextureFormat GetPngTextureFormat(byte depth, byte color)
    {
        switch (color)
        {
            case 0:
                break;

            case 2:
                switch (depth)
                {
                    case 8:
                        return TextureFormat.RGB24;
                }
                break;

            case 3:
                break;

            case 4:
                break;

            case 6:
                switch (depth)
                {
                    case 8:
                        return TextureFormat.RGBA32;
                }
                break;
        }
        return TextureFormat.RGBA32;
    }
}
