/*
 * Runs the FTP upload, the log upload and the manual download against real servers started as
 * Python processes on the loopback interface, each on a free port found by StartServer. StartFtp
 * and WithBackOffice point the shared Globals.Instance.Settings at the started server before the
 * code under test runs. Every server is stopped in a finally block. The window checks reuse
 * ExcelPadWindowTests' dialog capture and TestFolders' opener capture to read the messages shown
 * and the files opened.
 */
using RegisterVACommon;
using RegisterVACommon.Controllers;
using RegisterVACommon.Defs;
using RegisterVACommon.Helpers;
using RegisterVALauncher;
using RegisterVALauncher.Services;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using static RegisterVACommon.Helpers.AppFilesHelper;

namespace ExcelConnect.Tests
{
    /// <summary>
    /// FTP, log upload and the manual against servers started here on 127.0.0.1 on a free port:
    /// Debian's pyftpdlib and stubs/backoffice/backoffice.py. Each runs under timeout(1), so it
    /// stops by itself after two minutes if a test never stops it.
    /// </summary>
    public class RemoteTests
    {
        static Process StartServer(out int port, string args)
        {
            // Port 0 lets the OS pick a free port. The listener is stopped at once so the server
            // process can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // {0} in args becomes the port, and timeout 120 ends Python after two minutes if Stop
            // is never called.
            var p = Process.Start(new ProcessStartInfo("timeout", "120 /usr/bin/python3 " + string.Format(args, port)) { UseShellExecute = false });
            // Tries to connect up to 100 times, 100 ms apart, about 10 seconds in all, and returns
            // as soon as the server accepts. A refused connection throws SocketException and is
            // retried.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return p;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            // Thrown when the server never started listening, with the argument string as its
            // message.
            throw new TimeoutException(args);
        }

        /// <summary>timeout(1) hands the TERM on to the server.</summary>
        internal static void Stop(Process p)
        {
            // kill with no signal option sends TERM to the timeout process, which passes it on to
            // Python. The wait then lets the server exit before the test goes on.
            Process.Start("kill", p.Id.ToString()).WaitForExit();
            p.WaitForExit();
        }

        /// <summary>pyftpdlib serving root to ftpanv/ftplosen, and the settings pointed at its folder /in.</summary>
        internal static Process StartFtp(string root)
        {
            // The -w flag of pyftpdlib grants write permission, which the uploads need.
            var server = StartServer(out int port, "-m pyftpdlib -i 127.0.0.1 -p {0} -w -u ftpanv -P ftplosen -d " + root);
            var s = Globals.Instance.Settings;
            s.FTPHostname = "127.0.0.1";
            s.FTPPort = port;
            s.FTPUsername = "ftpanv";
            s.FTPPassword = "ftplosen";
            // /in is relative to the served root, so uploads land in root/in.
            s.FTPPath = "/in";
            return server;
        }

        [Fact]
        public void SendToFtpUploadsAndMovesEachFileAndLeavesThemWhenTheServerIsDown()
        {
            var root = TestFolders.NewFolder();
            // Creates ftp/in and takes its parent, so the served root is the ftp folder.
            var ftp = Directory.CreateDirectory(Path.Combine(root, "ftp", "in")).Parent.FullName;
            // The export work folders now lie under arbete, so the Skickas and Skickat folders
            // checked below belong to this test alone.
            SetWorkFolder(Path.Combine(root, "arbete"));
            var server = StartFtp(ftp);
            Globals.Instance.Settings.FTPPassiveMode = true;
            // ExcelPad moves its exports to FTP and SKICKA.
            File.WriteAllText(Path.Combine(root, "kunder.xlsx"), "k");
            File.WriteAllText(Path.Combine(root, "lev.xlsx"), "l");
            // The two files go to different destinations, yet a single SendToFTP call uploads
            // both, as its count of 2 shows.
            MoveToFolder(Path.Combine(root, "kunder.xlsx"), ExportWorkFolders.FTP);
            MoveToFolder(Path.Combine(root, "lev.xlsx"), ExportWorkFolders.SKICKA);
            try
            {
                Assert.Equal(2, ApplicationController.SendToFTP());
            }
            finally
            {
                // The server is stopped before the checks, so the second SendToFTP call below
                // finds no server.
                Stop(server);
            }
            Assert.Equal("k", File.ReadAllText(Path.Combine(ftp, "in", "kunder.xlsx")));
            Assert.Equal("l", File.ReadAllText(Path.Combine(ftp, "in", "lev.xlsx")));
            // Sent files are moved from Skickas to Skickat.
            Assert.Empty(Directory.GetFiles(GetExportFolder(ExportWorkFolders.Skickas)));
            Assert.Equal(2, Directory.GetFiles(GetExportFolder(ExportWorkFolders.Skickat)).Length);

            File.WriteAllText(Path.Combine(GetExportFolder(ExportWorkFolders.Skickas), "kunder2.xlsx"), "k2");
            // With the server gone the upload throws WebException, and the new file stays in
            // Skickas.
            Assert.Throws<WebException>(() => ApplicationController.SendToFTP());
            Assert.Single(Directory.GetFiles(GetExportFolder(ExportWorkFolders.Skickas)));
        }

        /// <summary>
        /// Runs job with the profile (logs, common data) in a new folder and the back-office
        /// stand-in for organisation 556677-8899 and secret; gives the stand-in's folder.
        /// </summary>
        static async Task WithBackOffice(Guid secret, Func<string, Task> job)
        {
            var folder = TestFolders.NewFolder();
            // The profile points at folder/home until the using block ends, so the logs and the
            // common data folder are fresh for this run.
            using (new TestFolders.TempProfile(Path.Combine(folder, "home")))
            {
                // The server script gets the port, the folder it serves and writes into, the
                // organisation number and the secret as arguments.
                var server = StartServer(out int port, Path.Combine(TestFolders.RepoRoot, "stubs", "backoffice", "backoffice.py") + " {0} " + folder + " 556677-8899 " + secret);
                try
                {
                    Globals.Instance.Settings.BackOfficeUrl = "http://127.0.0.1:" + port;
                    await job(folder);
                }
                finally
                {
                    Stop(server);
                }
            }
        }

        /// <summary>Clicks an item of the main window's Hjälp menu.</summary>
        static void Help(MainForm main, string item) => main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().Single(i => i.Text == "Hjälp")
            .DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();

        [Fact]
        public Task HandleUploadsEachLogAndArchivesOldOnesAndAWrongSecretIsRefused()
        {
            var secret = Guid.NewGuid();
            return WithBackOffice(secret, async folder =>
            {
                var s = Globals.Instance.Settings;
                // The organisation number and the secret match what the server was started with,
                // so it accepts the upload.
                s.OrganizationNumber = "556677-8899";
                s.OrganizationSecret = secret.ToString();
                var logs = AppFilesHelper.GetApplicationFolder(ApplicationFolders.Logs);
                // Today's log is named with yyyyMMdd, and the other log carries an earlier date.
                var today = "ExcelConnect_" + DateTime.Now.ToString("yyyyMMdd") + ".log";
                File.WriteAllText(Path.Combine(logs, today), "idag");
                File.WriteAllText(Path.Combine(logs, "ExcelConnect_20200101.log"), "förr");

                await new LogUploadServices().Handle();

                // The server stores each upload under uploads/ExcelConnect, with the machine name
                // and an underscore in front of the file name.
                var uploaded = Path.Combine(folder, "uploads", "ExcelConnect", Environment.MachineName + "_");
                Assert.Equal("idag", File.ReadAllText(uploaded + today));
                Assert.Equal("förr", File.ReadAllText(uploaded + "ExcelConnect_20200101.log"));
                // Only today's log stays in the logs folder, while the earlier log is uploaded and
                // moved to OldLogs.
                Assert.Equal(new[] { Path.Combine(logs, today) }, Directory.GetFiles(logs));
                Assert.True(File.Exists(Path.Combine(logs, "OldLogs", "ExcelConnect_20200101.log")));

                // Hjälp > Skicka loggar with a wrong secret: the back office refuses and the user is told.
                s.OrganizationSecret = Guid.NewGuid().ToString();
                ExcelPadWindowTests.HandlersReturnHere();
                using (var dialogs = new ExcelPadWindowTests.Dialogs())
                using (var main = new MainForm())
                {
                    Help(main, "Skicka loggar");
                    // Waits until the dialog capture holds one message, because the click's upload
                    // runs asynchronously.
                    ExcelPadWindowTests.Until(() => dialogs.Messages.Count == 1);
                    Assert.StartsWith("Kunde inte skicka loggarna: ", dialogs.Messages[0]);
                }
            });
        }

        [Fact]
        public async Task HelpManualIsFetchedIntoTheCommonDataFolderAndOpenedAndABackOfficeDownIsTold()
        {
            using (var opener = new TestFolders.XdgOpen())
            using (var dialogs = new ExcelPadWindowTests.Dialogs())
            using (var main = new MainForm())
            {
                // The main form and both captures wrap both clicks, so the second Help click below
                // uses the same window after the server has stopped.
                await WithBackOffice(Guid.NewGuid(), folder =>
                {
                    Directory.CreateDirectory(Path.Combine(folder, "manual"));
                    File.WriteAllText(Path.Combine(folder, "manual", "ExcelConnect.pdf"), "%PDF manual");

                    Help(main, "Manual");

                    var file = Assert.Single(opener.Opened(1));
                    // The manual is downloaded into the Common folder under the temporary
                    // profile's home and opened from there.
                    Assert.Equal(Path.Combine(folder, "home", "BELNOLIO", "Common", "ExcelConnect.pdf"), file);
                    Assert.Equal("%PDF manual", File.ReadAllText(file));
                    return Task.CompletedTask;
                });

                // The back office is down now.
                Help(main, "Manual");
                Assert.StartsWith("Kunde inte öppna manualen: ", dialogs.Messages.Single());
            }
        }
    }
}
