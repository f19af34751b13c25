/*
 * Answer payload holding the started transaction's GUID string, empty until set.
 */
using System;

namespace EPay.Models
{
    [Serializable]
    public class EPayStartTransactionAnswer
    {
        public string TransactionGuid { get; set; } = "";
    }
}
