/*
 * Shows the demo form only when the process runs with administrator rights; otherwise it
 * relaunches its own executable with an elevation request and this instance ends.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;
using System.Diagnostics;


namespace POSdllDemo
{
    static class Program
    {
        /// <summary>
        /// Die Haupteinstiegspunkt für die Anwendung  
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);            

    
             WindowsIdentity identity=WindowsIdentity.GetCurrent();
             WindowsPrincipal principal=new WindowsPrincipal(identity);

             // Under UAC, an administrator whose process is not elevated fails this check and
             // takes the relaunch path.
             if (principal.IsInRole(WindowsBuiltInRole.Administrator))
             {
                 Application.Run(new Form1());
             }
             else
             {
                 ProcessStartInfo psi=new ProcessStartInfo();
                 // The "runas" verb only takes effect through shell execution, so this must stay
                 // true.
                 psi.UseShellExecute = true;
                 psi.WorkingDirectory = Environment.CurrentDirectory;
                 psi.FileName = Application.ExecutablePath;
                 psi.Verb = "runas";

                 try
                 {
                     // If the elevation prompt is declined, Process.Start throws and this instance
                     // returns without starting anything.
                     Process.Start(psi);
                    
                 }
                 catch
                 {
                    return; 
                 }

                 Application.Exit();

             }
             
        }
    }
}
