/*
 * Checks that free text is parsed into a major.minor.build Version, and that an enum's names are
 * listed in order, optionally with a space before each capital.
 */
using System;
using System.IO;
using RalviNia.Pda.Sidekick.Common;
using Xunit;

namespace RalviNia.Pda.Sidekick.Tests.Common
{
    public class ConversionTests
    {
        /// <summary>
        /// Missing parts default to 0 and text around the number is ignored. Text with no number at
        /// all gives 0.0.0.
        /// </summary>
        [Theory]
        [InlineData("1.2.3", 1, 2, 3)]
        [InlineData("2.5", 2, 5, 0)]
        [InlineData("10", 10, 0, 0)]
        [InlineData("Version 4.1.7 beta", 4, 1, 7)]
        [InlineData("Error Occurred", 0, 0, 0)]
        public void StringToVersion_ReadsMajorMinorBuild(string versionCode, int major, int minor, int build)
        {
            Assert.Equal(new Version(major, minor, build), Conversion.StringToVersion(versionCode));
        }

        [Fact]
        public void EnumToString_ListsValuesInOrder_SpacedOutBeforeEachCapital()
        {
            Assert.Equal(new[] { "Read", "Write", "ReadWrite" }, Conversion.EnumToString<FileAccess>());
            // With the flag set, every capital gets a space before it, including the first, so
            // "ReadWrite" becomes " Read Write".
            Assert.Equal(new[] { " Read", " Write", " Read Write" }, Conversion.EnumToString<FileAccess>(true));
        }
    }
}
