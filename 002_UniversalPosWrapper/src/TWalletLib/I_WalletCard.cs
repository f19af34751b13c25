/*
 * Declares the wallet-card contract that WalletCard implements over a raw byte image. It defines
 * typed card fields, raw access to that image, and validation and counter operations.
 */
using System;

namespace TWalletLib
{
	/// <summary>
	/// WalletCard.Copy reads and writes cards only through these members.
	/// </summary>
	public interface I_WalletCard
	{
		/// <summary>
		/// In WalletCard, the Can* flags, IsUidCard and Locked are single bits of this value.
		/// </summary>
		ushort Cardtype
		{
			get;
			set;
		}
		bool CanPoints
		{
			get;
			set;
		}
		bool CanCredit
		{
			get;
			set;
		}
		bool CanTable
		{
			get;
			set;
		}
		bool CanWaiter
		{
			get;
			set;
		}
		bool CanCounter
		{
			get;
			set;
		}
		uint CardNumber
		{
			get;
			set;
		}
		bool IsUidCard
		{
			get;
			set;
		}
		bool Locked
		{
			get;
			set;
		}
		ushort Mandant
		{
			get;
			set;
		}
		ushort Outlet
		{
			get;
			set;
		}
		ushort Pricemodel
		{
			get;
			set;
		}
		ushort Persontype
		{
			get;
			set;
		}
		short PointsSaldo
		{
			get;
			set;
		}
		short PointsMin
		{
			get;
			set;
		}
		short PointsMax
		{
			get;
			set;
		}
		ushort TableNr
		{
			get;
			set;
		}
		ushort PartyNr
		{
			get;
			set;
		}
		ushort WaiterNumber
		{
			get;
			set;
		}
		ushort PriceFinding
		{
			get;
			set;
		}
		ushort SubventCount
		{
			get;
			set;
		}
		short CounterMax
		{
			get;
			set;
		}
		short CounterMin
		{
			get;
			set;
		}
		short CounterSaldo
		{
			get;
			set;
		}
		uint Counter
		{
			get;
			set;
		}
		uint ClientNumber
		{
			get;
			set;
		}
		int CreditSaldo
		{
			get;
			set;
		}
		int CreditMin
		{
			get;
			set;
		}
		int CreditMax
		{
			get;
			set;
		}
		int GivenSubvent
		{
			get;
			set;
		}
		int ExtraPointsMin
		{
			get;
			set;
		}
		int ExtraPointsMax
		{
			get;
			set;
		}
		int ExtraPoints1
		{
			get;
			set;
		}
		int ExtraPoints2
		{
			get;
			set;
		}
		int ExtraPoints3
		{
			get;
			set;
		}
		DateTime LastProcessDate
		{
			get;
			set;
		}
		DateTime StartDate
		{
			get;
			set;
		}
		DateTime EndDate
		{
			get;
			set;
		}
		DateTime LastFormatDate
		{
			get;
			set;
		}
		DateTime LastSubventDate
		{
			get;
			set;
		}
		/// <summary>
		/// In WalletCard, the getter returns the last string assigned, not a value read back from
		/// RawData.
		/// </summary>
		string Uid
		{
			get;
			set;
		}
		/// <summary>
		/// In WalletCard, this is stored in RawData but lies outside the range that the checksum
		/// itself covers.
		/// </summary>
		uint CheckSum
		{
			get;
			set;
		}
		ushort VersionNumber
		{
			get;
			set;
		}
		uint MagicNumber
		{
			get;
			set;
		}
		/// <summary>
		/// In WalletCard, the getter returns the live buffer, so writes into it change the card
		/// fields directly.
		/// </summary>
		byte[] RawData
		{
			get;
			set;
		}

		/// <summary>
		/// In WalletCard, this returns true only when MagicNumber matches and CheckSum equals the
		/// CRC of RawData.
		/// </summary>
		bool isValid();
		void IncrementCounter();
		void ClearRawData();
		string ToString();

		}
}
