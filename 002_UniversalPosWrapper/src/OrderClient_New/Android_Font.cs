/*
 * Resolves a typeface for a font name and type, loading it lazily on first access and caching it.
 * Changing FontType or FixedFontName clears the cache, so the next read loads the typeface again.
 */
using Android.Content;
using Android.Graphics;
using System;
using TCoreLib;

namespace OrderClient_New
{
  public class Android_Font
  {
    OsIndependentGuiLib.TFont.PossibleFonts m_FontType;
    public OsIndependentGuiLib.TFont.PossibleFonts FontType
    {
      get { return m_FontType; }
      set { m_FontType = value; m_Typeface = null; }
    }

    string m_FixedFontName = "";
    public string FixedFontName
    {
      get { return m_FixedFontName; }
      set { m_FixedFontName = value; m_Typeface = null; }
    }

    Android.Graphics.Typeface m_Typeface;
    public Android.Graphics.Typeface Typeface
    {
      get
      {
        if (m_Typeface == null)
        {
          m_Typeface = Android_Font.GetFont(this.FixedFontName, this.FontType);

        }
        return m_Typeface;
      }
    }

    /// <summary>
    /// An empty name goes straight to the fallback. Otherwise the file is loaded from the app
    /// assets under the fonts folder with a .ttf suffix. The whole path is lowercased, so asset
    /// files must be named in lower case. A failed load is logged and also falls back.
    /// </summary>
    static Typeface GetFont(string FontName, OsIndependentGuiLib.TFont.PossibleFonts FallBackFontIfNotExist)
    {
      Typeface result = null;
      if (FontName == "")
      {
        result = GetFont(FallBackFontIfNotExist);
      }
      else
      {
        string name = TFile.CombinePaths("fonts", FontName + ".ttf").ToLower();
        try
        {
          result = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, name);
        }
        catch (System.Exception)
        {
          TLog.Error("Could not load Fonmt: " + FontName + ".ttf. Font is not installed in this Android version.");
        }
        if (result == null) result = GetFont(FallBackFontIfNotExist);
      }
      return result;
    }

    static Typeface GetFont(OsIndependentGuiLib.TFont.PossibleFonts val)
    {
      // Only NonProportional maps to the monospace typeface; every other value gives the default
      // one.
      if (val == OsIndependentGuiLib.TFont.PossibleFonts.NonProportional) return Android.Graphics.Typeface.Monospace;
      else return Android.Graphics.Typeface.Default;
    }
  }
}
