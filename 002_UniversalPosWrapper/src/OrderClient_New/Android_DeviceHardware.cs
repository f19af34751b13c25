/*
 * Static helpers describing the Android device: scale factors derived from the screen's scaled
 * density, the API level as a number, a readable OS name for that level, and a check that stops
 * the program when the level is above the supported maximum. Version runs that check before
 * returning the name, so reading it can terminate the program.
 */
using Android.Content;
using Android.OS;
using Android.Util;
using System;
using TCoreLib;

namespace OrderClient_New
{
  public class Android_DeviceHardware
  {
    public enum PossiblePlatform { AndroidDevice };

    private static int MaxOsVersionSupported = 99;


    public static float GetDefaultFontSize()
    {
      return 24;
    }

    public static float GetBorderScaleFactor()
    {
      return GetFontScaleFactor();
    }

    /// <summary>
    /// The result is 2.4 divided by the scaled density, e.g. 0.8 at density 3; it stays 1 when
    /// display metrics are unavailable.
    /// </summary>
    public static float GetFontScaleFactor()
    {
      float fontscale = 1;
      Android.Util.DisplayMetrics displayMetrics = Android.App.Application.Context.Resources.DisplayMetrics;
      if (displayMetrics != null)
      {
        float screendensity = displayMetrics.ScaledDensity; // >1 = HighRes, <1=LowRes
        fontscale = 2.4f / screendensity;
      }

      return fontscale;
    }



    public static double CurrentOsVersionNumber()
    {
      return (int)Android.OS.Build.VERSION.SdkInt;
    }

    public static double GetMaxOsVersionSupported()
    {
      return MaxOsVersionSupported;
    }

    /// <summary>
    /// Any level above MaxOsVersionSupported logs an error and terminates the program through the
    /// global engine.
    /// </summary>
    static void CheckOsVersion()
    {
      if (CurrentOsVersionNumber() > GetMaxOsVersionSupported())
      {
        TLog.Error("Device OS not supported. Please Update Matrix NEO!");
        OsIndependentGuiLib.OsIndependentMainEngine.GlobEngine.TerminateProgramNow();
      }
    }

    /// <summary>
    /// True from API level 26 upward.
    /// </summary>
    public static bool DoStartKasseBackgrounded()
    {
      bool res;
      if (TConvertClass.FloatToInt((float)CurrentOsVersionNumber()) >= 26) res = true;
      else res = false;
      return res;
    }

    /// <summary>
    /// The checks run in ascending order and each match overwrites the previous name, so the
    /// highest threshold reached wins. E.g. level 33 ends at the Android 13 entry, any level from
    /// 36 gets a generic name containing the number, and a level below 1 leaves the name empty. The
    /// level number is prefixed in every case.
    /// </summary>
    public static string GetOsIdentifierString()
    {
      string res = "";
      double os = CurrentOsVersionNumber();
      int osint = TConvertClass.FloatToInt((float)os);
      if (os >= 1) res = "Base";
      if (os >= 2) res = "Base 1.1";
      if (os >= 3) res = "CupCake";
      if (os >= 4) res = "Donut";
      if (os >= 5) res = "Eclaire";
      if (os >= 8) res = "Froyo";
      if (os >= 9) res = "Gingerbread";
      if (os >= 11) res = "Honeycomb";
      if (os >= 14) res = "Ice Cream Sandwhich";
      if (os >= 16) res = "Jelly Bean";
      if (os >= 19) res = "KitCat";
      if (os >= 21) res = "Lollipop";
      if (os >= 23) res = "MarshMallow";
      if (os >= 24) res = "Nougat";
      if (os >= 26) res = "Oreo";
      if (os >= 28) res = "Pie";
      if (os >= 29) res = "|Android 10|Quince Tart";
      if (os >= 30) res = "|Android 11|Red Velvet Cake";
      if (os >= 31) res = "|Android 12|Snow Cone";
      if (os >= 32) res = "|Android 12L|Snow Cone";
      if (os >= 33) res = "|Android 13|Tiramisu";
      if (os >= 34) res = "|Android 14|Upside Down Cake";
      if (os >= 35) res = "|Android 15|Vanilla Ice Cream";
      if (os >= 36) res = String.Format("Andr.Lvl.{0}", osint);
      res = "OS: " + TConvertClass.IntToString(osint) + " " + res;
      return res;
    }

    public static string Version
    {
      get
      {
        CheckOsVersion();
        return GetOsIdentifierString();
      }
    }

    public static PossiblePlatform CalcHardwarePlatForm()
    {
      return PossiblePlatform.AndroidDevice;
    }

  }
}
