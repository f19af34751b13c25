/*
 * Stores XML answers as text files in the application's cache directory, one file per identifier.
 * A path is built from a database name, the application name and the cache file type, followed by
 * "_" and the identifier. The generic instance methods use an item's ParentNoteTag as that
 * identifier. Loading reports success as a bool, saving replaces any existing file, and
 * ClearAllCacheFiles deletes the files that match the database name prefix.
 */
using System;
using System.Xml;
using TCoreLib;
using UniversalPosReloaded;

namespace UniversalPosWrapper
{
  public class SqlLiteDatabaseClass
  {
    //################## Caching
    private string m_AppName = "";
    /// <summary>
    /// Initialized from the static DbDefaultName when the instance is created, so a later change to
    /// DbDefaultName affects only new instances.
    /// </summary>
    private string m_DBName = DbDefaultName;

    public static string DbDefaultName = "cachedb";

    public SqlLiteDatabaseClass(string appname)
    {
      m_AppName = appname;
    }

    public SqlLiteDatabaseClass(string appname, string dbname)
    {
      m_AppName = appname;
      m_DBName = dbname;
    }

    private string AppName
    {
      get 
      {
        return m_AppName;
      }
    }

    private string DBName
    {
      get 
      { 
        return TLog.BuildFileName(m_DBName,AppName,TFile.PossibleFileType.Cache);
      }
    }

    /// <summary>
    /// Returns false for an empty identifier, a missing file or any exception while reading or
    /// parsing. OldAnswer gets a new document as soon as the file exists, so if parsing then fails
    /// it is left empty and the method returns false.
    /// </summary>
    public static bool LoadCacheTelegramm(string Identifier, ref XmlDocument OldAnswer, string dbname, string appname)
    {
      bool Erg=false;
      try
      {
        if (Identifier != "")
        {

          string DbPath = TLog.BuildFileName(dbname, appname, TFile.PossibleFileType.Cache) + "_" + Identifier;
          if (TFile.Exists(DbPath))
          {
            string OldAnswerString;
            TFile.ReadAllText(DbPath, out OldAnswerString);
            OldAnswer = new XmlDocument();
            OldAnswer.LoadXml(OldAnswerString);
            Erg = true;
          }
        }
      }
      catch (Exception)
      {
      }
      return Erg;
    }

    public bool LoadStammdatumTelegramm<Typ>(Typ ExampleItem, ref XmlDocument OldAnswer) where Typ : StammdatumBaseClass, IComparable, new()
    {
      return LoadCacheTelegramm(ExampleItem.StringConstansts.ParentNoteTag, ref OldAnswer,m_DBName,AppName);
    }

    /// <summary>
    /// An existing file is deleted first, and exceptions are not caught here as they are in
    /// loading. The result comes from TFile.WriteAllText, and an empty identifier returns false
    /// without writing.
    /// </summary>
    public static bool SaveCacheTelegramm(string Identifier, XmlDocument OldAnswer, string dbname, string appname)
    {
      bool Erg = false;
      if (Identifier != "")
      {
        string DbPath = TLog.BuildFileName(dbname, appname, TFile.PossibleFileType.Cache) + "_" + Identifier;
        if (TFile.Exists(DbPath))
        {
          TFile.Delete(DbPath);
        }
        Erg=TFile.WriteAllText(DbPath, OldAnswer.OuterXml);
      }
      return Erg;
    }

    public bool SaveStammdatumTelegramm<Typ>(Typ ExampleItem, XmlDocument OldAnswer) where Typ:StammdatumBaseClass, IComparable, new()
    {
      return SaveCacheTelegramm(ExampleItem.StringConstansts.ParentNoteTag, OldAnswer, m_DBName, AppName);
    }



    public void ClearAllCacheFiles()
    {
      // With the default name the pattern is "cachedb_*", and the search covers only the cache
      // root directory of this application.
      string pattern = m_DBName + "_*";
      String[] files=System.IO.Directory.GetFiles(TFile.ApplicationRootDirectory(AppName, TFile.PossibleFileType.Cache),pattern);
      foreach (string s in files)
      {
        TFile.Delete(s);
      }
    }
    //#####################
    
  }
}
