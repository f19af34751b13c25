/*
 * Operations a local card payment backend offers: diagnose, tip, turnover, pay, UID reading,
 * refund, and void by terminal trace. Each one fills the EPayPosAnswerClass passed by ref and
 * returns a bool; AdyenTerminal returns true on success and false with the error filled in.
 */
using EPay.Models;

namespace EPayModels
{
    public interface I_LocalPayment
    {
        bool InternalDiagnose(int TerminalNr, string Guid, int NumericGuid, ref EPayPosAnswerClass Answer);
        bool InternalDoTip(int TerminalNr, string Guid, int NumericGuid, double Amount, string Currency, ref EPayPosAnswerClass Answer);
        bool InternalDoTurnover(int TerminalNr, string Guid, int NumericGuid, ref EPayPosAnswerClass Answer);
        bool InternalPay(double Amount, double tip_amount, string Currency, string Guid, ref EPayPosAnswerClass Answer);
        bool InternalReadUid(int TerminalNr, string Guid, int NumericGuid, string slotCommand, ref EPayPosAnswerClass Answer);
        bool InternalRefund(int TerminalNr, string Guid, int NumericGuid, double Amount, double tip_amount, string Currency, ref EPayPosAnswerClass Answer);
        bool InternalVoid(string Guid, double Amount, double tip_amount, string Currency, string Trace, ref EPayPosAnswerClass Answer);
    }
}
