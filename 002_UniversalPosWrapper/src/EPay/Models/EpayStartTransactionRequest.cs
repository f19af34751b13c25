/*
 * Pairs a spool path id with the POS request to start; Request is a public field, null until set.
 */
using System;

namespace EPay.Models
{
    [Serializable]
    public class EpayStartTransactionRequest
    {
        public int SpoolPathId { get; set; }
        public EPayPosRequestClass Request;
    }
}
