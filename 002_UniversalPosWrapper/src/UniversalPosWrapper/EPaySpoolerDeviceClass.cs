/*
 * Adapts an e-payment spooler device record for list views by copying Id, Name and Path, either
 * from an existing EPaySpoolerDevicesClass or from an EpayTerminalClass. The colors, item type and
 * display text come from fixed values or copied fields.
 */
using EPay.Models;
using UniversalPosReloaded;
using System.Xml;

namespace UniversalPosWrapper
{
    public class EPaySpoolerDeviceClass : EPaySpoolerDevicesClass, IListViewItem
    {

        public EPaySpoolerDeviceClass(EPaySpoolerDevicesClass OriginalItem)
        {
            Id = OriginalItem.Id;
            Name = OriginalItem.Name;
            Path = OriginalItem.Path;
        }

        /// <summary>
        /// The terminal's SpoolPath becomes Path.
        /// </summary>
        public EPaySpoolerDeviceClass(EpayTerminalClass entry)
        {
            Id = entry.ID;
            Name = entry.Name;
            Path = entry.SpoolPath;
        }

        /// <summary>
        /// Returns null, so these items cannot be created from XML through the IListViewItem
        /// factory method.
        /// </summary>
        public IListViewItem CreateFromNode(XmlNode SourceNode)
        {
            return null;
        }

        public ColorDefintionClass.PossibleColor GetBackColor()
        {
            return ColorDefintionClass.PossibleColor.epayspoolerdeviceback;
        }

        public string GetDisplayString()
        {
            return Name;
        }

        public int GetId()
        {
            return Id;
        }

        public PossystemWrapperClass.PossibleItemType GetItemType()
        {
            return PossystemWrapperClass.PossibleItemType.EPaySpoolerDevice;
        }

        public ColorDefintionClass.PossibleColor GetTextColor()
        {
            return ColorDefintionClass.PossibleColor.epayspoolerdevicetext;
        }

        public string OverRuleBackColor()
        {
            return "";
        }

        public string OverRuleForeColor()
        {
            return "";
        }
    }
}
