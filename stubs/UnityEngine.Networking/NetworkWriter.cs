// Stand-in for Unity's UNet NetworkWriter and NetworkReader, written for this project: a real
// little-endian binary buffer. Strings and byte arrays are prefixed with a ushort length; packed
// integers use UNet's variable-length form (one byte up to 240, then 2, 3, 4 or 5 bytes for uint).
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        const int k_MaxStringLength = 1024 * 32;
        byte[] m_Buffer;
        int m_Pos;
        static readonly UTF8Encoding s_Encoding = new UTF8Encoding();

        public NetworkWriter() { m_Buffer = new byte[64]; }
        public NetworkWriter(byte[] buffer) { m_Buffer = buffer; }

        public short Position { get { return (short)m_Pos; } }
        public void SeekZero() { m_Pos = 0; }
        public byte[] ToArray() { var r = new byte[m_Pos]; Array.Copy(m_Buffer, r, m_Pos); return r; }
        public byte[] AsArray() { return m_Buffer; }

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

        public void WritePackedUInt64(ulong value)
        {
            if (value <= 67823) { WritePackedUInt32((uint)value); return; }
            for (int n = 3; n <= 8; n++)
                if (n == 8 || value < 1UL << (8 * n)) { Put((byte)(247 + n)); PutLittleEndian(value, n); return; }
        }

        public void Write(NetworkInstanceId value) { WritePackedUInt32(value.Value); }
        public void Write(char value) { Put((byte)value); }
        public void Write(byte value) { Put(value); }
        public void Write(sbyte value) { Put((byte)value); }
        public void Write(bool value) { Put((byte)(value ? 1 : 0)); }
        public void Write(short value) { PutLittleEndian((ushort)value, 2); }
        public void Write(ushort value) { PutLittleEndian(value, 2); }
        public void Write(int value) { PutLittleEndian((uint)value, 4); }
        public void Write(uint value) { PutLittleEndian(value, 4); }
        public void Write(long value) { PutLittleEndian((ulong)value, 8); }
        public void Write(ulong value) { PutLittleEndian(value, 8); }
        public void Write(float value) { Write(BitConverter.SingleToUInt32Bits(value)); }
        public void Write(double value) { Write(BitConverter.DoubleToUInt64Bits(value)); }

        public void Write(string value)
        {
            if (value == null) { Write((ushort)0); return; }
            byte[] bytes = s_Encoding.GetBytes(value);
            if (bytes.Length >= k_MaxStringLength) throw new IndexOutOfRangeException("Serialize(string) too long: " + bytes.Length);
            Write((ushort)bytes.Length);
            foreach (var b in bytes) Put(b);
        }

        public void Write(byte[] buffer, int count) { Write(buffer, 0, count); }
        public void Write(byte[] buffer, int offset, int count)
        {
            for (int i = 0; i < count; i++) Put(buffer[offset + i]);
        }

        public void WriteBytesAndSize(byte[] buffer, int count)
        {
            if (buffer == null || count == 0) { Write((ushort)0); return; }
            Write((ushort)count);
            Write(buffer, 0, count);
        }

        public void WriteBytesFull(byte[] buffer)
        {
            if (buffer == null) { Write((ushort)0); return; }
            Write((ushort)buffer.Length);
            Write(buffer, 0, buffer.Length);
        }

        public void Write(Vector2 value) { Write(value.x); Write(value.y); }
        public void Write(Vector3 value) { Write(value.x); Write(value.y); Write(value.z); }
        public void Write(Vector4 value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
        public void Write(Quaternion value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
        public void Write(Color value) { Write(value.r); Write(value.g); Write(value.b); Write(value.a); }
    }

    public class NetworkReader
    {
        readonly byte[] m_Buffer;
        readonly int m_Length;
        int m_Pos;
        static readonly UTF8Encoding s_Encoding = new UTF8Encoding();

        public NetworkReader() : this(new byte[0]) { }
        public NetworkReader(byte[] buffer) { m_Buffer = buffer ?? new byte[0]; m_Length = m_Buffer.Length; }
        public NetworkReader(NetworkWriter writer) { m_Buffer = writer.ToArray(); m_Length = m_Buffer.Length; }

        public uint Position { get { return (uint)m_Pos; } }
        public int Length { get { return m_Length; } }
        public void SeekZero() { m_Pos = 0; }

        public byte ReadByte()
        {
            if (m_Pos >= m_Length) throw new IndexOutOfRangeException("NetworkReader:ReadByte out of range:" + ToString());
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
            throw new IndexOutOfRangeException("ReadPackedUInt32() failure: " + a0);
        }

        public ulong ReadPackedUInt64()
        {
            byte a0 = m_Pos < m_Length ? m_Buffer[m_Pos] : (byte)0;
            if (a0 <= 249) return ReadPackedUInt32();
            ReadByte();
            return ReadLittleEndian(a0 - 247);
        }

        public NetworkInstanceId ReadNetworkId() { return new NetworkInstanceId(ReadPackedUInt32()); }
        public sbyte ReadSByte() { return (sbyte)ReadByte(); }
        public short ReadInt16() { return (short)ReadLittleEndian(2); }
        public ushort ReadUInt16() { return (ushort)ReadLittleEndian(2); }
        public int ReadInt32() { return (int)ReadLittleEndian(4); }
        public uint ReadUInt32() { return (uint)ReadLittleEndian(4); }
        public long ReadInt64() { return (long)ReadLittleEndian(8); }
        public ulong ReadUInt64() { return ReadLittleEndian(8); }
        public float ReadSingle() { return BitConverter.UInt32BitsToSingle(ReadUInt32()); }
        public double ReadDouble() { return BitConverter.UInt64BitsToDouble(ReadUInt64()); }
        public char ReadChar() { return (char)ReadByte(); }
        public bool ReadBoolean() { return ReadByte() == 1; }

        public string ReadString()
        {
            ushort n = ReadUInt16();
            if (n == 0) return "";
            return s_Encoding.GetString(ReadBytes(n));
        }

        public byte[] ReadBytes(int count)
        {
            if (count < 0) throw new IndexOutOfRangeException("NetworkReader ReadBytes " + count);
            var r = new byte[count];
            for (int i = 0; i < count; i++) r[i] = ReadByte();
            return r;
        }

        public byte[] ReadBytesAndSize()
        {
            ushort n = ReadUInt16();
            return n == 0 ? null : ReadBytes(n);
        }

        public Vector2 ReadVector2() { return new Vector2(ReadSingle(), ReadSingle()); }
        public Vector3 ReadVector3() { return new Vector3(ReadSingle(), ReadSingle(), ReadSingle()); }
        public Vector4 ReadVector4() { return new Vector4(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }
        public Quaternion ReadQuaternion() { return new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }
        public Color ReadColor() { return new Color(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle()); }

        public override string ToString() { return "NetBuf sz:" + m_Length + " pos:" + m_Pos; }
    }
}
