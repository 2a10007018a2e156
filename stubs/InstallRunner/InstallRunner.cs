using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace InstallRunner
{
    /// <summary>
    /// Stand-in for the install runner, the host that finds an assembly's install steps through
    /// RunInstaller(true):
    ///     InstallRunner [/u] [/name=value ...] ASSEMBLY
    /// installs ASSEMBLY, or uninstalls it with /u, with a Context that holds the /name=value
    /// arguments. Each step's saved state is kept in ASSEMBLY's .InstallState file from install to
    /// uninstall. Mono's Installer leaves Install and Uninstall empty, so the runner calls each
    /// step's On... methods itself, before and after them.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            string path = Path.GetFullPath(args.Last());
            string stateFile = Path.ChangeExtension(path, ".InstallState");
            bool uninstall = args.Contains("/u");
            // The parameters are filled in as given: Mono's InstallContext would keep the "/" in
            // the name and turn the value "1" into "true".
            InstallContext context = new InstallContext(null, new string[0]);
            foreach (string arg in args.Where(a => a.StartsWith("/") && a.Contains("=")))
                context.Parameters[arg.Substring(1, arg.IndexOf('=') - 1)] = arg.Substring(arg.IndexOf('=') + 1);
            Hashtable states = new Hashtable();
            if (uninstall && File.Exists(stateFile))
            {
                using (FileStream file = File.OpenRead(stateFile))
                    states = (Hashtable)new BinaryFormatter().Deserialize(file);
            }

            foreach (Type type in Assembly.LoadFrom(path).GetExportedTypes())
            {
                if (!typeof(Installer).IsAssignableFrom(type) || !RunInstallerAttribute.Yes.Equals(TypeDescriptor.GetAttributes(type)[typeof(RunInstallerAttribute)]))
                    continue;
                Installer installer = (Installer)Activator.CreateInstance(type);
                installer.Context = context;
                IDictionary state = (IDictionary)states[type.FullName] ?? new Hashtable();
                if (uninstall)
                {
                    Call(installer, "OnBeforeUninstall", state);
                    installer.Uninstall(state);
                    Call(installer, "OnAfterUninstall", state);
                }
                else
                {
                    Call(installer, "OnBeforeInstall", state);
                    installer.Install(state);
                    Call(installer, "OnAfterInstall", state);
                    states[type.FullName] = state;
                }
            }

            if (uninstall)
            {
                File.Delete(stateFile);
                return;
            }
            using (FileStream file = File.Create(stateFile))
                new BinaryFormatter().Serialize(file, states);
        }

        static void Call(Installer installer, string step, IDictionary state)
        {
            typeof(Installer).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(installer, new object[] { state });
        }
    }
}
