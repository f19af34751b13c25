/*
 * Converts wallet card data between XML and objects implementing I_WalletCard.
 * CardPropertiesFromXml creates a card of the caller's type and sets a fixed magic number. It then
 * fills each other property by looking up a named key through XmlHandling.GetStringFromParam and
 * converting the string with TConvertClass, or with XmlHandling.GetDateTimeFromString for dates.
 * CardPropertyToXmlString goes the other way: it makes a scratch XmlDocument that only serves as
 * an element factory, lets ToXml build a detached carddata element with one child per property,
 * and returns that element's inner markup. Both directions use the same key names, including the
 * name and name+"time" pair for each date.
 */
using System.Xml;
using TCoreLib;

namespace TWalletLib
{
    /// <summary>
    /// Holds no fields and keeps no state, so its methods can be called in any order.
    /// </summary>
    public static class WalletFactoryClass
    {
        /// <summary>
        /// erstellt aus einem Xmldokument den Wallet
        /// </summary>
        /// <param name="InXml"></param>
        /// <param name="Path"></param>
        /// <returns></returns>
        public static T CardPropertiesFromXml<T>(XmlDocument InXml, string Path) where T : I_WalletCard, new()
        {
            // The new() constraint lets the method create any card type that has a parameterless
            // constructor; the caller picks the concrete type and gets it back filled in.
            T CardProps = new T();
            //walletdaten initialisieren
            CardProps.MagicNumber = (uint)268704130;
            //und anhand plausis ausfülen
            CardProps.Uid = XmlHandling.GetStringFromParam(InXml, "uid", Path, false);
            // Each key is searched under
            // matrixplugins/plugin/functions/function/params/<Path>/<key>, or under
            // .../params/cardmappersettings/<key> when Path is empty. The first matching element
            // with a non-empty value attribute wins. A key with no such element yields an empty
            // string, and what StringToInt makes of that decides the field.
            CardProps.VersionNumber = (ushort)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "version", Path, false));
            CardProps.CardNumber = (uint)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "cardnumber", Path, false));
            // Flags are parsed with StringToBool, the counterpart of the BoolToString that ToXml
            // uses when writing them.
            CardProps.CanPoints = TConvertClass.StringToBool(XmlHandling.GetStringFromParam(InXml, "canpoints", Path, false));
            CardProps.CanCredit = TConvertClass.StringToBool(XmlHandling.GetStringFromParam(InXml, "cancredit", Path, false));
            CardProps.CanWaiter = TConvertClass.StringToBool(XmlHandling.GetStringFromParam(InXml, "canwaiter", Path, false));
            CardProps.CanTable = TConvertClass.StringToBool(XmlHandling.GetStringFromParam(InXml, "cantable", Path, false));
            // Property names and XML keys differ here: IsUidCard comes from databasecard and
            // Locked from islocked, and ToXml writes them back under the same keys.
            CardProps.IsUidCard = TConvertClass.StringToBool(XmlHandling.GetStringFromParam(InXml, "databasecard", Path, false));
            CardProps.Locked = TConvertClass.StringToBool(XmlHandling.GetStringFromParam(InXml, "islocked", Path, false));
            // Narrowing casts keep only the low bits in an unchecked context. A mandant of 70000
            // would become 70000 - 65536 = 4464, and a pointsmax of 40000 cast to short would
            // become 40000 - 65536 = -25536.
            CardProps.Mandant = (ushort)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "mandant", Path, false));
            CardProps.Outlet = (ushort)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "outlet", Path, false));
            CardProps.ClientNumber = (uint)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "clientnumber", Path, false));
            CardProps.Counter = (uint)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "counter", Path, false));
            CardProps.CreditMax = TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "creditmax", Path, false));
            CardProps.CreditMin = TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "creditmin", Path, false));
            CardProps.CreditSaldo = TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "creditsaldo", Path, false));
            CardProps.PointsMax = (short)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "pointsmax", Path, false));
            CardProps.PointsMin = (short)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "pointsmin", Path, false));
            CardProps.PointsSaldo = (short)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "pointssaldo", Path, false));
            CardProps.Persontype = (ushort)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "persontype", Path, false));
            CardProps.Pricemodel = (ushort)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "pricemodel", Path, false));
            CardProps.TableNr = (ushort)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "tablenr", Path, false));
            CardProps.PartyNr = (ushort)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "partynr", Path, false));
            // WaiterNumber is read from the key waiternr, the same name ToXml writes.
            CardProps.WaiterNumber = (ushort)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "waiternr", Path, false));
            // Each date is kept as two keys, the date under the base name and the time under the
            // base name plus "time". GetDateTimeFromString decides what a missing date or a short
            // time string turns into.
            CardProps.EndDate = XmlHandling.GetDateTimeFromString(XmlHandling.GetStringFromParam(InXml, "enddate", Path, false), XmlHandling.GetStringFromParam(InXml, "enddatetime", Path, false));
            CardProps.StartDate = XmlHandling.GetDateTimeFromString(XmlHandling.GetStringFromParam(InXml, "startdate", Path, false), XmlHandling.GetStringFromParam(InXml, "startdatetime", Path, false));
            CardProps.LastProcessDate = XmlHandling.GetDateTimeFromString(XmlHandling.GetStringFromParam(InXml, "lastprocess", Path, false), XmlHandling.GetStringFromParam(InXml, "lastprocesstime", Path, false));
            CardProps.LastFormatDate = XmlHandling.GetDateTimeFromString(XmlHandling.GetStringFromParam(InXml, "lastformat", Path, false), XmlHandling.GetStringFromParam(InXml, "lastformattime", Path, false));
            CardProps.LastSubventDate = XmlHandling.GetDateTimeFromString(XmlHandling.GetStringFromParam(InXml, "lastsubvent", Path, false), XmlHandling.GetStringFromParam(InXml, "lastsubventtime", Path, false));
            CardProps.PriceFinding = (ushort)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "pricefinding", Path, false));
            CardProps.SubventCount = (ushort)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "subventcount", Path, false));
            CardProps.GivenSubvent = TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "givensubvent", Path, false));
            CardProps.ExtraPointsMin = TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "extrapointsmin", Path, false));
            CardProps.ExtraPointsMax = TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "extrapointsmax", Path, false));
            CardProps.ExtraPoints1 = TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "extrapoints1", Path, false));
            CardProps.ExtraPoints2 = TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "extrapoints2", Path, false));
            CardProps.ExtraPoints3 = TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "extrapoints3", Path, false));
            CardProps.CounterMax = (short)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "countermax", Path, false));
            CardProps.CounterMin = (short)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "countermin", Path, false));
            CardProps.CounterSaldo = (short)TConvertClass.StringToInt(XmlHandling.GetStringFromParam(InXml, "countersaldo", Path, false));
            CardProps.CanCounter = TConvertClass.StringToBool(XmlHandling.GetStringFromParam(InXml, "cancounter", Path, false));
            // Values are not checked against each other, so for example a CreditMin above
            // CreditMax is passed through as read.
            return CardProps;
        }

        /// <summary>
        /// Erstellt aus einem Walletdaten eine Xmldarstellung
        /// </summary>
        /// <param name="Card"></param>
        /// <returns></returns>
        public static string CardPropertyToXmlString<T>(T Card) where T : I_WalletCard
        {
            XmlDocument Doc;
            Doc = new XmlDocument();
            // The declaration and the result root only give the document a valid state. The
            // carddata element built by ToXml is never attached to it, so neither of them appears
            // in the returned string.
            Doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><result/>");
            // InnerXml of the detached carddata node is the concatenation of its child elements,
            // such as <cardnumber>123</cardnumber><cancounter>...; the carddata tag itself is not
            // part of the string.
            return ToXml(Doc, Card).InnerXml;
        }

        /// <summary>
        /// Builds carddata with one child element per property. The elements are created on
        /// PosAnswer, but the result is returned unattached, so placing it is up to the caller. The
        /// child order differs from the order CardPropertiesFromXml reads keys, which does not
        /// matter there because each key is looked up by name.
        /// </summary>
        private static XmlNode ToXml(XmlDocument PosAnswer, I_WalletCard cardprop)
        {
            XmlNode Node = PosAnswer.CreateElement("carddata");
            // uint fields pick the uint overload, which formats through LongToString, so values
            // above int.MaxValue keep their magnitude. The (int) casts below route ushort and
            // short fields to the int overload.
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.CardNumber, "cardnumber");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.CanCounter, "cancounter");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.CanPoints, "canpoints");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.CanCredit, "cancredit");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.CanTable, "cantable");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.CanWaiter, "canwaiter");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.IsUidCard, "databasecard");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.Locked, "islocked");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.Mandant, "mandant");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.Outlet, "outlet");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.ClientNumber, "clientnumber");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.Counter, "counter");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.CreditMax, "creditmax");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.CreditMin, "creditmin");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.CreditSaldo, "creditsaldo");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.Persontype, "persontype");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.PointsMax, "pointsmax");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.PointsMin, "pointsmin");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.PointsSaldo, "pointssaldo");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.ExtraPointsMin, "extrapointsmin");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.ExtraPointsMax, "extrapointsmax");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.ExtraPoints1, "extrapoints1");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.ExtraPoints2, "extrapoints2");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.ExtraPoints3, "extrapoints3");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.Pricemodel, "pricemodel");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.TableNr, "tablenr");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.PartyNr, "partynr");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.WaiterNumber, "waiternr");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.PriceFinding, "pricefinding");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.SubventCount, "subventcount");
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.GivenSubvent, "givensubvent");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.VersionNumber, "version");
            // Uid goes through the string overload, which appends nothing for an empty string, so
            // a card with an empty Uid produces no uid element; a null Uid still produces an empty
            // one.
            XmlHandling.appendNode(ref Node, PosAnswer, cardprop.Uid, "uid");
            // Each date adds two elements, for example startdate and startdatetime, matching the
            // pair of keys that CardPropertiesFromXml reads.
            XmlHandling.appendDateNode(ref Node, PosAnswer, cardprop.StartDate, "startdate");
            XmlHandling.appendDateNode(ref Node, PosAnswer, cardprop.EndDate, "enddate");
            XmlHandling.appendDateNode(ref Node, PosAnswer, cardprop.LastProcessDate, "lastprocess");
            XmlHandling.appendDateNode(ref Node, PosAnswer, cardprop.LastFormatDate, "lastformat");
            XmlHandling.appendDateNode(ref Node, PosAnswer, cardprop.LastSubventDate, "lastsubvent");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.CounterSaldo, "countersaldo");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.CounterMin, "countermin");
            XmlHandling.appendNode(ref Node, PosAnswer, (int)cardprop.CounterMax, "countermax");
            return Node;
        }
    }
}
