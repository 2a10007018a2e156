using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using InstallerComponent;
using Xunit;

namespace Tests
{
    public class FormCheckTests : StandIns
    {
        [Fact]
        public void StartChecksOnLoadClosesAndHandsSetupIniToTheAppManager()
        {
            Assembly setup = typeof(FormCheck).Assembly;
            // Main returns once the window, all checks passed, has closed itself.
            Thread start = new Thread(() => setup.EntryPoint.Invoke(null, null)) { IsBackground = true };
            start.Start();
            // IsBackground lets the test process end even if the window never closes, and Join
            // with 30000 ms fails the test instead of blocking it.
            Assert.True(start.Join(30000));
            string log = WaitForLog("CAB files:");
            // Setup.ini is expected next to the setup assembly, and "Component: Sudoku" in the log
            // shows that its content was read.
            Assert.Contains("setup file: " + Path.Combine(Path.GetDirectoryName(setup.Location), "Setup.ini"), log);
            Assert.Contains("Component: Sudoku", log);
        }

        [Theory]
        [InlineData("2 5 1 2600", "System32", null, CheckLine.Stati.NotOK, "Not installed", "ActiveSyncNotInstalled")]
        [InlineData("2 5 1 2600", "System32", "3.8.0.0", CheckLine.Stati.NotOK, "V 3.8.0.0", "ActiveSyncNotUpToDate")]
        [InlineData("2 5 1 2600", "System32", "4.0.0.0", CheckLine.Stati.NotOK, "V 4.0.0.0", "ActiveSyncNotUpToDate")]
        [InlineData("2 5 1 2600", "System32", "4.1.0.0", CheckLine.Stati.OK, "V 4.1.0.0", "ActiveSyncOK")]
        [InlineData("2 5 1 2600", "System32", "5.2.0.0", CheckLine.Stati.OK, "V 5.2.0.0", "ActiveSyncOK")]
        [InlineData("2 5 1 2600", "System32", "6.0.0.0", CheckLine.Stati.OK, "V 6.0.0.0", "ActiveSyncOK")]
        [InlineData("1 4 10 2222", "System", "3.0.0.0", CheckLine.Stati.OK, "V 3.0.0.0", "ActiveSyncOK")]
        public void ActiveSyncCheckReadsRapiDllsVersion(string windows, string folder, string version, CheckLine.Stati status, string text, string report)
        {
            Windows(windows);
            ActiveSync(version, folder);
            using (FormCheck form = new FormCheck())
            {
                CheckLine line = Line(form, "checkActiveSync");
                // DoCheck returns true exactly when the line ends with status OK.
                Assert.Equal(status == CheckLine.Stati.OK, line.DoCheck());
                Assert.Equal(status, line.Status);
                Assert.Equal(text, line.StatusText);
                Assert.Contains(Texte.ResourceManager.GetString(report), Report(form));
                // The ActiveSync download link appears in the report only when the check fails.
                Assert.Equal(status == CheckLine.Stati.NotOK, Report(form).Contains(Texte.ActiveSyncDownloadUrl));
            }
        }

        [Theory]
        [InlineData(true, CheckLine.Stati.OK, "Ok", "ConnectionYes")]
        [InlineData(false, CheckLine.Stati.NotOK, "Not Ok", "ConnectionNo")]
        public void ConnectionCheckAsksTheDevice(bool device, CheckLine.Stati status, string text, string report)
        {
            if (!device)
                NoDevice();
            using (FormCheck form = new FormCheck())
            {
                CheckLine line = Line(form, "checkConnection");
                line.DoCheck();
                Assert.Equal(status, line.Status);
                Assert.Equal(text, line.StatusText);
                Assert.Contains(Texte.ResourceManager.GetString(report), Report(form));
            }
        }

        /// <summary>
        /// In the first row the highest of the three versions, 3.5.7283.0, is shown. In the second
        /// row the only entry is 1.0.4292.0, which does not count, so the line reads "Not
        /// installed".
        /// </summary>
        [Theory]
        [InlineData(new[] { "1.0.4292.0", "3.5.7283.0", "2.0.7045.0" }, CheckLine.Stati.OK, "3.5.7283.0")]
        [InlineData(new[] { "1.0.4292.0" }, CheckLine.Stati.NotOK, "Not installed")]
        public void RuntimeCheckTakesTheHighestFromVersion2(string[] runtimes, CheckLine.Stati status, string text)
        {
            Device("3 5 2 21234", runtimes);
            using (FormCheck form = new FormCheck())
            {
                CheckLine line = Line(form, "checkRuntime");
                line.DoCheck();
                Assert.Equal(status, line.Status);
                Assert.Equal(text, line.StatusText);
                string report = Report(form);
                // Every runtime found is listed in the report as "Version : x<br>", including 1.0
                // entries that the check ignores.
                foreach (string runtime in runtimes)
                    Assert.Contains("Version : " + runtime + "<br>", report);
                // The framework link ends with the current culture's two-letter language code and
                // a closing quote. The test expects it only when no suitable runtime exists.
                string download = Texte.FrameworkDownloadUrl + CultureInfo.CurrentCulture.TwoLetterISOLanguageName + "'";
                Assert.Equal(status == CheckLine.Stati.NotOK, report.Contains(download));
            }
        }

        [Theory]
        [InlineData(null, CheckLine.Stati.Check, CheckLine.Stati.Check)]
        [InlineData("4.0.0.0", CheckLine.Stati.NotOK, CheckLine.Stati.Check)]
        public void ChecksOnLoadRunEachStepOnlyAfterTheOneBefore(string activeSync, CheckLine.Stati connection, CheckLine.Stati runtime)
        {
            ActiveSync(activeSync, "System32");
            // DeviceFolder is read before NoDevice so that the same folder can be put back through
            // RAPI_DEVICE later in the test.
            string device = DeviceFolder;
            NoDevice();
            using (FormCheck form = new FormCheck())
            {
                // Showing the form runs the checks on load.
                form.Show();
                Assert.Equal(connection, Line(form, "checkConnection").Status);
                Assert.Equal(runtime, Line(form, "checkRuntime").Status);
                // With the device there, the Check button gets as far as ActiveSync was found on load.
                Environment.SetEnvironmentVariable("RAPI_DEVICE", device);
                ((Button)form.Controls["buttonCheck"]).PerformClick();
                Assert.Equal(activeSync == null ? CheckLine.Stati.Check : CheckLine.Stati.OK, Line(form, "checkRuntime").Status);
            }
        }

        [Fact]
        public void ReportGoesToTheBrowserAndIsClearedByANewCheck()
        {
            NoDevice();
            using (FormCheck form = new FormCheck())
            {
                form.Show();
                Assert.True(form.Visible);
                // The private _protokoll field is read through reflection to confirm that the
                // report is written into the form's "Result" control.
                object protokoll = typeof(FormCheck).GetField("_protokoll", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.Same(form.Controls["Result"], ((HTMLProtokoll)protokoll).Output);
                Assert.StartsWith("<html><body><h2>ActiveSync</h2>" + Texte.ActiveSyncOK + "<h2>Connection</h2>" + Texte.ConnectionNo, Report(form));
                ((Button)form.Controls["buttonCheck"]).PerformClick();
                // A single ActiveSync heading after the second run shows that the report was
                // cleared, not appended to.
                Assert.Single(Regex.Matches(Report(form), "<h2>ActiveSync</h2>"));
                // Running the checks alone never starts the application manager.
                Assert.False(File.Exists(AppManagerLog));
            }
        }

        [Fact]
        public void InstallButtonStartsTheAppManagerWithSetupIni()
        {
            NoDevice();
            using (FormCheck form = new FormCheck())
            {
                // The path contains a space. The log line at 137 ends in "\n", so it matches only
                // if the path arrives whole.
                form.IniPath = Path.Combine(Root, "my setup.ini");
                File.WriteAllText(form.IniPath, "[CEAppManager]\r\nComponent = Game\r\n[Game]\r\nCabFiles = Game.CAB\r\n");
                form.Show();
                // No message box appears when the application manager starts.
                Assert.False(ShowsMessageBox(((Button)form.Controls["buttonInstall"]).PerformClick));
                string log = WaitForLog("CAB files:");
                Assert.Contains("setup file: " + form.IniPath + "\n", log);
                Assert.Contains("CAB files: Game.CAB", log);
            }
        }

        [Fact]
        public void InstallSaysSoWhenTheAppManagerCannotStart()
        {
            // The application manager is registered at a path that does not exist, so starting it
            // fails and a message box is expected.
            RegisterAppManager(Path.Combine(Root, "missing"));
            NoDevice();
            using (FormCheck form = new FormCheck())
            {
                form.Show();
                Assert.True(ShowsMessageBox(((Button)form.Controls["buttonInstall"]).PerformClick));
            }
        }

        [Fact]
        public void CheckAgainAndTitleClickRerunTheChecks()
        {
            Device("3 5 2 21234", "1.0.4292.0");
            using (FormCheck form = new FormCheck())
            {
                CheckLine runtime = Line(form, "checkRuntime");
                form.Show();
                Assert.Equal(CheckLine.Stati.NotOK, runtime.Status);
                File.WriteAllText(Path.Combine(DeviceFolder, RuntimeKey, "2.0.7045.0"), "1");
                ((Button)form.Controls["buttonCheck"]).PerformClick();
                Assert.Equal("2.0.7045.0", runtime.StatusText);
                File.WriteAllText(Path.Combine(DeviceFolder, RuntimeKey, "3.5.7283.0"), "1");
                // Clicking the title link reruns the check and picks up the newly added
                // 3.5.7283.0.
                Click(runtime, "linkThema");
                Assert.Equal("3.5.7283.0", runtime.StatusText);
            }
        }

        [Fact]
        public void RepairOfTheConnectionChecksItAgain()
        {
            string device = DeviceFolder;
            NoDevice();
            using (FormCheck form = new FormCheck())
            {
                CheckLine connection = Line(form, "checkConnection");
                form.Show();
                Assert.Equal(CheckLine.Stati.NotOK, connection.Status);
                Environment.SetEnvironmentVariable("RAPI_DEVICE", device);
                // The status link of a failed line raises Repair, and that reruns the Connection
                // check now that the device is back.
                Click(connection, "linkStatus");
                Assert.Equal(CheckLine.Stati.OK, connection.Status);
                Assert.Equal("Ok", connection.StatusText);
            }
        }
    }
}
