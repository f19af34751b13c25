/*
 * Answer payload carrying the spooler device list, which starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace EPay.Models
{
    [Serializable]
    public class EPayGetDeviceListAnswer
    {
        public List<EPaySpoolerDevicesClass> SpoolerDeviceList { get; set; } = new List<EPaySpoolerDevicesClass>();
    }
}
