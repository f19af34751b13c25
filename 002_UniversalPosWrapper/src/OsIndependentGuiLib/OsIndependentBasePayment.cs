/*
 * Abstract base for local payment implementations: it ties the EPay I_LocalPayment interface to a
 * set of platform-specific operations that subclasses must supply. Each operation reports success
 * through its bool result and passes details back through the Answer object given by reference.
 */
using System;
using EPay.Models;

namespace OsIndependentGuiLib
{
    public abstract class OsIndependentBasePayment : EPayModels.I_LocalPayment
    {
        public abstract bool InternalDiagnose(int TerminalNr, string Guid, int NumericGuid, ref EPayPosAnswerClass Answer);
        public abstract bool InternalDoTip(int TerminalNr, string Guid, int NumericGuid, double Amount, string Currency, ref EPayPosAnswerClass Answer);
        public abstract bool InternalDoTurnover(int TerminalNr, string Guid, int NumericGuid, ref EPayPosAnswerClass Answer);
        /// <summary>
        /// Unlike the other operations, pay and void take no terminal number, and void additionally
        /// takes a Trace string.
        /// </summary>
        public abstract bool InternalPay(double Amount, double tip_amount, string Currency, string Guid, ref EPayPosAnswerClass Answer);
        public abstract bool InternalReadUid(int TerminalNr, string Guid, int NumericGuid, string slotCommand, ref EPayPosAnswerClass Answer);
        public abstract bool InternalRefund(int TerminalNr, string Guid, int NumericGuid, double Amount, double tip_amount, string Currency, ref EPayPosAnswerClass Answer);
        public abstract bool InternalVoid(string Guid, double Amount, double tip_amount, string Currency, string Trace, ref EPayPosAnswerClass Answer);
    }
}
