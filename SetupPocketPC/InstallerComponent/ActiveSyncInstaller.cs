using System;
using System.ComponentModel;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;

using System.Rapi;

namespace InstallerComponent
{
	/// <summary>
	/// The install runner finds this class through RunInstaller(true) and calls the overrides below
	/// during install and uninstall.
	/// </summary>
	[RunInstaller(true)]
	public class ActiveSyncInstaller : System.Configuration.Install.Installer
	{
		private System.ComponentModel.IContainer components = null;

		public ActiveSyncInstaller()
		{
			InitializeComponent();
		}

        protected override void OnAfterInstall(IDictionary savedState)
        {
			base.OnAfterInstall(savedState);
			// Every exception is caught here, so a failure in the device step ends in a message
			// box instead of leaving this install step.
			try
			{
				string SetupIni = this.GetType().Assembly.Location;
				SetupIni = Path.GetDirectoryName(SetupIni);
				SetupIni = Path.Combine(SetupIni, "Setup.ini");
				string ppc = Context.Parameters["PPC"];
				// Stored whatever its value, and before the device setup can fail, so
				// OnAfterUninstall decides from the same parameter the install saw.
				savedState["PPC"] = ppc;
				// Only the exact string "1" starts the device setup; a missing parameter is null
				// and skips it.
				if (ppc == "1")
				{
					RunSetup();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format("Error: {0};", ex.Message));
			}
        }

		private void RunSetup()
		{
			string SetupPPC = this.GetType().Assembly.Location;
			SetupPPC = Path.GetDirectoryName(SetupPPC);
			SetupPPC = Path.Combine(SetupPPC, "SetupPocketPC.exe");
			// Starts SetupPocketPC.exe from this assembly's folder and returns without waiting for
			// it to finish.
			Process.Start(SetupPPC);
		}

        protected override void OnAfterUninstall(IDictionary savedState)
        {
			base.OnAfterUninstall(savedState);
			// Null when nothing was saved under "PPC"; then the Application Manager is not
			// started.
			string ppc = savedState["PPC"] as string;
			if (ppc == "1")
			{
				RunAppManager(null);
			}
        }

		protected override void OnBeforeInstall(IDictionary savedState)
        {
			base.OnBeforeInstall(savedState);
			string AppmgrPath = AppManagerPath();
			// Records "1" when an Application Manager path was found, otherwise an empty string.
			savedState["AppManager"] = AppmgrPath == null ? "" : "1";
        }

		private void StartActiveSync(string arg)
		{
			if ( ! Rapi.RunActiveSync(arg))
			{
				MessageBox.Show(Texte.ErrorStartActiveSync);
			}
		}


		private string AppManagerPath()
		{
			// A missing registry key or a failed read gives null instead of an exception.
			try
			{
				using (RegistryKey regAppMgr = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\CEAppMgr.exe"))
					return regAppMgr.GetValue("") as string;
			}
			catch
			{
				return null;
			}
		}


		private void RunAppManager(string arg)
		{
			try
			{
				RegistryKey regAppMgr = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\CEAppMgr.exe");
				if (regAppMgr != null)
					regAppMgr.Close();
				string appmgrPath = AppManagerPath();
				if (appmgrPath != null)
				{
					// The argument is wrapped in quotes so a path with spaces stays one token; the
					// program's path is the file name itself and needs none. A null argument passes
					// an empty argument string.
					Process.Start(appmgrPath, arg == null ? "" : string.Format(@"""{0}""", arg));
					return;
				}
			}
			catch
			{}
			// Reached when no path was found or Process.Start threw.
			MessageBox.Show("Could not launch the WinCE Application Manager.");
		}


		private void ShowContext(IDictionary savedState)
		{
			// Starts with the number of saved entries, then lists each saved pair and each context
			// parameter, ending with the type of the "PPC" value.
			string msg = savedState.Count.ToString();
			foreach (object key in savedState.Keys)
			{
				msg += string.Format("\r\n{0}={1}", key, savedState[key]);
			}
			msg += "\r\nParameter : " + Context.Parameters.Count;
			foreach (string key in Context.Parameters.Keys)
			{
				msg += string.Format("\r\n{0}={1}", key, Context.Parameters[key]);
			}
			object value = Context.Parameters["PPC"];
			string type = (value == null) ? "null" : value.GetType().Name;
			msg += string.Format("\r\nPPC={0} {1}", value, type);
			MessageBox.Show(msg);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// ActiveSyncInstaller
			// 
		}
		#endregion
	}

}
