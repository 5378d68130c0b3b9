/*
 * Starts copies of the program as separate processes and checks from outside what they do: which
 * windows they map and what the setup mode stores. WaitForWindow compares the X window states
 * reported by TestFolders before and after a start, so the test takes its snapshot of existing
 * windows before launching anything. SavedSettings reads the XML settings file that the program
 * writes under the given home folder. Every process started here is either killed and awaited, or
 * given a one-minute limit to exit by itself.
 */
using RegisterVACommon.DataTypes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Xunit;

namespace ExcelConnect.Tests
{
    public class ProgramTests
    {
        /// <summary>The map states of the windows that appear after the process starts.</summary>
        static string[] WaitForWindow(Process p, ICollection<string> before)
        {
            // Polls every half second for up to 60 rounds, about 30 seconds, and gives up early if
            // the process has exited.
            for (int i = 0; i < 60 && !p.HasExited; i++)
            {
                Thread.Sleep(500);
                if (TestFolders.WindowStates().Keys.Any(id => !before.Contains(id)))
                {
                    // Once a new window id appears, it waits one more second so the window can
                    // settle into its final state before the states are read.
                    Thread.Sleep(1000);
                    return TestFolders.WindowStates().Where(w => !before.Contains(w.Key)).Select(w => w.Value).ToArray();
                }
            }
            // An empty array means no new window appeared, and the equality checks in the test
            // then fail.
            return new string[0];
        }

        [Fact]
        public void StartShowsMainFormAndNoguiKeepsItHidden()
        {
            var program = TestFolders.CopyOfProgram();

            var before = TestFolders.WindowStates().Keys;
            // Home is a fresh folder, and the working folder is the program's own.
            var p = TestFolders.Start(program, TestFolders.NewFolder(), program);
            try
            {
                // Exactly one new window appears, and it is mapped and viewable.
                Assert.Equal(new[] { "IsViewable" }, WaitForWindow(p, before));
            }
            finally
            {
                p.Kill();
                p.WaitForExit();
            }

            p = TestFolders.Start(program, TestFolders.NewFolder(), program, "/nogui");
            try
            {
                // With /nogui the window is still created but stays unmapped, and the process
                // keeps running.
                Assert.Equal(new[] { "IsUnMapped" }, WaitForWindow(p, before));
                Assert.False(p.HasExited);
            }
            finally
            {
                p.Kill();
                p.WaitForExit();
            }

            // With /shutdown added, the process must exit by itself within 60 seconds.
            p = TestFolders.Start(program, TestFolders.NewFolder(), program, "/nogui", "/shutdown");
            Assert.True(p.WaitForExit(60000));
        }

        static StdAppSettings SavedSettings(string home)
        {
            // Returns null when the program has not written this file under the given home.
            var file = Path.Combine(home, ".config", "BELNOLIO", "ExcelConnect", "settings.xml");
            if (!File.Exists(file))
            {
                return null;
            }
            using (var s = File.OpenRead(file))
            {
                return (StdAppSettings)new XmlSerializer(typeof(StdAppSettings)).Deserialize(s);
            }
        }

        [Fact]
        public void SetupStoresVismaSettingsAndBacksUpTheConfig()
        {
            var program = TestFolders.CopyOfProgram();
            var home = TestFolders.NewFolder();
            var work = TestFolders.NewFolder();

            // Without setup.xml nothing is stored and the config stays.
            var p = TestFolders.Start(program, home, work, "/setup");
            Assert.True(p.WaitForExit(60000));
            Assert.Null(SavedSettings(home));
            Assert.Empty(Directory.GetFiles(program, "*.old"));

            // The company path is written with spaces around it, and the assertions below expect
            // the saved value trimmed.
            File.WriteAllText(Path.Combine(work, "setup.xml"),
                "<setup><VISMA_COMPANY_PATH> /data/Ftg1 </VISMA_COMPANY_PATH><VISMA_INSTALLATION_PATH>/opt/va</VISMA_INSTALLATION_PATH>" +
                "<VISMA_COMMONFILES_PATH>/data/Gemensamma</VISMA_COMMONFILES_PATH>" +
                "<Integration><Username>integ</Username><Password>hemligt</Password></Integration>" +
                "<AdminSQL><SQLMode>1</SQLMode><Username>sqlanv</Username><Password>sqlpw</Password></AdminSQL></setup>");
            p = TestFolders.Start(program, home, work, "/setup");
            Assert.True(p.WaitForExit(60000));

            var settings = SavedSettings(home);
            Assert.Equal("/data/Ftg1", settings.CompanyPath);
            Assert.Equal("/opt/va", settings.ProgramPath);
            Assert.Equal("/data/Gemensamma", settings.CommonFiles);
            Assert.Equal("integ", settings.CompanyUsername);
            Assert.Equal("hemligt", settings.CompanyPassword);
            Assert.Equal(1, settings.CompanySQLAuthModeAsInt);
            Assert.Equal("sqlanv", settings.CompanySQLUsername);
            Assert.Equal("sqlpw", settings.CompanySQLPassword);
            // The backup carries the config file name followed by today's date as yyyyMMdd and
            // .old, and the config file itself is still in place beside it.
            Assert.True(File.Exists(Path.Combine(program, "ExcelConnect.exe.config" + DateTime.Now.ToString("yyyyMMdd") + ".old")));
            Assert.True(File.Exists(Path.Combine(program, "ExcelConnect.exe.config")));
        }
    }
}
