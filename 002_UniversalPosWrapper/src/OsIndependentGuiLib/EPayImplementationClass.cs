/*
 * Talks to an EPay server with JSON over HTTP POST. Each call builds a base request with a model
 * name and version 1.0, merges the call's own fields into it, posts it to the "/getdata" path and
 * reads the "data" token of the reply. A payment runs in two steps: CalcSpooler fetches the
 * spooler devices for the POS terminal and stores the request in the static LastEPayPosRequest;
 * SpoolerSelected then starts that stored request on the chosen spooler and polls its status every
 * 500 ms until it finishes. Progress text reaches the GUI through ShowDisplay, and EPayPayDone
 * caches the answer before raising EPayFinished.
 */
using System;
using System.Collections.Generic;
using System.Net;
using EPay.Models;
using Newtonsoft.Json;
using UniversalPosWrapper;
using Newtonsoft.Json.Linq;
using TCoreLib;
using Log = TCoreLib.TLog;

namespace OsIndependentGuiLib 
{
    public class EPayImplementationClass
    {

        /// <summary>
        /// Outcome of CalcSpooler: EpaySpoolerDeviceList is set only when Ok is true, and
        /// PosRequest is the request the lookup was made for.
        /// </summary>
        public class CalcSpoolerResultClass
        {
            public bool Ok;
            public string Message;
            public List<EPaySpoolerDevicesClass> EpaySpoolerDeviceList;
            public EPayPosRequestClass PosRequest;
        }
        /// <summary>
        /// Pairs the chosen spooler id with the POS request to run on it, as HandleCallback
        /// expects.
        /// </summary>
        public class EpayCallbackRequestClass
        {
            public int SpoolerId;
            public EPayPosRequestClass Request;
        }
        /// <summary>
        /// While non-null, Url, Port and EPayProtocol read from this terminal instead of the
        /// constructor values.
        /// </summary>
        public EpayTerminalClass CurrentEPayTerminal;

        /// <summary>
        /// Fallback values set once by the constructor and used only while CurrentEPayTerminal is
        /// null.
        /// </summary>
        private string xxUrl = "";
        private int xxPort;
        private int xxProtocol;


        public int EPayProtocol
        {
            get
            {
                if (CurrentEPayTerminal != null)
                {
                    return CurrentEPayTerminal.EPayProtocol;
                }

                return xxProtocol;

            }
            private set { xxProtocol = value; }
        }


        public delegate void ShowDisplayEventHandler(string MessageString);
        public event ShowDisplayEventHandler ShowDisplay;
        public delegate void EPayFinishedEventHandler(EPayPosAnswerClass Result);
        public event EPayFinishedEventHandler EPayFinished;

        public delegate void CalcSpoolerEventHandler(CalcSpoolerResultClass Result);
        public event CalcSpoolerEventHandler CalcSpoolerFinished;

        /// <summary>
        /// Every call goes to this same path; the server command is chosen by the model field in
        /// the body.
        /// </summary>
        private const string CreateEPayNewString = "/getdata";
        /// <summary>
        /// Hold the last logged request and answer, so repeated identical calls such as status
        /// polls are logged only once.
        /// </summary>
        private string LastKommandString = "not set yet";
        private string LastReceivedString = "not set yet";

        /// <summary>
        /// Arrays from the second object replace those of the first instead of being merged element
        /// by element.
        /// </summary>
        private Newtonsoft.Json.Linq.JsonMergeSettings MergeSettings = new()
        {
            MergeArrayHandling = MergeArrayHandling.Replace
        };

        public string Url
        {
            get
            {
                if (CurrentEPayTerminal != null)
                {
                    return CurrentEPayTerminal.IpAdress;
                }

                return xxUrl;

            }
            private set { xxUrl = value; }
        }
        public int Port
        {
            get
            {
                if (CurrentEPayTerminal != null)
                {
                    return CurrentEPayTerminal.Port;
                }

                return xxPort;

            }
            private set { xxPort = value; }
        }
        /// <summary>
        /// Static, so all instances share it; CalcSpooler sets it and SpoolerSelected reads it, so
        /// CalcSpooler must run first.
        /// </summary>
        public static EPayPosRequestClass LastEPayPosRequest;

        private string GetUrl ()
        {
            return Url + ":" + TCoreLib.TConvertClass.IntToString(Port);
        }

        public EPayImplementationClass(string epayserver, int epayport, int epayprotocol)
        {
            Url = epayserver;
            Port = epayport;
            EPayProtocol = epayprotocol;
        }

        /// <summary>
        /// Returns default(T), which is null for classes, when ServerOk is false, the text is not
        /// JSON, "data" is missing (ToObject on a null token throws) or conversion fails; errors
        /// are logged, never thrown.
        /// </summary>
        private T ExtractAnswer<T>(bool ServerOk, string Answer)
        {
            var result = default(T);
            if (ServerOk)
            {
                try
                {
                    JObject o = JObject.Parse(Answer);
                    JToken res = o.SelectToken("data");
                    result = res.ToObject<T>();
                }
                catch (Exception e)
                {
                    Log.ErrorException("Error in ExtractAnswer. Could not DeserializeObject Answer:" + Answer + " to Object of Type EPayWebAnswerClass", e);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true only when a response body was read; any exception, including the
        /// WebException that GetResponse throws for error statuses, gives false and an empty
        /// Answer.
        /// </summary>
        private bool SendCommand(string Uri, string SendRequestTelegramm, out string Answer)
        {
            bool result = false;
            Answer = "";
            try
            {
                string callString = "EPay RestCall: " + Uri + " with Content:" + SendRequestTelegramm;
                if (callString != LastKommandString)
                {
                    Log.Info(callString);
                    LastKommandString = callString;
                }
                System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(Uri);

                req.Method = "POST";
                // An empty body sends ContentLength 0 without opening the request stream.
                if (SendRequestTelegramm == "")
                {
                    req.ContentLength = 0;
                }
                else
                {
                    req.ContentType = "application/json";

                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(req.GetRequestStream()))
                    {
                        sw.Write(SendRequestTelegramm);
                        sw.Flush();
                        sw.Close();
                    }
                }
                using (System.IO.StreamReader sr = new System.IO.StreamReader(((HttpWebResponse)req.GetResponse()).GetResponseStream()))
                {
                    Answer = sr.ReadToEnd();
                }

                if (Answer != LastReceivedString)
                {
                    Log.Info("Evaluated Answer:" + Answer);
                    LastReceivedString = Answer;
                }

                result = true;
            }
            catch (Exception e)
            {
                Log.ErrorException("EPay RestException", e);
                result = false;
                // Clearing this makes the next non-empty answer be logged even if it equals the
                // one before the failure.
                LastReceivedString = "";
                Answer = "";
            }

            return result;
        }

        /// <summary>
        /// Base part of every request: the model names the server command.
        /// </summary>
        private GetDataRequestClass CreateDataRequest(string Model)
        {
            return new GetDataRequestClass() { model = Model, version = 1.0};
        }

        /// <summary>
        /// Fields of Obj2 override same-named fields of Obj1. On failure it returns "", which
        /// SendCommand then posts as an empty body.
        /// </summary>
        private string MergeJSons<T1, T2>(T1 Obj1, T2 Obj2)
        {
            var Merged = "";
            try
            {
                var Json1 = JObject.FromObject(Obj1);
                var Json2 = JObject.FromObject(Obj2);

                Json1.Merge(Json2, MergeSettings);
                Merged = JsonConvert.SerializeObject(Json1);

            }
            catch (Exception e)
            {
                Log.ErrorException("Error in JSonLib", e);
            }
            return Merged;
        }

        /// <summary>
        /// Runs synchronously. LastEPayPosRequest is replaced even if the lookup fails. The
        /// terminal number comes from the global engine's POS system, not from PosRequest. A failed
        /// call gives "No Connection To Server"; a null answer or an empty list gives "No Device
        /// for this Terminal".
        /// </summary>
        public CalcSpoolerResultClass CalcSpooler(EPayPosRequestClass PosRequest)
        {
            LastEPayPosRequest = PosRequest;
            var Answer = "";
            var Result = new CalcSpoolerResultClass();
            Result.PosRequest = PosRequest;
            var BaseCall = CreateDataRequest("epaygetdevicelist");
            var EpayCall = new EPayGetDeviceListRequest();
            EpayCall.TerminalNummer = OsIndependentMainEngine.GlobEngine.GetPosSystem().PosTerminalId;

            var MergedJson = MergeJSons(BaseCall, EpayCall);
            Result.Ok = SendCommand(GetUrl() + CreateEPayNewString, MergedJson, out Answer);


            if (Result.Ok)
            {
                var res = ExtractAnswer<EPayGetDeviceListAnswer>(Result.Ok,Answer);
                if (res != null)
                {
                    if (res.SpoolerDeviceList.Count == 0)
                    {
                        Result.Ok = false;
                        Result.Message = "No Device for this Terminal";
                    }
                    else
                    {
                        Result.Ok = true;
                        Result.Message = "ok";
                        Result.EpaySpoolerDeviceList = res.SpoolerDeviceList;
                    }
                }
                else
                {
                    Result.Ok = false;
                    Result.Message = "No Device for this Terminal";
                }

            }
            else
            {
                Result.Ok = false;
                Result.Message = "No Connection To Server";
            }

            return Result;
        }

        /// <summary>
        /// Raises CalcSpoolerFinished separately, so the caller decides when listeners see the
        /// result.
        /// </summary>
        public void CalcSpoolerDone(CalcSpoolerResultClass Result)
        {
            CalcSpoolerFinished?.Invoke(Result);
        }

        /// <summary>
        /// True whenever the server returns a parsable "data" token; its content is not checked.
        /// </summary>
        private bool StartRequest(int SpoolerId, EPayPosRequestClass Request)
        {
            bool Result = false;
            string Answer;
            var BaseCall = CreateDataRequest("epaystartrequest");
            var EpayCall = new EpayStartTransactionRequest();
            EpayCall.Request = Request;
            EpayCall.SpoolPathId = SpoolerId;

            var MergedJson = MergeJSons(BaseCall, EpayCall);
            var ActionResult = (SendCommand(GetUrl() + CreateEPayNewString, MergedJson, out Answer));

            var res = ExtractAnswer<EPayStartTransactionAnswer>(ActionResult,Answer);
            if (res != null)
            {
                Result = true;
            }
            return Result;
        }

        /// <summary>
        /// Returns null when the call or parsing fails; LoopStatus counts these.
        /// </summary>
        private EPayGetRequestStatusAnswer GetTransactionStatus(int SpoolerId, EPayPosRequestClass Request )
        {
            string Answer;
            var BaseCall = CreateDataRequest("epaygetrequeststatus");
            var EpayCall = new EPayGetRequestStatusRequest();
            EpayCall.SpoolPathId = SpoolerId;
            EpayCall.TerminalNummer = Request.TerminalNummer;

            var MergedJson = MergeJSons(BaseCall, EpayCall);
            var ActionResult = (SendCommand(GetUrl() + CreateEPayNewString, MergedJson, out Answer));

            return (ExtractAnswer<EPayGetRequestStatusAnswer>(ActionResult, Answer));
            
        }

        /// <summary>
        /// There is no overall time limit while the server keeps answering "not finished". Only
        /// three null answers in a row stop it, with error -93, because any good answer resets the
        /// count: null, null, answer, null, null, null fails on the sixth poll. On success it
        /// returns the Result of the finishing answer.
        /// </summary>
        private EPayPosAnswerClass LoopStatus(int SpoolerId, EPayPosRequestClass Request )
        {
            EPayGetRequestStatusAnswer res = null;
            bool Finished = false;
            int failedPolls = 0;

            do
            {
                res = GetTransactionStatus(SpoolerId, Request);
                if (res != null)
                {
                    failedPolls = 0;
                    if (res.Finished)
                    {
                        Finished = true;
                    }
                    else if (res.Status != null)
                    {
                        // Each unfinished poll with a status pushes its POS message to the
                        // display, repeating the same text every 500 ms.
                        ShowDisplay?.Invoke(res.Status.PosMessage);
                    }
                }
                else if (++failedPolls >= 3)
                {
                    var failed = new EPayPosAnswerClass();
                    failed.FillEpayError(-93, "No status answer from server");
                    return failed;
                }
                if (!Finished)
                {
                    System.Threading.Thread.Sleep(500);
                }
            } while (!Finished);

            return res.Result;
        }
        /// <summary>
        /// With saveToCache, the cached request is the global engine's currentRunningEpayRequest,
        /// keyed by its Guid, and the whole cache is written to resultcache.json in the settings
        /// location before EPayFinished fires.
        /// </summary>
        public void EPayPayDone(EPayPosAnswerClass answer, bool saveToCache)
        {
            if (saveToCache)
            {
                var entry = new EPayModels.EpayTransaactionCacheEntryClass();
                entry.EPayPosRequest = OsIndependentMainEngine.GlobEngine.currentRunningEpayRequest;
                entry.EPayPosAnswer = answer;
                entry.Guid = OsIndependentMainEngine.GlobEngine.currentRunningEpayRequest.Guid; 
                OsIndependentMainEngine.GlobEngine.EpayTransactionCache.AddEntry(entry);
                string Filename = "resultcache.json";
                Filename = TCoreLib.TLog.BuildFileName(Filename, TLog.ApplicationName, TFile.PossibleFileType.Settings);
                OsIndependentMainEngine.GlobEngine.EpayTransactionCache.Save(Filename);
            }
            EPayFinished?.Invoke(answer);
        }

        /// <summary>
        /// The one-argument form always caches the answer.
        /// </summary>
        public void EPayPayDone(EPayPosAnswerClass answer)
        {
            EPayPayDone(answer,true);
        }

        /// <summary>
        /// Blocks until the transaction finishes or polling gives up, using the request stored by
        /// the last CalcSpooler.
        /// </summary>
        public EPayPosAnswerClass SpoolerSelected(int SpoolerId)
        {
            var Request = new EpayCallbackRequestClass();
            Request.SpoolerId = SpoolerId;
            Request.Request = LastEPayPosRequest;
            return HandleCallback(Request);
        }

        /// <summary>
        /// A start failure and a polling failure both use code -93 and differ only in their
        /// message.
        /// </summary>
        public EPayPosAnswerClass HandleCallback(EpayCallbackRequestClass CallFrame)
        {
            var result = new EPayPosAnswerClass();
            if (StartRequest(CallFrame.SpoolerId,
                    CallFrame.Request))
            {
                result = LoopStatus(CallFrame.SpoolerId,
                    CallFrame.Request);
            }
            else
            {
                result.FillEpayError(-93, "Could not Start Request");
            }
  
            return result;
        }
    }

}
