/*
 * Gives AdyenTerminal a delegate that answers each request. The delegate records the
 * SaleToPOIRequest it receives and returns a response picked by name, so each theory row checks
 * both the request InternalPay builds and the EPay answer it derives.
 */
using System.Collections.Generic;
using Adyen.Model.TerminalApi;
using Adyen.Model.TerminalApi.Message;
using EPay.Models;
using EPayModels;
using Xunit;

namespace OrderClient.Tests.Payments
{
    // The Adyen terminal driver's mapping: the terminal request it builds from an EPay payment of 8.50 with a tip of
    // 1.50, and the EPay answer it makes of what the terminal answers, a missing or unreadable answer included.
    public class AdyenTerminalTests
    {
        /// <summary>
        /// "none" returns no response and "empty" a header without a payload. "reversal" returns a
        /// payload of the wrong kind and "declined" a refused payment. Any other name gives an
        /// approved visa payment of 8.50 with a 1.50 tip, transaction T1 and a cashier receipt.
        /// </summary>
        static SaleToPOIResponse Answer(string kind, SaleToPOIRequest request)
        {
            Response approved = new Response { Result = ResultType.Success };
            switch (kind)
            {
                case "none":
                    return null;
                case "empty":
                    return new SaleToPOIResponse { MessageHeader = request.MessageHeader };
                case "reversal":
                    return new SaleToPOIResponse { MessageHeader = request.MessageHeader, MessagePayload = new ReversalResponse { Response = approved } };
                case "declined":
                    return new SaleToPOIResponse { MessageHeader = request.MessageHeader, MessagePayload = new PaymentResponse { Response = new Response { Result = ResultType.Failure, ErrorCondition = ErrorConditionType.Refusal } } };
            }
            return new SaleToPOIResponse
            {
                MessageHeader = request.MessageHeader,
                MessagePayload = new PaymentResponse
                {
                    Response = approved,
                    POIData = new POIData { POITransactionID = new TransactionIdentification { TransactionID = "T1" } },
                    PaymentResult = new PaymentResult
                    {
                        PaymentInstrumentData = new PaymentInstrumentData { CardData = new CardData { PaymentBrand = "visa", MaskedPan = "4111****1111" } },
                        AmountsResp = new AmountsResp { AuthorizedAmount = 8.5m, TipAmount = 1.5m }
                    },
                    PaymentReceipt = new[] { new PaymentReceipt { DocumentQualifier = "CashierReceipt", OutputContent = new OutputContent { OutputText = new[] { new OutputText { Text = "8.50 EUR" } } } } }
                }
            };
        }

        /// <summary>
        /// No answer gives -2, an answer without a payment response -4, a refusal -3 and an
        /// approval 0; only 0 makes InternalPay return true.
        /// </summary>
        [Theory]
        [InlineData("none", -2)]
        [InlineData("empty", -4)]
        [InlineData("reversal", -4)]
        [InlineData("declined", -3)]
        [InlineData("approved", 0)]
        public void TerminalAnswerBecomesTheEPayAnswer(string kind, int errorNumber)
        {
            SaleToPOIRequest sent = null;
            // The assignment inside the call keeps the request for the asserts even when the
            // answer is null.
            var terminal = new AdyenTerminal(request => Answer(kind, sent = request));
            terminal.Configuration = new AdyenTerminalConfigurationClass
            {
                SubPaymentDetailMapping = true,
                SubPaymentDict = new Dictionary<string, SubPayMappingEntry> { ["visa"] = new SubPayMappingEntry { PayformName = "Visa", SubPayIndex = "32" } }
            };
            var answer = new EPayPosAnswerClass();

            bool ok = terminal.InternalPay(8.5, 1.5, "EUR", "G1", ref answer);

            AmountsReq amounts = ((PaymentRequest)sent.MessagePayload).PaymentTransaction.AmountsReq;
            // The requested amount is the payment less the tip (8.50 - 1.50 = 7.00), with the tip
            // sent separately and G1 as the sale transaction id.
            Assert.Equal((7.00m, 1.50m, "G1"), (amounts.RequestedAmount, amounts.TipAmount.Value, ((PaymentRequest)sent.MessagePayload).SaleData.SaleTransactionID.TransactionID));
            Assert.Equal((errorNumber, errorNumber == 0), (answer.ErrorNumber, ok));
            if (ok)
            {
                // Brand visa maps through the sub-payment table to payform Visa with index 32. The
                // 1.50 tip comes back in minor units as 150, and T1 becomes the trace number.
                Assert.Equal(("Visa", "32", "150", "T1", "4111****1111"), (answer.CardType, answer.CardId, answer.Tip, answer.TraceNumber, answer.CardNumber));
                Assert.Equal(new[] { "8.50 EUR" }, answer.MerchantReceipts);
            }
        }
    }
}
