/*
 * Generic request naming a data model and a version, both unset by default.
 */
using Newtonsoft.Json;
using System;

namespace EPay.Models
{
    [Serializable]
    public class GetDataRequestClass
    {
        public double version { get; set; }
        public string model { get; set; }
    }
}
