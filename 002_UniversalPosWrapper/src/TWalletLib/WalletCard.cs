/*
 * Presents a wallet card as typed properties, each read from and written to a fixed offset of one
 * CardSectionClass byte image, which RawData exposes. Cardtype carries feature bits, and when a
 * feature bit is clear, the getters for its fields return 0 even though the bytes remain. Saldo
 * setters clamp to their min and max, and min/max setters pull the saldo back inside the range.
 * CheckSum is a CRC over the front of the image, so after fields change it must be recomputed, as
 * IncrementCounter does, or isValid fails.
 */
using System;

namespace TWalletLib
{
	public class WalletCard : I_WalletCard
	{
		/// <summary>
		/// These offsets match the literal positions used by MagicNumber, VersionNumber and
		/// CheckSum below.
		/// </summary>
		private const int m_MagicNumberIndex = 245;

		private const int m_VersionIndex = 249;

		private const int m_CSumIndex = 251;

		private CardSectionClass m_CardSection;

		/// <summary>
		/// Copies through property setters, so the order matters. Cardtype comes first so the
		/// destination's gated getters work during the later clamping. Each Min and Max is set
		/// before its Saldo, so the saldo is clamped against the new bounds rather than stale ones.
		/// CheckSum and RawData are not copied.
		/// </summary>
		public static void Copy(I_WalletCard Source, I_WalletCard Destination)
		{
			Destination.Cardtype = Source.Cardtype;
			Destination.CanPoints = Source.CanPoints;
			Destination.CanCredit = Source.CanCredit;
			Destination.CanTable = Source.CanTable;
			Destination.CanWaiter = Source.CanWaiter;
			Destination.CanCounter = Source.CanCounter;
			Destination.CardNumber = Source.CardNumber;
			Destination.IsUidCard = Source.IsUidCard;
			Destination.Locked = Source.Locked;
			Destination.Mandant = Source.Mandant;
			Destination.Outlet = Source.Outlet;
			Destination.Pricemodel = Source.Pricemodel;
			Destination.Persontype = Source.Persontype;
			Destination.PointsMin = Source.PointsMin;
			Destination.PointsMax = Source.PointsMax;
			Destination.PointsSaldo = Source.PointsSaldo;
			Destination.TableNr = Source.TableNr;
			Destination.PartyNr = Source.PartyNr;
			Destination.WaiterNumber = Source.WaiterNumber;
			Destination.PriceFinding = Source.PriceFinding;
			Destination.SubventCount = Source.SubventCount;
			Destination.CounterMax = Source.CounterMax;
			Destination.CounterMin = Source.CounterMin;
			Destination.CounterSaldo = Source.CounterSaldo;
			Destination.Counter = Source.Counter;
			Destination.ClientNumber = Source.ClientNumber;
			Destination.CreditMin = Source.CreditMin;
			Destination.CreditMax = Source.CreditMax;
			Destination.CreditSaldo = Source.CreditSaldo;
			Destination.GivenSubvent = Source.GivenSubvent;
			Destination.ExtraPointsMin = Source.ExtraPointsMin;
			Destination.ExtraPointsMax = Source.ExtraPointsMax;
			Destination.ExtraPoints1 = Source.ExtraPoints1;
			Destination.ExtraPoints2 = Source.ExtraPoints2;
			Destination.ExtraPoints3 = Source.ExtraPoints3;
			Destination.LastProcessDate = Source.LastProcessDate;
			Destination.StartDate = Source.StartDate;
			Destination.EndDate = Source.EndDate;
			Destination.LastFormatDate = Source.LastFormatDate;
			Destination.LastSubventDate = Source.LastSubventDate;
			Destination.Uid = Source.Uid;
			Destination.VersionNumber = Source.VersionNumber;
			Destination.MagicNumber = Source.MagicNumber;
		}

		/// <summary>
		/// Creates the section on first access; setting it replaces the whole byte image.
		/// </summary>
		private CardSectionClass CardSection
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (m_CardSection == null)
				{
					m_CardSection = new CardSectionClass();
				}
				return m_CardSection;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				m_CardSection = value;
			}
		}

#region "Properties"

		/// <summary>
		/// 16-bit slot 0 (bytes 0..1). Its bits are: 1 points, 2 credit, 4 table, 8 waiter, 16 uid
		/// card, 32 locked, 64 counter.
		/// </summary>
		public ushort Cardtype
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetUInt16Value(0);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt16Value(0, value);
			}
		}

		public bool CanPoints
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return (Cardtype & 1) == 1;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (value)
				{
					Cardtype = (ushort)(Cardtype | 1);
				}
				else
				{
					// The & produces an int, hence the cast. Only bit 0 is cleared; the other
					// flags are kept.
					Cardtype = (ushort)(Cardtype & ~1);
				}
			}
		}

		public bool CanCredit
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return (Cardtype & 2) == 2;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (value)
				{
					Cardtype = (ushort)(Cardtype | 2);
				}
				else
				{
					Cardtype = (ushort)(Cardtype & ~2);
				}
			}
		}

		public bool CanTable
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return (Cardtype & 4) == 4;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (value)
				{
					Cardtype = (ushort)(Cardtype | 4);
				}
				else
				{
					Cardtype = (ushort)(Cardtype & ~4);
				}
			}
		}

		public bool CanWaiter
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return (Cardtype & 8) == 8;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (value)
				{
					Cardtype = (ushort)(Cardtype | 8);
				}
				else
				{
					Cardtype = (ushort)(Cardtype & ~8);
				}
			}
		}

		public bool CanCounter
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return (Cardtype & 64) == 64;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (value)
				{
					Cardtype = (ushort)(Cardtype | 64);
				}
				else
				{
					Cardtype = (ushort)(Cardtype & ~64);
				}
			}
		}

		/// <summary>
		/// 32-bit slot 0, bytes 60..63; not gated by any flag.
		/// </summary>
		public uint CardNumber
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetUInt32Value(0);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt32Value(0, value);
			}
		}

		public bool IsUidCard
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return (Cardtype & 16) == 16;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (value)
				{
					Cardtype = (ushort)(Cardtype | 16);
				}
				else
				{
					Cardtype = (ushort)(Cardtype & ~16);
				}
			}
		}

		public bool Locked
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return (Cardtype & 32) == 32;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (value)
				{
					Cardtype = (ushort)(Cardtype | 32);
				}
				else
				{
					Cardtype = (ushort)(Cardtype & ~32);
				}
			}
		}

		/// <summary>
		/// 16-bit slot 1, bytes 2..3.
		/// </summary>
		public ushort Mandant
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetUInt16Value(1);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt16Value(1, value);
			}
		}

		public ushort Outlet
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetUInt16Value(2);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt16Value(2, value);
			}
		}

		public ushort Pricemodel
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetUInt16Value(3);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt16Value(3, value);
			}
		}

		public ushort Persontype
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetUInt16Value(4);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt16Value(4, value);
			}
		}

		/// <summary>
		/// 16-bit slot 5. The setter checks the max first, then the min. For example, with min -10
		/// and max 100, setting 150 stores 100. When CanPoints is clear, both bound getters return
		/// 0, so any write stores 0.
		/// </summary>
		public short PointsSaldo
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanPoints)
				{
					return CardSection.GetInt16Value(5);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (value > PointsMax)
				{
					CardSection.SetInt16Value(5, PointsMax);
				}
				else
				{
					if (value < PointsMin)
					{
						CardSection.SetInt16Value(5, PointsMin);
					}
					else
					{
						CardSection.SetInt16Value(5, value);
					}
				}
			}
		}

		/// <summary>
		/// After storing the new minimum, this raises the saldo to it. If the new minimum exceeds
		/// PointsMax, the saldo setter's max check runs first, so the saldo ends at PointsMax.
		/// </summary>
		public short PointsMin
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanPoints)
				{
					return CardSection.GetInt16Value(6);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetInt16Value(6, value);
				if (PointsSaldo < value)
				{
					PointsSaldo = value;
				}
			}
		}

		/// <summary>
		/// After storing the new maximum, this lowers the saldo to it through the clamping setter.
		/// </summary>
		public short PointsMax
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanPoints)
				{
					return CardSection.GetInt16Value(7);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetInt16Value(7, value);
				if (PointsSaldo > value)
				{
					PointsSaldo = value;
				}
			}
		}

		/// <summary>
		/// Only the getter is gated by CanTable. A value written while the flag is clear is kept
		/// and appears once the flag is set.
		/// </summary>
		public ushort TableNr
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanTable)
				{
					return CardSection.GetUInt16Value(8);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt16Value(8, value);
			}
		}

		public ushort PartyNr
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanTable)
				{
					return CardSection.GetUInt16Value(9);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt16Value(9, value);
			}
		}

		/// <summary>
		/// 16-bit slot 10. The getter is gated by CanWaiter; the setter is not.
		/// </summary>
		public ushort WaiterNumber
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanWaiter)
				{
					return CardSection.GetUInt16Value(10);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt16Value(10, value);
			}
		}

		public ushort PriceFinding
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetUInt16Value(11);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt16Value(11, value);
			}
		}

		public ushort SubventCount
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetUInt16Value(12);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt16Value(12, value);
			}
		}

		/// <summary>
		/// 16-bit slot 13. After storing, this lowers CounterSaldo if it is above the new maximum.
		/// </summary>
		public short CounterMax
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanCounter)
				{
					return CardSection.GetInt16Value(13);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetInt16Value(13, value);
				if (CounterSaldo > value)
				{
					CounterSaldo = value;
				}
			}
		}

		public short CounterMin
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanCounter)
				{
					return CardSection.GetInt16Value(14);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetInt16Value(14, value);
				if (CounterSaldo < value)
				{
					CounterSaldo = value;
				}
			}
		}

		/// <summary>
		/// 16-bit slot 15. Unlike PointsSaldo, this checks the min before the max, so when min
		/// exceeds max the saldo ends at the min. With CanCounter clear, every write stores 0.
		/// </summary>
		public short CounterSaldo
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanCounter)
				{
					return CardSection.GetInt16Value(15);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (value < CounterMin)
				{
					CardSection.SetInt16Value(15, CounterMin);
				}
				else
				{
					if (value > CounterMax)
					{
						CardSection.SetInt16Value(15, CounterMax);
					}
					else
					{
						CardSection.SetInt16Value(15, value);
					}
				}
			}
		}

		/// <summary>
		/// 32-bit slot 1, bytes 64..67. It is ungated and is incremented by IncrementCounter.
		/// </summary>
		public uint Counter
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetUInt32Value(1);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt32Value(1, value);
			}
		}

		public uint ClientNumber
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetUInt32Value(2);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt32Value(2, value);
			}
		}

		/// <summary>
		/// 32-bit slot 3, bytes 72..75. Clamped against CreditMin and CreditMax, which read as 0
		/// when CanCredit is clear.
		/// </summary>
		public int CreditSaldo
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanCredit)
				{
					return CardSection.GetInt32Value(3);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				if (value < CreditMin)
				{
					CardSection.SetInt32Value(3, CreditMin);
				}
				else
				{
					if (value > CreditMax)
					{
						CardSection.SetInt32Value(3, CreditMax);
					}
					else
					{
						CardSection.SetInt32Value(3, value);
					}
				}
			}
		}

		public int CreditMin
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanCredit)
				{
					return CardSection.GetInt32Value(4);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetInt32Value(4, value);
				if (CreditSaldo < value)
				{
					CreditSaldo = value;
				}
			}
		}

		public int CreditMax
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanCredit)
				{
					return CardSection.GetInt32Value(5);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetInt32Value(5, value);
				if (CreditSaldo > value)
				{
					CreditSaldo = value;
				}
			}
		}

		/// <summary>
		/// 32-bit slot 8. The getter is gated by CanCredit rather than by a flag of its own.
		/// </summary>
		public int GivenSubvent
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanCredit)
				{
					return CardSection.GetInt32Value(8);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetInt32Value(8, value);
			}
		}

		/// <summary>
		/// After storing, this re-assigns each of ExtraPoints1..3 that is below the new minimum.
		/// Each of those setters clamps against both bounds.
		/// </summary>
		public int ExtraPointsMin
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanPoints)
				{
					return CardSection.GetInt32Value(9);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetInt32Value(9, value);
				if (ExtraPoints1 < ExtraPointsMin)
				{
					ExtraPoints1 = ExtraPointsMin;
				}
				if (ExtraPoints2 < ExtraPointsMin)
				{
					ExtraPoints2 = ExtraPointsMin;
				}
				if (ExtraPoints3 < ExtraPointsMin)
				{
					ExtraPoints3 = ExtraPointsMin;
				}
			}
		}

		public int ExtraPointsMax
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanPoints)
				{
					return CardSection.GetInt32Value(10);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetInt32Value(10, value);
				if (ExtraPoints1 > ExtraPointsMax)
				{
					ExtraPoints1 = ExtraPointsMax;
				}
				if (ExtraPoints2 > ExtraPointsMax)
				{
					ExtraPoints2 = ExtraPointsMax;
				}
				if (ExtraPoints3 > ExtraPointsMax)
				{
					ExtraPoints3 = ExtraPointsMax;
				}
			}
		}

		/// <summary>
		/// 32-bit slot 11. The minimum is applied first and the maximum last, so when min exceeds
		/// max the stored value is the max.
		/// </summary>
		public int ExtraPoints1
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanPoints)
				{
					return CardSection.GetInt32Value(11);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				int _value = value;
				if (_value < ExtraPointsMin)
				{
					_value = ExtraPointsMin;
				}
				if (_value > ExtraPointsMax)
				{
					_value = ExtraPointsMax;
				}
				CardSection.SetInt32Value(11, _value);
			}
		}

		public int ExtraPoints2
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanPoints)
				{
					return CardSection.GetInt32Value(12);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				int _value = value;
				if (_value < ExtraPointsMin)
				{
					_value = ExtraPointsMin;
				}
				if (_value > ExtraPointsMax)
				{
					_value = ExtraPointsMax;
				}
				CardSection.SetInt32Value(12, _value);
			}
		}

		public int ExtraPoints3
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				if (CanPoints)
				{
					return CardSection.GetInt32Value(13);
				}
				return 0;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				int _value = value;
				if (_value < ExtraPointsMin)
				{
					_value = ExtraPointsMin;
				}
				if (_value > ExtraPointsMax)
				{
					_value = ExtraPointsMax;
				}
				CardSection.SetInt32Value(13, _value);
			}
		}

		/// <summary>
		/// Date slot 0, bytes 180..183. It is stored in whole seconds, so a read returns the value
		/// truncated to the second.
		/// </summary>
		public DateTime LastProcessDate
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetDateTimeValue(0);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetDateTimeValue(0, value);
			}
		}

		public DateTime StartDate
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetDateTimeValue(1);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetDateTimeValue(1, value);
			}
		}

		public DateTime EndDate
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetDateTimeValue(2);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetDateTimeValue(2, value);
			}
		}

		public DateTime LastFormatDate
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetDateTimeValue(3);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetDateTimeValue(3, value);
			}
		}

		public DateTime LastSubventDate
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetDateTimeValue(4);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetDateTimeValue(4, value);
			}
		}

		#endregion

		/// <summary>
		/// A wrong magic number returns false without logging. Only a checksum mismatch is logged,
		/// with the stored and the computed values.
		/// </summary>
		public bool isValid()
		{
			bool result = false;
			if (268704130u == MagicNumber)
			{
				uint checksum = computeChecksum(RawData);
				if (CheckSum == checksum)
				{
					result = true;
				}
				else
				{

					TCoreLib.TLog.Error("Checksum Mismatch: cardprop Checksum:" + Convert.ToString(CheckSum) + " should be:" + Convert.ToString(checksum));
				}
			}
			return result;
		}

		/// <summary>
		/// The date and Counter are updated before the checksum is recomputed, so the new CheckSum
		/// covers them.
		/// </summary>
		public void IncrementCounter()
		{
			LastProcessDate = DateTime.Now;
			Counter++;
			CheckSum = computeChecksum(RawData);
		}

		private static string LogCurrentChecksum(byte[] data)
		{
			string result = "";
			for (int i = 0; i < data.Length; i++)
			{
				result += data[i].ToString("X2") + " ";
			}
			return "Compute Checksum from: " + result;
		}

		/// <summary>
		/// Builds an array of data.Length - 4 bytes and copies the first data.Length - 5 into it,
		/// leaving the last element 0. For a 256-byte image, that is a 252-byte array holding bytes
		/// 0..250 plus one zero. The CRC therefore covers magic and version but not the stored
		/// checksum at 251..254 or byte 255. Data shorter than 5 bytes throws.
		/// </summary>
		private static uint computeChecksum(byte[] data)
		{
			byte[] DataForChecksum = new byte[data.Length - 5 + 1];
			Array.Copy(data, DataForChecksum, data.Length - 5);
			LogCurrentChecksum(DataForChecksum);
			return CryptoProvider.ComputeChecksum(DataForChecksum);
		}

		/// <summary>
		/// The getter returns the section's array itself, not a copy. The setter swaps in the given
		/// array, and a shorter array makes the fixed offsets throw.
		/// </summary>
		public byte[] RawData
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.ByteArray;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.ByteArray = value;
			}
		}

		public override string ToString()
		{
			return WalletFactoryClass.CardPropertyToXmlString<WalletCard>(this);
		}

		/// <summary>
		/// Zeros the bytes in place, which also zeros the stored uid slots. m_Uid keeps its string,
		/// so Uid still returns the old value.
		/// </summary>
		public void ClearRawData()
		{
			int i = 0;
			byte[] rdata = RawData;
			byte[] array = rdata;
			foreach (byte b in array)
			{
				RawData[i] = 0;
				i++;
			}
		}

		private string m_Uid = "";

		#region "Uids"

		/// <summary>
		/// The getter returns m_Uid only. Loading RawData from a card leaves it unchanged.
		/// </summary>
		public string Uid
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return m_Uid;
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				// m_Uid is assigned before parsing, so if the string is not hex and the conversion
				// throws, the string is kept but the slots are not updated.
				m_Uid = value;
				if (value.Length > 0)
				{
					if (value.Length <= 8)
					{
						uidlow = Convert.ToUInt32(value, 16);
						uidhigh = 0u;
					}
					else
					{
						// The last 8 hex characters go to uidlow and the rest to uidhigh. For
						// example, "0123456789ABCDEF" gives uidhigh 0x01234567 and uidlow
						// 0x89ABCDEF.
						uidlow = Convert.ToUInt32(value.Substring(value.Length - 8, 8), 16);
						if (value.Length == 16)
						{
							uidhigh = Convert.ToUInt32(value.Substring(0, 8), 16);
						}
						else
						{
							uidhigh = Convert.ToUInt32(value.Substring(0, value.Length - 8), 16);
						}
					}
				}
				else
				{
					uidlow = 0u;
					uidhigh = 0u;
				}
			}
		}

		/// <summary>
		/// 32-bit slot 6, bytes 84..87.
		/// </summary>
		private uint uidhigh
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetUInt32Value(6);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt32Value(6, value);
			}
		}

		/// <summary>
		/// 32-bit slot 7, bytes 88..91.
		/// </summary>
		private uint uidlow
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetUInt32Value(7);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.SetUInt32Value(7, value);
			}
		}

		#endregion


		#region "not in status struc"

		/// <summary>
		/// Bytes 251..254, just outside the range computeChecksum covers, so writing it does not
		/// change the CRC.
		/// </summary>
		public uint CheckSum
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetPositionUInt32Value(251);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.WriteBuffer(BitConverter.GetBytes(value), 251);
			}
		}

		/// <summary>
		/// Bytes 249..250, inside the checksummed range, so changing it invalidates the stored
		/// CheckSum.
		/// </summary>
		public ushort VersionNumber
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetPositionUInt16Value(249);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.WriteBuffer(BitConverter.GetBytes(value), 249);
			}
		}

		/// <summary>
		/// Bytes 245..248. isValid compares this to a fixed constant before it checks the CRC.
		/// </summary>
		public uint MagicNumber
		{
			[System.Diagnostics.DebuggerNonUserCode]
			get
			{
				return CardSection.GetPositionUInt32Value(245);
			}
			[System.Diagnostics.DebuggerNonUserCode]
			set
			{
				CardSection.WriteBuffer(BitConverter.GetBytes(value), 245);
			}
		}

		#endregion

	}
}
