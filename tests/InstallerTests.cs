/*
 * Runs InstallRunner.exe under mono on the setup assembly, first with install arguments and then
 * with /u. It checks the saved .InstallState and the application manager log. With /PPC=1, install
 * stores PPC and AppManager as "1" and starts the setup, and uninstall starts the application
 * manager without a setup file. Without PPC, neither step starts anything.
 */
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using InstallerComponent;
using Xunit;

namespace Tests
{
    /// <summary>ActiveSyncInstaller as the install runner of stubs/InstallRunner drives it.</summary>
    public class InstallerTests : StandIns
    {
        static readonly string Setup = typeof(ActiveSyncInstaller).Assembly.Location;

        static void Runner(string args)
        {
            // The runner is expected next to the setup assembly. The args go between the quoted
            // runner path and the quoted assembly path.
            string runner = Path.Combine(Path.GetDirectoryName(Setup), "InstallRunner.exe");
            using (Process process = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", runner, args, Setup)) { UseShellExecute = false }))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
        }

        [Fact]
        public void InstallWithPPCStartsTheSetupAndUninstallTheAppManager()
        {
            Runner("/PPC=1");
            using (FileStream file = File.OpenRead(Path.ChangeExtension(Setup, ".InstallState")))
            {
                // The installer's state is stored under its full type name inside the serialized
                // Hashtable.
                IDictionary state = (IDictionary)((Hashtable)new BinaryFormatter().Deserialize(file))[typeof(ActiveSyncInstaller).FullName];
                Assert.Equal("1", state["PPC"]);
                Assert.Equal("1", state["AppManager"]);
            }
            // SetupPocketPC.exe checks, passes, closes and hands its Setup.ini on.
            Assert.Contains("setup file: " + Path.Combine(Path.GetDirectoryName(Setup), "Setup.ini"), WaitForLog("CAB files:"));

            // Deleting the log means the wait that follows can only see the uninstall's output.
            File.Delete(AppManagerLog);
            Runner("/u");
            Assert.Equal("Application Manager started without a setup file\n", WaitForLog("without"));
        }

        [Fact]
        public void WithoutPPCNeitherStepStartsAnything()
        {
            Runner("/Other=1");
            Runner("/u");
            // The pause gives any wrongly started process time to write its log before the test
            // checks that no log exists.
            Thread.Sleep(2000);
            Assert.False(File.Exists(AppManagerLog));
        }
    }
}
