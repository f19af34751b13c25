/*
 * Represents one account of a client, parsed from an "account" element. ClientClass builds these
 * from the "accounts" section nested in each client, and no list command is set here. FillFromNode
 * passes each field's current value as the third argument, so initializers such as MaxBookedCount
 * 99 and the begin and expire dates feed those reads. The Id is the key for both lookup and
 * sorting.
 */
using System;
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class ClientAccountClass : StammdatumBaseClass
    {
        public string Name = "";

        public string Amount = "";

        public string Limit = "";

        public int Id;

        public int BookedCount;

        /// <summary>
        /// Field initializers run before the base constructor, so these values are already in place
        /// whenever FillFromNode reads a node.
        /// </summary>
        public int MaxBookedCount = 99;

        public DateTime BeginDate = new DateTime(2000, 1, 1);

        public DateTime ExpireDate = new DateTime(2099, 12, 31);

        /// <summary>
        /// The values are powers of two, but the enum carries no Flags attribute, and ClientClass
        /// tests for Payment only by equality.
        /// </summary>
        public enum PossibleAccountType
        {
            Undefined = 0,
            Payment = 1,
            Pizza = 2,
            Sauna = 4,
            Golf = 8,
            Pieces = 16
        }

        public PossibleAccountType AccountType;
        public ClientAccountClass(XmlNode Node)
            : base(Node)
        {
        }

        public override void FillFromNode(XmlNode Node)
        {
            Id = XmlHelper.GetIntAttribute(Node, "id", Id);
            Name = XmlHelper.GetStringAttribute(Node, "name", Name);
            Amount = XmlHelper.GetStringAttribute(Node, "amount", Amount);
            Limit = XmlHelper.GetStringAttribute(Node, "limit", Limit);
            BookedCount = XmlHelper.GetIntAttribute(Node, "book", BookedCount);
            MaxBookedCount = XmlHelper.GetIntAttribute(Node, "maxbook", MaxBookedCount);
            BeginDate = XmlHelper.GetDateTimeAttribute(Node, "begin", BeginDate);
            ExpireDate = XmlHelper.GetDateTimeAttribute(Node, "expire", ExpireDate);
            // The type arrives as an int, read with Undefined as its third argument. It is then
            // converted by TConvertClass.ToEnum, which is also given Undefined as its fallback
            // argument.
            AccountType = TConvertClass.ToEnum<PossibleAccountType>(XmlHelper.GetIntAttribute(Node, "type", (int)PossibleAccountType.Undefined), PossibleAccountType.Undefined);
        }
        public override string GetKeyValue()
        {
            return TConvertClass.IntToString(Id);
        }

        public override string GetKeyValueBySortCriteria()
        {
            return TConvertClass.IntToString(Id);
        }

        public override void InitStringConstansts()
        {
            StringConstansts.GetListCommand = "";
            StringConstansts.ParentNoteTag = "accounts";
            StringConstansts.ChildNoteTag = "account";
            StringConstansts.ChildAlternateNoteTag = "";
        }
    }
}
