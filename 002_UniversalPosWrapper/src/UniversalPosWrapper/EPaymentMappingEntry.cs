/*
 * Maps an e-payment id to a payform name and an external id read from XML attributes. IDs are not
 * read from XML: each FillFromNode call takes the next value of a static counter, so entries are
 * numbered 1, 2, 3… in load order across all instances. ToSubPayMappingEntry converts an entry
 * into the EPay model type.
 */
using System.Xml;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
    public class EPaymentMappingEntry : StammdatumBaseClass
    {
        public int ID = 1;
        public string ExternalId = "";
        public string EpayId = "";
        public string PayformName = "";

        /// <summary>
        /// Shared by all instances and never reset here, so a second load of the list continues
        /// numbering where the first stopped.
        /// </summary>
        static int InternalId;

        public EPaymentMappingEntry()
        {
        }
        
        public EPaymentMappingEntry(XmlNode Node) : base(Node)
        {
        }

        public override void FillFromNode(XmlNode Node)
        {
            InternalId++;
            ID = InternalId;
            // The current field values act as defaults, so a missing attribute leaves the
            // empty-string initializer in place.
            EpayId = XmlHelper.GetStringAttribute(Node, "epayid", EpayId);
            PayformName= XmlHelper.GetStringAttribute(Node, "payformname", PayformName);
            ExternalId= XmlHelper.GetStringAttribute(Node, "externalid", ExternalId);
        }

        public override string GetKeyValue()
        {
            return TCoreLib.TConvertClass.IntToString(ID);
        }

        public override string GetKeyValueBySortCriteria()
        {
            return TCoreLib.TConvertClass.IntToString(ID);
        }

        public override void InitStringConstansts()
        {
            StringConstansts.GetListCommand = "getepaymappinglist";
            StringConstansts.ParentNoteTag = "epaymappings";
            StringConstansts.ChildNoteTag = "epaymapping";
            StringConstansts.ChildAlternateNoteTag = "";
        }

        public EPayModels.SubPayMappingEntry ToSubPayMappingEntry()
        {
            return ToSubPayMappingEntry(this);
        }

        /// <summary>
        /// Only EpayId, as SubPayIndex, and PayformName are carried over; ID and ExternalId are
        /// dropped.
        /// </summary>
        public static EPayModels.SubPayMappingEntry ToSubPayMappingEntry(EPaymentMappingEntry input)
        {
            return new EPayModels.SubPayMappingEntry()
            {
                SubPayIndex = input.EpayId,
                PayformName = input.PayformName,
            };
        }

    }
}
