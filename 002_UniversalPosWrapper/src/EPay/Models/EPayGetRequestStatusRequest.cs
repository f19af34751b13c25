/*
 * Request payload naming the spool path id and terminal number whose request status is asked for.
 */
using System;

namespace EPay.Models
{
    [Serializable]
    public class EPayGetRequestStatusRequest
    {
        public int SpoolPathId { get; set; }
        public int TerminalNummer { get; set; }
    }
}
