// Stand-in for Unity's UNet NetworkWriter and NetworkReader, written for this project: a real
// little-endian binary buffer with what the generated serializers (GeneratedNetworkCode) use: a
// ushort, and a packed uint in UNet's variable-length form (one byte up to 240, then 2 to 5 bytes).
using System;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Unlike UNet's NetworkWriter, only these two writes exist and there is no ToArray or
    /// AsArraySegment, so the written bytes cannot be taken back out.
    /// </summary>
    public class NetworkWriter
    {
        byte[] m_Buffer = new byte[64];
        int m_Pos;

        void Put(byte b)
        {
            if (m_Pos >= m_Buffer.Length) Array.Resize(ref m_Buffer, Math.Max(64, m_Buffer.Length * 2));
            m_Buffer[m_Pos++] = b;
        }

        void PutLittleEndian(ulong value, int bytes)
        {
            for (int i = 0; i < bytes; i++) Put((byte)(value >> (8 * i)));
        }

        public void WritePackedUInt32(uint value)
        {
            if (value <= 240) { Put((byte)value); return; }
            if (value <= 2287) { Put((byte)((value - 240) / 256 + 241)); Put((byte)((value - 240) % 256)); return; }
            if (value <= 67823) { Put(249); Put((byte)((value - 2288) / 256)); Put((byte)((value - 2288) % 256)); return; }
            if (value <= 16777215) { Put(250); PutLittleEndian(value, 3); return; }
            Put(251); PutLittleEndian(value, 4);
        }
        public void Write(ushort value) { PutLittleEndian(value, 2); }
    }

    public class NetworkReader
    {
        readonly byte[] m_Buffer;
        readonly int m_Length;
        int m_Pos;

        public NetworkReader(byte[] buffer) { m_Buffer = buffer ?? new byte[0]; m_Length = m_Buffer.Length; }

        /// <summary>
        /// This is private here, while UNet's NetworkReader exposes ReadByte and many other reads
        /// publicly.
        /// </summary>
        byte ReadByte()
        {
            if (m_Pos >= m_Length) throw new IndexOutOfRangeException("NetworkReader: no byte left at " + m_Pos);
            return m_Buffer[m_Pos++];
        }

        ulong ReadLittleEndian(int bytes)
        {
            ulong v = 0;
            for (int i = 0; i < bytes; i++) v |= (ulong)ReadByte() << (8 * i);
            return v;
        }

        public uint ReadPackedUInt32()
        {
            byte a0 = ReadByte();
            if (a0 < 241) return a0;
            byte a1 = ReadByte();
            if (a0 <= 248) return (uint)(240 + 256 * (a0 - 241) + a1);
            byte a2 = ReadByte();
            if (a0 == 249) return (uint)(2288 + 256 * a1 + a2);
            byte a3 = ReadByte();
            if (a0 == 250) return (uint)(a1 | (a2 << 8) | (a3 << 16));
            byte a4 = ReadByte();
            if (a0 == 251) return (uint)a1 | ((uint)a2 << 8) | ((uint)a3 << 16) | ((uint)a4 << 24);
            throw new IndexOutOfRangeException("NetworkReader: " + a0 + " does not start a packed uint");
        }
        public ushort ReadUInt16() { return (ushort)ReadLittleEndian(2); }
    }
}
