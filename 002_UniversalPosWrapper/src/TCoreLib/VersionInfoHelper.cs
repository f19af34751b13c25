/*
 * Reports the executing assembly's build time, taken from the link timestamp in its PE header, and
 * its product version from the file version resource.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace TCoreLib
{
    public static class VersionInfoHelper
        {

        public static DateTime GetBuildDate()
    {
      return GetLinkerTime(Assembly.GetExecutingAssembly());
    }


        /// <summary>
        /// Offset 60 holds the PE header's position, and 8 bytes past it lies the COFF
        /// TimeDateStamp in seconds since the Unix epoch. Only the first 2048 bytes are read, so
        /// the header must lie within them. The UTC time is converted to target, or to the local
        /// zone when target is null.
        /// </summary>
        private static DateTime GetLinkerTime(this Assembly assembly, TimeZoneInfo target = null)
            {
                var filePath = assembly.Location;

                var buffer = new byte[2048];

                using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    stream.Read(buffer, 0, 2048);

                var o = BitConverter.ToInt32(buffer, 60);
                var i = BitConverter.ToInt32(buffer, o + 8);

                var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                var utcDate = epoch.AddSeconds(i);
                var localTimeZone = target ?? TimeZoneInfo.Local;

                return TimeZoneInfo.ConvertTimeFromUtc(utcDate, localTimeZone);
            }


        public static string GetVersion()
            {
            // ProductVersion comes from the version resource of the assembly file on disk.
            string Result= FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).ProductVersion;
            return Result;
            }


        }
}
