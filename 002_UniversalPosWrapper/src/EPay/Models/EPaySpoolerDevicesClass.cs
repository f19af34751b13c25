/*
 * Describes one spooler device by id, name, path and protocol number, with zero and empty
 * defaults.
 */
using System;

namespace EPay.Models
{
    [Serializable]
    public class EPaySpoolerDevicesClass
    {
        public int Id { get; set; } = 0;
        public string Name { get; set; } = "";
        public string Path { get; set; } = "";
        public int Protocol { get; set; } = 0;


    }
}
