/*
 * Locates a downloaded update package and hands it to Android's package installer.
 * CalcLocalFileName builds the expected path under the application's root directory. Update checks
 * that the file exists and starts a view intent for it, and its result string explains any
 * failure.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.Runtime;
using TCoreLib;
using OsIndependentGuiLib;
using UniversalPosWrapper;

using System.Collections.Concurrent;
using Java.IO;
using NLog;


namespace OrderClient_New
{
    public static class Android_Updater
    {

        public const string UpdatePath = "download";
        /// <summary>
        /// Joins the root directory, the download folder and ProgramName; for ProgramName app.apk
        /// the result is root/download/app.apk.
        /// </summary>
        public static string CalcLocalFileName(string ProgramName)
        {
            string BasePath;
            BasePath = TFile.ApplicationRootDirectory(AppSettingsClass.ApplicationName, TCoreLib.TFile.PossibleFileType.Root);
            string UpdateFolder = TCoreLib.TFile.CombinePaths(BasePath, UpdatePath);


            string LocalFileName = TCoreLib.TFile.CombinePaths(UpdateFolder, ProgramName);
            return LocalFileName;
        }

        /// <summary>
        /// Returns true once the installer activity has been started, not once the update is
        /// installed. ResultString keeps its success text only in that case.
        /// </summary>
        public static bool Update(string ProgramName, out string ResultString)
        {
            bool ret = false;
            ResultString = "Ok Updates succeeded";
            string AppFile;
            AppFile = CalcLocalFileName(ProgramName);
            if (TCoreLib.TFile.Exists(AppFile))
            {
                try
                {
                    Intent intent = new Intent(Intent.ActionView);
                    // The package-archive MIME type makes Android route the file to the package
                    // installer.
                    intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(AppFile)), "application/vnd.android.package-archive");
                    intent.SetFlags(ActivityFlags.NewTask);
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    MainActivity.CurrentActivity.StartActivity(intent);
                    ret = true;

                }
                catch (System.Exception e)
                {
                    ResultString = "Error While Doing Update:" + e.Message;

                }

            }
            else
            {
                ResultString = "Could not find File:" + AppFile;
            }
            
            return ret;
        }

    }
}
