/*
 * Checks VersionInfoHelper against the library assembly itself. The version must equal the
 * informational version attribute, and the build date must equal the PE header's link timestamp,
 * read as Unix seconds and converted to local time.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.PortableExecutable;
using TCoreLib;
using Xunit;

namespace OrderClient.Tests.TCoreLib
{
    public class VersionInfoHelperTests
    {
        [Fact]
        public void ReportsVersionAndLinkTimeOfTheLibrary()
        {
            Assembly library = typeof(VersionInfoHelper).Assembly;
            Assert.Equal(library.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion, VersionInfoHelper.GetVersion());
            using (var pe = new PEReader(File.OpenRead(library.Location)))
                Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(pe.PEHeaders.CoffHeader.TimeDateStamp).LocalDateTime, VersionInfoHelper.GetBuildDate());
        }
    }
}
