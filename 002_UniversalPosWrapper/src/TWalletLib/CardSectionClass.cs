/*
 * Keeps a 256-byte card image in ByteArray and reads and writes fixed-size fields in it through
 * BitConverter, so values use the machine's byte order. The image has three zones, each addressed
 * by a slot index: 16-bit values at Index*2 from byte 0, 32-bit values at 60 + Index*4, and date
 * values at 180 + Index*4. A date is stored as whole seconds after startdate. Every setter ends in
 * WriteBuffer, and every getter reads ByteArray directly, so a replaced ByteArray is seen at once.
 */
using System;

namespace TWalletLib
{
	public class CardSectionClass
	{
		private const int StartInt32Index = 60;

		private const int StartDateIndex = 180;

		internal static DateTime startdate = new DateTime(2010, 1, 1, 0, 0, 0);

		/// <summary>
		/// WalletCard.RawData hands this array out and can swap it for another. All offsets below
		/// assume it is at least 256 bytes long.
		/// </summary>
		internal byte[] ByteArray = new byte[256];

		/// <summary>
		/// Copies Buff byte by byte starting at Index. If Index + Buff.Length passes the end, the
		/// copy throws partway, and the bytes already written stay changed.
		/// </summary>
		internal void WriteBuffer(byte[] Buff, int Index)
		{
			for (int i = 0; i < Buff.Length; i++)
			{
				ByteArray[Index + i] = Buff[i];
			}
		}

		/// <summary>
		/// Maps a 32-bit slot to its byte offset. For example, slot 3 maps to 3*4 + 60 = 72, so it
		/// covers bytes 72..75.
		/// </summary>
		private int Int32IndexToPosition(int Index)
		{
			return Index * 4 + 60;
		}

		internal uint GetPositionUInt32Value(int Position)
		{
			return BitConverter.ToUInt32(ByteArray, Position);
		}

		private int GetPositionInt32Value(int Position)
		{
			return BitConverter.ToInt32(ByteArray, Position);
		}

		internal ushort GetPositionUInt16Value(int Position)
		{
			return BitConverter.ToUInt16(ByteArray, Position);
		}

		private short GetPositionInt16Value(int Position)
		{
			return BitConverter.ToInt16(ByteArray, Position);
		}

		internal uint GetUInt32Value(int Index)
		{
			return GetPositionUInt32Value(Int32IndexToPosition(Index));
		}

		internal int GetInt32Value(int Index)
		{
			return GetPositionInt32Value(Int32IndexToPosition(Index));
		}

		/// <summary>
		/// 16-bit slots start at byte 0. For example, slot 15 covers bytes 30..31.
		/// </summary>
		internal ushort GetUInt16Value(int Index)
		{
			return GetPositionUInt16Value(Index * 2);
		}

		internal short GetInt16Value(int Index)
		{
			return GetPositionInt16Value(Index * 2);
		}

		internal void SetUInt32Value(int Index, uint value)
		{
			byte[] Buff = BitConverter.GetBytes(value);
			WriteBuffer(Buff, Int32IndexToPosition(Index));
		}

		internal void SetInt32Value(int Index, int value)
		{
			byte[] Buff = BitConverter.GetBytes(value);
			WriteBuffer(Buff, Int32IndexToPosition(Index));
		}

		internal void SetUInt16Value(int Index, ushort value)
		{
			byte[] Buff = BitConverter.GetBytes(value);
			WriteBuffer(Buff, Index * 2);
		}

		internal void SetInt16Value(int Index, short value)
		{
			byte[] Buff = BitConverter.GetBytes(value);
			WriteBuffer(Buff, Index * 2);
		}

		/// <summary>
		/// Fractional seconds are dropped by Math.Truncate. For example, a time one day and 0.7 s
		/// after startdate stores 86400.
		/// </summary>
		private static uint DatumtoInt32(DateTime Value)
		{
			return (uint)Math.Truncate((Value - startdate).TotalSeconds);
		}

		private static DateTime Int32toDatum(uint value)
		{
			DateTime result = startdate;
			result = result.AddSeconds(value);
			return result;
		}

		/// <summary>
		/// Returns the raw second count of date slot Index, read from byte 180 + Index*4.
		/// </summary>
		internal uint GetDateValue(int Index)
		{
			return BitConverter.ToUInt32(ByteArray, Index * 4 + 180);
		}

		private void SetDateValue(int Index, uint value)
		{
			byte[] Buff = BitConverter.GetBytes(value);
			WriteBuffer(Buff, Index * 4 + 180);
		}

		internal DateTime GetDateTimeValue(int Index)
		{
			return Int32toDatum(GetDateValue(Index));
		}

		internal void SetDateTimeValue(int Index, DateTime value)
		{
			SetDateValue(Index, DatumtoInt32(value));
		}
	}
}
