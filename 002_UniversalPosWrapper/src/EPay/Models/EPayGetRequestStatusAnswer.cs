/*
 * Status answer combining a finished flag, the spooler status and the POS result; the last two
 * stay null until assigned.
 */
using System;

namespace EPay.Models
{
    [Serializable]
    public class EPayGetRequestStatusAnswer
    {
        public bool Finished { get; set; }
        public EPaySpoolerStatusClass Status { get; set; }
        public EPayPosAnswerClass Result { get; set; }
    }
}
