/*
 * Builds the XML telegrams that the POS client sends to its server, and reads the result element
 * of the server's answers. Almost every public method converts typed arguments to strings and
 * hands them to one helper of TCoreLib.TelegrammBuilder. BuildSimpleCallBackParamTelegramm answers
 * a callback with an accept flag. BuildSimpleParamTelegramm sends a command with name/value pairs,
 * BuildSimpleCommand sends a command without parameters, and BuildCallbackSubRequestTelegramm
 * issues a search inside a running callback. A few builders add nested elements under the
 * "parameters" or "command" node, which they find with XmlHelper.SearchSingleNodeByTagName. The
 * only shared state is a lazily created list of allowed origins for set-var entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;

#nullable disable
namespace UniversalPosWrapper
{
  /// <summary>
  /// Stateless apart from the origin list; every builder returns a new XmlDocument, so callers may
  /// change the result without affecting later telegrams.
  /// </summary>
  public class TelegrammBuilder
  {
    /// <summary>
    /// Backing store for AllowedVarTypesForSetVar; stays null until the property is first read.
    /// </summary>
    private static List<string> m_AllowedVarTypesForSetVar;

    /// <summary>
    /// Reply to a "requestdrawbackcurrency" callback; the chosen currency id goes out as the
    /// "currencyid" parameter, converted by IntToString.
    /// </summary>
    public static XmlDocument BuildCallbackRequestDrawBackCurrencyTelegramm(
      bool Accept,
      int CurrencyId,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestdrawbackcurrency", Accept, "currencyid", TConvertClass.IntToString(CurrencyId));
    }

    /// <summary>
    /// Reply to a "requesttare" callback; the selected tare id is sent as "tareid".
    /// </summary>
    public static XmlDocument BuildCallbackRequestTareTelegramm(
      bool Accept,
      int TareId,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requesttare", Accept, "tareid", TConvertClass.IntToString(TareId));
    }

    /// <summary>
    /// Reply to a "requestbillprinter" callback; the chosen printer configuration is sent as
    /// "configurationid".
    /// </summary>
    public static XmlDocument BuildCallbackRequestBillPrinterTelegramm(
      bool Accept,
      int ConfigurationId,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestbillprinter", Accept, "configurationid", TConvertClass.IntToString(ConfigurationId));
    }

    /// <summary>
    /// The callback name here is "requestselection" and the parameter is the generic "id", not a
    /// name derived from the method.
    /// </summary>
    public static XmlDocument BuildCallbackRequestSelectItemTelegramm(
      bool Accept,
      int SelectItemId,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestselection", Accept, "id", TConvertClass.IntToString(SelectItemId));
    }

    /// <summary>
    /// Reply to "requestcurrency"; same parameter name "currencyid" as the drawback-currency reply,
    /// but a different callback name.
    /// </summary>
    public static XmlDocument BuildCallbackRequestCurrencyTelegramm(
      bool Accept,
      int CurrencyId,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestcurrency", Accept, "currencyid", TConvertClass.IntToString(CurrencyId));
    }

    /// <summary>
    /// Reply to "requestwaiter" carrying the selected waiter as "waiterid".
    /// </summary>
    public static XmlDocument BuildCallbackRequestWaiterTelegramm(
      bool Accept,
      int waiterid,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestwaiter", Accept, "waiterid", TConvertClass.IntToString(waiterid));
    }

    /// <summary>
    /// Reply to "requestarticle" carrying the article number as "plu".
    /// </summary>
    public static XmlDocument BuildCallbackRequestArticleTelegramm(
      bool Accept,
      int plu,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestarticle", Accept, "plu", TConvertClass.IntToString(plu));
    }

    /// <summary>
    /// The confirm/show replies from here on use the overload without a parameter pair, so the
    /// telegram holds only the callback name and the accept flag.
    /// </summary>
    public static XmlDocument BuildCallbackConfirmArticleOrderTelegramm(bool Accept, int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "confirmarticleorder", Accept);
    }

    public static XmlDocument BuildCallbackConfirmTableChangeTelegramm(bool Accept, int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "confirmtablechange", Accept);
    }

    /// <summary>
    /// The entered UUID text is sent unchanged, with no trimming or format check.
    /// </summary>
    public static XmlDocument BuildCallbackRequestUUIDTelegramm(
      bool Accept,
      string EnteredString,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestuuid", Accept, "uuid", EnteredString);
    }

    /// <summary>
    /// Accept/reject answer to "confirmuncoveredclientaccount"; no parameters besides the flag.
    /// </summary>
    public static XmlDocument BuildCallbackConfirmUncoveredClientAccountTelegramm(
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "confirmuncoveredclientaccount", Accept);
    }

    public static XmlDocument BuildCallbackConfirmQuantityTelegramm(bool Accept, int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "confirmquantity", Accept);
    }

    public static XmlDocument BuildCallbackConfirmHotelGuestTelegramm(bool Accept, int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "confirmhotelguest", Accept);
    }

    public static XmlDocument BuildCallbackConfirmPartialPaymentTelegramm(
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "confirmpartialpayment", Accept);
    }

    /// <summary>
    /// Generic "confirm" callback answer, separate from the specialised confirm replies around it.
    /// </summary>
    public static XmlDocument BuildCallbackConfirmTelegramm(bool Accept, int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "confirm", Accept);
    }

    public static XmlDocument BuildCallbackShowChangeAmountTelegramm(bool Accept, int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "showchangeamount", Accept);
    }

    public static XmlDocument BuildCallbackShowBusyMessageTelegramm(bool Accept, int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "showbusymessage", Accept);
    }

    public static XmlDocument BuildCallbackHideBusyMessageTelegramm(
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "hidebusymessage", Accept);
    }

    public static XmlDocument BuildCallbackShowRequestTelegramm(bool Accept, int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "showrequest", Accept);
    }

    /// <summary>
    /// Answer to "requestcombiarticle". The article list is attached only when Accept is true; a
    /// rejected answer is just the base callback telegram.
    /// </summary>
    public static XmlDocument BuildCallbackDoRequestCombiTelegramm(
      RequestCombiArticleClass Answer,
      bool Accept,
      int SerialNumber)
    {
      XmlDocument paramTelegramm = TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestcombiarticle", Accept);
      if (Accept)
      {
        // Finds the "parameters" node that the core builder created, so the articles can be nested
        // inside it.
        XmlNode parent1 = XmlHelper.SearchSingleNodeByTagName(paramTelegramm, "parameters");
        XmlNode parent2 = (XmlNode) paramTelegramm.CreateElement("articles");
        foreach (RequestCombiEntryClass article in Answer.ArticleList)
        {
          // Zero-quantity entries are left out. For example, quantities 2, 0 and 1 produce two
          // article elements. If all quantities are zero, an empty "articles" element is still
          // appended.
          if (article.Quantity != 0)
          {
            XmlElement element = paramTelegramm.CreateElement("article");
            element.SetAttribute("plu", TConvertClass.IntToString(article.Plu));
            element.SetAttribute("quantity", TConvertClass.IntToString(article.Quantity));
            // The price attribute is added only for free-price combis and is taken verbatim from
            // EnteredPriceString, with no numeric conversion.
            if (Answer.FreePrice)
              element.SetAttribute("price", article.EnteredPriceString);
            parent2.AppendChild((XmlNode) element);
          }
        }
        // The container is attached only after the loop, so the document gets exactly one
        // "articles" node per call.
        parent1.AppendChild(parent2);
      }
      return paramTelegramm;
    }

    /// <summary>
    /// The signature bytes are turned into text by TConvertClass.ByteArrayToString and sent as the
    /// "data" parameter.
    /// </summary>
    public static XmlDocument BuildCallbackDoRequestSignatureTelegramm(
      bool accepted,
      byte[] DrawAreaData,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestbillsignature", accepted, "data", TConvertClass.ByteArrayToString(DrawAreaData));
    }

    /// <summary>
    /// String overload: the caller's answer text is sent as "data" as is, and no printer jobs are
    /// added.
    /// </summary>
    public static XmlDocument BuildCallbackDoExternalDeviceDataTelegramm(
      string ElpayAnswer,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestexternaldevicedata", Accept, "data", ElpayAnswer);
    }

    /// <summary>
    /// Object overload: "data" is the object's ToAnswerString(), and each receipt in Belegdaten
    /// becomes a "printerjob" element. Unlike the combi reply, the printer jobs are added whatever
    /// Accept is.
    /// </summary>
    public static XmlDocument BuildCallbackDoExternalDeviceDataTelegramm(
      ElpayAnswerClass ElpayAnswer,
      bool Accept,
      int SerialNumber)
    {
      XmlDocument paramTelegramm = TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestexternaldevicedata", Accept, "data", ElpayAnswer.ToAnswerString());
      XmlNode parent1 = XmlHelper.SearchSingleNodeByTagName(paramTelegramm, "parameters");
      XmlNode parent2 = (XmlNode) paramTelegramm.CreateElement("printerjobs");
      // Each inner list is one receipt whose lines are joined with "\n". For example, ["A","B"]
      // gives "A\nB".
      foreach (List<string> belegdaten in ElpayAnswer.Belegdaten)
      {
        string text = "";
        foreach (string str in belegdaten)
        {
          // The separator is only added once text is non-empty, so leading empty lines disappear.
          // ["", "X"] gives "X", and a list of only empty strings gives "" and produces no job.
          if (text.Length > 0)
            text += "\n";
          text += str;
        }
        if (text.Length > 0)
        {
          XmlElement element = paramTelegramm.CreateElement("printerjob");
          element.SetAttribute("text", text);
          // Every job uses the single PrinterId of the answer object; receipts cannot be sent to
          // different printers.
          element.SetAttribute("printerid", ElpayAnswer.PrinterId);
          parent2.AppendChild((XmlNode) element);
        }
      }
      // "printerjobs" is appended even when no receipt produced a job, leaving an empty element.
      parent1.AppendChild(parent2);
      return paramTelegramm;
    }

    /// <summary>
    /// Cancel-entry confirmation; the reason text is sent verbatim as "reason".
    /// </summary>
    public static XmlDocument BuildCallbackConfirmCancelEntryTelegramm(
      string Reason,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "cancelentryconfirmation", Accept, "reason", Reason);
    }

    /// <summary>
    /// Given amount is forwarded as the entered string, without parsing, as "amount".
    /// </summary>
    public static XmlDocument BuildCallbackGetGivenAmountTelegramm(
      string enteredamount,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "getgivenamount", Accept, "amount", enteredamount);
    }

    public static XmlDocument BuildCallbackRequestGuestAddressTelegramm(
      string guestaddress,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestguestaddress", Accept, "guestaddress", guestaddress);
    }

    /// <summary>
    /// The client id is a string here and is sent under the generic name "id".
    /// </summary>
    public static XmlDocument BuildCallbackRequestClientDatabaseTelegramm(
      string clientid,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestdatabaseclient", Accept, "id", clientid);
    }

    /// <summary>
    /// Card-number variant of the hotel room reply; it always sends accept = true, because there is
    /// no Accept parameter.
    /// </summary>
    public static XmlDocument BuildCallbackRequestHotelRoomTelegramm(
      string cardno,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requesthotelroom", true, "cardno", cardno);
    }

    /// <summary>
    /// Room/party variant: "partyno" is added only when party is non-empty. For example, room "12"
    /// with party "" sends just roomno=12, and party "2" adds partyno=2.
    /// </summary>
    public static XmlDocument BuildCallbackRequestHotelRoomTelegramm(
      string room,
      string party,
      bool Accept,
      int SerialNumber)
    {
      return party.Length <= 0 ? TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requesthotelroom", Accept, "roomno", room) : TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requesthotelroom", Accept, "roomno", room, "partyno", party);
    }

    public static XmlDocument BuildCallbackRequestHotelTelegramm(
      string gastid,
      bool Accept,
      int SerialNumber)
    {
      // Hotel guest reply; the guest id is passed through unchanged as "id".
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requesthotelguest", Accept, "id", gastid);
    }

    public static XmlDocument BuildCallbackRequestArticleTextTelegramm(
      string articletext,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestarticletext", Accept, "articletext", articletext);
    }

    /// <summary>
    /// Note the callback name is "getrestorereason" while the parameter is "reason".
    /// </summary>
    public static XmlDocument BuildCallbackRequestRestoreReasonTelegramm(
      string restorereason,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "getrestorereason", Accept, "reason", restorereason);
    }

    public static XmlDocument BuildCallbackRequestVoucherCodeTelegramm(
      string vouchercode,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestvouchercode", Accept, "vouchercode", vouchercode);
    }

    /// <summary>
    /// The entered guest count goes through TConvertClass.VorKomma before it is sent as
    /// "guestcount".
    /// </summary>
    public static XmlDocument BuildCallbackRequestGuestCountTelegramm(
      string enteredguestcount,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestguestcount", Accept, "guestcount", TConvertClass.VorKomma(enteredguestcount));
    }

    /// <summary>
    /// Bulk quantity is sent as the raw entered string under "quantity".
    /// </summary>
    public static XmlDocument BuildCallbackRequestBulkTelegramm(
      string enteredbulkstring,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestbulk", Accept, "quantity", enteredbulkstring);
    }

    /// <summary>
    /// Area replies carry two parameters, width then height, both as entered strings.
    /// </summary>
    public static XmlDocument BuildCallbackRequestAreaTelegramm(
      string enteredwidthstring,
      string enteredheightstring,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestarea", Accept, "width", enteredwidthstring, "height", enteredheightstring);
    }

    /// <summary>
    /// Weight reply; the entered string is passed through without conversion.
    /// </summary>
    public static XmlDocument BuildCallbackRequestWeightTelegramm(
      string enteredweightstring,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestweight", Accept, "weight", enteredweightstring);
    }

    public static XmlDocument BuildCallbackRequestLengthTelegramm(
      string enteredlengthstring,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestlength", Accept, "length", enteredlengthstring);
    }

    /// <summary>
    /// Seat number is passed through TConvertClass.VorKomma, as the guest count is, and sent as
    /// "seatno".
    /// </summary>
    public static XmlDocument BuildCallbackRequestSeatNumberTelegramm(
      string enteredseatnumber,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestseatnumber", Accept, "seatno", TConvertClass.VorKomma(enteredseatnumber));
    }

    /// <summary>
    /// Numeric pad input is also passed through VorKomma before it is sent as "number".
    /// </summary>
    public static XmlDocument BuildCallbackShowNumericPadTelegramm(
      string enterednumber,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "shownumericpad", Accept, "number", TConvertClass.VorKomma(enterednumber));
    }

    /// <summary>
    /// Tip amount is sent as the raw entered string under "amount", the same name the given-amount
    /// reply uses.
    /// </summary>
    public static XmlDocument BuildCallbackGetTipAmountTelegramm(
      string enteredamount,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "gettipamount", Accept, "amount", enteredamount);
    }

    /// <summary>
    /// Reply to "requestelpay". ManualInputMode chooses between typed-in card data and the three
    /// track strings; the two forms never mix in one telegram.
    /// </summary>
    public static XmlDocument BuildSendElpayAnswer(
      int SerialNumber,
      ElpayInfoClass ElpayInfo,
      bool accepted)
    {
      if (ElpayInfo.ManualInputMode)
      {
        // Expiry year and month are filled to 4 and 2 characters by TConvertClass.FillNumber
        // before sending.
        string str1 = TConvertClass.FillNumber(ElpayInfo.ExpireYear, 4);
        string str2 = TConvertClass.FillNumber(ElpayInfo.ExpireMonth, 2);
        return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestelpay", accepted, "cardno", ElpayInfo.ManualCardNumber, "expireyear", str1, "expiremonth", str2);
      }
      // Track mode sends track1 to track3 as read, even if some are empty.
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "requestelpay", accepted, "track1", ElpayInfo.Track1, "track2", ElpayInfo.Track2, "track3", ElpayInfo.Track3);
    }

    public static XmlDocument BuildCallbackGetArticlePriceTelegramm(
      string enteredprice,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "getarticleprice", Accept, "price", enteredprice);
    }

    /// <summary>
    /// Waiter password reply; the password is sent as plain text in the "password" attribute.
    /// </summary>
    public static XmlDocument BuildCallbackGetWaiterPasswordTelegramm(
      string Password,
      bool Accept,
      int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCallBackParamTelegramm(SerialNumber, "getwaiterpassword", Accept, "password", Password);
    }

    /// <summary>
    /// "dividetable" splits the current table into NumberOfParties parts, sent as "quantity".
    /// </summary>
    public static XmlDocument BuildSplitByCountTelegramm(int SerialNumber, int NumberOfParties)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "dividetable", "quantity", TConvertClass.IntToString(NumberOfParties));
    }

    /// <summary>
    /// Split by amount targets the table's DestTable and DestParty, not its current table, with the
    /// amount as an entered string.
    /// </summary>
    public static XmlDocument BuildSplitTableByAmountTelegramm(
      int SerialNumber,
      string amount,
      TableInfo Tisch)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "splittablebyamount", "tableno", TConvertClass.IntToString(Tisch.DestTable), "partyno", TConvertClass.IntToString(Tisch.DestParty), "amount", amount);
    }

    /// <summary>
    /// Returns true when the hint entry has a predecessor that is a non-hint order entry with
    /// non-zero SplitAnzahl. BuildSplitTelegramm then omits the hint.
    /// </summary>
    private static bool CheckHintShouldNotSplitted(TableEntryClass HinweisArtikel, TableInfo Tisch)
    {
      // The hint is located by InternalId; if it is not in the list, the outer loop ends without a
      // match and the result is false.
      List<TableEntryClass> entryList = Tisch.GetEntryList();
      int index1 = 0;
      bool flag;
      for (flag = false; index1 < entryList.Count && !flag; ++index1)
      {
        if (HinweisArtikel.InternalId == entryList[index1].InternalId)
        {
          // Scans backwards from the entry before the hint to the very start of the list, not just
          // to the nearest order. For example, [order A split 1, order B split 0, hint H] gives
          // true because of A.
          for (int index2 = index1 - 1; index2 >= 0 && !flag; --index2)
          {
            // Only real orders count: other hints, non-order entries and orders with SplitAnzahl 0
            // are skipped. The `!flag` conditions end both loops at the first match.
            if (!entryList[index2].IsHint && entryList[index2].EntryTyp == TableEntryClass.PossibleTableEntryType.order && entryList[index2].SplitAnzahl != 0.0)
              flag = true;
          }
        }
      }
      return flag;
    }

    /// <summary>
    /// Builds "splitarticles" for DestTable/DestParty, listing each entry with a non-zero
    /// SplitAnzahl by id and quantity.
    /// </summary>
    public static XmlDocument BuildSplitTelegramm(int SerialNumber, TableInfo Tisch)
    {
      XmlDocument paramTelegramm = TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "splitarticles", "tableno", TConvertClass.IntToString(Tisch.DestTable), "partyno", TConvertClass.IntToString(Tisch.DestParty));
      XmlNode parent = (XmlNode) paramTelegramm.CreateElement("articles");
      foreach (TableEntryClass tableEntryClass in Tisch.GetEntryList())
      {
        if (tableEntryClass.SplitAnzahl != 0.0)
        {
          // A hint is dropped when a preceding order is already split. For example, [order A split
          // 2, hint H split 2] sends only A, while [order A split 0, hint H split 1] sends H.
          bool flag = tableEntryClass.IsHint && TelegrammBuilder.CheckHintShouldNotSplitted(tableEntryClass, Tisch);
          if (!flag)
          {
            XmlElement element = paramTelegramm.CreateElement("article");
            TCoreLib.TelegrammBuilder.SetAttribut(element, "id", tableEntryClass.InternalIdString);
            // SplitAnzahl is narrowed to float before TConvertClass.FloatToString formats it.
            TCoreLib.TelegrammBuilder.SetAttribut(element, "quantity", TConvertClass.FloatToString((float) tableEntryClass.SplitAnzahl));
            parent.AppendChild((XmlNode) element);
          }
        }
      }
      // The articles node is attached at the end, so a split with no qualifying entries still
      // sends an empty "articles" element.
      XmlHelper.SearchSingleNodeByTagName(paramTelegramm, "parameters").AppendChild(parent);
      return paramTelegramm;
    }

    /// <summary>
    /// Logs the device on with its type and version. "noconfiguration" is always "1" and
    /// "builddate" is a fixed literal, independent of Version.
    /// </summary>
    public static XmlDocument BuildLoginTelegramm(
      int SerialNumber,
      string DeviceType,
      string Version)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "logondevice", "devicetype", DeviceType, "deviceversion", Version, "noconfiguration", "1", "builddate", "10.04.2026");
    }

    /// <summary>
    /// Creates a throwaway Typ instance only to read its GetListCommand (hence the new()
    /// constraint), then sends that command with one filter pair.
    /// </summary>
    public static XmlDocument BuildGetStammdatumTelegramm<Typ>(int SerialNumber, string Param1, string Value1) where Typ : StammdatumBaseClass, new()
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, new Typ().StringConstansts.GetListCommand, Param1, Value1);
    }

    /// <summary>
    /// Same list command, but without any filter parameter.
    /// </summary>
    public static XmlDocument BuildGetStammdatumTelegramm<Typ>(int SerialNumber) where Typ : StammdatumBaseClass, new()
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCommand(SerialNumber, new Typ().StringConstansts.GetListCommand);
    }

    /// <summary>
    /// Text overload: sends TextToWrite as "data" without a "binary" flag.
    /// </summary>
    public static XmlDocument BuildWriteFileTelegramm(
      int SerialNumber,
      string TextToWrite,
      string ServerFileName)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "writefile", "filename", ServerFileName, "data", TextToWrite);
    }

    /// <summary>
    /// Reads a local file and sends it to ServerFileName. Binary mode encodes the bytes itself;
    /// text mode reads the text and delegates to the text overload.
    /// </summary>
    public static XmlDocument BuildWriteFileTelegramm(
      int SerialNumber,
      string LocalFileName,
      string ServerFileName,
      bool Binary)
    {
      if (Binary)
      {
        byte[] sourceArray = (byte[]) null;
        StringBuilder stringBuilder = new StringBuilder();
        // A failed read is swallowed. sourceArray stays null, so the telegram is still sent with
        // binary=1 and an empty data string.
        try
        {
          sourceArray = File.ReadAllBytes(LocalFileName);
        }
        catch (Exception)
        {
          sourceArray = (byte[]) null;
        }
        if (sourceArray != null)
        {
          bool flag = true;
          // Each byte becomes two hex digits with commas between them. For example, bytes 10, 255,
          // 3 give "0a,ff,03"; the flag skips the comma before the first byte.
          foreach (byte num in sourceArray)
          {
            if (flag)
              flag = false;
            else
              stringBuilder.Append(',');
            // Convert.ToString(byte, 16) yields one digit for values below 16, so PadLeft turns
            // "a" into "0a" and every byte is exactly two characters.
            stringBuilder.Append(Convert.ToString(num, 16).PadLeft(2, '0').ToLower());
          }
        }
        return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "writefile", "filename", ServerFileName, "binary", "1", "data", stringBuilder.ToString());
      }
      // Text mode uses File.ReadAllText, and any read exception propagates to the caller.
      string TextToWrite = File.ReadAllText(LocalFileName);
      return TelegrammBuilder.BuildWriteFileTelegramm(SerialNumber, TextToWrite, ServerFileName);
    }

    /// <summary>
    /// Requests a server file. Binary and Zipped become "1"/"0", and "timestamp" is sent only when
    /// OldTimeStamp is non-empty.
    /// </summary>
    public static XmlDocument BuildGetFileTelegramm(
      int SerialNumber,
      string FileName,
      bool Binary,
      bool Zipped,
      string OldTimeStamp)
    {
      string str1 = Binary ? "1" : "0";
      string str2 = Zipped ? "1" : "0";
      return OldTimeStamp.Length > 0 ? TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getfile", "filename", FileName, "binary", str1, "zipped", str2, "timestamp", OldTimeStamp) : TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getfile", "filename", FileName, "binary", str1, "zipped", str2);
    }

    /// <summary>
    /// Prints free text; isReport is sent as "1"/"0" under "report".
    /// </summary>
    public static XmlDocument BuildPrintTextTelegramm(
      int SerialNumber,
      string PrintOutText,
      bool isReport)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "printtext", "text", PrintOutText, "report", isReport ? "1" : "0");
    }

    /// <summary>
    /// Same as above plus "printer", the caller's id list string, sent unchanged.
    /// </summary>
    public static XmlDocument BuildPrintTextTelegramm(
      int SerialNumber,
      string PrintOutText,
      string idliststring,
      bool isReport)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "printtext", "text", PrintOutText, "report", isReport ? "1" : "0", "printer", idliststring);
    }

    public static XmlDocument BuildLogoutWaiterTelegramm(int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCommand(SerialNumber, "logoutwaiter");
    }

    public static XmlDocument BuildShowMessageAnswerTelegramm(int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCommand(SerialNumber, "showmessage");
    }

    /// <summary>
    /// Card login: the card string is sent as "waiterkey", whereas BuildSetWaiterTelegramm sends a
    /// numeric "id" under the same "loginwaiter" command.
    /// </summary>
    public static XmlDocument BuildSetWaiterWithCardTelegramm(int SerialNumber, string CardString)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "loginwaiter", "waiterkey", CardString);
    }

    public static XmlDocument BuildSetWaiterTelegramm(int SerialNumber, int WaiterId)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "loginwaiter", "id", TConvertClass.IntToString(WaiterId));
    }

    public static XmlDocument BuildGetPaidTableContentTelegramm(int SerialNumber, int BillNo)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getpaidtablecontent", "billno", TConvertClass.IntToString(BillNo));
    }

    public static XmlDocument BuildGetFileListTelegramm(
      int SerialNumber,
      string Path,
      string FileMask)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getfilelist", "path", Path, "types", FileMask);
    }

    public static XmlDocument BuildSetSeatTelegramm(int SerialNumber, int SeatNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "setseat", "seat", TConvertClass.IntToString(SeatNumber));
    }

    /// <summary>
    /// Table entry ids are longs that TableEntryClass.GetInternalIdStringForValue turns into the
    /// string form the server uses for "id". The other per-entry builders below do the same.
    /// </summary>
    public static XmlDocument BuildSetOrderSeatTelegramm(
      int SerialNumber,
      long TableEntryId,
      int SeatNumber)
    {
      string forValue = TableEntryClass.GetInternalIdStringForValue(TableEntryId);
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "setorderseat", "id", forValue, "seat", TConvertClass.IntToString(SeatNumber));
    }

    public static XmlDocument BuildGetStockCounterTelegramm(int SerialNumber, int Plu)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getstockcounter", "plu", TConvertClass.IntToString(Plu));
    }

    /// <summary>
    /// Parks the current table in the given area; only the area number is sent.
    /// </summary>
    public static XmlDocument BuildParkTableTelegramm(int SerialNumber, int areaNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "parktable", "areano", TConvertClass.IntToString(areaNumber));
    }

    /// <summary>
    /// Gets a parked table back, using the same area plus explicit table and party numbers.
    /// </summary>
    public static XmlDocument BuildRegainParkedTableTelegramm(
      int SerialNumber,
      int areaNumber,
      int Table,
      int Party)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "regaintable", "areano", TConvertClass.IntToString(areaNumber), "tableno", TConvertClass.IntToString(Table), "partyno", TConvertClass.IntToString(Party));
    }

    public static XmlDocument BuildOpenTableTelegramm(int SerialNumber, int Table, int Party)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "opentable", "tableno", TConvertClass.IntToString(Table), "partyno", TConvertClass.IntToString(Party));
    }

    /// <summary>
    /// Order-card variant: the table and party are always sent as 1 and 1, with the card number in
    /// "ordercardno".
    /// </summary>
    public static XmlDocument BuildOpenTableTelegramm(int SerialNumber, string ordercardno)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "opentable", "tableno", TConvertClass.IntToString(1), "partyno", TConvertClass.IntToString(1), "ordercardno", ordercardno);
    }

    /// <summary>
    /// The fax bytes travel inside a generic "processbinarydata" command with sub-command
    /// "orderhintfax", encoded by ByteArrayToString.
    /// </summary>
    public static XmlDocument BuildOrderFaxTelegramm(
      int SerialNumber,
      long TableEntryId,
      byte[] OrderFax)
    {
      string forValue = TableEntryClass.GetInternalIdStringForValue(TableEntryId);
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "processbinarydata", "command", "orderhintfax", "data", TConvertClass.ByteArrayToString(OrderFax), "id", forValue);
    }

    public static XmlDocument BuildChangeOrderVatTypeTelegramm(
      int SerialNumber,
      long TableEntryId,
      int OrderVatType)
    {
      string forValue = TableEntryClass.GetInternalIdStringForValue(TableEntryId);
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "changeordervattype", "vattype", TConvertClass.IntToString(OrderVatType), "id", forValue);
    }

    /// <summary>
    /// "reason" is added only when the reason text is non-empty; otherwise only the price level and
    /// id are sent.
    /// </summary>
    public static XmlDocument BuildChangeOrderPriceLevelTelegramm(
      int SerialNumber,
      int PriceLevelId,
      long TableEntryId,
      string ChangeOrderPriceLevelReason)
    {
      string forValue = TableEntryClass.GetInternalIdStringForValue(TableEntryId);
      return ChangeOrderPriceLevelReason.Length <= 0 ? TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "changeorderpricelevel", "pricelevel", TConvertClass.IntToString(PriceLevelId), "id", forValue) : TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "changeorderpricelevel", "pricelevel", TConvertClass.IntToString(PriceLevelId), "id", forValue, "reason", ChangeOrderPriceLevelReason);
    }

    /// <summary>
    /// The discount flag becomes "1" or "0". When a reason is present it is placed between id and
    /// discount, so the parameter order differs between the two branches.
    /// </summary>
    public static XmlDocument BuildChangeOrderPriceTelegramm(
      int SerialNumber,
      string EntredAmountString,
      long TableEntryId,
      string ChangeOrderPriceLevelReason,
      bool SetDiscountFlag)
    {
      string forValue = TableEntryClass.GetInternalIdStringForValue(TableEntryId);
      string str = "0";
      if (SetDiscountFlag)
        str = "1";
      return ChangeOrderPriceLevelReason.Length <= 0 ? TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "changeorderprice", "amount", EntredAmountString, "id", forValue, "discount", str) : TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "changeorderprice", "amount", EntredAmountString, "id", forValue, "reason", ChangeOrderPriceLevelReason, "discount", str);
    }

    public static XmlDocument BuildTakeOverTableTelegramm(int SerialNumber, int tablenr, int partynr)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "takeovertable", "tableno", TConvertClass.IntToString(tablenr), "partyno", TConvertClass.IntToString(partynr));
    }

    public static XmlDocument BuildGetBatchReportTelegramm(int SerialNumber, int id)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getbatchreport", "id", TConvertClass.IntToString(id));
    }

    /// <summary>
    /// Lazily creates the list of accepted origins. Its order matters because index 0 ("terminal")
    /// is the fallback in BuildSetVarTelegramm. The same mutable instance is returned on every
    /// call, so changing it changes what BuildSetVarTelegramm accepts.
    /// </summary>
    public static List<string> AllowedVarTypesForSetVar
    {
      get
      {
        if (TelegrammBuilder.m_AllowedVarTypesForSetVar == null)
          TelegrammBuilder.m_AllowedVarTypesForSetVar = new List<string>()
          {
            "terminal",
            "table"
          };
        return TelegrammBuilder.m_AllowedVarTypesForSetVar;
      }
    }

    public static XmlDocument BuildSetGuestCountTelegramm(int SerialNumber, int guestcount)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "setguestquantity", "quantity", TConvertClass.IntToString(guestcount));
    }

    /// <summary>
    /// Builds "setentries" with one "set" element per entry. The "parameters" node is created here
    /// and hung under "command", because BuildSimpleCommand provides none.
    /// </summary>
    public static XmlDocument BuildSetVarTelegramm(
      int SerialNumber,
      List<SetVarEntryClass> EntryList)
    {
      XmlDocument simpleCommand = TCoreLib.TelegrammBuilder.BuildSimpleCommand(SerialNumber, "setentries");
      XmlNode parent1 = XmlHelper.SearchSingleNodeByTagName(simpleCommand, "command");
      XmlNode parent2 = (XmlNode) simpleCommand.CreateElement("parameters");
      foreach (SetVarEntryClass entry in EntryList)
      {
        XmlElement element = simpleCommand.CreateElement("set");
        // The origin is lower-cased before the check, and unknown origins are replaced by the
        // first allowed one. For example, "Table" becomes "table" and "Global" becomes "terminal".
        string lower = entry.VarType.ToLower();
        if (!TelegrammBuilder.AllowedVarTypesForSetVar.Contains(lower))
          lower = TelegrammBuilder.AllowedVarTypesForSetVar[0];
        TCoreLib.TelegrammBuilder.SetAttribut(element, "origin", lower);
        TCoreLib.TelegrammBuilder.SetAttribut(element, "name", entry.VarName);
        TCoreLib.TelegrammBuilder.SetAttribut(element, "clear", entry.VarClear);
        // An empty VarValue leaves out the "value" attribute, while "clear" is always written.
        if (entry.VarValue.Length > 0)
          TCoreLib.TelegrammBuilder.SetAttribut(element, "value", entry.VarValue);
        parent2.AppendChild((XmlNode) element);
      }
      parent1.AppendChild(parent2);
      return simpleCommand;
    }

    /// <summary>
    /// Report request. The two table flags become "1"/"0", and the dates are passed as
    /// caller-formatted strings.
    /// </summary>
    public static XmlDocument BuildGetWalkReportTelegramm(
      int SerialNumber,
      int id,
      int configuration,
      string startdate,
      string finishdate,
      int turnovercount,
      int reportwaiterid,
      bool paiddtables,
      bool opentables)
    {
      string str1 = paiddtables ? "1" : "0";
      string str2 = opentables ? "1" : "0";
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getreport", "reportid", TConvertClass.IntToString(id), "configurationid", TConvertClass.IntToString(configuration), "startingdate", startdate, "finishdate", finishdate, "turnovercount", TConvertClass.IntToString(turnovercount), "reportwaiterid", TConvertClass.IntToString(reportwaiterid), "paidtables", str1, "opentables", str2);
    }

    /// <summary>
    /// "connection" and "type" are added together whenever either is non-empty. For example,
    /// Connection "x" with Type "" still sends type="". When both are empty, only "code" is sent.
    /// </summary>
    public static XmlDocument BuildGetVoucherStateTelegramm(
      int SerialNumber,
      string VoucherCode,
      string Connection,
      string Type)
    {
      return !(Connection == "") || !(Type == "") ? TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getvoucherstate", "code", VoucherCode, "connection", Connection, "type", Type) : TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getvoucherstate", "code", VoucherCode);
    }

    public static XmlDocument BuildSetTableClientTelegramm(int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCommand(SerialNumber, "settableclient");
    }

    public static XmlDocument BuildSetPayingHotelGuestTelegramm(
      int SerialNumber,
      string HotelGuestId)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "setpayinghotelguest", "id", HotelGuestId);
    }

    /// <summary>
    /// The target is sent as the enum member's name via ToString(), not its numeric value.
    /// </summary>
    public static XmlDocument BuildSetCostCenterTelegramm(
      int SerialNumber,
      PossystemWrapperClass.PossibleSetCostCenterParam Target,
      int CostCenterId,
      string Article)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "setcostcenter", "id", TConvertClass.IntToString(CostCenterId), "article", Article, "target", Target.ToString());
    }

    /// <summary>
    /// The modifier ids are joined with ";". For example, [3, 17, 5] gives "3;17;5", and an empty
    /// list still sends modifier="".
    /// </summary>
    public static XmlDocument BuildSetOrderModifierTelegramm(
      int SerialNumber,
      long TableEntryId,
      List<int> ModifierIdList)
    {
      string forValue = TableEntryClass.GetInternalIdStringForValue(TableEntryId);
      string str = "";
      foreach (int modifierId in ModifierIdList)
      {
        if (str.Length > 0)
          str += ";";
        str += TConvertClass.IntToString(modifierId);
      }
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "setordermodifier", "id", forValue, "modifier", str);
    }

    public static XmlDocument BuildGetModifierListTelegramm(int SerialNumber, long TableEntryId)
    {
      string forValue = TableEntryClass.GetInternalIdStringForValue(TableEntryId);
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getmodifierlist", "id", forValue);
    }

    /// <summary>
    /// Memo text for one order entry, sent verbatim under "text".
    /// </summary>
    public static XmlDocument BuildSetMemoTextTelegramm(
      int SerialNumber,
      long TableEntryId,
      string MemoText)
    {
      string forValue = TableEntryClass.GetInternalIdStringForValue(TableEntryId);
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "setordermemo", "id", forValue, "text", MemoText);
    }

    public static XmlDocument BuildSetTableNameTelegramm(int SerialNumber, string TableName)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "settablename", "name", TableName);
    }

    /// <summary>
    /// The cash direction is encoded as "1" for cash in and "2" for cash out, not as a 0/1 flag.
    /// </summary>
    public static XmlDocument BuildCashIoTelegramm(
      int SerialNumber,
      string AmountString,
      bool IsCashIn,
      string reason,
      string slotparameter)
    {
      string str = IsCashIn ? "1" : "2";
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "cashio", "cashtype", str, "amount", AmountString, "reason", reason, "slotparameter", slotparameter);
    }

    /// <summary>
    /// The order discount adds "reason" only when DiscountReason is non-empty.
    /// </summary>
    public static XmlDocument BuildDiscountOrderTelegramm(
      int SerialNumber,
      int DiscountId,
      long TableEntryId,
      string DiscountReason)
    {
      string forValue = TableEntryClass.GetInternalIdStringForValue(TableEntryId);
      return DiscountReason.Length <= 0 ? TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "discountorder", "discount", TConvertClass.IntToString(DiscountId), "id", forValue) : TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "discountorder", "discount", TConvertClass.IntToString(DiscountId), "id", forValue, "reason", DiscountReason);
    }

    /// <summary>
    /// Table price level change. When a reason exists it is inserted before "mode"; the mode is
    /// always sent.
    /// </summary>
    public static XmlDocument BuildChangeTablePriceLevelTelegramm(
      int SerialNumber,
      int PriceLevelId,
      int PriceLevelMode,
      string PriceLevelReason)
    {
      return PriceLevelReason.Length <= 0 ? TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "changetablepricelevel", "pricelevel", TConvertClass.IntToString(PriceLevelId), "mode", TConvertClass.IntToString(PriceLevelMode)) : TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "changetablepricelevel", "pricelevel", TConvertClass.IntToString(PriceLevelId), "reason", PriceLevelReason, "mode", TConvertClass.IntToString(PriceLevelMode));
    }

    /// <summary>
    /// Table discount; the reason is optional, as in the order discount.
    /// </summary>
    public static XmlDocument BuildDiscountTableTelegramm(
      int SerialNumber,
      int DiscountId,
      string DiscountReason)
    {
      return DiscountReason.Length <= 0 ? TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "discounttable", "discount", TConvertClass.IntToString(DiscountId)) : TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "discounttable", "discount", TConvertClass.IntToString(DiscountId), "reason", DiscountReason);
    }

    public static XmlDocument BuildChangeTableTelegramm(int SerialNumber, int Table, int Party)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "changetable", "tableno", TConvertClass.IntToString(Table), "partyno", TConvertClass.IntToString(Party));
    }

    /// <summary>
    /// Both archive-based commands identify the earlier bill by "archiveid".
    /// </summary>
    public static XmlDocument BuildSubSequentTipTelegramm(int SerialNumber, int ArchiveId)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "subsequenttip", "archiveid", TConvertClass.IntToString(ArchiveId));
    }

    public static XmlDocument BuildSubSequentInvoicePrintTelegramm(int SerialNumber, int ArchiveId)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "subsequentinvoiceprint", "archiveid", TConvertClass.IntToString(ArchiveId));
    }

    /// <summary>
    /// Convenience overload: passes an empty date, so only "billno" is sent.
    /// </summary>
    public static XmlDocument BuildRestoredPaidTableTelegramm(int SerialNumber, int Billnum)
    {
      return TelegrammBuilder.BuildRestoredPaidTableTelegramm(SerialNumber, Billnum, "");
    }

    /// <summary>
    /// "date" is added only for a non-empty DateString, which is sent as given.
    /// </summary>
    public static XmlDocument BuildRestoredPaidTableTelegramm(
      int SerialNumber,
      int Billnum,
      string DateString)
    {
      return DateString.Length <= 0 ? TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "restorepaidtable", "billno", TConvertClass.IntToString(Billnum)) : TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "restorepaidtable", "billno", TConvertClass.IntToString(Billnum), "date", DateString);
    }

    /// <summary>
    /// EAN variant: "seat" is sent only when SeatNumber is non-zero, so seat 0 means no seat.
    /// </summary>
    public static XmlDocument BuildOrderArticleTelegramm(
      int SerialNumber,
      float Count,
      string EanCode,
      int SeatNumber)
    {
      return SeatNumber != 0 ? TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "orderarticle", "quantity", TConvertClass.FloatToString(Count), "ean", EanCode, "seat", TConvertClass.IntToString(SeatNumber)) : TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "orderarticle", "quantity", TConvertClass.FloatToString(Count), "ean", EanCode);
    }

    /// <summary>
    /// PLU variant with the same seat rule. Quantity is a float formatted by FloatToString, for
    /// example 0.5 portions.
    /// </summary>
    public static XmlDocument BuildOrderArticleTelegramm(
      int SerialNumber,
      float Count,
      int Plu,
      int SeatNumber)
    {
      return SeatNumber != 0 ? TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "orderarticle", "quantity", TConvertClass.FloatToString(Count), "plu", TConvertClass.IntToString(Plu), "seat", TConvertClass.IntToString(SeatNumber)) : TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "orderarticle", "quantity", TConvertClass.FloatToString(Count), "plu", TConvertClass.IntToString(Plu));
    }

    /// <summary>
    /// Pays the table with the "paytable" command; payform, take-away, bill printing and Bewirtung
    /// come from PaySettings. GivenAmount is passed to the core builder before TipAmount, the
    /// reverse of this method's parameter order.
    /// </summary>
    public static XmlDocument BuildPayTelegramm(
      int SerialNumber,
      int TableNo,
      int PartyNo,
      string TipAmount,
      string GivenAmount,
      PaySettingsClass PaySettings)
    {
      return TCoreLib.TelegrammBuilder.BuildPayTelegramm(SerialNumber, "paytable", TableNo, PartyNo, PaySettings.PayformId, PaySettings.TakeAway, PaySettings.PrintBill, PaySettings.Bewirtung, GivenAmount, TipAmount);
    }

    public static XmlDocument BuildCloseAllTablesTelegramm(int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCommand(SerialNumber, "closetables");
    }

    /// <summary>
    /// Announces which callbacks the client supports. "parameters" is attached first and
    /// "callbacks" only after the loop, so an empty list sends an empty "callbacks" element.
    /// </summary>
    public static XmlDocument BuildSetCallBacksTelegramm(
      int SerialNumber,
      List<CallBackClass> CallBacksList)
    {
      XmlDocument simpleCommand = TCoreLib.TelegrammBuilder.BuildSimpleCommand(SerialNumber, "setcallbacks");
      XmlNode parent1 = XmlHelper.SearchSingleNodeByTagName(simpleCommand, "command");
      XmlNode parent2 = (XmlNode) simpleCommand.CreateElement("parameters");
      parent1.AppendChild(parent2);
      XmlNode parent3 = (XmlNode) simpleCommand.CreateElement("callbacks");
      foreach (CallBackClass callBacks in CallBacksList)
      {
        XmlElement element = simpleCommand.CreateElement("callback");
        TCoreLib.TelegrammBuilder.SetAttribut(element, "name", callBacks.Name);
        TCoreLib.TelegrammBuilder.SetAttribut(element, "supported", callBacks.Supported);
        parent3.AppendChild((XmlNode) element);
      }
      parent2.AppendChild(parent3);
      return simpleCommand;
    }

    public static XmlDocument BuildSuspendDeviceTelegramm(int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCommand(SerialNumber, "suspenddevice");
    }

    public static XmlDocument BuildResumeDeviceTelegramm(int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCommand(SerialNumber, "resumedevice");
    }

    public static XmlDocument BuildCancelOrderRoundTelegramm(int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCommand(SerialNumber, "cancelorderround");
    }

    public static XmlDocument BuildCancelTableTelegramm(int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCommand(SerialNumber, "canceltable");
    }

    public static XmlDocument BuildGetConfigurationTelegramm(int SerialNumber)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleCommand(SerialNumber, "getconfiguration");
    }

    /// <summary>
    /// Favourites update; Modus, WaiterId and Plu are all sent as integer strings.
    /// </summary>
    public static XmlDocument BuildUpdateArticleFavoritesTelegramm(
      int SerialNumber,
      int Modus,
      int WaiterId,
      int Plu)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "updatearticlefavorites", "mode", TConvertClass.IntToString(Modus), "waiterid", TConvertClass.IntToString(WaiterId), "plu", TConvertClass.IntToString(Plu));
    }

    /// <summary>
    /// Order control command; only the control id is sent.
    /// </summary>
    public static XmlDocument BuildOrderControlTelegramm(int SerialNumber, int ControlId)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "ordercontrol", "control", TConvertClass.IntToString(ControlId));
    }

    /// <summary>
    /// Client database search. Each criterion puts SearchString into exactly one of id, name,
    /// prename, cardnumber, scannedcard or room; the other fields are sent empty and "details" is
    /// always "1".
    /// </summary>
    public static XmlDocument BuildSearchClientDatabaseTelegramm(
      int SerialNumber,
      PossystemWrapperClass.PossibleClientDatabaseSearchCriteria Search,
      string SearchString,
      bool FromCallback)
    {
      // FromCallback chooses a sub-request "searchclient" inside the running
      // "requestdatabaseclient" callback; otherwise a standalone "getclientlist" command is sent.
      if (FromCallback)
      {
        switch (Search)
        {
          case PossystemWrapperClass.PossibleClientDatabaseSearchCriteria.name:
            return TCoreLib.TelegrammBuilder.BuildCallbackSubRequestTelegramm(SerialNumber, "requestdatabaseclient", "searchclient", "id", "", "name", SearchString, "prename", "", "cardnumber", "", "scannedcard", "", "details", "1", "room", "");
          case PossystemWrapperClass.PossibleClientDatabaseSearchCriteria.prename:
            return TCoreLib.TelegrammBuilder.BuildCallbackSubRequestTelegramm(SerialNumber, "requestdatabaseclient", "searchclient", "id", "", "name", "", "prename", SearchString, "cardnumber", "", "scannedcard", "", "details", "1", "room", "");
          case PossystemWrapperClass.PossibleClientDatabaseSearchCriteria.card:
            return TCoreLib.TelegrammBuilder.BuildCallbackSubRequestTelegramm(SerialNumber, "requestdatabaseclient", "searchclient", "id", "", "name", "", "prename", "", "cardnumber", SearchString, "scannedcard", "", "details", "1", "room", "");
          case PossystemWrapperClass.PossibleClientDatabaseSearchCriteria.scannedcard:
            return TCoreLib.TelegrammBuilder.BuildCallbackSubRequestTelegramm(SerialNumber, "requestdatabaseclient", "searchclient", "id", "", "name", "", "prename", "", "cardnumber", "", "scannedcard", SearchString, "details", "1", "room", "");
          case PossystemWrapperClass.PossibleClientDatabaseSearchCriteria.room:
            return TCoreLib.TelegrammBuilder.BuildCallbackSubRequestTelegramm(SerialNumber, "requestdatabaseclient", "searchclient", "id", "", "name", "", "prename", "", "cardnumber", "", "scannedcard", "", "details", "1", "room", SearchString);
          // Any criterion not listed, including an id search, falls back to putting SearchString
          // into "id".
          default:
            return TCoreLib.TelegrammBuilder.BuildCallbackSubRequestTelegramm(SerialNumber, "requestdatabaseclient", "searchclient", "id", SearchString, "name", "", "prename", "", "cardnumber", "", "scannedcard", "", "details", "1", "room", "");
        }
      }
      else
      {
        switch (Search)
        {
          case PossystemWrapperClass.PossibleClientDatabaseSearchCriteria.name:
            return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getclientlist", "id", "", "name", SearchString, "prename", "", "cardnumber", "", "scannedcard", "", "details", "1", "room", "");
          case PossystemWrapperClass.PossibleClientDatabaseSearchCriteria.prename:
            return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getclientlist", "id", "", "name", "", "prename", SearchString, "cardnumber", "", "scannedcard", "", "details", "1", "room", "");
          case PossystemWrapperClass.PossibleClientDatabaseSearchCriteria.card:
            return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getclientlist", "id", "", "name", "", "prename", "", "cardnumber", SearchString, "scannedcard", "", "details", "1", "room", "");
          case PossystemWrapperClass.PossibleClientDatabaseSearchCriteria.scannedcard:
            return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getclientlist", "id", "", "name", "", "prename", "", "cardnumber", "", "scannedcard", SearchString, "details", "1", "room", "");
          case PossystemWrapperClass.PossibleClientDatabaseSearchCriteria.room:
            return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getclientlist", "id", "", "name", "", "prename", "", "cardnumber", "", "scannedcard", "", "details", "1", "room", SearchString);
          default:
            return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "getclientlist", "id", SearchString, "name", "", "prename", "", "cardnumber", "", "scannedcard", "", "details", "1", "room", "");
        }
      }
    }

    /// <summary>
    /// Sends the entered card value as "cardno".
    /// </summary>
    public static XmlDocument BuildSetConvercusCardTelegramm(
      int SerialNumber,
      string enteredValue)
    {
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "setconvercuscard", "cardno", enteredValue);
    }

    /// <summary>
    /// Hotel guest search with the same structure as the client search: the callback form uses
    /// "searchguest" in "requesthotelguest", the standalone form uses "gethotelguestslist", and
    /// "details" is always "1".
    /// </summary>
    public static XmlDocument BuildSearchHotelTelegramm(
      int SerialNumber,
      PossystemWrapperClass.PossibleHotelSearchCriteria Search,
      string SearchString,
      bool FromCallback)
    {
      if (FromCallback)
      {
        switch (Search)
        {
          case PossystemWrapperClass.PossibleHotelSearchCriteria.name:
            return TCoreLib.TelegrammBuilder.BuildCallbackSubRequestTelegramm(SerialNumber, "requesthotelguest", "searchguest", "id", "", "name", SearchString, "prename", "", "room", "", "cardno", "", "cardnumber", "", "account", "", "details", "1");
          case PossystemWrapperClass.PossibleHotelSearchCriteria.prename:
            return TCoreLib.TelegrammBuilder.BuildCallbackSubRequestTelegramm(SerialNumber, "requesthotelguest", "searchguest", "id", "", "name", "", "prename", SearchString, "room", "", "cardno", "", "cardnumber", "", "account", "", "details", "1");
          case PossystemWrapperClass.PossibleHotelSearchCriteria.room:
            return TCoreLib.TelegrammBuilder.BuildCallbackSubRequestTelegramm(SerialNumber, "requesthotelguest", "searchguest", "id", "", "name", "", "prename", "", "room", SearchString, "cardno", "", "cardnumber", "", "account", "", "details", "1");
          // A card search fills both "cardno" and "cardnumber" with the same SearchString, unlike
          // the client search, which fills one field.
          case PossystemWrapperClass.PossibleHotelSearchCriteria.card:
            return TCoreLib.TelegrammBuilder.BuildCallbackSubRequestTelegramm(SerialNumber, "requesthotelguest", "searchguest", "id", "", "name", "", "prename", "", "room", "", "cardno", SearchString, "cardnumber", SearchString, "account", "", "details", "1");
          case PossystemWrapperClass.PossibleHotelSearchCriteria.account:
            return TCoreLib.TelegrammBuilder.BuildCallbackSubRequestTelegramm(SerialNumber, "requesthotelguest", "searchguest", "id", "", "name", "", "prename", "", "room", "", "cardno", "", "cardnumber", "", "account", SearchString, "details", "1");
          // Unlisted criteria search by "id".
          default:
            return TCoreLib.TelegrammBuilder.BuildCallbackSubRequestTelegramm(SerialNumber, "requesthotelguest", "searchguest", "id", SearchString, "name", "", "prename", "", "room", "", "cardno", "", "cardnumber", "", "account", "", "details", "1");
        }
      }
      else
      {
        switch (Search)
        {
          case PossystemWrapperClass.PossibleHotelSearchCriteria.name:
            return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "gethotelguestslist", "id", "", "name", SearchString, "prename", "", "room", "", "cardno", "", "cardnumber", "", "account", "", "details", "1");
          case PossystemWrapperClass.PossibleHotelSearchCriteria.prename:
            return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "gethotelguestslist", "id", "", "name", "", "prename", SearchString, "room", "", "cardno", "", "cardnumber", "", "account", "", "details", "1");
          case PossystemWrapperClass.PossibleHotelSearchCriteria.room:
            return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "gethotelguestslist", "id", "", "name", "", "prename", "", "room", SearchString, "cardno", "", "cardnumber", "", "account", "", "details", "1");
          // Same double card field in the standalone form as in the callback form.
          case PossystemWrapperClass.PossibleHotelSearchCriteria.card:
            return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "gethotelguestslist", "id", "", "name", "", "prename", "", "room", "", "cardno", SearchString, "cardnumber", SearchString, "account", "", "details", "1");
          case PossystemWrapperClass.PossibleHotelSearchCriteria.account:
            return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "gethotelguestslist", "id", "", "name", "", "prename", "", "room", "", "cardno", "", "cardnumber", "", "account", SearchString, "details", "1");
          default:
            return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "gethotelguestslist", "id", SearchString, "name", "", "prename", "", "room", "", "cardno", "", "cardnumber", "", "account", "", "details", "1");
        }
      }
    }

    /// <summary>
    /// Course control print for one order entry, addressed by its converted internal id.
    /// </summary>
    public static XmlDocument BuildPrintCourseControlTelegramm(
      int SerialNumber,
      long InternalId)
    {
      string forValue = TableEntryClass.GetInternalIdStringForValue(InternalId);
      return TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "printcoursecontrol", "id", forValue);
    }

    /// <summary>
    /// Voids an entry. Count 0 leaves out "quantity", for example id only; any other count, such as
    /// 1.5, is sent as "quantity".
    /// </summary>
    public static XmlDocument BuildVoidTelegramm(int SerialNumber, float Count, long InternalId)
    {
      string forValue = TableEntryClass.GetInternalIdStringForValue(InternalId);
      return Count != 0.0 ? TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "cancelentry", "id", forValue, "quantity", TConvertClass.FloatToString(Count)) : TCoreLib.TelegrammBuilder.BuildSimpleParamTelegramm(SerialNumber, "cancelentry", "id", forValue);
    }

    /// <summary>
    /// Reads a server answer. Exactly one "result" element, found at any depth by
    /// GetElementsByTagName, supplies the code, text and command. Zero elements give code -1, and
    /// more than one gives -2 with the count in the text.
    /// </summary>
    public static void EvalueResultTag(
      XmlDocument AnswerXml,
      ref int ResultCode,
      ref string ResultText,
      out string RequestCommand)
    {
      // The out parameter must be assigned on every path; it stays "" in both error branches.
      RequestCommand = "";
      XmlNodeList tagName = AnswerXml.GetElementsByTagName("result");
      if (tagName.Count == 1)
      {
        // A missing "code" attribute reads as 0, and missing text or command read as "".
        ResultCode = XmlHelper.GetIntAttribute(tagName[0], "code", 0);
        ResultText = XmlHelper.GetStringAttribute(tagName[0], "text", "");
        RequestCommand = XmlHelper.GetStringAttribute(tagName[0], "command", "");
        TLog.Info("Result Read O.K. ResultCode:" + Convert.ToString(ResultCode) + " /" + ResultText);
      }
      else if (tagName.Count == 0)
      {
        ResultCode = -1;
        ResultText = "No result in Answer XML";
        TLog.Info(ResultText);
      }
      else
      {
        // For example, two result elements give ResultCode -2 and ResultText "More than one
        // Result: 2"; the caller's earlier values are overwritten in every branch.
        ResultCode = -2;
        ResultText = "More than one Result: " + Convert.ToString(tagName.Count);
        TLog.Info(ResultText);
      }
    }
  }
}
