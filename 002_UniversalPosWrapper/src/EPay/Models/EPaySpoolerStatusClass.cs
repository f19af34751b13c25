/*
 * Holds a spooler's status (busy flag, terminal, GUIDs, POS message) and shares it with other
 * threads or processes through a JSON file in UTF-8 without BOM. Save writes the whole object, and
 * Load reads it with retries and then copies the values into this instance.
 */
using Newtonsoft.Json;
using System;
using System.Text;
using TCoreLib;

namespace EPay.Models
{
    [Serializable]
    public class EPaySpoolerStatusClass
    {
        public bool Busy { get; set; } = false;
        public int Terminal { get; set; } = 0;
        public string Guid { get; set; } = "";
        public int NumericGuid { get; set; } = 0;
        public string PosMessage { get; set; } = "";

        /// <summary>
        /// The field is private, so Newtonsoft leaves it out of the saved JSON. Writing without a
        /// BOM keeps the file plain JSON text.
        /// </summary>
        System.Text.Encoding Utf8WithoutBomHeader = new UTF8Encoding(false);

        /// <summary>
        /// Returns false instead of throwing if serialization or writing fails, so callers must
        /// check the result.
        /// </summary>
        public bool Save(string FileName)
        {
            bool Ok = false;
            try
            {
                string Content = Newtonsoft.Json.JsonConvert.SerializeObject(this);
                Ok = TFile.WriteAllText(FileName, Content, Utf8WithoutBomHeader, false);
            }
            catch (System.Exception)
            {
            }
            return Ok;
        }

        /// <summary>
        /// Tries up to three times and sleeps 50 ms after each failed try, the last one included,
        /// so a failure costs about 150 ms. A read failure, an exception or JSON that gives null
        /// all count as a failed try.
        /// </summary>
        public bool Load(string FileName)
        {
            bool Ok = false;
            Int32 tries = 0;
            Int32 maxtries = 3;
            string Content = "";
            EPaySpoolerStatusClass obj = null;
            do
            {
                try
                {
                    Ok = TFile.ReadAllText(FileName, out Content, Utf8WithoutBomHeader) && (obj = JsonConvert.DeserializeObject<EPaySpoolerStatusClass>(Content)) != null;
                }
                catch (System.Exception)
                {
                }
                if (!Ok)
                {
                    //Waiting some time ->maybe the file is written just now form other thread/processor/process
                    System.Threading.Thread.Sleep(50);
                }
                tries++;
            }
            while (!Ok && tries < maxtries);


            // On failure it only logs and leaves this instance unchanged. On success it copies the
            // five properties from the parsed copy, so the instance itself is never replaced.
            if (!Ok)
            {
                TLog.Error("Could not Load Status From" + FileName);
            }
            else
            {
                this.Busy = obj.Busy;
                this.Guid = obj.Guid;
                this.NumericGuid = obj.NumericGuid;
                this.PosMessage = obj.PosMessage;
                this.Terminal = obj.Terminal;
            }
            return Ok;
        }
    }
}
