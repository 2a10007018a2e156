using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Rapi;
using System.Threading;
using System.Windows.Forms;
using InstallerComponent;
using Microsoft.Win32;

namespace Tests
{
    /// <summary>
    /// Sets up the stand-ins of stubs/ (the tests run under stubs/run) for each test: Windows XP,
    /// ActiveSync 4.5 in a SystemRoot of the test's own, a device of its own with the .NET Compact
    /// Framework 1.0, 2.0 and 3.5, and the Application Manager stand-in reporting into a log of its own.
    /// </summary>
    public abstract class StandIns : IDisposable
    {
        const string AppPaths = @"Software\Microsoft\Windows\CurrentVersion\App Paths\CEAppMgr.exe";
        protected static readonly string AppManager = (string)Registry.LocalMachine.OpenSubKey(AppPaths).GetValue("");
        protected const string RuntimeKey = @"registry/HKEY_LOCAL_MACHINE/SOFTWARE/Microsoft/.NETCompactFramework";
        protected readonly string Root = Path.Combine(Path.GetTempPath(), "setup-test-" + Guid.NewGuid().ToString("N"));
        protected readonly string AppManagerLog;
        protected string DeviceFolder;

        protected StandIns()
        {
            Directory.CreateDirectory(Root);
            AppManagerLog = Path.Combine(Root, "appmgr.log");
            Environment.SetEnvironmentVariable("APPMGR_LOG", AppManagerLog);
            Windows("2 5 1 2600 Service Pack 3");
            ActiveSync("4.5.0.0", "System32");
            Device("3 5 2 21234 Pocket PC", "1.0.4292.0", "2.0.7045.0", "3.5.7283.0");
        }

        public void Dispose()
        {
            RegisterAppManager(AppManager);
            Directory.Delete(Root, true);
        }

        protected static void Windows(string version)
        {
            Environment.SetEnvironmentVariable("WINDOWS_VERSION", version);
        }

        /// <summary>A SystemRoot (and windir) with rapi.dll of that file version in folder; null for none.</summary>
        protected void ActiveSync(string version, string folder)
        {
            string systemRoot = Path.Combine(Root, "SystemRoot-" + Guid.NewGuid().ToString("N"));
            string dir = Path.Combine(systemRoot, folder);
            Directory.CreateDirectory(dir);
            if (version != null)
            {
                AssemblyBuilder rapi = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("rapi"), AssemblyBuilderAccess.Save, dir);
                rapi.SetCustomAttribute(new CustomAttributeBuilder(typeof(AssemblyFileVersionAttribute).GetConstructor(new[] { typeof(string) }), new object[] { version }));
                rapi.DefineVersionInfoResource();
                rapi.DefineDynamicModule("rapi", "rapi.dll");
                rapi.Save("rapi.dll");
            }
            Environment.SetEnvironmentVariable("SystemRoot", systemRoot);
            Environment.SetEnvironmentVariable("windir", systemRoot);
        }

        /// <summary>A device folder with that OS file (null for none) and those runtimes; Rapi's cached connection is dropped.</summary>
        protected void Device(string os, params string[] runtimes)
        {
            DeviceFolder = Path.Combine(Root, "device-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(DeviceFolder, RuntimeKey));
            if (os != null)
                File.WriteAllText(Path.Combine(DeviceFolder, "os"), os);
            foreach (string runtime in runtimes)
                File.WriteAllText(Path.Combine(DeviceFolder, RuntimeKey, runtime), "1");
            Environment.SetEnvironmentVariable("RAPI_DEVICE", DeviceFolder);
            Rapi.Init(true);
        }

        protected static void NoDevice()
        {
            Environment.SetEnvironmentVariable("RAPI_DEVICE", null);
            Rapi.Init(true);
        }

        /// <summary>Registers the Application Manager at that path; null leaves it unregistered.</summary>
        protected static void RegisterAppManager(string path)
        {
            if (path == null)
            {
                Registry.LocalMachine.DeleteSubKey(AppPaths, false);
                return;
            }
            RegistryKey key = Registry.LocalMachine.CreateSubKey(AppPaths);
            key.SetValue("", path);
            key.Flush();
        }

        /// <summary>The Application Manager's report once it holds expected, or what it holds after 15 s.</summary>
        protected string WaitForLog(string expected)
        {
            for (int i = 0; i < 150; i++)
            {
                if (File.Exists(AppManagerLog) && File.ReadAllText(AppManagerLog).Contains(expected))
                    break;
                Thread.Sleep(100);
            }
            return File.Exists(AppManagerLog) ? File.ReadAllText(AppManagerLog) : "";
        }

        /// <summary>Runs action, closing each message box that it shows; whether it showed one.</summary>
        protected static bool ShowsMessageBox(Action action)
        {
            bool shown = false;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    foreach (Form open in Application.OpenForms)
                    {
                        if (open.Modal)
                        {
                            shown = true;
                            open.Close();
                            return;
                        }
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        protected static CheckLine Line(FormCheck form, string name)
        {
            return (CheckLine)form.Controls[name];
        }

        protected static string Report(FormCheck form)
        {
            return ((HTMLProtokoll)typeof(FormCheck).GetField("_protokoll", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).DocumentText;
        }

        /// <summary>What a click on the link does.</summary>
        internal static void Click(CheckLine line, string link)
        {
            LinkLabel label = (LinkLabel)line.Controls[link];
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(label, new object[] { new LinkLabelLinkClickedEventArgs(null) });
        }
    }
}
