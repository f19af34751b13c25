/*
 * Plain result holder for a Softpay client call: an error code and text, receipt text, and the
 * request, transaction and receipt objects.
 */
using IO.Softpay.Client;
using IO.Softpay.Client.Domain;

namespace OsIndependentGuiLib
{
    public class SoftpayAnswerResult
    {
        public int errorcode;

        public string errortext;

        public string receiptString;

        public IRequest request;

        public ITransaction transaction;

        public IReceipt receipt;
    }
}
