/*
 * Request payload naming one terminal number, zero unless set, for a device list query.
 */
using System;

namespace EPay.Models
{
    [Serializable]
    public class EPayGetDeviceListRequest
    {
        public int TerminalNummer { get; set; } = 0;
    }
}
