/*
 * Builds request and response telegrams as new XmlDocument objects. Each one has a
 * "fortythreedataexchange" root element holding a "universalpos" element, which carries a device
 * id and a fresh GUID telegram id. The public builders attach one of three payloads under that
 * element: a "result" element, a bare "command" element, or a "command" element with a
 * "parameters" child whose attributes hold the key/value pairs. Most parameter builders run in a
 * fixed order: BuildSimpleParamPart1 creates the detached elements, the caller sets attributes,
 * then BuildSimpleParamEnd attaches them. All methods are static and share no state beyond the
 * tag-name constants.
 */
using System;
using System.Xml;
using TCoreLib;

namespace TCoreLib
{
    /// <summary>
    /// Holds no instance state, so every call returns a document that shares no nodes with any
    /// other call's result.
    /// </summary>
    public class TelegrammBuilder
    {

        /// <summary>
        /// These tag and attribute names go straight into every telegram. XML names are
        /// case-sensitive, so editing a constant changes the element or attribute name in every
        /// document this class builds.
        /// </summary>
        private const string StringFortyThreeDataExchange = "fortythreedataexchange";
        private const string StringUniversalPos = "universalpos";
        private const string StringDeviceId = "deviceid";
        private const string StringTelegramId = "telegramid";
        private const string StringCommand = "command";
        private const string StringName = "name";
        private const string StringCode = "code";
        private const string StringParameters = "parameters";


        /// <summary>
        /// Plain string form of SetAttribut. XmlElement.SetAttribute overwrites an attribute that
        /// already has the same name, so when a builder gets a repeated key, the last value passed
        /// wins. An empty Wert still writes the attribute, with empty text.
        /// </summary>
        public static void SetAttribut(XmlElement Element, string Attribut, string Wert)
        {
            Element.SetAttribute(Attribut, Wert);
        }

        /// <summary>
        /// Booleans are written as the literal texts "yes" and "no", not as .NET's "True"/"False".
        /// For example, SetAttribut(e, "printbill", false) gives printbill="no".
        /// </summary>
        public static void SetAttribut(XmlElement Element, string Attribut, bool Wert)
        {
            if (Wert)
            {
                Element.SetAttribute(Attribut, "yes");
            }
            else
            {
                Element.SetAttribute(Attribut, "no");
            }
        }


        /// <summary>
        /// Writes the attribute only when Wert has at least one character, so an empty string
        /// leaves the attribute out of the element entirely. A null Wert is not treated as empty:
        /// reading Length on it throws NullReferenceException.
        /// </summary>
        public static void SetOptionalAttribut(XmlElement Element, string Attribut, string Wert)
        {
            if (Wert.Length > 0)
            {
                Element.SetAttribute(Attribut, Wert);
            }
        }

        /// <summary>
        /// The text form of the integer comes from TConvertClass.IntToString. How device ids, codes
        /// and table numbers look in the XML is therefore decided there, not here.
        /// </summary>
        public static void SetAttribut(XmlElement Element, string Attribut, int Wert)
        {
            Element.SetAttribute(Attribut, TConvertClass.IntToString(Wert));
        }


        /// <summary>
        /// Creates the document skeleton shared by every telegram and returns the document. The out
        /// parameter hands back the "universalpos" element, because callers must attach their
        /// payload to that element and not to the root. The result is fortythreedataexchange &gt;
        /// universalpos, with deviceid set from SerialNumber and telegramid set from a new GUID.
        /// </summary>
        private static XmlDocument BuildHeaderTelegramm(int SerialNumber, out XmlElement m_UniPosTag)
        {
            // Anfrage
            XmlDocument AnfrageXml = null;
            XmlElement m_DataExchangeTag = null;

            AnfrageXml = new XmlDocument();
            // CreateElement only creates a node owned by this document. The node stays detached
            // until AppendChild puts it in the tree, which is why every created element here is
            // appended explicitly.
            m_DataExchangeTag = AnfrageXml.CreateElement(StringFortyThreeDataExchange);
            AnfrageXml.AppendChild(m_DataExchangeTag);

            m_UniPosTag = AnfrageXml.CreateElement(StringUniversalPos);
            m_DataExchangeTag.AppendChild(m_UniPosTag);
            SetAttribut(m_UniPosTag, StringDeviceId, SerialNumber);
            // A new GUID is generated on every call. Two telegrams built from identical arguments
            // therefore still differ in their telegramid attribute. Guid.ToString() gives the
            // hyphenated 36-character form.
            string SomeGUID = System.Guid.NewGuid().ToString();
            SetAttribut(m_UniPosTag, StringTelegramId, SomeGUID);

            return AnfrageXml;

        }


        /// <summary>
        /// Turns the accepted flag into a numeric "code" attribute on the given element: true
        /// writes 0 and false writes 3010. Both values go through the int overload, so their text
        /// form comes from IntToString.
        /// </summary>
        private static void AddAcceptedValue(ref XmlElement Element, bool value)
        {
            // The starting value is overwritten in both branches, so the flag alone decides the
            // code.
            int ResultCodeValue = 0;
            if (value)
            {
                ResultCodeValue = 0;
            }
            else
            {
                ResultCodeValue = 3010;
            }
            SetAttribut(Element, StringCode, ResultCodeValue);
        }

        /// <summary>
        /// Builds a response telegram. The header gets one "result" element whose attributes are
        /// code (via IntToString), text and command. Text and command go through the plain string
        /// overload, so empty values still appear as empty attributes. The two
        /// BuildParamCommandResult overloads build on this method.
        /// </summary>
        public static XmlDocument BuildSimpleCommandResult
        (
            int SerialNumber,
            int ResultCode,
            string ResultText,
            string Command
         )
        {

            XmlElement ResultTag;
            XmlElement m_UniPosTag;
            XmlDocument XmlResultTelegramm;

            // The header builder returns the universalpos element through m_UniPosTag. The result
            // element is attached to it only after all three attributes are set.
            XmlResultTelegramm = BuildHeaderTelegramm(SerialNumber, out m_UniPosTag);
            ResultTag = XmlResultTelegramm.CreateElement("result");
            SetAttribut(ResultTag, StringCode, ResultCode);
            SetAttribut(ResultTag, "text", ResultText);
            SetAttribut(ResultTag, StringCommand, Command);
            m_UniPosTag.AppendChild(ResultTag);

            return XmlResultTelegramm;

        }


        /// <summary>
        /// Adds a text payload to a result telegram. It builds the plain result first, then finds
        /// the "result" element by tag name and appends a "param" child to it. Because InnerText is
        /// used, markup characters in ParamContent are escaped and stored as text, not parsed into
        /// child elements. For example, "&lt;a/&gt;" is stored as the literal text "&lt;a/&gt;".
        /// </summary>
        public static XmlDocument BuildParamCommandResult
        (
            int SerialNumber,
            int ResultCode,
            string ResultText,
            string Command,
            string ParamContent
         )
        {
            XmlNode Param;
            XmlDocument XmlResultTelegramm = BuildSimpleCommandResult
            (
            SerialNumber,
            ResultCode,
            ResultText,
            Command
            );
            // The search covers the whole document. BuildSimpleCommandResult creates exactly one
            // "result" element, so the count check passes. If it did not, no param would be added
            // and the telegram would still be returned.
            XmlNodeList ResultNodes = XmlResultTelegramm.GetElementsByTagName("result");
            if (ResultNodes != null)
            {
                if (ResultNodes.Count == 1)
                {
                    Param = XmlResultTelegramm.CreateElement("param");
                    Param.InnerText = ParamContent;
                    ResultNodes[0].AppendChild(Param);
                }
            }

            return XmlResultTelegramm;

        }

        /// <summary>
        /// Same as the string overload, but the payload is an existing XML node. That node may
        /// belong to another document, and ImportNode with deep=true copies it and all its
        /// descendants into this telegram's document. The caller's ParamNode is not moved or
        /// modified.
        /// </summary>
        public static XmlDocument BuildParamCommandResult
        (
            int SerialNumber,
            int ResultCode,
            string ResultText,
            string Command,
            XmlNode ParamNode
         )
        {
            XmlDocument XmlResultTelegramm = BuildSimpleCommandResult
            (
            SerialNumber,
            ResultCode,
            ResultText,
            Command
            );
            XmlNodeList ResultNodes = XmlResultTelegramm.GetElementsByTagName("result");
            if (ResultNodes != null)
            {
                if (ResultNodes.Count == 1)
                {
                    // The copy is needed because AppendChild refuses a node created by a different
                    // XmlDocument. Appending ParamNode directly would throw instead of adding the
                    // payload.
                    ResultNodes[0].AppendChild(XmlResultTelegramm.ImportNode(ParamNode, true));
                }
            }

            return XmlResultTelegramm;

        }



        /// <summary>
        /// Builds a command telegram with only a "command" element named after Command. Unlike the
        /// parameter builders, it adds no "parameters" child, not even an empty one.
        /// </summary>
        public static XmlDocument BuildSimpleCommand(
            int SerialNumber,
            string Command
         )
        {
            XmlElement m_UniPosTag = null;
            XmlElement m_CommandTag = null;
            XmlDocument XmlResultTelegramm = BuildHeaderTelegramm(SerialNumber, out m_UniPosTag);

            m_CommandTag = XmlResultTelegramm.CreateElement(StringCommand);
            SetAttribut(m_CommandTag, StringName, Command);

            m_UniPosTag.AppendChild(m_CommandTag);

            return XmlResultTelegramm;
        }


        #region Telegrammbau

        /// <summary>
        /// First half of the two-step parameter pattern. It builds the header, a "command" element
        /// carrying the name, and an empty "parameters" element, and returns all of them through
        /// out parameters. Neither element is attached yet, so callers must set their attributes
        /// and then call BuildSimpleParamEnd. If that call is skipped, the returned document holds
        /// only the header. Note that the out order here (document, params, universalpos, command)
        /// differs from BuildSimpleParamEnd's ref order.
        /// </summary>
        public static void BuildSimpleParamPart1
        (
            int SerialNumber,
            string CommandName,
            out XmlDocument AnfrageXml,
            out XmlElement m_ParamTag,
            out XmlElement m_UniPosTag,
            out XmlElement m_KommandoTag
         )
        {

            AnfrageXml = BuildHeaderTelegramm(SerialNumber, out m_UniPosTag);

            m_KommandoTag = AnfrageXml.CreateElement(StringCommand);
            SetAttribut(m_KommandoTag, StringName, CommandName);

            // Attributes can be set on this element while it is detached, and they stay with it
            // once it is appended.
            m_ParamTag = AnfrageXml.CreateElement(StringParameters);
        }



        /// <summary>
        /// Second half of the pattern. It nests parameters inside command and command inside
        /// universalpos. The ref arguments are only read. AppendChild moves a node that is already
        /// in the tree, so a second call would reposition the elements, not duplicate them.
        /// </summary>
        public static void BuildSimpleParamEnd(ref XmlElement m_KommandoTag, ref XmlElement m_ParamTag, ref XmlElement m_UniPosTag)
        {
            // The parameters element is attached to command first and command to the header
            // second, giving universalpos > command > parameters.
            m_KommandoTag.AppendChild(m_ParamTag);
            m_UniPosTag.AppendChild(m_KommandoTag);
        }



        /// <summary>
        /// Builds a command telegram with one parameter pair. For example, key "status" with value
        /// "open" gives command name=CommandName containing parameters status="open". The overloads
        /// with two to eight pairs below follow the same Part1, set attributes, End path.
        /// </summary>
        public static XmlDocument BuildSimpleParamTelegramm(
            int SerialNumber,
            string CommandName,
            string Param1Key,
            string Param1Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            // Part1 fills all four locals through out parameters, so none of them needs a value
            // beforehand.
            BuildSimpleParamPart1(SerialNumber, CommandName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_ParamTag, Param1Key, Param1Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;

        }





        /// <summary>
        /// Two-pair version. If Param2Key equals Param1Key, SetAttribute overwrites, so only
        /// Param2Value survives and the element ends up with a single attribute.
        /// </summary>
        public static XmlDocument BuildSimpleParamTelegramm(
            int SerialNumber,
            string CommandName,
            string Param1Key,
            string Param1Value,
            string Param2Key,
            string Param2Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag = null;
            XmlElement m_KommandoTag = null;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, CommandName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_ParamTag, Param1Key, Param1Value);
            SetAttribut(m_ParamTag, Param2Key, Param2Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;


        }


        /// <summary>
        /// Three-pair version. Pairs are written in argument order, and later duplicate keys
        /// replace earlier ones.
        /// </summary>
        public static XmlDocument BuildSimpleParamTelegramm(
            int SerialNumber,
            string CommandName,
            string Param1Key,
            string Param1Value,
            string Param2Key,
            string Param2Value,
            string Param3Key,
            string Param3Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, CommandName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_ParamTag, Param1Key, Param1Value);
            SetAttribut(m_ParamTag, Param2Key, Param2Value);
            SetAttribut(m_ParamTag, Param3Key, Param3Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;
        }



        /// <summary>
        /// Four-pair version. It uses the same header, command name and nesting as the one-pair
        /// form; only the attribute count differs.
        /// </summary>
        public static XmlDocument BuildSimpleParamTelegramm(
            int SerialNumber,
            string CommandName,
            string Param1Key,
            string Param1Value,
            string Param2Key,
            string Param2Value,
            string Param3Key,
            string Param3Value,
            string Param4Key,
            string Param4Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, CommandName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_ParamTag, Param1Key, Param1Value);
            SetAttribut(m_ParamTag, Param2Key, Param2Value);
            SetAttribut(m_ParamTag, Param3Key, Param3Value);
            SetAttribut(m_ParamTag, Param4Key, Param4Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;


        }


        /// <summary>
        /// Five-pair version. Every key must be a usable XML attribute name, because each one
        /// becomes an attribute of the parameters element.
        /// </summary>
        public static XmlDocument BuildSimpleParamTelegramm(
            int SerialNumber,
            string CommandName,
            string Param1Key,
            string Param1Value,
            string Param2Key,
            string Param2Value,
            string Param3Key,
            string Param3Value,
            string Param4Key,
            string Param4Value,
            string Param5Key,
            string Param5Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, CommandName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_ParamTag, Param1Key, Param1Value);
            SetAttribut(m_ParamTag, Param2Key, Param2Value);
            SetAttribut(m_ParamTag, Param3Key, Param3Value);
            SetAttribut(m_ParamTag, Param4Key, Param4Value);
            SetAttribut(m_ParamTag, Param5Key, Param5Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;


        }


        /// <summary>
        /// Six-pair version. Empty values are kept as empty attributes, not omitted.
        /// </summary>
        public static XmlDocument BuildSimpleParamTelegramm(
            int SerialNumber,
            string CommandName,
            string Param1Key,
            string Param1Value,
            string Param2Key,
            string Param2Value,
            string Param3Key,
            string Param3Value,
            string Param4Key,
            string Param4Value,
            string Param5Key,
            string Param5Value,
            string Param6Key,
            string Param6Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, CommandName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_ParamTag, Param1Key, Param1Value);
            SetAttribut(m_ParamTag, Param2Key, Param2Value);
            SetAttribut(m_ParamTag, Param3Key, Param3Value);
            SetAttribut(m_ParamTag, Param4Key, Param4Value);
            SetAttribut(m_ParamTag, Param5Key, Param5Value);
            SetAttribut(m_ParamTag, Param6Key, Param6Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;


        }


        /// <summary>
        /// Seven-pair version, built through the same Part1/End pair.
        /// </summary>
        public static XmlDocument BuildSimpleParamTelegramm(
            int SerialNumber,
            string CommandName,
            string Param1Key,
            string Param1Value,
            string Param2Key,
            string Param2Value,
            string Param3Key,
            string Param3Value,
            string Param4Key,
            string Param4Value,
            string Param5Key,
            string Param5Value,
            string Param6Key,
            string Param6Value,
            string Param7Key,
            string Param7Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, CommandName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_ParamTag, Param1Key, Param1Value);
            SetAttribut(m_ParamTag, Param2Key, Param2Value);
            SetAttribut(m_ParamTag, Param3Key, Param3Value);
            SetAttribut(m_ParamTag, Param4Key, Param4Value);
            SetAttribut(m_ParamTag, Param5Key, Param5Value);
            SetAttribut(m_ParamTag, Param6Key, Param6Value);
            SetAttribut(m_ParamTag, Param7Key, Param7Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;


        }

        /// <summary>
        /// Eight-pair version, the largest plain parameter builder. More pairs would need a new
        /// overload, because the count is fixed by the signature.
        /// </summary>
        public static XmlDocument BuildSimpleParamTelegramm(
            int SerialNumber,
            string CommandName,
            string Param1Key,
            string Param1Value,
            string Param2Key,
            string Param2Value,
            string Param3Key,
            string Param3Value,
            string Param4Key,
            string Param4Value,
            string Param5Key,
            string Param5Value,
            string Param6Key,
            string Param6Value,
            string Param7Key,
            string Param7Value,
            string Param8Key,
            string Param8Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, CommandName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_ParamTag, Param1Key, Param1Value);
            SetAttribut(m_ParamTag, Param2Key, Param2Value);
            SetAttribut(m_ParamTag, Param3Key, Param3Value);
            SetAttribut(m_ParamTag, Param4Key, Param4Value);
            SetAttribut(m_ParamTag, Param5Key, Param5Value);
            SetAttribut(m_ParamTag, Param6Key, Param6Value);
            SetAttribut(m_ParamTag, Param7Key, Param7Value);
            SetAttribut(m_ParamTag, Param8Key, Param8Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;
        }



        /// <summary>
        /// Builds a payment command. The numbers go through IntToString, the flags become
        /// "yes"/"no", and the two amount strings are optional. For example, TakeAway=true,
        /// PrintBill=false, GivenAmount="" and TipAmount="1.50" give takeaway="yes", printbill="no"
        /// and tipamount="1.50", with no givenamount attribute. The amounts are copied exactly as
        /// given; no number formatting is applied to them.
        /// </summary>
        public static XmlDocument BuildPayTelegramm(
            int SerialNumber,
            string CommandName,
            int TableNo,
            int PartyNo,
            int SettlementNo,
            bool TakeAway,
            bool PrintBill,
            bool MealDocumentation,
            string GivenAmount,
            string TipAmount
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, CommandName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_ParamTag, "tableno", TableNo);
            SetAttribut(m_ParamTag, "partyno", PartyNo);
            SetAttribut(m_ParamTag, "settlementno", SettlementNo);
            SetAttribut(m_ParamTag, "takeaway", TakeAway);
            SetAttribut(m_ParamTag, "printbill", PrintBill);
            SetAttribut(m_ParamTag, "mealdocumentation", MealDocumentation);

            // Only the amounts are optional. An empty string omits the attribute, while a null one
            // throws inside SetOptionalAttribut.
            SetOptionalAttribut(m_ParamTag, "givenamount", GivenAmount);
            SetOptionalAttribut(m_ParamTag, "tipamount", TipAmount);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;


        }








        /// <summary>
        /// Builds a callback answer with three parameter pairs. It does not call Part1 and End but
        /// repeats their steps inline, because it must also add the code from AddAcceptedValue to
        /// the command element. For example, Accepted=false writes the code 3010 and Accepted=true
        /// writes 0.
        /// </summary>
        public static XmlDocument BuildSimpleCallBackParamTelegramm(
            int SerialNumber,
            string CommandName,
            bool Accepted,
            string Param1Key,
            string Param1Value,
            string Param2Key,
            string Param2Value,
            string Param3Key,
            string Param3Value
                )
        {
            XmlElement m_UniPosTag = null;
            XmlElement m_KommandoTag = null;
            XmlElement m_ParamTag = null;
            XmlDocument AnfrageXml = BuildHeaderTelegramm(SerialNumber, out m_UniPosTag);
            m_KommandoTag = AnfrageXml.CreateElement(StringCommand);
            SetAttribut(m_KommandoTag, StringName, CommandName);

            // The code attribute sits on the command element, beside the name attribute, not on
            // the parameters element.
            AddAcceptedValue(ref m_KommandoTag, Accepted);

            m_ParamTag = AnfrageXml.CreateElement(StringParameters);
            SetAttribut(m_ParamTag, Param1Key, Param1Value);
            SetAttribut(m_ParamTag, Param2Key, Param2Value);
            SetAttribut(m_ParamTag, Param3Key, Param3Value);

            // Nesting follows the same order as BuildSimpleParamEnd: parameters into command, then
            // command into universalpos.
            m_KommandoTag.AppendChild(m_ParamTag);
            m_UniPosTag.AppendChild(m_KommandoTag);

            return AnfrageXml;
        }

        /// <summary>
        /// Two-pair callback answer, identical to the three-pair form apart from the missing third
        /// attribute.
        /// </summary>
        public static XmlDocument BuildSimpleCallBackParamTelegramm(
            int SerialNumber,
            string CommandName,
            bool Accepted,
            string Param1Key,
            string Param1Value,
            string Param2Key,
            string Param2Value

                )
        {
            XmlElement m_UniPosTag = null;
            XmlElement m_KommandoTag = null;
            XmlElement m_ParamTag = null;
            XmlDocument AnfrageXml = BuildHeaderTelegramm(SerialNumber, out m_UniPosTag);
            m_KommandoTag = AnfrageXml.CreateElement(StringCommand);
            SetAttribut(m_KommandoTag, StringName, CommandName);
            AddAcceptedValue(ref m_KommandoTag, Accepted);

            m_ParamTag = AnfrageXml.CreateElement(StringParameters);
            SetAttribut(m_ParamTag, Param1Key, Param1Value);
            SetAttribut(m_ParamTag, Param2Key, Param2Value);

            m_KommandoTag.AppendChild(m_ParamTag);
            m_UniPosTag.AppendChild(m_KommandoTag);

            return AnfrageXml;
        }


        /// <summary>
        /// One-pair callback answer. A repeated call with the same arguments still yields a new
        /// telegramid.
        /// </summary>
        public static XmlDocument BuildSimpleCallBackParamTelegramm(
            int SerialNumber,
            string CommandName,
            bool Accepted,
            string Param1Key,
            string Param1Value
                )
        {

            XmlElement m_UniPosTag = null;
            XmlElement m_KommandoTag = null;
            XmlElement m_ParamTag = null;
            XmlDocument AnfrageXml = BuildHeaderTelegramm(SerialNumber, out m_UniPosTag);
            m_KommandoTag = AnfrageXml.CreateElement(StringCommand);
            SetAttribut(m_KommandoTag, StringName, CommandName);
            AddAcceptedValue(ref m_KommandoTag, Accepted);

            m_ParamTag = AnfrageXml.CreateElement(StringParameters);
            SetAttribut(m_ParamTag, Param1Key, Param1Value);

            m_KommandoTag.AppendChild(m_ParamTag);
            m_UniPosTag.AppendChild(m_KommandoTag);

            return AnfrageXml;
        }


        /// <summary>
        /// Callback answer without parameters. Unlike BuildSimpleCommand, it still appends an empty
        /// "parameters" element under the command.
        /// </summary>
        public static XmlDocument BuildSimpleCallBackParamTelegramm(
            int SerialNumber,
            string CommandName,
            bool Accepted
                )
        {

            XmlElement m_UniPosTag = null;
            XmlElement m_KommandoTag = null;
            XmlElement m_ParamTag = null;
            XmlDocument AnfrageXml = BuildHeaderTelegramm(SerialNumber, out m_UniPosTag);
            m_KommandoTag = AnfrageXml.CreateElement(StringCommand);
            SetAttribut(m_KommandoTag, StringName, CommandName);
            AddAcceptedValue(ref m_KommandoTag, Accepted);

            // The parameters element is created and appended even though it gets no attributes, so
            // the nesting matches the callback forms that have parameters.
            m_ParamTag = AnfrageXml.CreateElement(StringParameters);

            m_KommandoTag.AppendChild(m_ParamTag);
            m_UniPosTag.AppendChild(m_KommandoTag);

            return AnfrageXml;
        }




        /// <summary>
        /// Builds a subrequest inside a callback. The command is named after MainCallBackName and
        /// gets a "subrequest" attribute with subrequestname plus a fixed code. Parameters are
        /// written with SetOptionalAttribut, so a pair with an empty value is dropped entirely. For
        /// example, ("id","7"), ("mode","") and ("x","1") give id="7" x="1". The overloads for four
        /// to eight pairs below work the same way.
        /// </summary>
        public static XmlDocument BuildCallbackSubRequestTelegramm(
            int SerialNumber,
            string MainCallBackName,
            string subrequestname,
            string param1Name,
            string param1Value,
            string param2Name,
            string param2Value,
            string param3Name,
            string param3Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, MainCallBackName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_KommandoTag, "subrequest", subrequestname);
            // The code is passed as the string "0", so it uses the string overload and bypasses
            // IntToString. Its text does not depend on that conversion.
            SetAttribut(m_KommandoTag, StringCode, "0"); //code ist immer null, da es sich um einen Subrequest handelt

            // Only the value decides whether a pair is kept. A null value throws, and an empty
            // name with a non-empty value still reaches SetAttribute.
            SetOptionalAttribut(m_ParamTag, param1Name, param1Value);
            SetOptionalAttribut(m_ParamTag, param2Name, param2Value);
            SetOptionalAttribut(m_ParamTag, param3Name, param3Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;

        }


        /// <summary>
        /// Four-pair subrequest. It shares the header, subrequest attribute and fixed code with the
        /// three-pair form.
        /// </summary>
        public static XmlDocument BuildCallbackSubRequestTelegramm(
            int SerialNumber,
            string MainCallBackName,
            string subrequestname,
            string param1Name,
            string param1Value,
            string param2Name,
            string param2Value,
            string param3Name,
            string param3Value,
            string param4Name,
            string param4Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, MainCallBackName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_KommandoTag, "subrequest", subrequestname);
            SetAttribut(m_KommandoTag, StringCode, "0"); //code ist immer null, da es sich um einen Subrequest handelt

            SetOptionalAttribut(m_ParamTag, param1Name, param1Value);
            SetOptionalAttribut(m_ParamTag, param2Name, param2Value);
            SetOptionalAttribut(m_ParamTag, param3Name, param3Value);
            SetOptionalAttribut(m_ParamTag, param4Name, param4Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;


        }


        /// <summary>
        /// Five-pair subrequest. If every value is empty, the parameters element is still attached
        /// but has no attributes.
        /// </summary>
        public static XmlDocument BuildCallbackSubRequestTelegramm(
            int SerialNumber,
            string MainCallBackName,
            string subrequestname,
            string param1Name,
            string param1Value,
            string param2Name,
            string param2Value,
            string param3Name,
            string param3Value,
            string param4Name,
            string param4Value,
            string param5Name,
            string param5Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, MainCallBackName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_KommandoTag, "subrequest", subrequestname);
            SetAttribut(m_KommandoTag, StringCode, "0"); //code ist immer null, da es sich um einen Subrequest handelt

            SetOptionalAttribut(m_ParamTag, param1Name, param1Value);
            SetOptionalAttribut(m_ParamTag, param2Name, param2Value);
            SetOptionalAttribut(m_ParamTag, param3Name, param3Value);
            SetOptionalAttribut(m_ParamTag, param4Name, param4Value);
            SetOptionalAttribut(m_ParamTag, param5Name, param5Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;


        }


        /// <summary>
        /// Six-pair subrequest. Duplicate names with non-empty values overwrite in argument order.
        /// </summary>
        public static XmlDocument BuildCallbackSubRequestTelegramm(
            int SerialNumber,
            string MainCallBackName,
            string subrequestname,
            string param1Name,
            string param1Value,
            string param2Name,
            string param2Value,
            string param3Name,
            string param3Value,
            string param4Name,
            string param4Value,
            string param5Name,
            string param5Value,
            string param6Name,
            string param6Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, MainCallBackName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_KommandoTag, "subrequest", subrequestname);
            SetAttribut(m_KommandoTag, StringCode, "0"); //code ist immer null, da es sich um einen Subrequest handelt

            SetOptionalAttribut(m_ParamTag, param1Name, param1Value);
            SetOptionalAttribut(m_ParamTag, param2Name, param2Value);
            SetOptionalAttribut(m_ParamTag, param3Name, param3Value);
            SetOptionalAttribut(m_ParamTag, param4Name, param4Value);
            SetOptionalAttribut(m_ParamTag, param5Name, param5Value);
            SetOptionalAttribut(m_ParamTag, param6Name, param6Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;


        }




        /// <summary>
        /// Seven-pair subrequest, built through the same Part1/End pair.
        /// </summary>
        public static XmlDocument BuildCallbackSubRequestTelegramm(
            int SerialNumber,
            string MainCallBackName,
            string subrequestname,
            string param1Name,
            string param1Value,
            string param2Name,
            string param2Value,
            string param3Name,
            string param3Value,
            string param4Name,
            string param4Value,
            string param5Name,
            string param5Value,
            string param6Name,
            string param6Value,
            string param7Name,
            string param7Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, MainCallBackName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_KommandoTag, "subrequest", subrequestname);
            SetAttribut(m_KommandoTag, StringCode, "0"); //code ist immer null, da es sich um einen Subrequest handelt

            SetOptionalAttribut(m_ParamTag, param1Name, param1Value);
            SetOptionalAttribut(m_ParamTag, param2Name, param2Value);
            SetOptionalAttribut(m_ParamTag, param3Name, param3Value);
            SetOptionalAttribut(m_ParamTag, param4Name, param4Value);
            SetOptionalAttribut(m_ParamTag, param5Name, param5Value);
            SetOptionalAttribut(m_ParamTag, param6Name, param6Value);
            SetOptionalAttribut(m_ParamTag, param7Name, param7Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;


        }


        /// <summary>
        /// Eight-pair subrequest, the largest overload. Pairs are written in order 1 to 8 before
        /// BuildSimpleParamEnd attaches the elements.
        /// </summary>
        public static XmlDocument BuildCallbackSubRequestTelegramm(
            int SerialNumber,
            string MainCallBackName,
            string subrequestname,
            string param1Name,
            string param1Value,
            string param2Name,
            string param2Value,
            string param3Name,
            string param3Value,
            string param4Name,
            string param4Value,
            string param5Name,
            string param5Value,
            string param6Name,
            string param6Value,
            string param7Name,
            string param7Value,
            string param8Name,
            string param8Value
                )
        {
            XmlDocument AnfrageXml;
            XmlElement m_UniPosTag;
            XmlElement m_KommandoTag;
            XmlElement m_ParamTag;

            BuildSimpleParamPart1(SerialNumber, MainCallBackName, out AnfrageXml, out m_ParamTag, out m_UniPosTag, out m_KommandoTag);

            //Parameter
            SetAttribut(m_KommandoTag, "subrequest", subrequestname);
            SetAttribut(m_KommandoTag, StringCode, "0"); //code ist immer null, da es sich um einen Subrequest handelt

            SetOptionalAttribut(m_ParamTag, param1Name, param1Value);
            SetOptionalAttribut(m_ParamTag, param2Name, param2Value);
            SetOptionalAttribut(m_ParamTag, param3Name, param3Value);
            SetOptionalAttribut(m_ParamTag, param4Name, param4Value);
            SetOptionalAttribut(m_ParamTag, param5Name, param5Value);
            SetOptionalAttribut(m_ParamTag, param6Name, param6Value);
            SetOptionalAttribut(m_ParamTag, param7Name, param7Value);
            SetOptionalAttribut(m_ParamTag, param8Name, param8Value);

            BuildSimpleParamEnd(ref m_KommandoTag, ref m_ParamTag, ref m_UniPosTag);

            return AnfrageXml;


        }




        #endregion
    }
}
