/*
 * A setup check dialog that tests, in order, the desktop ActiveSync version, the device connection
 * and the .NET Compact Framework on the device, then starts ActiveSync with the setup ini. Each
 * CheckLine raises Check into a handler here, which writes a section to the shared HTML log
 * _protokoll, sets the line's status and flushes. Check chains the steps so each runs only when
 * the previous one passed. On load, the dialog closes and installs at once when everything is
 * already fine.
 */
using System;
using System.Windows.Forms;

using System.Rapi;
using Microsoft.Win32;
using System.Diagnostics;
using System.Globalization;

namespace InstallerComponent
{
    public partial class FormCheck : Form
    {
        HTMLProtokoll _protokoll;

        /// <summary>
        /// Set by the ActiveSync check whenever any version is found, even an outdated one; it
        /// gates the connection check and the automatic install.
        /// </summary>
        private bool _ActiveSyncInstalled;

        public FormCheck()
        {
            InitializeComponent();
            this._protokoll = new HTMLProtokoll(null);
        }

        private string _iniPath;
        /// <summary>
        /// Path handed to Rapi.RunActiveSync when installing.
        /// </summary>
        public string IniPath
        {
            get
            {
                return _iniPath;
            }
            set
            {
                _iniPath = value;
            }
        }
            


        private void checkActiveSync_Check(object sender, EventArgs e)
        {
            Version vASync = Rapi.ActiveSyncVersion();
            _protokoll.Write("<h2>ActiveSync</h2>");
            if (vASync == null)
            {
                this._protokoll.Write(Texte.ActiveSyncNotInstalled);
                this._protokoll.Write(Texte.MicrosoftDownload, Texte.ActiveSyncDownloadUrl);
                this.checkActiveSync.Status = CheckLine.Stati.NotOK;
                this.checkActiveSync.StatusText = Texte.NotInstalled;
            }
            else if ( ! this.ActiveSyncOK(vASync))
            {
                this._protokoll.Write(Texte.ActiveSyncNotUpToDate);
                this._protokoll.Write(Texte.MicrosoftDownload, Texte.ActiveSyncDownloadUrl);
                this.checkActiveSync.Status = CheckLine.Stati.NotOK;
                this.checkActiveSync.StatusText = "V " + vASync.ToString();
                _ActiveSyncInstalled = true;
            }
            else
            {
                this._protokoll.Write(Texte.ActiveSyncOK);
                this.checkActiveSync.Status = CheckLine.Stati.OK;
                this.checkActiveSync.StatusText = "V " + vASync.ToString();
                _ActiveSyncInstalled = true;
            }
            _protokoll.Flush();
        }

        private void checkConnection_Check(object sender, EventArgs e)
        {
            this._protokoll.Write("<h2>Connection</h2>");
            if (Rapi.IsConnected)
            {
                this._protokoll.Write(Texte.ConnectionYes);
                this.checkConnection.Status = CheckLine.Stati.OK;
                this.checkConnection.StatusText = Texte.ConnectionYesShort;
            }
            else
            {
                this._protokoll.Write(Texte.ConnectionNo);
                this.checkConnection.Status = CheckLine.Stati.NotOK;
                this.checkConnection.StatusText = Texte.ConnectionNoShort;
            }
            _protokoll.Flush();
        }


        private void checkRuntime_Check(object sender, EventArgs e)
        {
            _protokoll.Write("<h2>.Net Compact Framework</h2>");
            Version lastCF = null;
            // Versions below 2 are logged but ignored, and of the rest the highest wins, so with
            // 1.0 and 2.0 installed lastCF is 2.0.
            foreach (Version version in Rapi.InstalledRuntimeVersions)
            {
                _protokoll.Write("Version : {0}<br>", version);
                if (version.Major >= 2)
                {
                if (lastCF == null || version > lastCF)
                {
                    lastCF = version;
                }
                }
            }
            if (lastCF == null)
            {
                // The two-letter language code, such as de, is appended to the download link; the
                // Repair handler opens the link without it.
                string culture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                this._protokoll.Write(Texte.FrameworkNotInstalled);
                this._protokoll.Write(Texte.MicrosoftDownload, Texte.FrameworkDownloadUrl + culture);
                this.checkRuntime.Status = CheckLine.Stati.NotOK;
                this.checkRuntime.StatusText = Texte.NotInstalled;
            }
            else
            {
                this.checkRuntime.Status = CheckLine.Stati.OK;
                this.checkRuntime.StatusText = lastCF.ToString();
            }
            _protokoll.Flush();
        }

        private bool ActiveSyncOK(Version version)
        {
            if (version == null)
            {
                return false;
            }
            SystemVersion osVersion = Rapi.GetLocalOSInfo();
            // On a 16-bit desktop any found version is accepted.
            if (osVersion.Is16Bit)
            {
                return true;
            }

            // On any other desktop, 4.0 fails, 4.5 passes, 5.0 fails and 6.0 passes: majors 4 and
            // 5 need a minor of at least 1.
            if (version.Major < 4) return false;
            if (version.Major > 5) return true;
            if (version.Minor < 1) return false;
            return true;
        }

        private void Check()
        {
            // Clearing first makes the log show only this run.
            this._protokoll.Clear();
            this.checkActiveSync.DoCheck();
            if (_ActiveSyncInstalled)
            {
                this.checkConnection.DoCheck();
            }
            // The connection line's status from its last check decides whether the runtime check
            // runs.
            if (this.checkConnection.OK)
            {
                this.checkRuntime.DoCheck();
            }
            _protokoll.Flush();
            // The device connection is dropped after the whole chain, also when steps were
            // skipped.
            Rapi.Disconnect();
        }

        private void buttonCheck_Click(object sender, EventArgs e)
        {
            Check();
        }

        private void FormCheck_Load(object sender, EventArgs e)
        {
            // The first check runs before the browser is attached, so the log only builds up text;
            // assigning Output then flushes it all into the browser at once.
            Check();
            string txt = this.Result.DocumentText;
            _protokoll.Output = this.Result;
            if ((this._ActiveSyncInstalled) && (this.checkRuntime.OK))
            {
                // When ActiveSync is present and the runtime check passed, the dialog closes and
                // ActiveSync starts without user input.
                this.Close();
                Install();
            }
        }

        private void Install()
        {
            if ( ! Rapi.RunActiveSync(_iniPath))
            {
                MessageBox.Show(Texte.ErrorStartActiveSync);
            }
        }

        private void FormCheck_Activated(object sender, EventArgs e)
        {
        }

        private void checkActiveSync_Repair(object sender, EventArgs e)
        {
            Process.Start(Texte.ActiveSyncDownloadUrl);
        }

        private void checkConnection_Repair(object sender, EventArgs e)
        {
            // Repair on the connection line just checks again, and only once ActiveSync was found.
            if (_ActiveSyncInstalled)
            {
                this.checkConnection.DoCheck();
            }
        }

        private void checkRuntime_Repair(object sender, EventArgs e)
        {
            Process.Start(Texte.FrameworkDownloadUrl);
        }

        private void buttonInstall_Click(object sender, EventArgs e)
        {
            Install();
        }
    }
}
