/*
 * Serializes a LobbyMyPlayer.CellType over UNET. Each of its two int arrays goes on the wire as a
 * UInt16 count followed by packed UInt32 values, red array first, then blue, and reading follows
 * the same order. A null array is written as count zero and read back as an empty array, not null.
 */
using System.Runtime.InteropServices;
using UnityEngine.Networking;

namespace Unity
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class GeneratedNetworkCode
	{
		public static LobbyMyPlayer.CellType _ReadCellType_LobbyMyPlayer(NetworkReader reader)
		{
			LobbyMyPlayer.CellType value = new LobbyMyPlayer.CellType();
			value.redCellType = _ReadArrayInt32_None(reader);
			value.blueCellType = _ReadArrayInt32_None(reader);
			return value;
		}

		public static void _WriteCellType_LobbyMyPlayer(NetworkWriter writer, LobbyMyPlayer.CellType value)
		{
			_WriteArrayInt32_None(writer, value.redCellType);
			_WriteArrayInt32(writer, value.blueCellType);
		}

		public static int[] _ReadArrayInt32_None(NetworkReader reader)
		{
			int num = reader.ReadUInt16();
			if (num == 0)
			{
				return new int[0];
			}
			int[] array = new int[num];
			for (int i = 0; i < num; i++)
			{
				// Negative ints survive the round trip because the uint cast on write and the int
				// cast on read keep the same bits, though they pack into more bytes than small
				// positive values.
				array[i] = (int)reader.ReadPackedUInt32();
			}
			return array;
		}

		public static void _WriteArrayInt32_None(NetworkWriter writer, int[] value)
		{
			if (value == null)
			{
				writer.Write((ushort)0);
				return;
			}
			// The count is 16 bits, so arrays must hold at most 65535 entries.
			ushort num = (ushort)value.Length;
			writer.Write(num);
			for (ushort num2 = 0; num2 < value.Length; num2 = (ushort)(num2 + 1))
			{
				writer.WritePackedUInt32((uint)value[num2]);
			}
		}

        public static void _WriteArrayInt32(NetworkWriter writer, int[] value)
        {
            if (value == null)
            {
                writer.Write((ushort)0);
                return;
            }
            ushort num = (ushort)value.Length;
            writer.Write(num);
            for (ushort num2 = 0; num2 < value.Length; num2 = (ushort)(num2 + 1))
            {
                writer.WritePackedUInt32((uint)value[num2]);
            }
        }
    }
}
