/*
 * Generic answer envelope with a version, an error code and text, and a JSON object of data.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace EPay.Models
{
    [Serializable]
    public class GetDataAnswerClass
    {

        /// <summary>
        /// The backing field makes version default to 1 when it is not set.
        /// </summary>
        private double m_version = 1;
        public double version { get => m_version; set => m_version = value; }
        public int errorcode { get; set; }
        public string errortext { get; set; }
        public JObject data { get; set; }



    }
}
