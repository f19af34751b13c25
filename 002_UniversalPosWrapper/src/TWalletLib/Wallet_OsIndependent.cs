/*
 * Reads and writes wallet data on MIFARE Classic 1K cards using reader commands with class byte
 * 0xFF, and leaves the actual transport to subclasses through the abstract Do* methods. Block
 * numbers passed between methods are virtual: MifareHelperClass skips each sector's trailer and
 * adds CurrentOffset, which selects the control block or one of two data areas, SectionA or
 * SectionB. The control block holds the card UID, a magic number and a flag naming the active
 * area. VerifyCardSection reads that block and sets CurrentOffset, then ReadMifare reads 16 blocks
 * from the active area. WriteWalletCard fills the other area and only then flips the flag through
 * SetSection, so an interrupted write leaves the previous data active.
 */
using System;
using System.Text;
using System.Threading;
using TCoreLib;

namespace TWalletLib
{
    /// <summary>
    /// Maps virtual block numbers to sector and block positions, and checks the magic number in the
    /// control block.
    /// </summary>
    public class MifareHelperClass
    {
        /// <summary>
        /// Written to control block bytes 11 to 14 by setMagicNumber and compared there by
        /// verifyMagicNumber.
        /// </summary>
        internal const uint ActualMagicNumber = 268704130;
        internal const int ActualCardVersion = 1;
        /// <summary>
        /// Adds offset, then counts three usable blocks per sector. With offset 3, virtual block 0
        /// becomes 3, which gives sector 1, block 0. With offset 19, it gives sector 6, block 1.
        /// </summary>
        public static void VirtualToPhysic(int Blocknummer, out int Sektor, out int BlockNr, int offset)

        //  Block:   0  1  2  3
        //  Block:   4  5  6  7
        //  Block:   8  9 10 11
        // S.:     0           1 ...
        // offset: 1  2  3  0  1  2  3  0
        {
            Blocknummer = Blocknummer + offset;
            Sektor = Blocknummer / 3;
            BlockNr = Blocknummer - (Sektor * 3);
        }

        static int PhysicToVirtual(ref int Sektor, ref int BlockNr, int offset)

        {
            return (Sektor * 3) + BlockNr - offset;
        }

        /// <summary>
        /// Converts to an absolute index at four blocks per sector, so each sector's trailer index
        /// 3 is never produced. Virtual 1 with offset 0 gives 1; virtual 15 with offset 3 gives
        /// sector 6, block 0, which is 24.
        /// </summary>
        public static byte VirtualBlockToPhysicalBlock(int VBlocknr, byte offset)
        {
            int sektor, block;
            VirtualToPhysic(VBlocknr, out sektor, out block, offset);
            return (byte)(sektor*4 + block);
        }

        public static int PhysicalBlockToVirtualBlock(int PBlocknr, byte offset)
        {
            int Sektor = PBlocknr / 4;
            int Block = PBlocknr - (4 * Sektor) - offset;
            return -1;
        } 


        /// <summary>
        /// Compares block bytes 11 to 14 with the bytes of ActualMagicNumber in BitConverter order,
        /// mirroring setMagicNumber; the block needs at least 15 bytes.
        /// </summary>
        public static bool verifyMagicNumber(byte[] block)
        {
            var mn = BitConverter.GetBytes(ActualMagicNumber);
            int j = 14;
            for (int i = mn.Length - 1; i >= 0; i--)
            {
                if (mn[i] != block[j])
                {
                    return false;
                }
                j--;
            }
            return true;
        }
    }

    abstract public class OsIndependentMifare1KReader : I_Wallet_Reader, I_UUID_Reader
    {

        enum PossibleReaderType { Omnikey5021, Omnikey5022, Omnikey5023, ACR122 };

        private bool m_ReadOnlyUUID = true;

        /// <summary>
        /// Card data returned by ReadWalletCard. WriteWalletCard copies successfully written data
        /// into it, and its raw data is cleared whenever ValidCardInserted becomes false.
        /// </summary>
        protected I_WalletCard Card = new WalletCard();
        /// <summary>
        /// Outcomes of VerifyCardSection and SetSection; ReadMifare maps them to ReaderCarderrors.
        /// </summary>
        protected enum VerifyErrors
        {
            ok,
            cloned,
            not_authenticate,
            bad_number,
            not_read_uid_block,
            not_read_control_block,
            not_write_control
        }

        /// <summary>
        /// Result codes of ReadMifare and WriteWalletCard: 0 is success and every failure is
        /// negative.
        /// </summary>
        public enum ReaderCarderrors : int
        {
            Process_was_successful = 0,

            //Allgemeine Fehler
            No_card_inserted = -1,
            Defective_card_or_card_inserted_incorrectly = -2,
            Unsupported_card_or_wrong_card_type = -3,
            Card_reader_blocked_by_other_application = -4,
            Card_error_maybe_jammed_card = -10,

            //Kartenleser-Errors
            Unsupported_card_reader = -19,

            //Transponder-Errors - organisatorische Fehler
            Could_not_access_memory_block = -20,
            Inserted_card_is_not_a_peldaVex_card = -21,
            Card_data_mismatch = -22,
            Wrong_Mandant = -40,

            //Transponder-Errors - Mifare Klassik spezifische Fehler
            Could_not_load_Mifare_key = -50,
            Could_not_load_Mifare_uid = -51,
            Could_not_access_Mifare_data_section_block = -52,
            Could_not_access_Mifare_key_section_block = -53,
            Wrong_Mifare_Card_uid_detected = -54,

            // innere Fehler
            Other_internal_error = -100
        }

        public string Uid
        {
            get { return m_Uid; }
            set { m_Uid = value; }
        }

        public bool ReadOnlyUUID
        {
            get { return m_ReadOnlyUUID; }
            protected set { m_ReadOnlyUUID = value; }
        }

        /// <summary>
        /// Virtual block read with offset 0, which holds the control data.
        /// </summary>
        protected const int SectionBlock = 1;
        /// <summary>
        /// Virtual offsets of the two data areas. Each area spans 16 virtual blocks, so A covers
        /// sectors 1 to 6 and B covers sectors 6 to 11, using different blocks of sector 6.
        /// </summary>
        protected const int SectionA = 3;
        protected const int SectionB = 19;

        protected const int MagicHigh = 42;
        protected const int MagicLow = 43;
        

        /// <summary>
        /// Loaded into key slot 1 and written as key B of each protected trailer.
        /// </summary>
        private byte[] SecretKey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        /// <summary>
        /// Loaded into key slot 0 and written as key A of each protected trailer.
        /// </summary>
        private byte[] TransportKey = { 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };

        private PossibleReaderType ReaderType = PossibleReaderType.Omnikey5023;

        private string m_Uid = "";
        /// <summary>
        /// Static, so one lock is shared by every reader instance in the process; a Mutex must be
        /// released on the thread that acquired it.
        /// </summary>
        private static System.Threading.Mutex m_MutexLock = new Mutex();
        private bool m_ValidCardInserted;
        private static System.Threading.Mutex MutexLock
        {
            get
            {
                return m_MutexLock;
            }
        }

        protected void WaitAndSetLock()
        {
            MutexLock.WaitOne();
        }

        protected void ReleaseLock()
        {
            MutexLock.ReleaseMutex();
        }

        /// <summary>
        /// Setting false also clears Card's raw data, so a removed or rejected card leaves no
        /// earlier data readable.
        /// </summary>
        public bool ValidCardInserted
        {
            get { return m_ValidCardInserted; }
            set
            {
                if (value == false)
                    Card.ClearRawData();
                m_ValidCardInserted = value;
            }
        }

        public event EventHandler CardInserted;
        public event EventHandler CardRemoved;

        /// <summary>
        /// Builds the command that asks the reader for the card UID; the command carries no data,
        /// so Array is null.
        /// </summary>
        protected static void GetGuidCommand(ref byte CLA, ref byte INS, ref byte P1, ref byte P2, ref byte[] Array)
        {
            CLA = 0xFF;
            INS = 0xCA;
            P1 = 0x00;
            P2 = 0x00;
            Array = null;
        }


        /// <summary>
        /// Header for writing one block: the block number goes into P2, and the 16 data bytes are
        /// not part of this method.
        /// </summary>
        protected void GetWriteBlockCommand(byte Block, ref byte CLA, ref byte INS, ref byte P1, ref byte P2)
        {
            CLA = 0xFF;
            INS = 0xD6;
            P1 = 0x00;
            P2 = (byte)(Block);
        }

        byte m_CurrentOffset;

        /// <summary>
        /// Virtual offset used by AuthenticateAndProtect: 0 for the control block, SectionA or
        /// SectionB for the data areas. VerifyCardSection, SetSection and WriteWalletCard set it.
        /// </summary>
        public byte CurrentOffset
        {
            get { return m_CurrentOffset; }
            set { m_CurrentOffset = value; }
        }

        /// <summary>
        /// The old format loads TransportKey into key slot 0 (P2 0x00); the new format loads
        /// SecretKey into slot 1 (P2 0x01). These are the slots GetAuthenticateCommand names. P1
        /// depends on ReaderType.
        /// </summary>
        protected void GetLoadKeyCommand(ref byte CLA, ref byte INS, ref byte P1, ref byte P2, ref byte[] Array, bool UseOldFormat)
        {
            CLA = 0xFF;
            INS = 0x82;

                if (ReaderType == PossibleReaderType.ACR122)
                   { P1 = 0x00; }
                else P1 = 0x20;

            if (UseOldFormat)
                P2 = 0x00;
            else 
                P2 = 0x01;

            Array = new byte[6];

            for (int i = 0; i <= 5; i++)
            {
                if (UseOldFormat)
                    Array[i] = TransportKey[i];
                else Array[i] = SecretKey[i];
            }

        }

        /// <summary>
        /// Builds a 16-byte sector trailer: TransportKey as key A in bytes 0 to 5, the access bytes
        /// in 6 to 9, and SecretKey as key B in bytes 10 to 15.
        /// </summary>
        private void GetTrailingSectorContent(out byte[] Array)
        {
            Array = new byte[16];

            // Key A  - Laden Transport Key
            for (int i = 0; i <= 5; i++)
                Array[i] = TransportKey[i];

            Array[6] = 0x78;   //  Access Right
            Array[7] = 0x77;
            Array[8] = 0x88; 
            Array[9] = 0x00;

            // Key B

            for (int i = 10; i <= 15; i++)
                Array[i] = SecretKey[i - 10];

        }

        /// <summary>
        /// Success is judged by the next authentication in AuthenticateAndProtect, not by the
        /// result of DoWriteTrailingSector.
        /// </summary>
        public void ProtectSector(int Sector)
        {
            byte[] ba;

            GetTrailingSectorContent(out ba);

            DoWriteTrailingSector(Sector, ba);

        }

        /// <summary>
        /// Covers all 16 sectors of a 1K card, 0 to 15.
        /// </summary>
        public void ProtectAllTrailingSectors()
        {
            for (int sector = 0; sector <= 15; sector++)
                ProtectSector(sector);
        }

        public abstract bool DoWriteTrailingSector(int Sector, byte[] ba);




        public abstract bool LoadAllKeys();

        /// <summary>
        /// The data bytes are 01 00, the block, the key type and the key slot. The old format uses
        /// key A (0x60) from slot 0, and the new format uses key B (0x61) from slot 1, matching the
        /// slots GetLoadKeyCommand fills.
        /// </summary>
        protected void GetAuthenticateCommand(byte Block, ref byte CLA, ref byte INS, ref byte P1, ref byte P2, ref byte[] Array, bool UseOldCardFormat)
        {
            CLA = 0xFF;
            INS = 0x86;
            P1 = 0x00;
            P2 = 0x00;
            Array = new byte[5];
            Array[0] = 0x01;
            Array[1] = 0x00;
            Array[2] = Block;
            if (UseOldCardFormat)
            {
                Array[3] = 0x60;
                Array[4] = 0x00;
                return;
            }
            Array[3] = 0x61;
            Array[4] = 0x01;
        }

        protected void GetReadBlockCommand(byte Block, ref byte CLA, ref byte INS, ref byte P1, ref byte P2, Byte[] Array)
        {
            CLA = 0xFF;
            INS = 0xB0;
            P1 = 0x00;
            P2 = Block;
        }

        public abstract bool DoAuthenticateOnBlock(int BlkNr, bool UseOldFormat);

        protected bool AuthenticateOnBlock(int BlkNr, bool UseOldFormat)
        {
            return DoAuthenticateOnBlock(BlkNr, UseOldFormat);
        }


        /// <summary>
        /// Tries key B from slot 1 first. On failure it finds the sector of BlkNr through
        /// VirtualToPhysic with CurrentOffset, writes that sector's trailer and tries once more.
        /// BlkNr is therefore virtual, and CurrentOffset must already point at the intended area.
        /// </summary>
        private bool AuthenticateAndProtect(int BlkNr)
        {
            bool bRet = AuthenticateOnBlock(BlkNr, false);
            if (!bRet)
            {
                int blk, snr;
                MifareHelperClass.VirtualToPhysic(BlkNr, out snr, out blk, CurrentOffset);
                ProtectSector(snr);
                bRet = AuthenticateOnBlock(BlkNr, false);
            }

            return bRet;

        }

        protected bool AuthenticateAndWriteCardBlock(int BlkNr, byte[] ba)
        {

            return AuthenticateAndProtect(BlkNr) ? WriteCardBlock(BlkNr, ba) : false;
        }

        /// <summary>
        /// Commits an area switch. It builds the control block with the UID bytes from the start,
        /// the magic number in bytes 11 to 14 and the area flag in byte 15. It writes that block
        /// with CurrentOffset 0, then sets CurrentOffset to the area just recorded. The area comes
        /// from CurrentOffset on entry, so WriteWalletCard switches CurrentOffset before calling
        /// this. A failed write restores the entry value.
        /// </summary>
        protected VerifyErrors SetSection(string formatuid)
        {
            var oldOffset = CurrentOffset;
            byte newSect;
            byte[] ba = new byte[16];

            if (CurrentOffset == SectionB)
                newSect = 1;
            else if (CurrentOffset == SectionA)
                newSect = 0;
            else
            {
                TLog.Error("SezSectionError: Struct Offset Neither A or B!");
                newSect = 0;
            }

            setUid(formatuid, ref ba);
            setMagicNumber(ref ba);
            ba[15] = newSect;
            // Offset 0 makes the virtual SectionBlock map to physical block 1.
            CurrentOffset = 0;
            if (!AuthenticateAndWriteCardBlock(SectionBlock, ba))
            {
                CurrentOffset = oldOffset;
                return VerifyErrors.not_write_control;
            }

            if (newSect == 0)
                CurrentOffset = SectionA;
            else CurrentOffset = SectionB;
            return VerifyErrors.ok;
        }



        /// <summary>
        /// Copies the four bytes of ActualMagicNumber in BitConverter order into bytes 11 to 14,
        /// with the last byte at 14.
        /// </summary>
        private void setMagicNumber(ref byte[] ba)
        {
            var ba2 = BitConverter.GetBytes(MifareHelperClass.ActualMagicNumber);
            int j = 14;
            for (int i = ba2.Length -1; i >= 0; i--)
            {
                   ba[j] = ba2[i];
                   j--;
            }
        }

        /// <summary>
        /// Makes up to four attempts; setting nRetry to 4 ends the loop after the first success.
        /// </summary>
        protected bool WriteCardBlock(int BlkNr, byte[] ba)
        {
            bool IsOk = false;

            for (int nRetry = 0; nRetry <= 3; nRetry++)
            {
                if (DoWriteCardBlock(BlkNr, ba))
                {
                    IsOk = true;
                    nRetry = 4; // break;
                }

            }

            return IsOk;
        }

        /// <summary>
        /// Authenticates, with the trailer fallback, before reading; ba is whatever DoReadCardBlock
        /// returns.
        /// </summary>
        protected bool ReadCardBlock(int BlkNr, ref byte[] ba)
        {
            return AuthenticateAndProtect(BlkNr) ? DoReadCardBlock(BlkNr, out ba) : false;
           }

        public void RaiseCardInsertedEvent()
        {
            if (CardInserted != null)
                CardInserted(this, new EventArgs());
        }

        /// <summary>
        /// Checks the control block against Uid, which must already hold the current card's UID. A
        /// UID mismatch becomes Wrong_Mifare_Card_uid_detected, a bad magic number or area flag
        /// becomes the wrong-card code, and every other failure becomes
        /// Could_not_access_Mifare_key_section_block.
        /// </summary>
        public ReaderCarderrors ReadMifare(ref I_WalletCard cardprop, bool all)
        {
            ReaderCarderrors bRet;
            var verstatus = VerifyCardSection(Uid);
            switch (verstatus)
            {
                case VerifyErrors.cloned:
                    bRet = ReaderCarderrors.Wrong_Mifare_Card_uid_detected;
                    break;
                case VerifyErrors.bad_number:
                    bRet = ReaderCarderrors.Inserted_card_is_not_a_peldaVex_card;
                    break;
                default:
                    bRet = ReaderCarderrors.Could_not_access_Mifare_key_section_block;
                    break;
                case VerifyErrors.ok:

                    cardprop.MagicNumber = MifareHelperClass.ActualMagicNumber;
                    cardprop.Uid = Uid;
                    bRet = ReaderCarderrors.Process_was_successful;
                    ValidCardInserted = true;
                    // With all set, reads virtual blocks 0 to 15 of the active area into
                    // cardprop.RawData at i * 16, so RawData needs 256 bytes. The first failed
                    // block clears the data, marks the card invalid and ends the loop by setting i
                    // to 16.
                    if (all)
                    {
                        byte[] RawData = null;
                        // Read all Blocks
                        for (int i = 0; i <= 15; i++)
                        {
                            if (ReadCardBlock(i, ref RawData))
                            {
                                int offset = i * 16;
                                foreach (byte b in RawData)
                                {
                                    cardprop.RawData[offset] = b;
                                    offset++;
                                }
                            }
                            else
                            {
                                cardprop.ClearRawData();
                                i = 16;
                                ValidCardInserted = false;
                                bRet = ReaderCarderrors.Could_not_access_memory_block;
                            }
                        }
                    }

                    break;

            }
           

            return bRet;
        }

        /// <summary>
        /// Null gives 0. The byte cast keeps only the low 8 bits, so a 300-byte array gives 44.
        /// </summary>
        protected static byte CalcLen(byte[] array)
        {
            byte size = 0;
            if (array != null)
                size = (byte)(array.Length);

            return size;
        }

        /// <summary>
        /// Double-buffered write under the static lock. After the UID and data checks, it switches
        /// CurrentOffset to the other area and writes 16 blocks of 16 bytes from RawData there. It
        /// then reads the UID again, and only after that calls SetSection to make the new area
        /// active. A failure before SetSection restores CurrentOffset, so both the control block
        /// and CurrentOffset still point at the old data. Each early return releases the lock
        /// itself; the catch releases it and rethrows.
        /// </summary>
        ReaderCarderrors WriteWalletCard(ref I_WalletCard DataToWrite)
        {
            WaitAndSetLock();
            try
            {

            if (!ValidCardInserted)
            {
                ReleaseLock();
                return ReaderCarderrors.No_card_inserted;
            }

            // Both the cached Card and the reader's current Uid must match the data's UID.
            if (Card.Uid != DataToWrite.Uid)
            {
                ReleaseLock();
                return ReaderCarderrors.Wrong_Mifare_Card_uid_detected;
            }

            if (Uid != DataToWrite.Uid)
            {
                ReleaseLock();
                return ReaderCarderrors.Wrong_Mifare_Card_uid_detected;
            }


            // The counter is raised on the caller's object before isValid is checked and before
            // any block is written.
            DataToWrite.IncrementCounter();
            if (!DataToWrite.isValid()) //Daten sind nicht fehlerfrei oder nicht vollstaendig
            {
                ReleaseLock();
                return ReaderCarderrors.Card_data_mismatch;
            }

            var oldOffset = CurrentOffset;
            // Any offset other than A or B is logged and handled as if B were active, so the data
            // goes to A.
            if (CurrentOffset == SectionA) CurrentOffset = SectionB;
            else if (CurrentOffset == SectionB) CurrentOffset = SectionA;
            else
            {
                TLog.Info("Writecard: Wrong struct offset:" + Convert.ToString(CurrentOffset));
                CurrentOffset = SectionA;
            }

            // Write all Blocks
            for (int i = 0; i <= 15; i++)
            {
                byte[] ba = new byte[16];
                Array.Copy(DataToWrite.RawData, i * 16, ba, 0, 16);
                if (!AuthenticateAndWriteCardBlock(i, ba))
                {
                    CurrentOffset = oldOffset; // restore old status
                    ReleaseLock();
                    return ReaderCarderrors.Could_not_access_memory_block;
                }
            }
           
            // Reading the UID again after the writes confirms that the same card is still present;
            // an empty result also counts as a mismatch.
            Uid = DoReadUid();
            if (DataToWrite.Uid != Uid | Uid == "")
            {
                CurrentOffset = oldOffset;
                ReleaseLock();
                return ReaderCarderrors.Wrong_Mifare_Card_uid_detected;
            }

            ReaderCarderrors bRet = ReaderCarderrors.Process_was_successful;
            if (SetSection(Uid) != VerifyErrors.ok)
            {
                CurrentOffset = oldOffset;
                bRet = ReaderCarderrors.Could_not_access_Mifare_key_section_block;
            }
            else
            {
                // Card takes on the written data only after the area switch has succeeded.
                WalletCard.Copy(DataToWrite, Card);
            }

            ReleaseLock();


            return bRet;
            }
            catch
            {
                ReleaseLock();
                throw;
            }
        }
                
        /// <summary>
        /// Reads control block 1 with CurrentOffset 0 and checks, in order, the UID bytes at the
        /// start, the magic number, and byte 15, which must be 0 (area A) or 1 (area B).
        /// CurrentOffset stays 0 on every failure and is set to the active area on success. The
        /// returned block must hold at least 16 bytes.
        /// </summary>
        protected VerifyErrors VerifyCardSection(string uid)
        {

             CurrentOffset = 0;
            if (!AuthenticateAndProtect(SectionBlock))
                return VerifyErrors.not_authenticate;
            var ba = new byte[15];
            if (!DoReadCardBlock(SectionBlock, out ba))
                return VerifyErrors.not_read_control_block;
            if (!verifyUid(uid, ba))
                return VerifyErrors.cloned;
            if (!MifareHelperClass.verifyMagicNumber(ba))
                return VerifyErrors.bad_number;
            if (ba[15] == 0)
                CurrentOffset = SectionA;
            else if (ba[15] == 1)
                CurrentOffset = SectionB;
            else return VerifyErrors.bad_number;
            return VerifyErrors.ok;
        }

        /// <summary>
        /// Writes the bytes decoded from the hex UID to the start of the block.
        /// </summary>
        void setUid(string formatuid, ref byte[] ba)
        {
            var physuid = StringToByteArray(formatuid);

            for (int i = physuid.Length - 1, j = 0; j <= i; j++)
            {
                ba[j] = physuid[j];
            }
        }

        /// <summary>
        /// An empty UID never verifies. Otherwise each decoded UID byte must equal the block byte
        /// at the same position.
        /// </summary>
        static bool verifyUid(string physUid, byte[] block)
        {
            if (physUid == "") return (false);
            var physuid = StringToByteArray(physUid);
            for (int i = physuid.Length - 1, j = 0; j <= i; j++)
            {
                if (physuid[j] != block[j])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Decodes two hex characters per byte, so "1A04" gives 0x1A and 0x04; an odd length
        /// throws.
        /// </summary>
        static byte[] StringToByteArray(string hex)
        {
            if (hex.Length % 2 == 1)
                throw new Exception("The binary key cannot have an odd number of digits");

            byte[] arr = new byte[hex.Length >> 1];

            for (int i = 0; i < hex.Length >> 1; ++i)
            {
                arr[i] = (byte)((GetHexVal(hex[i << 1]) << 4) + (GetHexVal(hex[(i << 1) + 1])));
            }

            return arr;
        }

        /// <summary>
        /// Subtracts 48 for characters below ':' and 55 otherwise. '0' to '9' give 0 to 9 and 'A'
        /// to 'F' give 10 to 15; lowercase letters fall outside that range.
        /// </summary>
        static int GetHexVal(char hex)
        {
            return (int)hex - ((int)hex < 58 ? 48 : 55);
        }

        /// <summary>
        /// Clears the card state before raising CardRemoved, so handlers see ValidCardInserted as
        /// false.
        /// </summary>
        public void EjectCard()
        {
            ValidCardInserted = false;

            if (CardRemoved != null)
                CardRemoved(this, new EventArgs());
        }

        public I_WalletCard ReadWalletCard()
        {
            return Card;
        }

        /// <summary>
        /// Wraps the ref overload; any result other than success becomes false.
        /// </summary>
        public bool WriteWalletCard(I_WalletCard CardData)
        {

            return WriteWalletCard(ref CardData) == ReaderCarderrors.Process_was_successful;
        }

        public abstract bool DoWriteCardBlock(int BlkNr, byte[] ba);

        public abstract bool DoReadCardBlock(int BlkNr, out byte[] ba);

        public abstract string DoReadUid();

        public abstract bool InitReader();
        public abstract void ExitReader();
    }
}
