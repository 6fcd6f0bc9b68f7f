/*
 * Tests Settings, a name=value store kept in a .data file under Settings.BaseFilePath. Reading an
 * absent name stores its default, each set rewrites the file, and reopening reads the values back.
 * Lists are stored comma-joined. Each test uses a fresh Guid-based name, so runs never read each
 * other's files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalvoMex.Data;
using Xunit;

namespace Tests.CalvoMex
{
    public class SettingsTests
    {
        readonly string _name = "settings_" + Guid.NewGuid().ToString("N");

        /// <summary>
        /// Path.Combine of an empty array gives an empty string, so the file sits in the base
        /// folder itself.
        /// </summary>
        string FilePath(string name) => Path.Combine(Settings.BaseFilePath, Path.Combine(new string[0]), name + ".data");

        Settings Open() => new Settings(new List<string>(), _name);

        [Fact]
        public void Values_AreStoredAndReadBackAfterReopening()
        {
            Settings settings = Open();
            // Opening creates the file, which stays empty until a setting is read or set.
            Assert.Equal("", File.ReadAllText(FilePath(_name)));

            // Reading the absent name returns the default and stores it, so after reopening "grey"
            // comes back instead of the new default.
            Assert.Equal("grey", settings.GetSetting("Colour", "grey"));
            settings.SetSetting("Count", 7);
            settings.SetSetting("Scale", 2.5);
            settings.SetSetting("Enabled", true);
            // Setting an existing name replaces its value in place, and the file keeps names in
            // the order they were first added.
            settings.SetSetting("Count", 8);

            Settings reopened = Open();
            Assert.Equal("grey", reopened.GetSetting("Colour", "other"));
            Assert.Equal(8, reopened.GetSetting("Count", 0));
            Assert.Equal(2.5, reopened.GetSetting("Scale", 0.0));
            // Values come back as the type of the default: int, double and bool are parsed from
            // text, and bool is written as "True".
            Assert.True(reopened.GetSetting("Enabled", false));
            Assert.Equal(new[] { "Colour=grey", "Count=8", "Scale=2.5", "Enabled=True" }, File.ReadAllLines(FilePath(_name)));
            Assert.Equal(new[] { "Colour", "Count", "Scale", "Enabled" }, reopened.AllSettings.Select(s => s.Name));
        }

        [Fact]
        public void BadLinesAndValues_GiveTheDefault()
        {
            // The file is written by hand with a line that has no "=", a non-number, a non-bool,
            // and a value that contains "=".
            File.WriteAllLines(Path.Combine(Settings.BaseFilePath, _name + ".data"), new[] { "no separator", "Count=many", "Flag=maybe", "Path=a=b" });
            Settings settings = Open();

            // The line with no "=" is dropped, and the others are kept by name.
            Assert.Equal(new[] { "Count", "Flag", "Path" }, settings.AllSettings.Select(s => s.Name));
            // An unparsable value gives the default, but the stored text is not overwritten, as
            // the last assert shows.
            Assert.Equal(3, settings.GetSetting("Count", 3));
            Assert.False(settings.GetSetting("Flag", false));
            // Only the first "=" splits a line, so the value keeps the rest.
            Assert.Equal("a=b", settings.GetSetting("Path", ""));
            // float is not supported: each call returns its own default, nothing is stored, and an
            // "Unsupported ezKeyType" line goes to the day's log file.
            Assert.Equal(1.5f, settings.GetSetting("Other", 1.5f));
            Assert.Equal(2.5f, settings.GetSetting("Other", 2.5f));
            Assert.Contains("Unsupported ezKeyType:System.Single", File.ReadAllText(Path.Combine(Settings.BaseFilePath, "Logging\\" + DateTime.Now.ToString("yyyy-dd-M") + ".log")));
            Assert.Equal("Count=many", File.ReadAllLines(FilePath(_name))[0]);
        }

        [Fact]
        public void SetSetting_RejectsAnEmptyNameAndANullValue()
        {
            Settings settings = Open();
            Assert.Throws<ArgumentException>(() => settings.SetSetting("", 1));
            // A null value gives ArgumentNullException. An empty name gives ArgumentException,
            // both in SetSetting and in GetSettingList.
            Assert.Throws<ArgumentNullException>(() => settings.SetSetting<string>("Name", null));
            Assert.Throws<ArgumentException>(() => settings.GetSettingList("", new List<int>()));
        }

        [Fact]
        public void Lists_AreStoredCommaJoinedAndReadBack()
        {
            Settings settings = Open();
            // An absent list returns its default and stores it, like a single value.
            Assert.Equal(new[] { "a", "b" }, settings.GetSettingList("Names", new List<string> { "a", "b" }));
            settings.SetSettingList("Names", new List<string> { "c", "d", "e" });
            settings.SetSettingList("Counts", new List<int> { 1, 2 });
            settings.SetSettingList("Scales", new List<double> { 0.5, 1.25 });
            settings.SetSettingList("Flags", new List<bool> { true, false });

            Settings reopened = Open();
            Assert.Equal(new[] { "c", "d", "e" }, reopened.GetSettingList("Names", new List<string> { "x" }));
            Assert.Equal(new[] { 1, 2 }, reopened.GetSettingList("Counts", new List<int> { 0 }));
            Assert.Equal(new[] { 0.5, 1.25 }, reopened.GetSettingList("Scales", new List<double> { 0 }));
            Assert.Equal(new[] { true, false }, reopened.GetSettingList("Flags", new List<bool> { false }));
            // Counts was the second name added, so its comma-joined line is the file's second
            // line.
            Assert.Equal("Counts=1,2", File.ReadAllLines(FilePath(_name))[1]);
        }

        [Fact]
        public void UpdateSettingsPath_SendsTheNextSaveToTheNewFile()
        {
            Settings settings = Open();
            settings.SetSetting("Count", 1);
            string moved = _name + "_moved";

            // Only the path changes here. The old file keeps "Count=1", and the next save writes
            // to the new file alone.
            settings.UpdateSettingsPath(moved);
            settings.SetSetting("Count", 2);

            Assert.Equal(new[] { "Count=1" }, File.ReadAllLines(FilePath(_name)));
            Assert.Equal(new[] { "Count=2" }, File.ReadAllLines(FilePath(moved)));
        }
    }
}
