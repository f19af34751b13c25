/*
 * Static helpers that wrap System.IO file and directory calls, catch exceptions, log them through
 * TLog and return a bool, an empty string, an empty list or -1 instead of throwing. ReadAllText
 * with a timeout and WriteAllData retry a failing read or write until a time limit passes.
 * CheckDir builds a directory path one level at a time through delegates for the existence test
 * and the creation step. CreateBackupFile copies a file into a "backup" subfolder under a
 * time-stamped name. CleanupBackupFolder deletes old files there, at most once every 12 hours per
 * folder, using a process-wide static dictionary of last run times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;


namespace TCoreLib
{
    public class TFile
    {

        /// <summary>
        /// These three separator constants are used only by CheckDir, to turn forward slashes into
        /// backslashes and to split a path into its levels.
        /// </summary>
        private static char BackSlashChar = '\\';

        private static string BackSlash = "\\";

        private static string Slash = "/";


        /// <summary>
        /// The file is moved only when orgFileName ends with oldExtension (a case-sensitive
        /// comparison); otherwise the original name is returned and nothing happens on disk. The
        /// extensions are cut and appended as plain text, so "data.tmp" with ".tmp" and ".xml"
        /// gives "data.xml". Exceptions from File.Move are logged, not rethrown.
        /// </summary>
        public static string RenameFileExtension(string orgFileName, string oldExtension, string newExtension)
        {
            string Result = orgFileName;
            try
            {
                if (orgFileName.EndsWith(oldExtension))
                {
                    Result=orgFileName.Substring(0, orgFileName.Length - oldExtension.Length) + newExtension;
                    File.Move(orgFileName, Result);
                }
            }
            catch (Exception e)
            {
                TLog.ErrorException("RenameFileExtension orgFileName:" + orgFileName + " OldExtension:" + oldExtension + " NewExtension:" + newExtension, e);
            }
            return Result;
        }



        /// <summary>
        /// Joins with forward slashes whatever separators Path uses. Example: "C:\data\" and
        /// "x.ini" become "C:/data/" after trimming and replacing separators, then "C:/data" after
        /// the one trailing slash is dropped, giving "C:/data/x.ini".
        /// </summary>
        public static string BuildCompleteFileName(string Path, string Filename)
        {
            // An empty Path returns Filename unchanged, with no separator added.
            if (Path.Length == 0)
                return Filename;
            Path = Path.Trim().Replace("\n", "");
            Path = Path.Replace("\\", "/");
            if (Path.EndsWith("/"))
            {
                Path=Path.Substring(0, Path.Length - 1);
            }
            return Path + "/" + Filename;
        }

        /// <summary>
        /// Returns false when the path is neither a file nor a directory, or when reading the time
        /// throws. The exception is logged.
        /// </summary>
        public static bool GetLastWriteTime(string FileName, out DateTime TimeStamp)
        {
            bool Result = false;
            // This fixed fallback date makes an unreadable file look very old. CleanupBackupFolder
            // therefore treats such a file as past its age limit.
            TimeStamp = new DateTime(2000, 1, 1);
            if (Exists(FileName))
            {
                try
                {
                    TimeStamp = File.GetLastWriteTime(FileName);
                    Result = true;
                }
                catch (Exception e)
                {
                    TLog.ErrorException("Exception in GetLastWriteTime File" + FileName, e);
                }
            }
            return Result;
        }


        /// <summary>
        /// Both parts are trimmed before Path.Combine. As with Path.Combine itself, a rooted Path2
        /// replaces Path1 entirely.
        /// </summary>
        public static string CombinePaths(string Path1, string Path2)
        {
            Path1 = Path1.Trim();
            Path2 = Path2.Trim();
            return System.IO.Path.Combine(Path1, Path2);
        }

        /// <summary>
        /// On an exception from GetFileName the error is logged and "" is returned, so callers
        /// never receive null from this path.
        /// </summary>
        public static string FileNameWithoutDirectory(string FileName)
        {
            try
            {
                return System.IO.Path.GetFileName(FileName);
            }
            catch(Exception e)
            {
                TLog.ErrorException("TCoreLib.FileNameWithoutDirectory FileName :>" + FileName, e);
                return "";
            }
        }

        /// <summary>
        /// A missing leading dot is added, so "report.txt" with "bak" gives "report.bak". Any
        /// exception is swallowed silently and the original fileName is returned.
        /// </summary>
        public static string ChangeExtension(string fileName, string newExtension)
        {
            string result = fileName;
            try
            {
                if(!newExtension.StartsWith("."))
                {
                    newExtension = "." + newExtension;
                }
                result = System.IO.Path.ChangeExtension(fileName, newExtension);
            }
            catch (Exception) { }
            return result;
        }
        /// <summary>
        /// Returns the extension without its dot: "a.tar.gz" gives "gz" and "README" gives "".
        /// Exceptions are swallowed and yield "".
        /// </summary>
        public static string GetExtension(string fileName)
        {
            string result = "";
            try
            {
                result = System.IO.Path.GetExtension(fileName);
                if(result.StartsWith("."))
                {
                    result = result.Substring(1);
                }
            }
            catch (Exception) { }
            return result;
        }


        /// <summary>
        /// Gives the directory part via GetDirectoryName, or "" after logging an exception. Delete
        /// and CreateBackupFile rely on it to split a full name.
        /// </summary>
        public static string DirectoryWithoutPath(string FileName)
        {
            try
            {
                return System.IO.Path.GetDirectoryName(FileName);
            }
            catch (Exception e)
            {
                TLog.ErrorException("TCoreLib.DirectoryWithoutPath FileName :>" + FileName, e);
                return "";
            }
        }

        public static string FileNameWithoutExtension(string Filename)
        {
            try
            {
                return System.IO.Path.GetFileNameWithoutExtension(Filename);
            }
            catch (Exception e)
            {
                TLog.ErrorException("TCoreLib.FileNameWithoutExtension FileName :>" + Filename, e);
                return "";
            }
        }

        /// <summary>
        /// Values accepted by ApplicationRootDirectory for its FileType parameter.
        /// </summary>
        public enum PossibleFileType
        {
            Logs,Cache,Settings,Root,
            OldPlace

        }

        public static List<string> DirectoryContent(string DirectoryName, string FileMask)
        {
            try
            {
                FileMask = System.IO.Path.GetFileName(FileMask);
                return (System.IO.Directory.GetFiles(DirectoryName, FileMask)).ToList();
            }
            catch (Exception e)
            {
                TLog.ErrorException("TCoreLib.DirectoryContent DirectoryName:>" + DirectoryName + "< FileMask:>" + FileMask + "<", e);
                return new List<string>();
            }
        }

        /// <summary>
        /// Retries immediately, without pausing, until a read succeeds or TimeOutMilliSeconds has
        /// passed since the first try. The time check comes after a failed attempt, so even a
        /// timeout of 0 makes one attempt. A missing file fails every attempt, so the loop keeps
        /// trying for the whole timeout.
        /// </summary>
        public static bool ReadAllText(string FileName, out string Content, int TimeOutMilliSeconds, Encoding enc)
        {
            DateTime startTime = DateTime.Now;
            Content = "";
            bool result = false;
            while (!result)
            {
                result = ReadAllText(FileName, out  Content, enc);
                if (!result)
                {
                    if ((DateTime.Now - startTime).TotalMilliseconds > TimeOutMilliSeconds)
                    {
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Unlike the overload taking an Encoding, a missing file returns false at once without
        /// trying. Between failed attempts the thread sleeps 100 ms. Reads use Encoding.Default
        /// through the two-argument overload.
        /// </summary>
        public static bool ReadAllText(string FileName, out string Content, int TimeOutMilliSeconds)
        {
            DateTime startTime = DateTime.Now;
            Content = "";
            bool result = false;
            if (File.Exists(FileName))
            {
                while (!result)
                {
                    result = ReadAllText(FileName, out  Content);
                    if (!result)
                    {
                        if ((DateTime.Now - startTime).TotalMilliseconds > TimeOutMilliSeconds)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Base reader used by the other ReadAllText overloads. It returns false with Content set
        /// to "" both for a missing file and for a read error; only the error is logged.
        /// </summary>
        public static bool ReadAllText(string FileName, out string Content, Encoding enc)
        {
            bool result = false;
            Content = "";
            try
            {
                if (File.Exists(FileName))
                {
                    Content = File.ReadAllText(FileName, enc);
                    result = true;
                }

            }
            catch (Exception e)
            {
                TLog.ErrorException("TCoreLib.ReadAllText.Exception Filename:>" + FileName + "<", e);
            }
            return result;
        }
        /// <summary>
        /// Reads with Encoding.Default, the platform's default encoding, not a fixed one such as
        /// UTF-8.
        /// </summary>
        public static bool ReadAllText(string FileName, out string Content)
        {
            return ReadAllText(FileName, out  Content, System.Text.Encoding.Default);
        }
        /// <summary>
        /// Content starts as an empty array, so callers get a non-null array even when the file is
        /// missing or the read fails.
        /// </summary>
        public static bool ReadAllBinary(string FileName, out byte[] Content)
        {
            bool result = false;
            Content = new List<byte>().ToArray();
            try
            {
                if (File.Exists(FileName))
                {
                    Content = File.ReadAllBytes(FileName);
                    result = true;
                }

            }
            catch (Exception e)
            {
                TLog.ErrorException("TCoreLib.RealAllBinary.Exception Filename:>" + FileName + "<", e);
            }

            return result;
        }

        /// <summary>
        /// Its signature matches Func&lt;object, string, bool&gt;, so CheckDir(string) can pass it
        /// as the existence test. The instance argument plays no part.
        /// </summary>
        private static bool Exists(object instance, string FileName)
        {
            return Exists(FileName);
        }
        /// <summary>
        /// True for an existing file or an existing directory; several callers use this one test
        /// for both.
        /// </summary>
        public static bool Exists(string FileName)
        {
            return File.Exists(FileName) || Directory.Exists(FileName);
        }

        /// <summary>
        /// Goes through WriteAllData in binary mode with a 1000 ms retry window. The text and
        /// encoding arguments play no part there.
        /// </summary>
        public static bool WriteAllBinary(string FileName, byte[] content)
        {
            return WriteAllData(FileName, "", System.Text.Encoding.UTF8, 1000, true, content);
        }

        public static bool WriteAllData(string FileName, string content, Encoding Enc, int milliSecondsTimeout, bool binary, byte[] binarycontent)
        {
            return WriteAllData(FileName, content, Enc, milliSecondsTimeout, binary, binarycontent, true);
        }
        /// <summary>
        /// Writes either binarycontent or content in Enc, depending on binary. File.WriteAllBytes
        /// and File.WriteAllText replace an existing file. If a write throws and
        /// milliSecondsTimeout is positive and not yet used up, it sleeps 100 ms and tries again.
        /// With 1000 ms and writes that fail at once, that is roughly ten pauses before giving up.
        /// A timeout of 0 or less means a single attempt.
        /// </summary>
        public static bool WriteAllData(string FileName, string content, Encoding Enc, int milliSecondsTimeout, bool binary, byte[] binarycontent, bool reportErrors)
        {
            bool Result = false;
            bool Retry = false;
            System.DateTime StartTime = System.DateTime.Now;
            int Count = 0;

            do
            {
                try
                {
                    if (binary)
                    {
                        File.WriteAllBytes(FileName, binarycontent);
                    }
                    else
                    {
                        File.WriteAllText(FileName, content, Enc);
                    }
                    Result = true;
                }
                catch (Exception e)
                {
                    // With reportErrors false, failures are silent, including the final "Could not
                    // write" message.
                    if (reportErrors)
                    {
                        TLog.ErrorException("TCoreLib.WriteAllData.Exception TryCount:" + Count.ToString() + " Filename:>" + FileName + "<", e);
                    }
                }
                if (!Result)
                {
                    // The elapsed-time check runs after each failed attempt, so the last try may
                    // start just before the window closes.
                    if (milliSecondsTimeout > 0)
                    {
                        if ((DateTime.Now - StartTime).TotalMilliseconds > milliSecondsTimeout)
                        {
                            Retry = false;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(100);
                            Retry = true;
                        }

                    }
                    else
                    {
                        Retry = false;
                    }
                }

            }
            while (!Result && Retry != false);
            // Reached after success, after the timeout, or after the single attempt when no
            // timeout was given.
            if (!Result)
            {
                if (reportErrors)
                    TLog.Error("WriteAllData: Could not write " + FileName);
            }
            return Result;
        }
        public static bool WriteAllText(string FileName, string content, Encoding Enc)
        {
            return WriteAllText(FileName, content, Enc, true);
        }
        /// <summary>
        /// Text writes always use the same 1000 ms retry window as WriteAllBinary.
        /// </summary>
        public static bool WriteAllText(string FileName, string content, Encoding Enc, bool reportErrors)
        {
            return WriteAllData(FileName, content, Enc, 1000, false, null, reportErrors);
        }
        /// <summary>
        /// Defaults to UTF-8. The two-argument overload below also turns error reporting on.
        /// </summary>
        public static bool WriteAllText(string FileName, string content, bool reportErrors)
        {
            return WriteAllText(FileName, content, System.Text.Encoding.UTF8, reportErrors);
        }
        public static bool WriteAllText(string FileName, string content)
        {

            return WriteAllText(FileName, content, true);

        }

        /// <summary>
        /// Returns the user's Personal special folder combined with AppName and creates that
        /// directory if it is missing. CreateDirectory is not wrapped in a try, so its exceptions
        /// reach the caller.
        /// </summary>
        public static string ApplicationRootDirectory(string AppName, PossibleFileType FileType)
        {
            string Result = "";
            Result = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), AppName);
            if (!System.IO.Directory.Exists(Result))
            {
                System.IO.Directory.CreateDirectory(Result);
            }
            return Result;
        }

        public static void Delete(string FileName)
        {
            try
            {
                if (Exists(FileName))
                {
                    File.Delete(FileName);
                }
                else
                {
                    //Wenn das File nicht existiert, sprich ein Wildcard im Namen drin ist, wird das einzelne File gesucht.
                    string Path = TFile.DirectoryWithoutPath(FileName);
                    string FileMask = TFile.FileNameWithoutDirectory(FileName);
                    foreach (string SingleFile in TFile.DirectoryContent(Path, FileMask))
                    {
                        try
                        {
                            File.Delete(SingleFile);
                        }
                        catch (Exception e)
                        {
                            TLog.ErrorException("TCoreLib.Delete.Exception Filename:>" + FileName + "< SingleFile:>" + SingleFile + "<", e);
                        }
                    }





                }
            }
            catch (Exception e)
            {
                TLog.ErrorException("TCoreLib.Delete.Exception Filename:>" + FileName + "<", e);
            }

        }
        /// <summary>
        /// Walks the path from its first level to its last, calling existFunction on each growing
        /// prefix and createAction where it returns false. A failure on one level is logged and the
        /// loop carries on with the deeper levels. functionName only labels the log messages.
        /// </summary>
        public static void CheckDir(object instance, string path, string functionName, Func<object, string, bool> existFunction, Action<object, string> createAction)
        {
            string[] PathElements = null;
            int PathElemCount, count;
            string Path = null;


            // A double backslash, as at the start of a UNC path, is hidden as "&&" before
            // splitting so it stays in one element. Example: "\\server\share\a" gives the elements
            // "&&server", "share" and "a", and the prefixes become "\\server", "\\server\share"
            // and "\\server\share\a".
            path = path.Replace(BackSlash + BackSlash, "&&");
            path = path.Replace(Slash, BackSlash);
            PathElements = path.Split(BackSlashChar);

            PathElemCount = PathElements.Length;

            for (count = 0; count < PathElemCount; count++)
            {
                if (count == 0)
                {
                    Path = PathElements[0];
                }
                else
                {
                    Path = Path + BackSlash + PathElements[count];
                }
                // The placeholder is put back on every prefix before it is tested, so the
                // delegates always see the real double backslash.
                Path = Path.Replace("&&", BackSlash + BackSlash);
                try
                {
                    if (!existFunction(instance, Path))
                    {
                        try
                        {
                            createAction(instance, Path);
                        }
                        catch (Exception e)
                        {
                            if (count != 0)
                            {
                                //Wenn der erste Platz (c:\) true liefert obwohl keine dir drin steht, dann trotzdem weiter
                                TLog.ErrorException(functionName + " Can not create directory " + Path, e);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // As with creation, a failure on the first element, such as a drive or server
                    // name, is not logged.
                    if (count != 0)
                    {
                        TLog.ErrorException(functionName + ": Can not test exisitence of directory " + Path, e);
                    }
                }
            }
        }

        /// <summary>
        /// Adapter with the Action&lt;object, string&gt; shape that CheckDir expects.
        /// Directory.CreateDirectory also creates any missing parent directories.
        /// </summary>
        private static void CreateInternalFileSystemDirectory(object instance, string path)
        {
            Directory.CreateDirectory(path);
        }

        public static void CheckDir(string path)
        {
            CheckDir(null, path, "FileSystem/CheckDir",
                Exists, CreateInternalFileSystemDirectory);
        }


        /// <summary>
        /// Does nothing when the source is missing. The two-argument File.Copy does not overwrite,
        /// so an existing destination throws, and that exception is logged.
        /// </summary>
        public static void Copy(string SourceFileName, string DestinationFileName)
        {
            if (Exists(SourceFileName))
            {
                try
                {

                    File.Copy(SourceFileName, DestinationFileName);

                }
                catch (Exception e)
                {
                    TLog.ErrorException("Could not Copy file:" + SourceFileName + " to:" + DestinationFileName, e);
                }
            }

        }
        /// <summary>
        /// Any existing destination is removed through Delete first, because File.Move fails on an
        /// existing target. Returns true only when the move itself succeeded. A missing source is
        /// logged at Info level and returns false.
        /// </summary>
        public static bool Move(string SourceFileName, string DestinationFileName)
        {
            bool result = false;
            if (Exists(SourceFileName))
            {
                try
                {
                    if (Exists(DestinationFileName))
                    {
                        Delete(DestinationFileName);
                    }
                    File.Move(SourceFileName, DestinationFileName);
                    result = true;
                }
                catch (Exception e)
                {
                    TLog.ErrorException("Could not Move File" + SourceFileName + " to " + DestinationFileName, e);
                }
            }
            else
            {
                TLog.Info("Couldn't Move File" + SourceFileName + " to " + DestinationFileName + ". " + SourceFileName + "Doesn't exists");
            }
            return result;
        }
        /// <summary>
        /// Returns -1 when the name exists neither as a file nor as a directory, otherwise
        /// FileInfo.Length in bytes.
        /// </summary>
        public static long FileSize(string FileName)
        {
            long Result = -1;
            if (TFile.Exists(FileName))
            {
                System.IO.FileInfo FI = new System.IO.FileInfo(FileName);
                Result = FI.Length;
            }
            return Result;

        }

        /// <summary>
        /// Copies SaveFileName into a "backup" subfolder, which CheckDir creates if needed, under
        /// the name date, "-", time with colons turned into dashes, "_" and the original file name.
        /// Without a DestinationPath, the backup folder sits beside the source file.
        /// </summary>
        public static string CreateBackupFile(string SaveFileName, string DestinationPath)
        {
            string BackupFileName = "";
            if (Exists(SaveFileName))
            {
                //Wenn der Pfad Leer ist, wird das Backupdirectory unter dem Origianlen erstellt
                string BackDir;
                if (DestinationPath == "")
                {
                    BackDir = DirectoryWithoutPath(SaveFileName);
                }
                else
                {
                    BackDir = DestinationPath;
                }
                string Name;
                string FileName;
                FileName = FileNameWithoutDirectory(SaveFileName);
                Name = CombinePaths(BackDir, "backup");
                CheckDir(Name);
                // The date and time are formatted by TConvertClass. The colons are replaced
                // because they are not allowed in Windows file names.
                string DateTimePart = TConvertClass.DateToNancyBindingString(DateTime.Now) + "-" + TConvertClass.TimeToDisplayString(DateTime.Now).Replace(":", "-") + "_";

                string Prefix = DateTimePart + FileName;
                Name = CombinePaths(Name, Prefix);
                // A backup counts only if its name did not exist before and exists after the copy.
                // A second backup under the same time-stamped name returns "" because Copy will
                // not overwrite.
                bool existedBefore = Exists(Name);
                Copy(SaveFileName, Name);
                if (!existedBefore && Exists(Name))
                {
                    BackupFileName = Name;
                }
            }
            return BackupFileName;
        }

        /// <summary>
        /// Uses a default age limit of 30 days and the mask "*.*".
        /// </summary>
        public static void CleanupBackupFolder(string FolderName)
        {
            CleanupBackupFolder(FolderName, 30);
        }
        public static void CleanupBackupFolder(string FolderName, int days)
        {
            CleanupBackupFolder(FolderName, days, "*.*");
        }

        /// <summary>
        /// Maps each folder name, as passed in, to the time of its last cleanup. It lives only as
        /// long as the process and is created on first use through LastCleanUpTimeStampDict.
        /// </summary>
        private static Dictionary<string, DateTime> m_LastCleanUpTimeStampDict = null;

        private static Dictionary<string, DateTime> LastCleanUpTimeStampDict
        {
            get
            {
                if (m_LastCleanUpTimeStampDict == null)
                {
                    m_LastCleanUpTimeStampDict = new Dictionary<string, DateTime>();
                }
                return m_LastCleanUpTimeStampDict;
            }
        }
        /// <summary>
        /// An unknown folder is registered with 2000-01-01, so its first cleanup is never skipped
        /// by the 12-hour throttle.
        /// </summary>
        private static DateTime GetLastCleanupTimeStamp(string FolderName)
        {
            if (!LastCleanUpTimeStampDict.ContainsKey(FolderName))
            {
                LastCleanUpTimeStampDict.Add(FolderName, new DateTime(2000, 1, 1));
            }
            return LastCleanUpTimeStampDict[FolderName];
        }
        private static void SetLastCleanupTimeStamp(string FolderName, DateTime TimeStamp)
        {
            if (!LastCleanUpTimeStampDict.ContainsKey(FolderName))
            {
                LastCleanUpTimeStampDict.Add(FolderName, TimeStamp);
            }
            else
            {
                LastCleanUpTimeStampDict[FolderName] = TimeStamp;
            }
        }
        /// <summary>
        /// A days value of 0 or less disables cleanup. Otherwise a folder is scanned at most once
        /// every 12 hours, and each top-level file matching FileExtension whose last write is more
        /// than days days old is deleted. The time stamp is stored after the scan whether or not
        /// any file was removed.
        /// </summary>
        public static void CleanupBackupFolder(string FolderName, int days, string FileExtension)
        {
            if (days > 0)
            {
                DateTime LastCleanUp = GetLastCleanupTimeStamp(FolderName);
                if ((DateTime.Now - LastCleanUp).TotalHours > 12)
                {

                    foreach (string file in DirectoryContent(FolderName, FileExtension))
                    {
                        DateTime TimeStamp;

                        // Any failure here leaves the fallback date of 2000-01-01, so the file
                        // counts as old and is deleted.
                        GetLastWriteTime(file, out TimeStamp);
                        if ((DateTime.Now - TimeStamp).TotalDays > days)
                        {
                            TFile.Delete(file);
                        }
                    }
                    SetLastCleanupTimeStamp(FolderName, DateTime.Now);
                }
            }
        }


        public static string CreateBackupFile(string SaveFileName)
        {
            return CreateBackupFile(SaveFileName, "");
        }
        /// <summary>
        /// Returns the first file in SpoolPfad whose lowercased name ends with one of
        /// allowedExtensions, or "" if none does. The entries are compared as given, so they must
        /// be lowercase to match. Any exception is swallowed and yields "".
        /// </summary>
        public static string CheckForFile(string SpoolPfad, IEnumerable<string> allowedExtensions)
        {
            string filename = "";
            string[] files = null;

            try
            {
                if (System.IO.Directory.Exists(SpoolPfad))
                {
                    files = (System.IO.Directory.GetFiles(SpoolPfad).Where(file => allowedExtensions.Any(file.ToLower().EndsWith))).ToArray();
                    if (files != null && files.Length > 0)
                    {
                        filename = files[0];
                    }
                }
            }
            catch (Exception)
            {
            }
            return filename;
        }
        /// <summary>
        /// Extension is given without its dot. The search first looks for preFix*.Extension and, if
        /// nothing matches, for any *.Extension. In both cases it returns the first name GetFiles
        /// yields, or "" on no match or on a logged exception.
        /// </summary>
        public static string CheckForFile(string SpoolPfad, string preFix, string Extension)
        {
            string filename = "";
            string[] files = null;

            try
            {
                if (Directory.Exists(SpoolPfad))
                {
                    files = System.IO.Directory.GetFiles(SpoolPfad, preFix + "*." + Extension);
                    if (files.Length > 0)
                    {
                        filename = files[0];
                    }
                    else
                    {
                        //Wenn kein File mit dem Prefix gefungen wird, dann einfach egal welches Zurückgeben;
                        files = System.IO.Directory.GetFiles(SpoolPfad, "*." + Extension);

                        if (files.Length > 0)
                        {
                            filename = files[0];
                        }

                    }
                }
            }
            catch (Exception e)
            {
                TLog.ErrorException("Fehler in CheckForFile Spoolpath:" + SpoolPfad + " Exception:" + e.Message, e);
                filename = "";
            }
            return filename;
        }
        /// <summary>
        /// An empty prefix makes both searches in the three-argument overload the same "*." +
        /// Extension search.
        /// </summary>
        public static string CheckForFile(string SpoolPfad, string Extension)
        {
            return CheckForFile(SpoolPfad, "", Extension);
        }
    }
}
