/*
 * Writes timestamped log lines to the console and to a daily text file, and passes each entry on
 * to subscribers through the LogReporter events. Info, Error and ErrorException run under lockObj
 * and pass three checks before writing: a recursion depth guard, the LogsDisabled switch, and an
 * hourly rate limit kept per application and module name. ActualLogName picks the daily file name
 * and closes all cached writers when the day changes. BuildFileName adds the async-local module
 * name and the log directory, and LogWriter caches one StreamWriter per path and rotates it once
 * it grows past MaxLogFileSize. DeleteAncientLogs and DeleteAllLogs close every writer and remove
 * matching files while logging is switched off.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NLog;
using NLog.Targets;

namespace TCoreLib
{
public class TLog
  {
  /// <summary>
  /// Shared monitor for the public logging methods and the module-name accessors; because a monitor
  /// is reentrant, a nested log call on the same thread doesn't block.
  /// </summary>
  public static object lockObj = new Object();
  /// <summary>
  /// When true, Info, Error and ErrorException write nothing, and every CallDo method skips its
  /// event; Debug still writes to the console and the file.
  /// </summary>
  public static bool LogsDisabled { get { return m_LogsDisabled; } set { m_LogsDisabled = value; } }
  private static bool m_LogsDisabled = false;
  /// <summary>
  /// Lets callers subscribe to log output; each CallDo method raises its event only while logging
  /// is enabled and a handler is attached.
  /// </summary>
  public class LogReporterClass
    {
    public delegate void DoErrorEventHandler(string ErrorText);
    public event DoErrorEventHandler DoError;
    public delegate void DoInfoEventHandler(string InfoText);
    public event DoInfoEventHandler DoInfo;
    public delegate void DoExceptionEventHandler(string ErrorText, Exception ex);
    public event DoExceptionEventHandler DoException;

    public void CallDoError(string ErrorText)
      { if (!LogsDisabled)
         if (DoError != null) DoError(ErrorText);
      }

    public void CallDoInfo(string InfoText)
      {
      if (!LogsDisabled)
      if (DoInfo != null) DoInfo(InfoText);
      }

    public void CallDoException(string ExceptionText, Exception ex)
      {
      if (!LogsDisabled)
      if (DoException != null) DoException(ExceptionText, ex);
      }
    }

  private static LogReporterClass m_LogReporter=null;
  /// <summary>
  /// Created on first access and reused after that, so handlers attached through it stay attached
  /// for the process.
  /// </summary>
  public static LogReporterClass LogReporter
    {
    get
      {
      if (m_LogReporter == null)m_LogReporter = new LogReporterClass();
      return m_LogReporter;
      }
    }

  /// <summary>
  /// Keyed by full file path; a writer stays open here until CloseAllLogs or a size rotation closes
  /// it.
  /// </summary>
  private static Dictionary<string, StreamWriter> m_LogWriterDict = null;
  private static Dictionary<string, StreamWriter> LogWriterDict
    {
    get { if (m_LogWriterDict == null) m_LogWriterDict = new Dictionary<string, StreamWriter>(); return m_LogWriterDict; }
    }
  /// <summary>
  /// Holds the last daily name so ActualLogName can see a change of day.
  /// </summary>
  private static string LastDateString = "";

  /// <summary>
  /// File pattern used by both delete methods; it matches the names ActualLogName builds, including
  /// module-suffixed ones.
  /// </summary>
  public static string LogFileMask = "log_*.txt";
  
  /// <summary>
  /// The returned writer is the cached one for that path, so it stays owned by the dictionary and
  /// is closed by CloseAllLogs or on the next day change.
  /// </summary>
  public static TextWriter GetTextStream(string SollFileName )
    {
    lock (lockObj)
      {
      return LogWriter(SollFileName, ApplicationName);
      }
    
    }
  
  /// <summary>
  /// Size is checked only on a cache hit. Example: with MaxLogFileSize 1000000 and a file at
  /// 1000100 bytes, the writer is closed, the file is moved to its ".old" name, and a fresh append
  /// writer replaces the dictionary entry.
  /// </summary>
  private static StreamWriter LogWriter(string SollFileName, string AppName)
    {
    string Filename = BuildFileName(SollFileName, AppName, TFile.PossibleFileType.Logs);
    if (!LogWriterDict.ContainsKey(Filename))
      LogWriterDict.Add(Filename, new StreamWriter(Filename, true));
    else
      {
      if ((MaxLogFileSize > 0) && (TFile.FileSize(Filename) > MaxLogFileSize))
        {
        LogWriterDict[Filename].Close();
        string OldFileName = BuildOldFileName(Filename);
        TFile.Move(Filename, OldFileName);
        LogWriterDict[Filename] = new StreamWriter(Filename, true);
        }
      }
    return LogWriterDict[Filename];
    }
  

  /// <summary>
  /// The first call on a new day, and the very first call, find a name different from
  /// LastDateString and close every cached writer, so LogWriter opens the new day's file.
  /// </summary>
  private static string ActualLogName()
    {
    string Result= "log_" + DateTime.Now.ToString("yyyy_MM_dd") + ".txt";  
    if (Result != LastDateString)
      {
      CloseAllLogs();
      LastDateString=Result;
      }
    
    return Result;
    }

  private static int CalcLogAgeInDays(string logfilename)
    {
    int Result = 0;
    // Takes the text after "log_" and splits it on underscores into year, month and day.
    string strTag= TConvertClass.VorKomma(TConvertClass.NachKomma(logfilename, "log_"));
    int jahr = TConvertClass.VorKommaValue(strTag, "_");
    string strrest = TConvertClass.NachKomma(strTag, "_");
    int monat = TConvertClass.VorKommaValue(strrest, "_");
    int tag = TConvertClass.StringToInt(TConvertClass.NachKomma(strrest, "_"));
    try
    {
    DateTime zieldatum = new DateTime(jahr, monat, tag);
		Result = TConvertClass.FloatToInt((float)(DateTime.Now - zieldatum).TotalDays);
		// The absolute value makes a future-dated name count by its distance from today.
		if (Result < 0)
		    Result = -Result;
    }
    catch (Exception x)
    {
    string msg = x.Message;
    // An unparseable date counts as 99999 days old, so DeleteAncientLogs removes such a file
    // whenever LogTimeDays is below that.
    Result = 99999;
    }
    return Result;
    
    }


  /// <summary>
  /// Logging is switched off during the sweep so that log calls made meanwhile don't reopen files;
  /// a file that can't be deleted is skipped without notice.
  /// </summary>
  public static void DeleteAncientLogs(string AppName)
    {
    bool oldLogsDisabled = LogsDisabled;
    LogsDisabled = true;

    CloseAllLogs();
    foreach (string Dat in Directory.GetFiles(TFile.ApplicationRootDirectory(AppName, TFile.PossibleFileType.Logs), LogFileMask))
      {
      // Strictly greater: with LogTimeDays 30, a file exactly 30 days old is kept.
      if (CalcLogAgeInDays(Dat) > LogTimeDays)
        {
        try
          {
          File.Delete(Dat);
          }
        catch (Exception)
          {
          }
        }
      }
    LogsDisabled = oldLogsDisabled;
    }

  /// <summary>
  /// The next write reopens files in append mode, so nothing already written is lost.
  /// </summary>
  public static void CloseAllLogs()
    {
    foreach(KeyValuePair<string,StreamWriter> a in LogWriterDict)
      {
      a.Value.Close();
      }
    LogWriterDict.Clear();
  
    }

  
  /// <summary>
  /// Same switch-off, close and sweep as DeleteAncientLogs, but without any age test.
  /// </summary>
  public static void DeleteAllLogs(string AppName)
    {
    bool oldLogsDisabled = LogsDisabled;
    LogsDisabled = true;
    CloseAllLogs();
    foreach (string Dat in Directory.GetFiles(TFile.ApplicationRootDirectory(AppName, TFile.PossibleFileType.Logs), LogFileMask))
      {

      try
        {
        File.Delete(Dat);
        }
      catch (Exception)
        {
        }
      }

    LogsDisabled = oldLogsDisabled;
    
    }


  /// <summary>
  /// Example: "dir/log_x.txt" becomes "dir/log_x.old"; other names get ".old" appended.
  /// </summary>
  public static string BuildOldFileName(string OrgFileName)
    {
    string Result;
    if (OrgFileName.EndsWith(".txt"))
      Result = OrgFileName.Substring(0, OrgFileName.Length - 4) + ".old";
    else Result = OrgFileName + ".old";
    return Result;
    }
  
  /// <summary>
  /// The value flows with the async execution context, so each thread or async flow can log to its
  /// own module-suffixed file.
  /// </summary>
  private static System.Threading.AsyncLocal<string> LogNameProThread = new System.Threading.AsyncLocal<string>();

  public static void SetCurrentLogFileModuleName(string logname)
    {
    lock (lockObj)
      {
      try
      {
      LogNameProThread.Value = logname;
      }
      catch (Exception) { }
      }
    }

  public static string GetCurrrentLogFileModuleName()
    {
    string Result = "";
    lock (lockObj)
      {
      try
      {
      object res = LogNameProThread.Value;
      if (res != null)
      {
      Result = (string)res;
      }
      }
      catch (Exception)
      {
      Result = "";
      }
      }
    return Result;
    }



    /// <summary>
    /// Example: with module "Pay", "log_X.txt" becomes "log_X_Pay.txt" and "data.csv" becomes
    /// "Pay_data.csv"; with no module the name is kept. The ".txt" test ignores case.
    /// </summary>
    public static string BuildFileName(string SollFileName, string AppName, TFile.PossibleFileType FileType)
    {
    string Result = SollFileName;
        string ModuleName =GetCurrrentLogFileModuleName();

        if (ModuleName != "")
          {
          if (SollFileName.ToLower().EndsWith(".txt"))
            Result = SollFileName.Substring(0, SollFileName.Length - 4) + "_" + ModuleName + ".txt";
          else
            Result = ModuleName + "_" + SollFileName;

          }
 

    return Path.Combine(TFile.ApplicationRootDirectory(AppName, FileType), Result);
    }



  /// <summary>
  /// Produces "dd_MM_yyyy HH_mm_ss_ffffff;type;text", with the fields split by semicolons.
  /// </summary>
  private static string BuildMessage(string typ, string text)
    {
    return DateTime.Now.ToString("dd_MM_yyyy HH_mm_ss_ffffff") + ";" + typ + ";" + text;

    }

  private static string m_InitApplicationName= "OrderClient";
  public static string ApplicationName
    {
    set { m_InitApplicationName = value; }
    get { return m_InitApplicationName; }
    }
    



  /// <summary>
  /// Each line is flushed at once so it reaches the file right away; any write error is swallowed
  /// so logging never throws to the caller.
  /// </summary>
  private static void WriteLog(string Message)
    {

    try
      {
      Console.WriteLine(Message);
      
      LogWriter(ActualLogName(), ApplicationName).WriteLine(Message);
      LogWriter(ActualLogName(), ApplicationName).Flush();

      }
    catch(Exception) {}

    }


  
  /// <summary>
  /// Zero or a negative value turns size rotation off.
  /// </summary>
  private static long m_MaxLogFileSize = -1;
  public static long MaxLogFileSize { set { m_MaxLogFileSize = value; } get { return m_MaxLogFileSize; } }


  public static bool m_IgnoreLogLineLength = false;
  public static bool IgnoreLogLineLength { set { m_IgnoreLogLineLength = value; } get { return m_IgnoreLogLineLength; } }

  /// <summary>
  /// Cuts Info text only while this is positive and IgnoreLogLineLength is false.
  /// </summary>
  public static int m_MaxInfoLogMessageLength = 300;
  public static int MaxInfoLogMessageLength { set { m_MaxInfoLogMessageLength = value; } get { return m_MaxInfoLogMessageLength; } }


  /// <summary>
  /// The limit applies to each application-and-module key within one hourly window.
  /// </summary>
  public static int m_LogsPerHour = 20000;
  public static int LogsPerHour { set { m_LogsPerHour = value; } get { return m_LogsPerHour; } }


  private class LogSpamInfoClass
    {


    /// <summary>
    /// Starts far in the past so that the first CheckLogSpam call for a key opens a window.
    /// </summary>
    public DateTime LogTimeStartHour = new DateTime(2000, 1, 1);
    public int LogsinCurrentHour;
    public int LogsSuppressedInCurrrentHour;

    }

  private static Dictionary<string, LogSpamInfoClass> LogSpamDict = new Dictionary<string, LogSpamInfoClass>();

  /// <summary>
  /// returns LogSpamInfo for current LogModulName 
  /// and adds it to LogSpamDict if not exists
  /// </summary>
  /// <returns></returns>
  private static LogSpamInfoClass GetLogSpamInfo()
    {
    LogSpamInfoClass Result;
    // Module name is part of the key, so each module has its own hourly budget.
    string SpamName = ApplicationName + "_" + GetCurrrentLogFileModuleName();
    if (!LogSpamDict.ContainsKey(SpamName))
      {
      LogSpamDict.Add(SpamName, new LogSpamInfoClass());
      }
    Result = LogSpamDict[SpamName];
    return Result;
    }



  /// <summary>
  /// Aligns the window to the top of the current hour. The nested Info call for the summary passes
  /// CheckLogSpam because the count was set to -1 and goes back to 0; the count is then reset to 0
  /// anyway.
  /// </summary>
  public static void ResetLogTimeHour()
    {
    DateTime Now = DateTime.Now;
    LogSpamInfoClass LogSpamInfo=GetLogSpamInfo();
    LogSpamInfo.LogTimeStartHour = new DateTime(Now.Year, Now.Month, Now.Day, Now.Hour, 0, 0);
    if (LogSpamInfo.LogsSuppressedInCurrrentHour > 0)
      {
      int Anz = LogSpamInfo.LogsSuppressedInCurrrentHour;
      LogSpamInfo.LogsinCurrentHour = -1;
      LogSpamInfo.LogsSuppressedInCurrrentHour = 0;
      Info("LogSpam detected. Skipped " + Anz.ToString() + " LogEntries ...");
      }

    LogSpamInfo.LogsinCurrentHour = 0;

    }





    /// <summary>
    /// Returns true when the entry may be written. Windows start at the top of an hour and reset
    /// once more than 60 minutes have passed. Example: with LogsPerHour 20000, call 20001 in a
    /// window returns false and adds one to the suppressed count.
    /// </summary>
    public static bool CheckLogSpam()
    {
    bool Result = false;
    LogSpamInfoClass LogSpamInfo = GetLogSpamInfo();

    if ((DateTime.Now - LogSpamInfo.LogTimeStartHour).TotalMinutes > 60)
        ResetLogTimeHour();

      LogSpamInfo.LogsinCurrentHour++;
      if (LogSpamInfo.LogsinCurrentHour > LogsPerHour)
    {
      LogSpamInfo.LogsSuppressedInCurrrentHour++;
      Result = false; // skip !!!
      }
    else
      Result = true;
      
    return Result;
    }


  public static int m_LogTimeDays = 30;
  public static int LogTimeDays
    {
    set { m_LogTimeDays = value; }
    get { return m_LogTimeDays; }
    } 



  /// <summary>
  /// Tracks nesting depth: a handler or the spam summary can log again on the same thread. Past
  /// five levels a call writes nothing, but every call still decrements on exit.
  /// </summary>
  private static int RecursiveCallCount = 0;

  private static bool CheckLogCallIsNotRecursive()
    {
    RecursiveCallCount++;
    if (RecursiveCallCount > 5)
      {
      return false;
      }

    return true;
    }

  private static void EndLogCallIsRecursive()
    {
    RecursiveCallCount--;
    }

  /// <summary>
  /// Writes "modulName - text".
  /// </summary>
  public static void Info(String modulName, string text)
    {
    TLog.Info(modulName + " - " + text);
    }

  public static void Error(string modulName, string text)
    {
    TLog.Error(modulName + " - " + text);
    }

  public static void ErrorException(String modulName, string text, Exception ex)
    {
    TLog.ErrorException(modulName + " - " + text, ex);
    }

  /// <summary>
  /// Example: with a limit of 300, a 450-char text keeps its first 300 chars plus a note naming the
  /// limit; text containing "requestexternaldevicedata" in any case is never cut. Newlines become
  /// '|' so one entry stays on one line, and subscribers receive the changed text.
  /// </summary>
  public static void Info(string text)
    {
    lock (lockObj)
      {
      if (CheckLogCallIsNotRecursive())
        {
        if (LogsDisabled == false) // do nothing if disabled
          {
          if (CheckLogSpam())
            {
            if (MaxInfoLogMessageLength > 0)
             if (!IgnoreLogLineLength)
              if(!text.ToLower().Contains("requestexternaldevicedata"))
              if (text.Length > MaxInfoLogMessageLength)
                text = text.Substring(0, MaxInfoLogMessageLength) + "... Text cutted after " + TConvertClass.IntToString(MaxInfoLogMessageLength) + " chars";
            text = text.Replace('\n', '|');
            WriteLog(BuildMessage("Info", text));
            LogReporter.CallDoInfo(text);
            }
          }
        }
      EndLogCallIsRecursive();
      }
    } 

  /// <summary>
  /// Unlike Info, error text is neither cut nor changed at newlines.
  /// </summary>
  public static void Error(string text)
    {
    lock (lockObj)
      {
      if (CheckLogCallIsNotRecursive())
        {
        if (LogsDisabled == false) // do nothing if disabled
          {
          if (CheckLogSpam())
            {
            WriteLog(BuildMessage("Error", text));
            LogReporter.CallDoError(text);
            }
          }
        }
      EndLogCallIsRecursive();
      }
    }


  public static void ErrorException(string text, Exception ex)
    {
    lock (lockObj)
      {
      if (CheckLogCallIsNotRecursive())
        {
        if (LogsDisabled == false) // do nothing if disabled
          {
          if (CheckLogSpam())
            {
            // Text, exception message and stack trace are joined into one entry; subscribers get
            // the original text and the exception object.
            WriteLog(BuildMessage("Exception", text + "Exception-Message:" + ex.Message + " Stacktrace:" + ex.StackTrace));
            LogReporter.CallDoException(text, ex);
            }
          }
        }
      EndLogCallIsRecursive();
      }
    }


  /// <summary>
  /// Skips the recursion, LogsDisabled and spam checks for writing, and raises the error event,
  /// which still honours LogsDisabled.
  /// </summary>
  public static void Debug(string text)
    {
    lock (lockObj)
      {
      WriteLog(BuildMessage("Debug", text));
      LogReporter.CallDoError(text);
      }

    }

  public static void Debug(string text, Exception ex)
    {
    lock (lockObj)
      {
      // The file gets ex.ToString(), but subscribers receive only text.
      string dbgstr = text + "\n" + ex.ToString();
      WriteLog(BuildMessage("Debug", dbgstr));
      LogReporter.CallDoError(text);
      }

    }


  }

}
