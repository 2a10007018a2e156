using System;
using System.IO;
using System.Windows.Forms;

namespace InstallerComponent
{
    static class Program
    {
        /// <summary>
        /// SetupPocketPC.exe: runs the requirements check with Setup.ini from this program's folder.
        /// </summary>
        [STAThread]
        static void Main()
        {
            FormCheck form = new FormCheck();
            form.IniPath = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "Setup.ini");
            Application.Run(form);
        }
    }
}
