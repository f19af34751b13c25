using System;
using Android.Content;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Net;
using EPay;
using UniversalPosWrapper;
using static System.Net.WebRequestMethods;
using TCoreLib;
using EPayModels;
using System.Text;
using Newtonsoft.Json;
using Android.Net;


using Java.Net;
namespace OrderClient_New
{
	public class DeepLink:AppLinkBase, I_AppLink
	{
        private const string ExampleCallback = "merchantscheme://matrixneo/boarded?";
        private const string ExampleUrlString = "ewogICJTYWxlVG9QT0lSZXF1ZXN0IjogewogICAgIk1lc3NhZ2VIZWFkZXIiOiB7CiAgICAgICJQcm90b2NvbFZlcnNpb24iOiAiMy4wIiwKICAgICAgIk1lc3NhZ2VDbGFzcyI6ICJTZXJ2aWNlIiwKICAgICAgIk1lc3NhZ2VDYXRlZ29yeSI6ICJQYXltZW50IiwKICAgICAgIk1lc3NhZ2VUeXBlIjogIlJlcXVlc3QiLAogICAgICAiU2VydmljZUlEIjogImNmMmJmNmI2LTEiLAogICAgICAiU2FsZUlEIjogIkx1a2UncyBjYXNoIHJlZ2lzdGVyIiwKICAgICAgIlBPSUlEIjogIjFjMzc3OTE2LTE0ZWEtNGNmOS04MjdjLTU5MzA2YmQ1MDRiYiIsCiAgICAgICJUaW1lc3RhbXAiOiAiMjAyNC0wNi0yNlQxMTo1ODoyMy4zOTI5MjUrMDI6MDAiLAogICAgICAiU2FsZVRyYW5zYWN0aW9uSUQiOiAiTHVrZS1BZHllbi1UVFAtVGVzdCIKICAgIH0sCiAgICAiUGF5bWVudFJlcXVlc3QiOiB7CiAgICAgICJTYWxlRGF0YSI6IHsKICAgICAgICAiU2FsZVRyYW5zYWN0aW9uSUQiOiB7CiAgICAgICAgICAiVHJhbnNhY3Rpb25JRCI6ICJMdWtlLUFkeWVuLVRUUC1UZXN0IiwKICAgICAgICAgICJUaW1lU3RhbXAiOiAiMjAyNC0wNi0yNlQxMTo1ODoyMy4zOTI5MjUrMDI6MDAiCiAgICAgICAgfSwKICAgICAgICAiU2FsZVJlZmVyZW5jZUlEIjogInRlc3RTYWxlUmVmZXJlbmNlSUQiLAogICAgICAgICJSZXF1ZXN0ZWRWYWxpZGl0eSI6ICI2MCIKICAgICAgfSwKICAgICAgIlBheW1lbnRUcmFuc2FjdGlvbiI6IHsKICAgICAgICAiQW1vdW50c1JlcSI6IHsKICAgICAgICAgICJDdXJyZW5jeSI6ICJFVVIiLAogICAgICAgICAgIlJlcXVlc3RlZEFtb3VudCI6IDEyCiAgICAgICAgfQogICAgICB9CiAgICB9CiAgfQp9";
        private const string ExampleUrlString2 = "ewogICJTYWxlVG9QT0lSZXF1ZXN0IjogewogICAgIk1lc3NhZ2VIZWFkZXIiOiB7CiAgICAgICJQcm90b2NvbFZlcnNpb24iOiAiMy4wIiwKICAgICAgIk1lc3NhZ2VDbGFzcyI6ICJTZXJ2aWNlIiwKICAgICAgIk1lc3NhZ2VDYXRlZ29yeSI6ICJQYXltZW50IiwKICAgICAgIk1lc3NhZ2VUeXBlIjogIlJlcXVlc3QiLAogICAgICAiU2VydmljZUlEIjogImNmMmJmNmI2LTEiLAogICAgICAiU2FsZUlEIjogIkx1a2UncyBjYXNoIHJlZ2lzdGVyIiwKICAgICAgIlBPSUlEIjogImM5MTJkNjQ1LTFkMDctNGY2ZC04ZTgzLTk1YjI5Y2U2ODgzMyIsCiAgICAgICJUaW1lc3RhbXAiOiAiMjAyNC0wNi0yNlQxMTo1ODoyMy4zOTI5MjUrMDI6MDAiLAogICAgICAiU2FsZVRyYW5zYWN0aW9uSUQiOiAiTHVrZS1BZHllbi1UVFAtVGVzdCIKICAgIH0sCiAgICAiUGF5bWVudFJlcXVlc3QiOiB7CiAgICAgICJTYWxlRGF0YSI6IHsKICAgICAgICAiU2FsZVRyYW5zYWN0aW9uSUQiOiB7CiAgICAgICAgICAiVHJhbnNhY3Rpb25JRCI6ICJMdWtlLUFkeWVuLVRUUC1UZXN0IiwKICAgICAgICAgICJUaW1lU3RhbXAiOiAiMjAyNC0wNi0yNlQxMTo1ODoyMy4zOTI5MjUrMDI6MDAiCiAgICAgICAgfSwKICAgICAgICAiU2FsZVJlZmVyZW5jZUlEIjogInRlc3RTYWxlUmVmZXJlbmNlSUQiLAogICAgICAgICJSZXF1ZXN0ZWRWYWxpZGl0eSI6ICI2MCIKICAgICAgfSwKICAgICAgIlBheW1lbnRUcmFuc2FjdGlvbiI6IHsKICAgICAgICAiQW1vdW50c1JlcSI6IHsKICAgICAgICAgICJDdXJyZW5jeSI6ICJFVVIiLAogICAgICAgICAgIlJlcXVlc3RlZEFtb3VudCI6IDEyCiAgICAgICAgfQogICAgICB9CiAgICB9CiAgfQp9";
        private const string ExampleCallComplete = "adyenpayments://nexo?request=ewogICJTYWxlVG9QT0lSZXF1ZXN0IjogewogICAgIk1lc3NhZ2VIZWFkZXIiOiB7CiAgICAgICJQcm90b2NvbFZlcnNpb24iOiAiMy4wIiwKICAgICAgIk1lc3NhZ2VDbGFzcyI6ICJTZXJ2aWNlIiwKICAgICAgIk1lc3NhZ2VDYXRlZ29yeSI6ICJQYXltZW50IiwKICAgICAgIk1lc3NhZ2VUeXBlIjogIlJlcXVlc3QiLAogICAgICAiU2VydmljZUlEIjogImNmMmJmNmI2LTEiLAogICAgICAiU2FsZUlEIjogIkx1a2UncyBjYXNoIHJlZ2lzdGVyIiwKICAgICAgIlBPSUlEIjogIjE3NzQzY2NhLTRlYTEtNGQxMS04NmNiLTFlZmY2MjU3NmJjMiIsCiAgICAgICJUaW1lc3RhbXAiOiAiMjAyNC0wNi0yNlQxMTo1ODoyMy4zOTI5MjUrMDI6MDAiLAogICAgICAiU2FsZVRyYW5zYWN0aW9uSUQiOiAiTHVrZS1BZHllbi1UVFAtVGVzdCIKICAgIH0sCiAgICAiUGF5bWVudFJlcXVlc3QiOiB7CiAgICAgICJTYWxlRGF0YSI6IHsKICAgICAgICAiU2FsZVRyYW5zYWN0aW9uSUQiOiB7CiAgICAgICAgICAiVHJhbnNhY3Rpb25JRCI6ICJMdWtlLUFkeWVuLVRUUC1UZXN0IiwKICAgICAgICAgICJUaW1lU3RhbXAiOiAiMjAyNC0wNi0yNlQxMTo1ODoyMy4zOTI5MjUrMDI6MDAiCiAgICAgICAgfSwKICAgICAgICAiU2FsZVJlZmVyZW5jZUlEIjogInRlc3RTYWxlUmVmZXJlbmNlSUQiLAogICAgICAgICJSZXF1ZXN0ZWRWYWxpZGl0eSI6ICI2MCIKICAgICAgfSwKICAgICAgIlBheW1lbnRUcmFuc2FjdGlvbiI6IHsKICAgICAgICAiQW1vdW50c1JlcSI6IHsKICAgICAgICAgICJDdXJyZW5jeSI6ICJFVVIiLAogICAgICAgICAgIlJlcXVlc3RlZEFtb3VudCI6IDEyCiAgICAgICAgfQogICAgICB9CiAgICB9CiAgfQp9&returnUrl=merchantscheme%3A%2F%2Fmatrixneo%2Fnexo";

        /// <summary>
        /// The base class reads Configuration lazily for backend clients, so it must be set before
        /// any boarding call.
        /// </summary>
        public DeepLink(EPayModels.AdyenTerminalConfigurationClass configuration)
        {
            Configuration = configuration;
        }



        private void AppendParamater(ref Android.Net.Uri.Builder builder, string key, string value)
        {
            string enc =Java.Net.URLEncoder.Encode(value, Kotlin.Text.Charsets.Utf8.Name());
            builder.AppendQueryParameter(key, enc);
        }


        /// <summary>
        /// Hides the base class's static CreateBuilder with the same body. Calls made inside the
        /// base class still bind to the base version.
        /// </summary>
        public static Android.Net.Uri.Builder CreateBuilder(string url)
        {
            var nurl = Android.Net.Uri.Parse(url);
            return nurl.BuildUpon();
        }

        protected override string BuildAdyenDeepLink(string command)
        {
            string ret;
            if (OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine.EPay.CurrentEPayTerminal.LiveMode == true)
            {
                ret = "adyenpayments://" + command;
            }
            else
            {
                ret = "adyenpayments-test://" + command;
            }
            return ret;
        }


        /// <summary>
        /// Marks the credit-card module active for an e-pay transaction, then opens the URI from
        /// MainActivity.CurrentActivity. The result arrives later through DeepLinkActivity, not as
        /// a return value.
        /// </summary>
        public static void CallDeepLink(Android.Net.Uri uri)
        {
            OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine.SetCreditCardModulActive(true, "CallDeepLink", OsIndependentGuiLib.OsIndependentMainEngine.PossibleActiveCreditCardTransaction.epay);

            Android.Content.Intent intent = new Android.Content.Intent(Intent.ActionView);

            TLog.Info(string.Format("Call Deep Link: {0}",uri));
            intent.SetData(uri);
            MainActivity.CurrentActivity.StartActivity(intent);
        }

        /// <summary>
        /// Base64-encodes the token's UTF-8 bytes; BuildBoardCommand then percent-escapes it.
        /// Exceptions are not propagated and are reported as error -126.
        /// </summary>
        public void SendBoardingTokenToApp(string BoardingToken)
        {
          
            try
            {
                string boardingTokenUTF8 = Convert.ToBase64String(Encoding.UTF8.GetBytes(BoardingToken)); 


                CallDeepLink(BuildBoardCommand(boardingTokenUTF8));
            }
            catch (Exception ex)
            {
                string logString = "DeepLink SendBoardingTokenToApp Exception " + ex.Message;
                
                Android_MainEngine.answer.FillEpayError(-126, logString);
                OsIndependentGuiLib.OsIndependentMainEngine.EpayResponseException(logString);
            }
        }

        /// <summary>
        /// Starts the boarded query, whose reply may trigger the backend token exchange. Exceptions
        /// are reported as error -130.
        /// </summary>
        public void GetBoardingRequestToken()
        {
            try
            {
                CallDeepLink(BuildBoardedCommand());
            }
            catch (Exception ex)
            {
                string logString = "DeepLink GetBoardingRequestTokenWhenNeeded2 Exception " + ex.Message;
                Android_MainEngine.answer.FillEpayError(-130, logString);
                OsIndependentGuiLib.OsIndependentMainEngine.EpayResponseException(logString);
            }
        }

        /// <summary>
        /// Exceptions thrown while building or launching the nexo link are reported as error -133.
        /// </summary>
        public void SendNexoRequestViaDeepLink(Adyen.Model.TerminalApi.Message.SaleToPOIRequest saletopoimessage)
        {
            try
            {
                CallDeepLink(BuildNexoRequest(saletopoimessage,out int errorCode, out string errorText));
            }
            catch (Exception ex)
            {
                string logString = "DeepLink SendNexoRequestViaDeepLink Exception " + ex.Message;
                Android_MainEngine.answer.FillEpayError(-133, logString);
                OsIndependentGuiLib.OsIndependentMainEngine.EpayResponseException(logString);
            }
        }

        /// <summary>
        /// Must match the activity's DataScheme so returned URLs reach DeepLinkActivity. It is also
        /// the prefix that EvalueDeepLinkAnswer strips.
        /// </summary>
        public override string CalcCallBackBase()
        {
            return "merchantscheme://matrixneo";
        }
    }

    /// <summary>
    /// Exported with a browsable VIEW filter so the payments app can open it. Standard launch mode
    /// creates a new instance for each returned URL.
    /// </summary>
    [Activity(Label = "Deep_LinkActivity", LaunchMode =Android.Content.PM.LaunchMode.Standard,Exported =true)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },DataScheme = "merchantscheme",Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable })]
    public class DeepLinkActivity : Activity
    {
        // A GUID created on first use that tags this instance's lifecycle log lines, so separate
        // launches can be told apart.
        private string m_activityId = "";
        private string ActivityId
        {
            get
            {
                if (m_activityId == "")
                {
                    Guid guid = Guid.NewGuid();
                    m_activityId = guid.ToString();
                }
                return m_activityId;
            }
        }

        private void LogLifeCycleChange(string change)
        {
            TLog.Info("LifecycleChange ID:" + ActivityId + " Type: DeepLinkActivity " + change);
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            LogLifeCycleChange("OnCreate");
            base.OnCreate(savedInstanceState);

             Android.Net.Uri urlData = Intent.Data;
             string url;
            // A missing URL is passed on as the text "null" rather than a null reference.
            if (urlData == null)
            {
                url = "null";
            }
            else 
            {
                url = urlData.ToString();
            }
            
            if (OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine.EPay.CurrentEPayTerminal.EPaymentType == UniversalPosWrapper.EpayTerminalClass.PossibleEpaymentType.VrPayment)
            {
                ((Android_MainEngine)OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine).vrPay.EvalueDeepLinkAnswer(url);
            }
            else 
            {
                ((Android_MainEngine)OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine).deepLink.EvalueDeepLinkAnswer(url);
            }

            // Finishes right after dispatch, so the activity shows no screen of its own.
            Finish();

        }

        // Each lifecycle override only logs before calling the base implementation.
        protected override void OnStart()
        {
            LogLifeCycleChange("OnStart");
            base.OnStart();
        }

        protected override void OnResume()
        {
            LogLifeCycleChange("OnResume");
            base.OnResume();
        }
        protected override void OnPause()
        {
            LogLifeCycleChange("OnPause");
            base.OnPause();
        }

        protected override void OnStop()
        {
            LogLifeCycleChange("OnStop");
            base.OnStop();
        }

        protected override void OnRestart()
        {
            LogLifeCycleChange("OnRestart");
            base.OnRestart();
        }

        protected override void OnDestroy()
        {
            LogLifeCycleChange("OnDestroy");
            base.OnDestroy();

        }


    }
}
