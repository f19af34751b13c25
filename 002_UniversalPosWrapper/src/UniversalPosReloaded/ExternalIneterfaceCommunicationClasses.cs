/*
 * Defines a MessagePack-keyed request telegram and an HTTP client that posts it to a configured
 * URL and decodes the reply into an UpAnswerTelegramm. SendReceive turns the request into a string
 * through MessagePackHelper, sends its UTF-8 bytes, and converts the response text back the same
 * way. Any failure along the way is logged and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.IO;
using System.Text;
using MessagePack;
using TCoreLib;

namespace UniversalPosReloaded {
    /// <summary>
    /// With false, MessagePack uses the integer Key attributes, so the keys 0 to 3 are part of the
    /// wire format and must stay stable.
    /// </summary>
    [MessagePackObject(false)]
    public class UpRequestTelegramm
    {
        private string m_MandantenGuid = "";
        private int m_DeviceId;
        private string m_Command = "";
        private Dictionary<string, string> m_Parameters;

        [Key(0)]
        public string MandantenGuid
        {
            get { return m_MandantenGuid; }
            set { m_MandantenGuid = value; }
        }

        [Key(1)]
        public int DeviceId
        {
            get { return m_DeviceId; }
            set { m_DeviceId = value; }
        }

        [Key(2)]
        public string Command
        {
            get { return m_Command; }
            set { m_Command = value; }
        }

        /// <summary>
        /// Created on first access, so callers never get null; a null passed to the setter is
        /// replaced on the next read.
        /// </summary>
        [Key(3)]
        public Dictionary<string, string> Parameters
        {
            get
            {
                if (m_Parameters == null)
                {
                    m_Parameters = new Dictionary<string, string>();
                }

                return m_Parameters;
            }

            set { m_Parameters = value; }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the name is already present.
        /// </summary>
        public void AddParamater(string Attribut, string Value)
        {
            Parameters.Add(Attribut, Value);
        }

        /// <summary>
        /// Returns DefaultValue when the name is missing.
        /// </summary>
        public string GetParameter(string Attribut, string DefaultValue)
        {
            return Parameters.ContainsKey(Attribut) ? Parameters[Attribut] : DefaultValue;
        }
    }

    public class UpTransfer
    {
        /// <summary>
        /// Default target; it can be changed per instance before SendReceive.
        /// </summary>
        public string ZielUrL = "http://127.0.0.1:42043/universalpos";

        /// <summary>
        /// Returns true only when sending, receiving and converting the reply all succeed;
        /// otherwise AnswerTelegramm stays the fresh empty instance.
        /// </summary>
        public bool SendReceive(UpRequestTelegramm SendTelegramm, out UpAnswerTelegramm AnswerTelegramm)

        {
            bool bRet = false; // Rückkehrcode

            AnswerTelegramm = new UpAnswerTelegramm(); // zunächst leer initialisieren

            try
            {
                String Content = MessagePackHelper.MessagePackObjectToString(SendTelegramm);

                var data = Encoding.UTF8.GetBytes(Content);
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(ZielUrL);
                httpWebRequest.Method = "POST";                
                httpWebRequest.ContentType = "application/json";
                // ContentLength is the UTF-8 byte count, which differs from Content.Length for
                // non-ASCII text.
                httpWebRequest.ContentLength = data.Length;

                using (var stream = httpWebRequest.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                string responseString;
                // GetResponse throws WebException for error status codes, and the catch turns that
                // into false.
                using (var response = (HttpWebResponse)httpWebRequest.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    responseString = reader.ReadToEnd();
                }

                AnswerTelegramm = MessagePackHelper.StringToMessagePackObject<UpAnswerTelegramm>(responseString);
                 
                bRet = true; // wenn er jetzt hier ist, dann hat alles geklappt

            }
            catch (Exception ex)
            {
                TLog.ErrorException("Error Calling UniversalPos Rest API:", ex);
            }

            return bRet;
        }
 
    }
}
