/*
 * Drives a MIFARE Classic card over Android NFC and supplies the block-level read, write,
 * authenticate and UID hooks that the base wallet reader declares. TestNfcPlayThings is the entry
 * point. It keeps the incoming intent and connects a MifareClassic handle. It then reads the UID
 * and runs ReadMifare, and on success writes a card back with CreditSaldo raised by 11. The mfc
 * and Currentintent fields are shared state. The Do* overrides can only reach the card between the
 * Connect in TestNfcPlayThings and the Close in its finally block. Keys are loaded lazily the
 * first time KeyA is found null.
 */
using System;
using System.Collections.Generic;
using Android.Nfc.Tech;

namespace OrderClient_New
{
	//Android
	public class Android_WalletReader : TWalletLib.OsIndependentMifare1KReader
	{
		/// <summary>
		/// Sixteen-byte block-sized buffer that DoReadCardBlock hands out when a read fails, so
		/// callers get an array of block length instead of nothing.
		/// </summary>
		byte[] EmptyArr = new byte[16];
		byte[] KeyA;
		byte[] KeyB;

		MifareClassic mfc;
		Android.Content.Intent Currentintent;

		/// <summary>
		/// Stores data under outer key i and inner key j. It creates the inner dictionary on first
		/// use and overwrites any existing entry for the same pair.
		/// </summary>
		private void AppendData(Dictionary<int, Dictionary<int, byte[]>> CardData, int i, int j, byte[] data)
		{
			if (!CardData.ContainsKey(i))
				CardData.Add(i, new Dictionary<int, byte[]>());

			if (!CardData[i].ContainsKey(j))
				CardData[i].Add(j, data);
			else
				CardData[i][j] = data;
		}

		public void TestNfcPlayThings(Android.Content.Intent intent)
		{
				Currentintent = intent;
				string action = intent.Action;
				Dictionary<int, Dictionary<int, byte[]>> CardData = new Dictionary<int, Dictionary<int, byte[]>>();
				if (Android.Nfc.NfcAdapter.ActionTagDiscovered == action
					|| Android.Nfc.NfcAdapter.ActionTechDiscovered == action
					|| Android.Nfc.NfcAdapter.ActionNdefDiscovered == action)
				{
					Android.Nfc.Tag tag = (Android.Nfc.Tag)intent.GetParcelableExtra(Android.Nfc.NfcAdapter.ExtraTag);
					mfc = MifareClassic.Get(tag);
					try
					{
						// Connect must succeed before any read, write or authenticate call below.
						// An exception from any step lands in the catch, and finally still closes
						// the connection.
						mfc.Connect();
						this.Uid = DoReadUid();

						if (this.ReadMifare(ref this.Card, true) == TWalletLib.OsIndependentMifare1KReader.ReaderCarderrors.Process_was_successful)
						{
							TWalletLib.I_WalletCard wc = new TWalletLib.WalletCard();
							wc.RawData = this.Card.RawData;
							wc.Uid = this.Card.Uid;
							// Worked example: a card read with CreditSaldo 5 is written back with
							// 16. RawData and Uid are copied from the card just read.
							wc.CreditSaldo = this.Card.CreditSaldo + 11;

							this.WriteWalletCard(wc);
						}
					}
					catch (Exception ex)
					{
						string s = ex.ToString();
					}
					finally
					{
						mfc?.Close();
					}
				}
		}

		public override bool DoReadCardBlock(int BlkNr, out byte[] ba)
		{
			bool result = false;
			// The virtual block number is mapped to a physical one using CurrentOffset. Any
			// exception from ReadBlock yields false together with EmptyArr.
			int PhysicalBlk = TWalletLib.MifareHelperClass.VirtualBlockToPhysicalBlock(BlkNr, CurrentOffset);
			try
			{
				ba = mfc.ReadBlock(PhysicalBlk);
				result = true;
			}
			catch (Exception ex)
			{
				ba = EmptyArr;
				result = false;
			}

			return result;
		}

		public override bool DoWriteCardBlock(int BlkNr, byte[] ba)
		{
			bool result = false;
			int PhysicalBlk = TWalletLib.MifareHelperClass.VirtualBlockToPhysicalBlock(BlkNr, CurrentOffset);
			try
			{
				mfc.WriteBlock(PhysicalBlk, ba);
				result = true;

			}
			catch (Exception ex)
			{
				result = false;
			}

			return result;
		}

		public override string DoReadUid()
		{

			// The UID comes from the tag in the stored intent, not from mfc. Without a tag the
			// method returns an empty string. Otherwise the converter's output has its commas
			// stripped and is upper-cased.
			var tag = Currentintent.GetParcelableExtra(Android.Nfc.NfcAdapter.ExtraTag) as Android.Nfc.Tag;

			if (tag is null)
			{
				return "";
			}
			else
			{
				string result = TCoreLib.TConvertClass.ByteArrayToString(tag.GetId()).Replace(",", "").ToUpper();
				return result;
			}


		}
		public override bool LoadAllKeys()
		{
			byte CLA = 0, INS = 0, P1 = 0, P2 = 0;
			// Both keys go through the same GetLoadKeyCommand, and the bool picks KeyA (true) or
			// KeyB (false). The CLA, INS, P1 and P2 outputs are not used here.
			GetLoadKeyCommand(ref CLA, ref INS, ref P1, ref P2, ref KeyA, true);
			GetLoadKeyCommand(ref CLA, ref INS, ref P1, ref P2, ref KeyB, false);
			return true;
		}

		public override bool DoAuthenticateOnBlock(int BlkNr, bool UseOldFormat)
		{
			bool result = false;
			int Sector, Blk;
			TWalletLib.MifareHelperClass.VirtualToPhysic(BlkNr, out Sector, out Blk, CurrentOffset);
			if (KeyA == null)
				LoadAllKeys();
			try
			{
				// UseOldFormat selects KeyA, otherwise KeyB. The sector comes from
				// VirtualToPhysic, and an exception counts as a failed authentication.
				if (UseOldFormat)
					result = mfc.AuthenticateSectorWithKeyA(Sector, KeyA);
				else
					result = mfc.AuthenticateSectorWithKeyB(Sector, KeyB);
			}
			catch (Exception ex)
			{
				result = false;
			}

			return result;
		}

		public override bool DoWriteTrailingSector(int Sector, byte[] ba)
		{
			bool result = false;
			if (KeyA == null)
				LoadAllKeys();
			try
			{
				if (mfc.AuthenticateSectorWithKeyA(Sector, KeyA))
				{
					// The trailer is the fourth block of a four-block sector, so sector 2 maps to
					// block 11. It is written only after KeyA authentication succeeds.
					mfc.WriteBlock(Sector * 4 + 3, ba);
					result = true;
				}
			}
			catch (Exception ex)
			{
				result = false;
			}

			return result;
		}

		public override bool InitReader()
		{
			// No reader setup is needed here because the tag connection is opened per intent in
			// TestNfcPlayThings.
			return true;
		}

		public override void ExitReader()
		{
			
		}
	}
}
