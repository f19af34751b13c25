/*
 * Keeps a bounded, file-backed history of payment requests paired with their answers, each tagged
 * with a Guid string. AddEntry appends and evicts oldest first, FindGuid scans for a match, and
 * Load and Save round-trip the whole cache, CacheSize included, as JSON through TFile, logging
 * errors instead of throwing.
 */
using System;
using System.Collections.Generic; 
using System.Xml.Schema;
using Newtonsoft.Json;
using TCoreLib;

namespace EPayModels
{
    [Serializable]
    public class EpayTransaactionCacheEntryClass
    {
        public EPay.Models.EPayPosRequestClass EPayPosRequest { get; set; }
        public EPay.Models.EPayPosAnswerClass EPayPosAnswer { get; set; }

        /// <summary>
        /// Defaults to an empty string, which FindGuid treats as no id, so an entry left at the
        /// default can never be found.
        /// </summary>
        public string Guid { get; set; } = "";
    }

    [Serializable]
    public class EPayTransactionCacheClass
    {
        public int CacheSize { get; set; } = 200;
        public List<EpayTransaactionCacheEntryClass> TransactionList { get; set; } = new List<EpayTransaactionCacheEntryClass>();
        public void AddEntry(EpayTransaactionCacheEntryClass newentry)
        {
            // Evicts only the single oldest entry at index 0, and only when the count equals
            // CacheSize exactly; with the default 200, the 201st add drops the first entry.
            if (TransactionList.Count == CacheSize)
            {
                TransactionList.RemoveAt(0);
            }

            TransactionList.Add(newentry);
        }

        public EpayTransaactionCacheEntryClass FindGuid(string guid)
        {
            EpayTransaactionCacheEntryClass retValue = null;
            // An empty id returns null at once; otherwise the scan returns the first, oldest entry
            // whose Guid matches.
            if (guid == "") return retValue;

            foreach (EpayTransaactionCacheEntryClass ent in TransactionList)
            {
                if (ent.Guid == guid)
                {
                    return ent;
                }
            }

            return retValue;
        }

        
        public static EPayTransactionCacheClass Load(string filename)
        {
            EPayTransactionCacheClass retValue = null;
            string buf = "";
            try
            {
                TFile.ReadAllText(filename, out buf);
                // Any read or parse exception is logged and null is returned, so callers must
                // check for null.
                retValue = JsonConvert.DeserializeObject<EPayTransactionCacheClass>(buf);
            }
            catch (Exception ex)
            {
                TLog.ErrorException("EPayTransactionCacheClass Load", ex);
            }

            return retValue;
        }

        public void Save(string filename)
        {
            try
            {
                string buf = JsonConvert.SerializeObject(this);
                TFile.WriteAllText(filename,buf);
            }
            catch (Exception ex)
            {
                TLog.ErrorException("EPayTransactionCacheClass Save", ex);
            }
        }
    }
}
