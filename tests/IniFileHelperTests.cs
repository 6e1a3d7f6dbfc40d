/*
 * Checks IniFileHelper against a file named by a fresh GUID in the temp folder, so tests never
 * share a file, and Dispose deletes that file after each test. One test writes values and reads
 * them back, with defaults for anything missing; the other removes keys and sections step by step.
 */
using System;
using System.IO;
using Utility;
using Xunit;

namespace Tests
{
    // IniFileHelper on a temporary file, through the kernel32 stand-in (stubs/kernel32.c).
    public class IniFileHelperTests : IDisposable
    {
        readonly IniFileHelper ini = new IniFileHelper(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ini");

        public void Dispose()
        {
            File.Delete(ini.Path);
        }

        [Fact]
        public void WrittenValuesReadBack_MissingOnesGiveTheDefaults()
        {
            ini.WriteString("Main", "Name", "old");
            // The second write replaces the first, so the read below expects "new".
            ini.WriteString("Main", "Name", "new");
            ini.WriteBool("Main", "On", true);
            ini.WriteBool("Main", "Off", false);
            ini.WriteInteger("Other", "Count", 42);
            ini.WriteString("Other", "Long", new string('x', 3000));

            // A lowercase section and an uppercase key still find the value, so names match
            // regardless of case.
            Assert.Equal("new", ini.ReadString("main", "NAME", "none"));
            Assert.True(ini.ReadBool("Main", "On", false));
            Assert.False(ini.ReadBool("Main", "Off", true));
            Assert.Equal(42, ini.ReadInteger("Other", "Count", 7));
            // A 3000-character value reads back cut to 2047 characters.
            Assert.Equal(2047, ini.ReadString("Other", "Long", "").Length);
            // A value that is not a number gives the default.
            Assert.Equal(7, ini.ReadInteger("Main", "Name", 7));

            Assert.Equal("none", ini.ReadString("Main", "Missing", "none"));
            Assert.True(ini.ReadBool("Missing", "On", true));
            Assert.Equal(7, ini.ReadInteger("Other", "Missing", 7));
        }

        [Fact]
        public void DeleteKey_ClearSection_AndClearAllSection_RemoveWhatTheyName()
        {
            Assert.False(ini.ExistFile());
            ini.WriteString("A", "One", "1");
            ini.WriteString("A", "Two", "2");
            ini.WriteString("B", "Three", "3");
            Assert.True(ini.ExistFile());

            ini.DeleteKey("A", "One");
            Assert.Equal("gone", ini.ReadString("A", "One", "gone"));
            Assert.Equal("2", ini.ReadString("A", "Two", "gone"));

            ini.ClearSection("a");
            Assert.Equal("gone", ini.ReadString("A", "Two", "gone"));
            Assert.Equal("3", ini.ReadString("B", "Three", "gone"));

            ini.ClearAllSection();
            // Clearing every section leaves no file behind.
            Assert.False(ini.ExistFile());
        }
    }
}
