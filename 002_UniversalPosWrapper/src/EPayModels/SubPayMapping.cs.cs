/*
 * Resolves a card type string to a payform name and sub-payment index through a lookup dictionary,
 * falling back to a "notmapped" entry and then to index 999.
 */
using System.Collections.Generic;
using TCoreLib;

namespace EPayModels
{
    public class SubPayMappingEntry
    {
        public string PayformName = "";
        public string SubPayIndex = "";

        public static SubPayMappingEntry MapCardTypeToCardId(Dictionary<string, SubPayMappingEntry> subPaymentDict, string CardType)
        {
            // An empty CardType skips the lookup and returns this fresh entry with both fields
            // empty.
            SubPayMappingEntry retValue = new SubPayMappingEntry();
            retValue.PayformName = "";
            retValue.SubPayIndex = "";
            if (CardType != "")
            {
                if (subPaymentDict.ContainsKey(CardType))
                {
                    // Returns the dictionary's own instance, so changing the result changes the
                    // mapping.
                    retValue = subPaymentDict[CardType];
                }
                else
                {
                    TLog.Error("CardType: " + CardType + " not mapped");
                    if (subPaymentDict.ContainsKey("notmapped"))
                    {
                        retValue = subPaymentDict["notmapped"];
                        TLog.Info(CardType + " redirected to SubPayindex:" + retValue.SubPayIndex + " Payform:" + retValue.PayformName);
                    }
                    else
                    {
                        // Last resort: PayformName stays empty and only the index is set.
                        retValue.SubPayIndex = "999";
                        TLog.Error("CardType notmapped not found in mapping redirected to SubPayindex:" + retValue.SubPayIndex);
                    }

                }
            }

            return retValue;
        }

    }
}
