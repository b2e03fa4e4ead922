/*
 * Checks how Config loads and saves its settings in Configuration.xml in the current directory.
 * Each test moves the process to a fresh temporary directory and clears the static instance, so
 * GetConfig loads anew: with no file it gives defaults, with a copy of the shipped file it gives
 * that file's values, and after WriteConfig and ReadConfig a new instance holds the changed values
 * but no connection.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace PackageSourceChanger.Tests
{
    public class ConfigTests
    {
        /// <summary>
        /// xUnit builds this class anew for every test, so the reset below runs before each one;
        /// without it, GetConfig would return the Config that an earlier test loaded.
        /// </summary>
        public ConfigTests()
        {
            // Each test starts as the program does, before any settings are loaded.
            typeof(Config).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void FirstStartWithoutConfigurationXmlGivesBlankSettings()
        {
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);

            Config config = Config.GetConfig();
            Assert.False(config.LicenseAccepted);
            Assert.NotNull(config.log);
        }

        [Fact]
        public void SettingsAreReadFromAndSavedToConfigurationXml()
        {
            string shipped = Path.Combine(AppContext.BaseDirectory, "Configuration.xml");
            string dir = Directory.CreateTempSubdirectory().FullName;
            // Working on a copy keeps the shipped file unchanged when WriteConfig saves.
            File.Copy(shipped, Path.Combine(dir, "Configuration.xml"));
            Directory.SetCurrentDirectory(dir);

            Config config = Config.GetConfig();
            Assert.False(config.LicenseAccepted);
            Assert.True(config.checkUpdate);
            Assert.Equal("localhost", config.sConfigMgrServer);
            Assert.Equal("PackageSourceChanger.log", config.log.LogFile);

            config.LicenseAccepted = true;
            config.sConfigMgrServer = "cm01";
            config.DefaultFindString = @"\\old\Sources";
            config.DefaultReplaceString = @"\\new\Sources";
            config.log.LogFile = "changes.log";
            // This connection only stores the file name, so no site file is needed; setting it
            // lets the next assertion show that the field is not written.
            config.connection = new Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.WqlConnectionManager("SMS_Package.xml");
            config.WriteConfig();
            Assert.DoesNotContain("connection", File.ReadAllText("Configuration.xml"));

            config.ReadConfig();
            Config read = Config.GetConfig();
            // ReadConfig has replaced the instance that GetConfig returns.
            Assert.NotSame(config, read);
            Assert.True(read.LicenseAccepted);
            Assert.Equal("cm01", read.sConfigMgrServer);
            Assert.Equal(@"\\old\Sources", read.DefaultFindString);
            Assert.Equal(@"\\new\Sources", read.DefaultReplaceString);
            Assert.Equal("changes.log", read.log.LogFile);
            Assert.Null(read.connection);
        }
    }
}
